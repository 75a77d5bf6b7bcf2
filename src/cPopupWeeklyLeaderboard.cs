using UnityEngine;
using System.Collections.Generic;
using TMPro;

using ElneRex;
using ElneRex.FFSocial;
using FFSocial = ElneRex.FFSocial;
using Sync = ElneRex.Sync;

/// <summary>
/// Weekly tournament results popup; it works out the player's place and gives any reward when
/// closed.
/// </summary>
public class cPopupWeeklyLeaderboard : cPopupBase
{
	public TextMeshProUGUI			m_RewardText;

	public string					m_RewardTextWhenNoAward = "You didn't win this week. Try again next week.";
	public string					m_RewardTextNotEnoughFriends = "Play against more friends to win prizes.";
	public string					m_RewardTextWithReward = "You've won";
	public int						m_MinNumberOfPlayersRequired = 3;

	private string					m_LeaderboardName = string.Empty;

	public override bool SetupPopup ()
	{
		UpdateContents();
		return true;
	}

	protected override void UpdateContents()
	{
		if( FFSocial.cSocialPlayerManager.GetInstance() != null)
		{
			if (m_RewardText != null)
			{
				// Starts with the no-reward text, replaced later only if a trophy is given or too
				// few friends played.
				m_RewardText.text = m_RewardTextWhenNoAward;
			}

			cLeaderboardDisplay leaderboard_display = gameObject.GetComponentInChildren<cLeaderboardDisplay>();
			m_LeaderboardName = leaderboard_display.m_LeaderboardName;
			int searchIndex = FFSocial.cSocialPlayerManager.GetInstance().GetShowWeeklyResultsIndex(m_LeaderboardName);

			//Loop back in time through all the results on which we need to show results  
			for( int weekIndex = searchIndex-1; weekIndex >= 0; --weekIndex)
			{
				if( weekIndex >= 0)
				{
					//Force each of the week results to be refreshed from the server so that we don't display any old info
					//for players who weren't on one of the results boards
					FFSocial.cSocialPlayerManager.GetInstance().GetMe().ForceScoreUpdate( 0, m_LeaderboardName, weekIndex);
				}
			}
			
			leaderboard_display.SetHistoryIndex( searchIndex);
			leaderboard_display.RequestRefresh(true);
		}
	}

	public override void ClosePopup(bool immediate = false)
	{
		// The reward is only handed over after the popup closes, whatever path closed it.
		base.ClosePopup(immediate);

		cWeeklyTournamentManager.GetInstance().ActuallyGiveReward();
	}

	/// <summary>
	/// Expected to run once the leaderboard has refreshed, since it reads scores for the displayed
	/// week.
	/// </summary>
	public void ActionAfterRefresh()
	{
		cLeaderboardDisplay leaderboard = gameObject.GetComponentInChildren<cLeaderboardDisplay>();
		if (leaderboard != null && cWeeklyTournamentManager.GetInstance() != null)
		{
			List<eSocialType>types = leaderboard.GetSocialTypes();
			int numPlayers = FFSocial.cSocialPlayerManager.GetInstance().GetNumberOfSocialPlayersForSocialService( types.ToArray());

            int numPeopleWithScore = 0;
            // Counts players with a score above zero for that week; only they count toward the
            // minimum.
            for (int i = 0; i < numPlayers; ++i)
            {
                if (FFSocial.cSocialPlayerManager.GetInstance().GetPlayerAtIndexForSocialService(i, types.ToArray()).GetScore(leaderboard.m_LeaderboardName, leaderboard.m_HistoryIndex) > 0)
                    ++numPeopleWithScore;
            }

			int minNumberOfPlayers = cWeeklyTournamentManager.GetInstance().GetMinNumberOfPlayersNeededForReward();
            if (minNumberOfPlayers > numPeopleWithScore)
			{
				if (m_RewardText != null)
				{
					m_RewardText.text = m_RewardTextNotEnoughFriends;
				}
			}
			else
			{
				//Find the index of the current player in the information we just requested
				for (int indexAll = 0; indexAll < numPeopleWithScore; ++indexAll)
				{
					if ((FFSocial.cSocialPlayerManager.GetInstance().GetPlayerAtIndexForSocialService(indexAll, types.ToArray())) == (FFSocial.cSocialPlayerManager.GetInstance().GetMe()))
					{
                        AwardTrophy(indexAll + 1, numPeopleWithScore);
						break;
					}
				}
			}
		}

		//Set the index back to today so the next time we come in here we start from the right place
		FFSocial.cSocialPlayerManager.GetInstance().ResetWeeklyResultsIndex(m_LeaderboardName);

		// Asks for an upload so the reset results index and any reward are saved.
		Sync.cFFDatabaseController.GetInstance().RequestDataUpload();
	}

    private void AwardTrophy(int position, int numPlayers)
    {
        //If the current player is one of the results on the list, check his position
		if (cWeeklyTournamentManager.GetInstance() != null)
		{
            string itemid = string.Empty;
            int amount = 0;
			//Award the item
			if (cWeeklyTournamentManager.GetInstance().GiveAward(position, numPlayers, out itemid, out amount))
			{
                cMissionManager.GetInstance().OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_WIN_A_MEDAL_WEEKLY_TOURNAMENT);

				if (m_RewardText != null)
				{
					//Setup the text
					Soomla.Store.VirtualItem reward_item = Soomla.Store.StoreInfo.GetItemByItemId(itemid);
					if (reward_item != null)
					{
						// Amounts use group separators, e.g. 12500 shows as "12,500".
						m_RewardText.text = m_RewardTextWithReward + " " + amount.ToString("#,##0") + " " + reward_item.Name;
					}
				}
				cAchievementManager.GetInstance().SetAchievementProgress(cAchievements.eAchievements.ACHIEVEMENT_NUMBER_ONE, 1.0f, forceSubmit: true);
				
				cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_WEEKLY_TOURNAMENT_WIN, allowDuplicates:true);
			}
		}
    }
}
