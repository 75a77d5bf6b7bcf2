using UnityEngine;
using TMPro;

using ElneRex;
using ElneRex.FFSocial;

public class cProjectorHighscore : MonoBehaviour
{
	///Optional: if this is left as null the start function will automatically find it. 
	public TextMeshProUGUI m_HighscoreText;

	///The name of the leaderboard as defined in the social manager. This component will lookup the actual GameCenterleaderboard ID
	public string m_GetFromLeaderboard = "Main";

	///How often we update the highscore in seconds
	public float m_RefreshRate = 2f;

	float m_Timer;

	// Use this for initialization
	void Start () 
	{
		if(m_HighscoreText == null)
		{
			m_HighscoreText = GetComponent<TextMeshProUGUI>();
		}
	}

	void OnEnable ()
	{
		m_Timer = m_RefreshRate;
	}

	void Update ()
	{
		m_Timer += Time.deltaTime;

		// The timer starts at the refresh rate when enabled, so the first frame after OnEnable
		// reads the score at once.
		if(m_Timer > m_RefreshRate)
		{
			m_Timer = 0f;

			if(cSocialPlayerManager.GetInstance() != null)
			{
				int score = cSocialPlayerManager.GetInstance().GetMe().GetHighscore(m_GetFromLeaderboard);

				if(m_HighscoreText != null)
				{
					// A score of zero shows as empty text, not "0".
					if(score == 0f)
					{
						m_HighscoreText.text = string.Empty;
					}
					else
					{
						// The format inserts group separators, e.g. 12345 shows as "12,345".
						m_HighscoreText.text = score.ToString("#,##0");
					}
				}
			}
		}
	}
}
