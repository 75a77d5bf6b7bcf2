using UnityEngine;
using TMPro;
using ElneRex.FFSocial;

/// <summary>
/// One social player's entry, as a leaderboard row or the chase avatar: name, position (blank for 0) and
/// score. The service has no pictures, so the avatar is the name.
/// </summary>
public class cAvatarDisplay : MonoBehaviour
{
	public TextMeshProUGUI m_NameText;
	public TextMeshProUGUI m_PositionText;
	public TextMeshProUGUI m_ScoreText;

	public void ChangeSocialPlayer(cSocialPlayer player, eSocialType socialType, int position, cLeaderboardDisplay.eLeaderboardDisplayType displayType, string leaderboardName, int historyIndex)
	{
		if (m_NameText != null)
		{
			m_NameText.text = player.GetName();
		}
		if (m_PositionText != null)
		{
			m_PositionText.text = position > 0 ? position.ToString() : string.Empty;
		}
		UpdateScore(displayType == cLeaderboardDisplay.eLeaderboardDisplayType.ALL_TIME_HIGHSCORES ? player.GetHighscore(leaderboardName) : player.GetScore(leaderboardName, historyIndex));
	}

	public void UpdateScore(int score)
	{
		if (m_ScoreText != null)
		{
			m_ScoreText.text = score.ToString("#,##0");
		}
	}
}
