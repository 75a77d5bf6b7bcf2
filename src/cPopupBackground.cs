using UnityEngine;

/// <summary>
/// The shade behind popups, faded in and out by cPopupManager over a short time in unscaled time.
/// </summary>
public class cPopupBackground : MonoBehaviour
{
	private enum eState
	{
		HIDDEN,
		SHOWING,
		SHOWN,
		HIDING
	}

	public float m_fFadeTime = 0.25f;

	private eState m_State = eState.HIDDEN;
	private float m_fTimer;

	public void ShowBackground(bool immediate)
	{
		gameObject.SetActive(true);

		if (m_State != eState.SHOWN)
		{
			SetState(eState.SHOWING, immediate);
		}
	}

	public void HideBackground(bool immediate)
	{
		SetState(eState.HIDING, immediate);
	}

	public bool IsVisible()
	{
		return m_State == eState.SHOWN;
	}

	public bool IsBecomingVisible()
	{
		return m_State == eState.SHOWING;
	}

	// A hidden background left active is switched off; a fade under way is left alone.
	public void RecoverFromError()
	{
		if (m_State == eState.HIDDEN)
		{
			gameObject.SetActive(false);
		}
	}

	private void SetState(eState state, bool immediate)
	{
		m_State = state;
		m_fTimer = m_fFadeTime;

		if (immediate || !gameObject.activeInHierarchy)
		{
			Fade(m_fFadeTime);
		}
	}

	private void Fade(float deltaTime)
	{
		m_fTimer -= deltaTime;

		if (m_fTimer > 0.0f)
		{
			return;
		}

		if (m_State == eState.SHOWING)
		{
			m_State = eState.SHOWN;
		}
		else if (m_State == eState.HIDING)
		{
			m_State = eState.HIDDEN;
			gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		Fade(Time.unscaledDeltaTime);
	}
}
