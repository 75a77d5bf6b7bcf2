// Stand-in for the ad network: an interstitial, rewarded video or in-house message shows full-screen for a moment, pausing the app as on a phone, then closes and sends its reward to AdFrameworkManager on this GameObject.
using System.Collections.Generic;
using UnityEngine;

public class AdFrameworkInterface : MonoBehaviour
{
	public float m_AdDuration = 1.0f;
	public int m_RewardAmount = 1;

	static AdFrameworkInterface m_Instance = null;

	float m_fTimeLeft;
	string m_RewardCurrency;
	bool m_bPaymentMade;
	Dictionary<string, int> m_SkipCounts = new Dictionary<string, int>();

	void Awake()
	{
		m_Instance = this;
	}

	public static AdFrameworkInterface GetInstance()
	{
		return m_Instance;
	}

	public void SetNewData(string json)
	{
		Debug.Log("Ad network: settings " + json);
	}

	// Players who have paid get no interstitials.
	public void SetPaymentMade(int paid)
	{
		m_bPaymentMade = paid != 0;
	}

	public bool IsActive()
	{
		return m_fTimeLeft > 0.0f;
	}

	public bool CanShowInterstitial(string location)
	{
		return !IsActive() && !m_bPaymentMade;
	}

	public bool ShowInterstitial(string location)
	{
		if (!CanShowInterstitial(location))
		{
			int skipped;
			m_SkipCounts.TryGetValue(location, out skipped);
			m_SkipCounts[location] = skipped + 1;
			return false;
		}
		Show("interstitial", location, null);
		return true;
	}

	public int GetInterstitialSkipCount(string location)
	{
		int skipped;
		m_SkipCounts.TryGetValue(location, out skipped);
		return skipped;
	}

	public float GetInterstitialBlockTime()
	{
		return m_fTimeLeft;
	}

	public bool CanShowRewardedVideo(string location)
	{
		return !IsActive();
	}

	public bool ShowRewardedVideo(string location, string currency)
	{
		if (!CanShowRewardedVideo(location))
		{
			return false;
		}
		Show("rewarded video", location, currency);
		return true;
	}

	public bool CanShowFFMessage(bool forced)
	{
		return !IsActive();
	}

	public bool ShowFFMessage(bool forced)
	{
		if (!CanShowFFMessage(forced))
		{
			return false;
		}
		Show("in-house message", "FF Message", null);
		return true;
	}

	void Show(string kind, string location, string currency)
	{
		Debug.Log("Ad network: showing " + kind + " at " + location);
		m_fTimeLeft = m_AdDuration;
		m_RewardCurrency = currency;
		EngineHost.Suspend(m_AdDuration);
	}

	// The first frame that the app runs again, the ad has closed.
	void Update()
	{
		if (m_fTimeLeft <= 0.0f || EngineHost.Suspended)
		{
			return;
		}
		m_fTimeLeft = 0.0f;
		Debug.Log("Ad network: closed");
		// Sent as the ad closes, so the game finds the reward when it sees the ad closed.
		if (m_RewardCurrency != null)
		{
			SendMessage("RewardGivenCallBack", "{\"" + m_RewardCurrency + "\":" + m_RewardAmount + "}");
			m_RewardCurrency = null;
		}
	}
}
