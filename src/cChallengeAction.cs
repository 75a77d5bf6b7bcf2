using UnityEngine;

public class cChallengeAction : MonoBehaviour
{
	/// <summary>
	/// The message and leaderboard name are set per instance in the inspector.
	/// </summary>
	public string m_MessageToSend = "I just got a new highscore on Agent Dash! Think you can beat me?";

	///The name of the leaderboard as defined in the social manager. This component will lookup the actual GameCenterleaderboard ID
	[Tooltip("The name of the leaderboard as defined in the social manager. This component will lookup the actual GameCenterleaderboard ID")]
	public string m_LeaderboardName = "Main";

	/// <summary>
	/// Left empty, so a challenge button wired to this does nothing.
	/// </summary>
	public void OnChallenge ()
	{
	}
}
