// Stand-in for the phone's own social service (sign-in, achievements, leaderboards): signs the local player in when asked and prints what its screens would show.
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex.FFSocial
{
	public static class cNativeSocial
	{
		public class cAgent
		{
			public string SocialName = "Google Play Games";

			const string m_FirstSignInKey = "NativeSocialFirstSignIn";
			bool m_bLoggedIn;
			Dictionary<string, double> m_Achievements = new Dictionary<string, double>();

			public bool IsLoggedIn()
			{
				return m_bLoggedIn;
			}

			public void DoLogInButtonAction()
			{
				m_bLoggedIn = true;
				Debug.Log(SocialName + ": signed in");
				if (!PlayerPrefs.HasKey(m_FirstSignInKey))
				{
					PlayerPrefs.SetInt(m_FirstSignInKey, 1);
					cNativeSocialManager.OnFirstEverAuthenticatedSuccess();
				}
			}

			public void DoLogOutButtonAction()
			{
				m_bLoggedIn = false;
				Debug.Log(SocialName + ": signed out");
			}

			public void ShowGame()
			{
				Debug.Log(SocialName + ": game page");
			}

			public void ShowAchievements()
			{
				Debug.Log(SocialName + ": achievements " + string.Join(", ", m_Achievements));
			}

			public void ShowLeaderboard(string leaderboardName)
			{
				Debug.Log(SocialName + ": leaderboard " + leaderboardName);
			}

			// Progress is in percent; the service keeps the best reported for each achievement.
			public void SubmitAchievements(Dictionary<string, double> progress, bool showBanner)
			{
				foreach (KeyValuePair<string, double> achievement in progress)
				{
					double kept;
					if (!m_Achievements.TryGetValue(achievement.Key, out kept) || achievement.Value > kept)
					{
						m_Achievements[achievement.Key] = achievement.Value;
					}
				}
			}
		}

		public static cAgent Agent { get; } = new cAgent();
	}
}
