/*
 * Decides when a rate-me prompt may appear, using two values kept in PlayerPrefs: a run counter
 * and a comma-separated list of run scores. SetupRules creates or loads them, and
 * OnVersionUpgraded resets both. Runs and scores are recorded only while the manager is still
 * waiting to ask. A first request passes on run count or an unusually good last score, and a
 * re-request passes after a time gap. Any shown or queued popup blocks all of these checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class cRateMeRules_Dash : cRateMeRules 
{
	// Set by Inspector
	[Tooltip("The time between rate me requests in seconds. 86400 is 24 hours")]
	public int m_TimeBetwenRequests = 86400;

	[Tooltip("Number of runs before we start trying to show any popup")]
	public int m_NumRunsBeforeFirstRequestAttempt = 3;
	[Tooltip("If you've not seen the popup before this many runs, just force it to show anyway")]
	public int m_ForcePromptAfterRunNo = 6;

	/// <summary>
	/// Percentage by which the latest score must beat the stored average; 40 means at least 1.4
	/// times the average.
	/// </summary>
	public float m_ShowIfScoreIsBetterThanAverageByPercentage = 40.0f;

	private const string m_RunsMadeSinceInstallOrUpdateKey	= "RateMeRulesGamesPlayed";
	private const string m_AverageScoresKey				= "RateMeRulesAverageScore";

	// Internal Data
	List<int> m_AverageScores = new List<int>();

	public override void SetupRules()
	{
		if(!PlayerPrefs.HasKey(m_RunsMadeSinceInstallOrUpdateKey))
		{
			PlayerPrefs.SetInt(m_RunsMadeSinceInstallOrUpdateKey, 0);
		}

		if(PlayerPrefs.HasKey(m_AverageScoresKey))
		{
			DeserialiseAverageScores();
		}
		else
		{
			PlayerPrefs.SetString(m_AverageScoresKey, string.Empty);
			m_AverageScores.Clear();
		}
	}

	public override void OnVersionUpgraded()
	{
		PlayerPrefs.SetInt(m_RunsMadeSinceInstallOrUpdateKey, 0);

		PlayerPrefs.SetString(m_AverageScoresKey, string.Empty);
		m_AverageScores.Clear();
	}

	/// <summary>
	/// With the defaults, fewer than 3 runs never pass, 6 or more always pass, and runs in between
	/// pass only on a good enough last score.
	/// </summary>
	public override bool PassRulesForFirstRequest()
	{
		// check to see if at anytime over the next run we should make the rate me request
		if(AreAnyPopupShowing())
			return false;

		int gamesPlayed = PlayerPrefs.GetInt(m_RunsMadeSinceInstallOrUpdateKey);
		if(gamesPlayed >= m_ForcePromptAfterRunNo)
			return true;
		else if(gamesPlayed >= m_NumRunsBeforeFirstRequestAttempt)
		{
			float averageScore = GetAverageScore();
			// Needs at least as many stored scores as the run threshold. A zero average, including
			// an empty list, never passes.
			if(averageScore > 0 && m_AverageScores.Count >= m_NumRunsBeforeFirstRequestAttempt)
			{
				float runScore = m_AverageScores[m_AverageScores.Count - 1];
				float proportion = runScore / averageScore;
				// The average includes the latest score and uses integer division. For scores 100,
				// 100 and 200 it is 400 / 3 = 133, and 200 / 133 is about 1.50, which is at least
				// 1.4, so the check passes.
				if(proportion >= 1.0f + (m_ShowIfScoreIsBetterThanAverageByPercentage / 100.0f))
					return true;
			}
		}
		return false;
	}

	public override bool PassRulesForNewVersionRequest() 
	{
		return PassRulesForFirstRequest();
	}

	public override bool PassRulesForReRequest()
	{
		// will only return true if we pass the rules for being able to re-request the dialog
		// either due to some expiry date or other criteria
		if(AreAnyPopupShowing())
			return false;

		// Compared in seconds, so the default 86400 means a day must pass since the last ask.
		int secondsSinceLastRequest = cRateMeManager.GetInstance().GetTimeSinceLastAsked();
		if(secondsSinceLastRequest < m_TimeBetwenRequests)
			return false;
		return true;
	}


	bool AreAnyPopupShowing()
	{
		if(cPopupManager.GetInstance())
		{
			if(cPopupManager.GetInstance().AreAnyPopupsActive() || cPopupManager.GetInstance().AreAnyPopupsInQueue())
				return true;
		}
		return false;
	}

	/// <summary>
	/// Called per run; the counter stops growing once the manager no longer waits to ask.
	/// </summary>
	public void IncrementRuns()
	{
		if(cRateMeManager.GetInstance() == null)
			return;

		//only count this as a run where we haven't been sucessfully asked
		if(cRateMeManager.GetInstance().IsWaitingToBeAsked() == true)
		{
			int gamesPlayed = PlayerPrefs.GetInt(m_RunsMadeSinceInstallOrUpdateKey);
			gamesPlayed = gamesPlayed + 1;
			PlayerPrefs.SetInt(m_RunsMadeSinceInstallOrUpdateKey, gamesPlayed);
		}
	}

	public void AddNewScore(int score)
	{
		if(cRateMeManager.GetInstance() == null)
			return;

		//only count this as a run where we haven't been sucessfully asked
		if(cRateMeManager.GetInstance().IsWaitingToBeAsked() == true)
		{
			m_AverageScores.Add(score);
			// The whole list is rewritten to PlayerPrefs on each new score, so it grows by one
			// entry per recorded run until a reset.
			PlayerPrefs.SetString(m_AverageScoresKey, SerialiseAverageScores());
		}
	}

	// call at end of run and game to keep track of score
	public void AddNewScore()
	{
		if(cGameManager.GetInstance() == null)
			return;
		if(cSaveDataComponent_Stats.GetInstance() == null)
			return;

		// Takes the points scored in the current game from the stats component.
		int score = cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);
		AddNewScore(score);
	}

	int GetAverageScore()
	{
		int numItems = 0;
		int totalScore = 0;
		foreach(int score in m_AverageScores)
		{
			totalScore += score;
			numItems ++;
		}
		// With no scores totalScore is still 0, so this returns 0 and avoids dividing by zero.
		if(numItems == 0)
			return totalScore;
		return totalScore / numItems;
	}

	/// <summary>
	/// Joins the scores with commas and no spaces, for example 120 and 45 become "120,45".
	/// </summary>
	string SerialiseAverageScores()
	{
		string str = string.Empty;
		int i = 0;
		foreach(int score in m_AverageScores)
		{
			if(i>0)
				str += ",";
			str += score.ToString();
			i++;
		}
		return str;
	}

	void DeserialiseAverageScores()
	{
		m_AverageScores.Clear();

		string str = PlayerPrefs.GetString(m_AverageScoresKey);
		if(str.Length > 0)
		{
			string[] strParts = str.Split(new char[]{','});
			foreach(string strPart in strParts)
			{
				int	score = 0;
				// Parts that do not parse as integers are dropped, so a damaged entry shortens the
				// list instead of failing.
				if(int.TryParse(strPart, out score))
				{
					m_AverageScores.Add(score);
				}
			}
		}
	}
}
