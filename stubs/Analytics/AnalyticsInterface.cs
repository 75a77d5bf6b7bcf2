// Stand-in for the analytics services (Flurry and Countly): each event is printed on one line.
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsInterface : MonoBehaviour
{
	Dictionary<string, float> m_TimedEvents = new Dictionary<string, float>();

	/// <summary>
	/// Every event is only written to the Unity console here; nothing is sent to Flurry, Countly or
	/// any other service.
	/// </summary>
	public void LogEvent(string eventName, string[] args)
	{
		Print("Analytics: ", eventName, args);
	}

	public void LogEventFlurry(string eventName, string[] args)
	{
		Print("Analytics (Flurry): ", eventName, args);
	}

	public void LogEventCountly(string eventName, int count, double sum, string[] args)
	{
		Print("Analytics (Countly): ", eventName + " x" + count + " sum " + sum, args);
	}

	public void LogEventBegin(string eventName, string[] args)
	{
		m_TimedEvents[eventName] = Time.realtimeSinceStartup;
		Print("Analytics begin: ", eventName, args);
	}

	public void LogEventEnd(string eventName, string[] args)
	{
		Print("Analytics end: ", eventName + TimeSinceBegin(eventName), args);
	}

	public void LogEventFlurryBegin(string eventName, string[] args)
	{
		m_TimedEvents[eventName] = Time.realtimeSinceStartup;
		Print("Analytics (Flurry) begin: ", eventName, args);
	}

	public void LogEventFlurryEnd(string eventName, string[] args)
	{
		Print("Analytics (Flurry) end: ", eventName + TimeSinceBegin(eventName), args);
	}

	string TimeSinceBegin(string eventName)
	{
		float start;
		if (!m_TimedEvents.TryGetValue(eventName, out start))
		{
			return string.Empty;
		}
		m_TimedEvents.Remove(eventName);
		return " after " + (Time.realtimeSinceStartup - start).ToString("0.0") + " s";
	}

	// The arguments are key and value pairs.
	static void Print(string prefix, string eventName, string[] args)
	{
		List<string> pairs = new List<string>();
		for (int i = 0; i < args.Length; i += 2)
		{
			pairs.Add(i + 1 < args.Length ? args[i] + "=" + args[i + 1] : args[i]);
		}
		Debug.Log(prefix + eventName + " {" + string.Join(", ", pairs) + "}");
	}
}
