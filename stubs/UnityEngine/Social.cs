// Stands in for the Unity engine: Social, a local game platform that signs the player in and keeps the scores and achievement progress it is told.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
	}

	internal class LocalUser : ILocalUser
	{
		internal bool m_Authenticated;
		public void Authenticate(Action<bool> callback) { m_Authenticated = true; callback?.Invoke(true); }
		public bool authenticated { get { return m_Authenticated; } }
		public string userName { get { return m_Authenticated ? "Player" : ""; } }
		public string id { get { return m_Authenticated ? "local-player" : "0"; } }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static readonly LocalUser s_User = new LocalUser();
		static readonly Dictionary<string, long> s_Scores = new Dictionary<string, long>();
		static readonly Dictionary<string, double> s_Progress = new Dictionary<string, double>();
		internal static void Reset() { s_User.m_Authenticated = false; s_Scores.Clear(); s_Progress.Clear(); }

		public static IReadOnlyDictionary<string, long> ReportedScores { get { return s_Scores; } }
		public static IReadOnlyDictionary<string, double> ReportedProgress { get { return s_Progress; } }
		public static ILocalUser localUser { get { return s_User; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (s_User.m_Authenticated) s_Progress[achievementID] = Math.Max(progress, s_Progress.TryGetValue(achievementID, out double p) ? p : 0.0);
			callback?.Invoke(s_User.m_Authenticated);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (s_User.m_Authenticated) s_Scores[board] = Math.Max(score, s_Scores.TryGetValue(board, out long s) ? s : long.MinValue);
			callback?.Invoke(s_User.m_Authenticated);
		}
		public static void ShowAchievementsUI() { Debug.Log("Social: achievements"); }
		public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard"); }
	}
}
