/*
 * Drives the 3-2-1-GO countdown shown when a game starts or resumes from pause. StartCounter picks
 * a first state and a delay, then CountDown runs every 0.4 seconds through InvokeRepeating,
 * showing one image with a sound per step and advancing the state by one. After GO it unpauses the
 * game if the counter began from a pause, and on reaching OFF it hides the page and stops invoking
 * itself. PauseCounter parks the state so CountDown does nothing until it is resumed.
 */
using UnityEngine;

public class cStartCounter : MonoBehaviour 
{
	/// <summary>
	/// Indices 0 to 3 hold the images for three, two, one and GO.
	/// </summary>
	public cStartCounterImageScale[] m_pImage = new cStartCounterImageScale[4];

	float m_fStartCounterTimer = 0.0f;
	bool  m_bGamePaused = false;

	/// <summary>
	/// CountDown relies on this order, moving to the next value each tick until it reaches OFF.
	/// </summary>
	enum e321GO
	{
		DELAYED_START,
		THREE,
		TWO,
		ONE,
		GO,
		IDLE,
		OFF,
	};

	e321GO m_CounterPausedState = e321GO.OFF;
	e321GO m_StartCounterState = e321GO.OFF;

	public void StartCounter(bool bGamePaused, bool gameStart)
	{
		if (cGameManager.GetInstance().m_TutorialManager.m_bTutorialEnabled && cGameManager.GetInstance().m_bGamePausedByTutorial)
			return;

		m_CounterPausedState = e321GO.OFF;
		m_bGamePaused = bGamePaused;
		if ( bGamePaused ) 
		{
			m_StartCounterState = e321GO.THREE;
			m_fStartCounterTimer = 0.5f;
		}
		else if (gameStart)
		{
            // DELAYED_START shows nothing; it only spends one tick before THREE.
            m_StartCounterState = e321GO.DELAYED_START;
            m_fStartCounterTimer = 0.8f;
        }
		// With neither flag set, the state and delay are left from before, so the repeating call
		// continues from the state that was current.
		CancelInvoke();
		InvokeRepeating("CountDown", m_fStartCounterTimer, 0.4f);
	}

	public void CancelCounter()
	{
		if ( cUIManager.GetInstance().IsPageVisibleOrBecomingVisible("ingame_321GO_Page") )
		{
			cUIManager.GetInstance().HidePage("ingame_321GO_Page", false);
		}
		m_StartCounterState = e321GO.OFF;
		m_fStartCounterTimer = 0.0f;
		if ( m_bGamePaused )
		{
			cGameManager.GetInstance().SetPause( false );
		}
		m_bGamePaused = false;
		for (int i = 0; i < m_pImage.Length; i++)
		{
			if (m_pImage[i].gameObject.activeSelf)
			{
				m_pImage[i].Disable();
			}
		}
		CancelInvoke();
	}

	public bool IsPaused()
	{
		return !( m_CounterPausedState == e321GO.OFF );
	}

	public bool IsShowing()
	{
		return !( m_StartCounterState == e321GO.OFF );
	}

	public void PauseCounter( bool bPaused )
	{
		if ( bPaused )
		{
			// If the counter is OFF, the saved state is OFF, so IsPaused stays false.
			m_CounterPausedState = m_StartCounterState;
			m_StartCounterState = e321GO.IDLE;
		}
		else
		{
			m_StartCounterState = m_CounterPausedState;
			m_CounterPausedState = e321GO.OFF;
		}
	}

	void CountDown()
	{
		// don't count down while paused or during an ad
		if ( m_CounterPausedState != e321GO.OFF || cGameManager.GetInstance().IsAdShowing() )
			return;


		if ( m_StartCounterState == e321GO.THREE )
		{
			cUIManager.GetInstance().TryShowPage("ingame_321GO_Page", false);
			m_pImage[0].gameObject.SetActive(true);
			m_pImage[0].FadeIn();

			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.COUNTER_TICK);
		}
		else if ( m_StartCounterState == e321GO.TWO )
		{
			m_pImage[1].gameObject.SetActive(true);
			m_pImage[1].FadeIn();
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.COUNTER_TICK);
		}
		else if ( m_StartCounterState == e321GO.ONE )
		{
            m_pImage[2].gameObject.SetActive(true);
            m_pImage[2].FadeIn();
            cAudioManager.instance.TryPlaySound(cAudioManager.eSound.COUNTER_TICK);
		}
		else if ( m_StartCounterState == e321GO.GO )
		{
            m_pImage[3].gameObject.SetActive(true);
            m_pImage[3].FadeIn();
            cAudioManager.instance.TryPlaySound(cAudioManager.eSound.COUNTER_GO);
		}
		else if ( m_StartCounterState == e321GO.IDLE )
		{
			// Unpauses the game only when this counter was started from a pause.
			if ( m_bGamePaused )
			{
				cGameManager.GetInstance().SetPause( false );
			}
			m_bGamePaused = false;
		}
		else if ( m_StartCounterState == e321GO.OFF )
		{
			cUIManager.GetInstance().HidePage("ingame_321GO_Page", false);
			CancelInvoke();
		}

		if ( m_StartCounterState != e321GO.OFF )
		{
			m_StartCounterState = (e321GO)((int)m_StartCounterState + 1);
		}
	}
}
