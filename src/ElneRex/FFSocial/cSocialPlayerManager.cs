// Stand-in for the social service's player manager: the local player, the friends that the Facebook service hands on, scores and weekly results kept in the data folder, story sharing; it also submits each finished run's score and joins the save data to the database server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using ElneRex.SaveData;
using ElneRex.Sync;

namespace ElneRex.FFSocial
{
	public class cSocialPlayerManager : MonoBehaviour
	{
		public enum eEqualResult
		{
			ME_FIRST,
			ME_LAST
		}

		public class cLeaderboardMode
		{
			public int ShowWeeklyLeaderboardIndex = -1;
		}

		class cKeptData
		{
			public int m_Week;
			public Dictionary<string, int> m_Scores;
			public Dictionary<string, int> m_ShowWeeklyIndexes;
		}

		const string m_MainLeaderboard = "Main";
		static readonly JsonSerializerOptions m_JsonOptions = new JsonSerializerOptions { IncludeFields = true };
		static cSocialPlayerManager m_Instance = null;

		cSocialPlayer m_Me = new cSocialPlayer("Me", eSocialType.SOCIAL_SELF);
		List<cSocialPlayer> m_Players = new List<cSocialPlayer>();
		Dictionary<string, cLeaderboardMode> m_Modes = new Dictionary<string, cLeaderboardMode>();
		int m_Week;
		bool m_bRunEnded;
		bool m_bResultsVisible;
		bool m_bNewHighscore;
		bool m_bLinkedToDatabase;

		void Awake()
		{
			if (m_Instance == null)
			{
				m_Instance = this;
				DontDestroyOnLoad(gameObject);
				m_Players.Add(m_Me);
				Load();
				cFacebookManager.OnFriendFound += AddFriend;
			}
			else
			{
				DestroyImmediate(gameObject);
			}
		}

		void OnDestroy()
		{
			cFacebookManager.OnFriendFound -= AddFriend;
		}

		public static cSocialPlayerManager GetInstance()
		{
			return m_Instance;
		}

		public cSocialPlayer GetMe()
		{
			return m_Me;
		}

		// A friend of the signed-in player, with the scores that the Facebook service keeps.
		public void AddFriend(string name, Dictionary<string, int> scores)
		{
			cSocialPlayer friend = new cSocialPlayer(name, eSocialType.SOCIAL_FACEBOOK);
			friend.m_Scores = scores;
			m_Players.Add(friend);
		}

		public bool IsConnectedToFacebook()
		{
			return cFacebookManager.GetInstance() != null && cFacebookManager.GetInstance().IsLoggedIn();
		}

		public cLeaderboardMode GetLeaderboardMode(string leaderboardName)
		{
			CheckForNewWeek();
			cLeaderboardMode mode;
			if (!m_Modes.TryGetValue(leaderboardName, out mode))
			{
				mode = new cLeaderboardMode();
				m_Modes[leaderboardName] = mode;
			}
			return mode;
		}

		public int GetShowWeeklyResultsIndex(string leaderboardName)
		{
			return GetLeaderboardMode(leaderboardName).ShowWeeklyLeaderboardIndex;
		}

		public bool ShouldShowWeeklyResults(string leaderboardName)
		{
			return IsConnectedToFacebook() && GetShowWeeklyResultsIndex(leaderboardName) >= 0;
		}

		public void ResetWeeklyResultsIndex(string leaderboardName)
		{
			GetLeaderboardMode(leaderboardName).ShowWeeklyLeaderboardIndex = -1;
			Save();
		}

		public void ResetAllScores()
		{
			m_Me.m_Scores.Clear();
			Save();
		}

		public int GetNumberOfSocialPlayersForSocialService(eSocialType[] socialTypes)
		{
			return GetPlayers(socialTypes).Count;
		}

		public cSocialPlayer GetPlayerAtIndexForSocialService(int index, eSocialType[] socialTypes)
		{
			List<cSocialPlayer> players = GetPlayers(socialTypes);
			return index < players.Count ? players[index] : null;
		}

		public void SortListByAllTimeHighScore(string leaderboardName, eEqualResult equalResult)
		{
			SortListByScore(leaderboardName, -1, equalResult);
		}

		// Highest first; on equal scores the local player goes before or after the others, who keep their order.
		public void SortListByScore(string leaderboardName, int historyIndex, eEqualResult equalResult)
		{
			int meOnEqual = equalResult == eEqualResult.ME_FIRST ? 0 : 2;
			m_Players = m_Players.OrderByDescending(p => p.GetScore(leaderboardName, historyIndex)).ThenBy(p => p == m_Me ? meOnEqual : 1).ToList();
		}

