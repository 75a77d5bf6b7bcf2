using UnityEngine;

/// <summary>
/// Base of every popup. cPopupManager opens it; it shows and hides over a short transition in
/// unscaled time, and once hidden it leaves the manager's active list and cleans up.
/// </summary>
public abstract class cPopupBase : MonoBehaviour
{
	public enum ePopupState
	{
		POPUP_HIDDEN,
		POPUP_SHOWING,
		POPUP_SHOWN,
		POPUP_HIDING
	}

	public string m_Title = string.Empty;
	public bool m_ShowOverOtherPopups = false;
	public bool m_AllowMultipleVersionsOfPopupInQueue = false;
	public bool m_CloseOnBackButton = true;
	public float m_fTransitionTime = 0.25f;

	private ePopupState m_PopupState = ePopupState.POPUP_HIDDEN;
	private float m_fTimer;

	/// <summary>
	/// Called as the popup opens; false refuses the opening.
	/// </summary>
	public abstract bool SetupPopup();

	protected virtual void UpdateContents()
	{
	}

	// Called every frame while the popup is showing or shown.
	protected virtual void UpdatePopup()
	{
	}

	// Called once the popup has closed.
	public virtual void Cleanup()
	{
	}

	public virtual void BackButtonPressed()
	{
		if (m_CloseOnBackButton)
		{
			ClosePopup();
		}
	}

	public virtual bool OpenPopup(bool immediate = false)
	{
		if (!SetupPopup())
		{
			return false;
		}

		gameObject.SetActive(true);
		SetState(ePopupState.POPUP_SHOWING, immediate);
		return true;
	}

	public virtual void ClosePopup(bool immediate = false)
	{
		if (m_PopupState == ePopupState.POPUP_HIDDEN || (m_PopupState == ePopupState.POPUP_HIDING && !immediate))
		{
			return;
		}

		SetState(ePopupState.POPUP_HIDING, immediate);
	}

	public bool ShowOverOtherPopups()
	{
		return m_ShowOverOtherPopups;
	}

	public bool AllowMultipleVersionsOfPopupInQueue()
	{
		return m_AllowMultipleVersionsOfPopupInQueue;
	}

	public bool IsPopupActive()
	{
		return m_PopupState != ePopupState.POPUP_HIDDEN;
	}

	protected ePopupState GetPopupState()
	{
		return m_PopupState;
	}

	private void SetState(ePopupState state, bool immediate)
	{
		m_PopupState = state;
		m_fTimer = m_fTransitionTime;

		if (immediate || !gameObject.activeInHierarchy)
		{
			EndTransition();
		}
	}

	private void EndTransition()
	{
		if (m_PopupState == ePopupState.POPUP_SHOWING)
		{
			m_PopupState = ePopupState.POPUP_SHOWN;
			return;
		}

		// Removed before Cleanup, so a Cleanup that queues this popup again is not refused.
		m_PopupState = ePopupState.POPUP_HIDDEN;
		gameObject.SetActive(false);
		cPopupManager.GetInstance().RemovePopupFromActiveList(gameObject.name);
		Cleanup();
	}

	private void Update()
	{
		if (m_PopupState == ePopupState.POPUP_SHOWING || m_PopupState == ePopupState.POPUP_HIDING)
		{
			m_fTimer -= Time.unscaledDeltaTime;

			if (m_fTimer <= 0.0f)
			{
				EndTransition();
			}
		}

		if (m_PopupState == ePopupState.POPUP_SHOWING || m_PopupState == ePopupState.POPUP_SHOWN)
		{
			UpdatePopup();
		}
	}
}
