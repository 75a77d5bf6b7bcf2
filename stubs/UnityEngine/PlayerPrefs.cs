// Stands in for the Unity engine: PlayerPrefs, kept in playerprefs.txt in EngineHost.DataDir.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(EngineHost.DataDir, "playerprefs.txt"); } }

		internal static void Load()
		{
			s_Values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") s_Values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") s_Values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else s_Values[key] = v;
			}
		}
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_Values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(EngineHost.DataDir);
			File.WriteAllText(FilePath, sb.ToString());
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		/// <summary>
		/// No SetFloat or GetFloat exist here, unlike Unity; a float entry loaded from the file
		/// shows only through HasKey, and GetInt or GetString on it return the default.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_Values.Remove(key); }
		public static void DeleteAll() { s_Values.Clear(); }
	}
}