		public bool ShareStory(string storyId, string placeholder, string value, string tag)
		{
			if (cFacebookManager.GetInstance() == null)
			{
				return false;
			}
			cFacebookManager.GetInstance().ShareStory("story " + storyId + " with " + placeholder + " = " + value + " (" + tag + ")");
			return true;
		}

		public void RequestDatabaseUpload()
		{
			cFFDatabaseController.GetInstance().RequestDataUpload();
		}

		void Update()
		{
			CheckForNewWeek();
			cGameManager gameManager = cGameManager.GetInstance();
			if (gameManager == null || cUIManager.GetInstance() == null)
			{
				return;
			}

			// By the time the game scene runs the save is loaded, so the server's kept data merges into it.
			if (!m_bLinkedToDatabase && cFFDatabaseController.GetInstance() != null && cSaveDataManager.GetInstance() != null)
			{
				m_bLinkedToDatabase = true;
				cFFDatabaseController.GetInstance().RegisterComponent(cSaveDataManager.GetInstance().ProcessDBSyncForUpload, cSaveDataManager.GetInstance().ProcessDBSyncForDownload);
			}

			// The run is over once the runner is dead and out of runner mode; a continue may start it again.
			bool bRunEnded = !gameManager.IsRunnerMode() && !gameManager.IsRunnerAlive();
			if (bRunEnded && !m_bRunEnded)
			{
				SubmitRunScore();
			}
			m_bRunEnded = bRunEnded;

			bool bResultsVisible = cUIManager.GetInstance().IsPageVisible("Results_Results");
			if (bResultsVisible && !m_bResultsVisible && m_bNewHighscore && cUnlockedItemManager.GetInstance() != null)
			{
				m_bNewHighscore = false;
				cUnlockedItemManager.GetInstance().ShowRewardPopup(cUnlockedItemManager.eUnlockRewardType.HIGHSCORE, m_Me.GetHighscore(m_MainLeaderboard).ToString("#,##0"));
			}
			m_bResultsVisible = bResultsVisible;
		}

		// The score goes to the save data's high score, from there to the all-time board, and to this week's board.
		void SubmitRunScore()
		{
			int score = cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);
			if (score > m_Me.GetHighscore(m_MainLeaderboard))
			{
				m_bNewHighscore = true;
			}
			cSaveDataComponent_Player.cSaveDataPlayer saveData = cSaveDataComponent_Player.GetInstance().GetSaveData();
			saveData.SetHighscore(score);
			saveData.UpdateSocialPlayerHighscore(m_Me);
			m_Me.SetHighscore(score, m_MainLeaderboard, 0, -1);
			Save();
		}

		// When a new week starts, a board the local player scored on in the last kept week has results to show.
		void CheckForNewWeek()
		{
			int week = cFFDatabaseController.GetWeekNumber();
			if (week == m_Week)
			{
				return;
			}
			string lastWeek = "|" + m_Week;
			foreach (KeyValuePair<string, int> score in m_Me.m_Scores)
			{
				if (score.Key.EndsWith(lastWeek) && score.Value > 0)
				{
					string leaderboardName = score.Key.Substring(0, score.Key.Length - lastWeek.Length);
					if (!m_Modes.ContainsKey(leaderboardName))
					{
						m_Modes[leaderboardName] = new cLeaderboardMode();
					}
					m_Modes[leaderboardName].ShowWeeklyLeaderboardIndex = week - m_Week;
				}
			}
			m_Week = week;
			Save();
		}

		List<cSocialPlayer> GetPlayers(eSocialType[] socialTypes)
		{
			return m_Players.FindAll(p => Array.Exists(socialTypes, t => p.IsConnectedToSocialService(t)));
		}

		static string GetDataPath()
		{
			return Path.Combine(Application.persistentDataPath, "social.json");
		}

		void Load()
		{
			m_Week = cFFDatabaseController.GetWeekNumber();
			if (!File.Exists(GetDataPath()))
			{
				return;
			}
			cKeptData kept = JsonSerializer.Deserialize<cKeptData>(File.ReadAllText(GetDataPath()), m_JsonOptions);
			m_Week = kept.m_Week;
			m_Me.m_Scores = kept.m_Scores;
			foreach (KeyValuePair<string, int> index in kept.m_ShowWeeklyIndexes)
			{
				m_Modes[index.Key] = new cLeaderboardMode { ShowWeeklyLeaderboardIndex = index.Value };
			}
		}

		void Save()
		{
			cKeptData kept = new cKeptData { m_Week = m_Week, m_Scores = m_Me.m_Scores, m_ShowWeeklyIndexes = m_Modes.ToDictionary(m => m.Key, m => m.Value.ShowWeeklyLeaderboardIndex) };
			File.WriteAllText(GetDataPath(), JsonSerializer.Serialize(kept, m_JsonOptions));
		}
	}
}
