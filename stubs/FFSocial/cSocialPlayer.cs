// Stand-in for a player known to the social service (the local player or a friend): name, services and scores kept per leaderboard.
using System.Collections.Generic;
using ElneRex.Sync;

namespace ElneRex.FFSocial
{
	public class cSocialPlayer
	{
		public string m_Name;
		public List<eSocialType> m_SocialTypes = new List<eSocialType>();
		// Keyed "leaderboard|all" for the all-time high score and "leaderboard|week" for each week's best.
		public Dictionary<string, int> m_Scores = new Dictionary<string, int>();

		cSocialPlayerGameData m_GameData = new cSocialPlayerGameData();

		public cSocialPlayer(string name, params eSocialType[] socialTypes)
		{
			m_Name = name;
			m_SocialTypes.AddRange(socialTypes);
		}

		public string GetName()
		{
			return m_Name;
		}

		public bool IsConnectedToSocialService(eSocialType socialType)
		{
			return m_SocialTypes.Contains(socialType);
		}

		public cSocialPlayerGameData GetPlayerGameData()
		{
			return m_GameData;
		}

		public int GetHighscore(string leaderboardName)
		{
			return GetScore(leaderboardName, -1);
		}

		// History index -1 is the all-time board, 0 this week, 1 last week and so on.
		public int GetScore(string leaderboardName, int historyIndex)
		{
			int score;
			m_Scores.TryGetValue(GetKey(leaderboardName, historyIndex), out score);
			return score;
		}

		public void SetHighscore(int score, string leaderboardName, int historyIndex, int rank)
		{
			if (score > GetScore(leaderboardName, historyIndex))
			{
				m_Scores[GetKey(leaderboardName, historyIndex)] = score;
			}
		}

		// The scores are kept here, so a refresh from the service finds them already current.
		public void ForceScoreUpdate(int score, string leaderboardName, int historyIndex)
		{
		}

		static string GetKey(string leaderboardName, int historyIndex)
		{
			return leaderboardName + "|" + (historyIndex < 0 ? "all" : (cFFDatabaseController.GetWeekNumber() - historyIndex).ToString());
		}
	}
}
