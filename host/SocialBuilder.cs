// The friends page (all-time board of the player and friends) opened from the hub, and the run's score handed to the results page's share button.
using UnityEngine;
using UnityEngine.UI;
using ElneRex.FFSocial;

namespace Host
{
	public static class SocialBuilder
	{
		public static void Menu(GameObject ui, cUIPage hub, cUIPage friendsPage)
		{
			cLeaderboardDisplay board = Make.Add<cLeaderboardDisplay>("Leaderboard", friendsPage.gameObject);
			board.m_DisplayType = cLeaderboardDisplay.eLeaderboardDisplayType.ALL_TIME_HIGHSCORES;
			board.m_SocialTypes = new[] { eSocialType.SOCIAL_SELF, eSocialType.SOCIAL_FACEBOOK };
			for (int i = 1; i <= 5; i++)
			{
				cAvatarDisplay row = Make.Add<cAvatarDisplay>("Row_" + i, board.gameObject);
				row.m_PositionText = Make.Text("Position", row.gameObject);
				row.m_NameText = Make.Text("Name", row.gameObject);
				row.m_ScoreText = Make.Text("Score", row.gameObject);
			}
			GameObject friends = hub.transform.Find("Friends").gameObject;
			cFriendsButtonPressed pressed = friends.AddComponent<cFriendsButtonPressed>();
			friends.GetComponent<Button>().onClick.AddListener(() => { pressed.OnFriendsPageOpened(); board.RequestRefresh(true); });

			ui.transform.Find("pause_ui/Results_Results/Share").gameObject.AddComponent<cRunScoreShare>();
		}
	}
}
