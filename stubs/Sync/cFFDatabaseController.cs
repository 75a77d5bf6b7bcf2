// Stand-in for the game's database server: keeps what the game uploads in a file in the data folder and gives it back on download.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace ElneRex.Sync
{
	public class cFFDatabaseController : MonoBehaviour
	{
		public static Action OnDownloadedNewDataAfterConflict = () => {};

		// How far the server's clock is ahead of this machine's; a test moves it to reach another week.
		public static double m_ServerClockOffsetSeconds = 0.0;

		static readonly DateTime m_WeekZero = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);	// a Monday
		static cFFDatabaseController m_Instance = null;

		List<Action<Dictionary<string, object>>> m_Uploaders = new List<Action<Dictionary<string, object>>>();

		void Awake()
		{
			if (m_Instance == null)
			{
				m_Instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				DestroyImmediate(gameObject);
			}
		}

		public static cFFDatabaseController GetInstance()
		{
			return m_Instance;
		}

		public static DateTime GetServerTime()
		{
			return DateTime.UtcNow.AddSeconds(m_ServerClockOffsetSeconds);
		}

		// Weeks run from Monday 00:00 UTC and are counted from m_WeekZero.
		public static int GetWeekNumber()
		{
			return (int)((GetServerTime() - m_WeekZero).TotalDays / 7.0);
		}

		public int GetTimeLeftThisWeek()
		{
			return (int)(m_WeekZero.AddDays(7 * (GetWeekNumber() + 1)) - GetServerTime()).TotalSeconds;
		}

		// A component gives what it uploads and takes what is downloaded; data already kept reaches it at once.
		public void RegisterComponent(Action<Dictionary<string, object>> upload, Action<Dictionary<string, object>> download)
		{
			m_Uploaders.Add(upload);
			Dictionary<string, object> kept = ReadKeptData();
			if (kept != null)
			{
				download(kept);
			}
		}

		public void RequestDataUpload()
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			foreach (Action<Dictionary<string, object>> upload in m_Uploaders)
			{
				upload(data);
			}
			File.WriteAllText(GetDataPath(), JsonSerializer.Serialize(data));
			Debug.Log("Database: uploaded " + data.Count + " data sets");
		}

		static string GetDataPath()
		{
			return Path.Combine(Application.persistentDataPath, "ffdatabase.json");
		}

		// Objects come back as Dictionary<string, object>, arrays as List<object>, whole numbers as long.
		static Dictionary<string, object> ReadKeptData()
		{
			if (!File.Exists(GetDataPath()))
			{
				return null;
			}
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(GetDataPath())))
			{
				return (Dictionary<string, object>)ToObject(doc.RootElement);
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						dict[p.Name] = ToObject(p.Value);
					}
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement i in e.EnumerateArray())
					{
						list.Add(ToObject(i));
					}
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long n;
					return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
			}
			return null;
		}
	}
}
