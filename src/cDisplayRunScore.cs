/*
 * Shows one run figure (score, high score, distance or gems) in a TextMeshPro label, with an
 * optional count-up from zero. OnEnable reads the figure into m_TargetScore. Update waits
 * m_TimeBeforeCountup seconds, then eases m_Score toward the target with a looping count-up sound,
 * and SetText formats each step. m_bPlaySound pairs each sound start with a single stop, either
 * when the count finishes or in OnDisable.
 */
using UnityEngine;
using TMPro;

public class cDisplayRunScore : MonoBehaviour
{
	public enum eScoreType
	{
		SCORE,
		HIGH_SCORE,
		DISTANCE,
		GEMS
	};

	public eScoreType m_ScoreType;

	public TextMeshProUGUI m_Text;

	///The name of the leaderboard as defined in the social manager. This component will lookup the actual GameCenterleaderboard ID
	[Tooltip("The leaderboard name is used for getting the highscore. If this element is for anything other than highscore you can leave this blank")]
	public string m_LeaderboardName = "Main";

	///If you want the number to animate counting up, specify how long this should take here.
	[Tooltip("If you want the number to animate counting up, specify how long this should take here.")]
	public float m_TimeToCount;

	///If you want the counter to remain at zero for a short while before counting, for how long
	[Tooltip("If you want the counter to remain at zero for a short while before counting, for how long")]
	public float m_TimeBeforeCountup;
	
	float m_Timer;
	float m_WaitTimer;
	int m_Score;
	int m_TargetScore;

    private bool m_bPlaySound;

	// Use this for initialization
	void Start ()
	{
		// Falls back to a label on the same GameObject.
		if(m_Text == null)
		{
			m_Text = GetComponent<TextMeshProUGUI>();
		}

		SetText();
	}

    void OnDisable()
    {
        if (m_bPlaySound)
        {
            m_bPlaySound = false;
            cAudioManager.instance.StopSound(cAudioManager.eSound.UI_SCORE_COUNT_UP, false);
        }
    }

	void OnEnable ()
	{
		// Returning here skips the read, so the label keeps whatever it showed before.
		if(cGameManager.GetInstance()==null)
		{
			return;
		}

		switch(m_ScoreType)
		{
		case eScoreType.SCORE:
			// If the stats instance is null, m_Score keeps its previous value.
			if(cSaveDataComponent_Stats.GetInstance() != null)
			{
				m_Score =  cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);
			} 
			break;
		case eScoreType.HIGH_SCORE:
			m_Score = ElneRex.FFSocial.cSocialPlayerManager.GetInstance().GetMe().GetHighscore(m_LeaderboardName);			
			break;
		case eScoreType.DISTANCE:
			m_Score = (int)cGameManager.GetInstance().m_fDistancePerRun;
			break;
		case eScoreType.GEMS:
			if(cSaveDataComponent_Stats.GetInstance() != null)
			{
				m_Score =  cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INTSTAT_GEMS_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);
			} 
			break;
		}

		//Start values
		m_Timer = 0f;
		m_WaitTimer = 0f;
		m_TargetScore = m_Score;

		// With no count time the fetched value stays in m_Score and is shown at once. Otherwise
		// the count starts from zero.
		if(m_TimeToCount > 0f)
		{
			m_Score = 0;
		}

		SetText();
	}

	// Update is called once per frame
	void Update ()
	{
		// Setting m_TimeBeforeCountup negative skips the wait. A value of 0 still skips one frame,
		// because m_WaitTimer starts at 0 and 0 <= 0.
		if(m_TimeBeforeCountup >= 0f && m_WaitTimer <= m_TimeBeforeCountup)
		{
			m_WaitTimer += Time.deltaTime;
			return;
		}

		if(m_TimeToCount > 0f)
		{
			if(m_Timer < m_TimeToCount)
			{
				m_Timer += Time.deltaTime;

				// The lerp starts from the current m_Score, not from zero, so the count eases out.
				// With a target of 1000, a count time of 1 and 0.1 s frames, it shows 100, then
				// 100 + 0.2 * 900 = 280, and so on.
				m_Score = (int)Mathf.Lerp((float)m_Score, (float)m_TargetScore, m_Timer / m_TimeToCount);

				SetText();

                if (!m_bPlaySound)
                {
                    m_bPlaySound = true;
                    cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_SCORE_COUNT_UP);
                }
			}

			// The int cast truncates, so the score can stop one short. Snapping here and moving
			// m_Timer past the end stops the lerp branch.
			if(Mathf.Abs(m_TargetScore - m_Score) <= 1)
			{
				m_Score			= m_TargetScore;
				m_Timer			= m_TimeToCount + 1f;
				SetText();

                if (m_bPlaySound)
                {
                    m_bPlaySound = false;
                    cAudioManager.instance.StopSound(cAudioManager.eSound.UI_SCORE_COUNT_UP, false);
                }
			}
		}
	}

	void SetText()
	{
		if(m_Text!=null)
		{
			if(m_ScoreType == eScoreType.DISTANCE)
			{
				// "#,##0" adds group separators for the current culture, so 12345 becomes
				// "12,345m" in English.
				m_Text.text = m_Score.ToString("#,##0") + "m";
			}
			else
			{
				m_Text.text = m_Score.ToString("#,##0");
			}
		}
	}
}
