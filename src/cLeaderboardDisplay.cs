using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using ElneRex.FFSocial;

/// <summary>
/// Shows a leaderboard's social players, sorted by score, in its child cAvatarDisplay rows; rows beyond
/// the players are hidden. A requested refresh runs on the next frame it is active, then
/// m_OnRefreshComplete is raised.
/// </summary>
public class cLeaderboardDisplay : MonoBehaviour
{
	public enum eLeaderboardDisplayType
	{
		ALL_TIME_HIGHSCORES,
		WEEKLY_SCORES
	}

	public string m_LeaderboardName = "Main";
	public eLeaderboardDisplayType m_DisplayType;
	public int m_HistoryIndex;
	public eSocialType[] m_SocialTypes;
	public UnityEvent m_OnRefreshComplete = new UnityEvent();

	private bool m_bRefreshRequested;

	public List<eSocialType> GetSocialTypes()
	{
		return new List<eSocialType>(m_SocialTypes);
	}

	public void SetHistoryIndex(int historyIndex)
	{
		m_HistoryIndex = historyIndex;
	}

	public void RequestRefresh(bool bForce)
	{
		m_bRefreshRequested = true;
	}

	void Update()
	{
		if (m_bRefreshRequested && cSocialPlayerManager.GetInstance() != null)
		{
			m_bRefreshRequested = false;
			Refresh();
		}
	}

	void Refresh()
	{
		cSocialPlayerManager manager = cSocialPlayerManager.GetInstance();
		int historyIndex = (m_DisplayType == eLeaderboardDisplayType.ALL_TIME_HIGHSCORES) ? -1 : m_HistoryIndex;
		manager.SortListByScore(m_LeaderboardName, historyIndex, cSocialPlayerManager.eEqualResult.ME_FIRST);

		int numPlayers = manager.GetNumberOfSocialPlayersForSocialService(m_SocialTypes);
		cAvatarDisplay[] rows = GetComponentsInChildren<cAvatarDisplay>(true);
		for (int i = 0; i < rows.Length; ++i)
		{
			rows[i].gameObject.SetActive(i < numPlayers);
			if (i < numPlayers)
			{
				rows[i].ChangeSocialPlayer(manager.GetPlayerAtIndexForSocialService(i, m_SocialTypes), m_SocialTypes[0], i + 1, m_DisplayType, m_LeaderboardName, m_HistoryIndex);
			}
		}
		m_OnRefreshComplete.Invoke();
	}
}
