using System;
using UnityEngine;

/// <summary>
/// A UI page: shown and hidden by cUIManager by its GameObject name, with a short transition in
/// unscaled time. It belongs to the cUIPageGroup it sits under.
/// </summary>
public class cUIPage : MonoBehaviour
{
	private enum eTransition
	{
		NONE,
		SHOWING,
		HIDING
	}

	public static event Action<string> OnPageShow = delegate {};
	public static event Action<string> OnPageHide = delegate {};
	public static event Action OnPageClosedViaBackButton = delegate {};

	public float m_fTransitionTime = 0.25f;

	// The back key closes the top-most visible page that has this set.
	public bool m_CloseOnBackButton = false;

	private cUIPageGroup m_PageGroup;
	private eTransition m_Transition = eTransition.NONE;
	private float m_fTimer;

	public void Setup()
	{
		for (Transform parent = transform.parent; parent != null && m_PageGroup == null; parent = parent.parent)
		{
			m_PageGroup = parent.GetComponent<cUIPageGroup>();
		}

		if (m_PageGroup != null)
		{
			m_PageGroup.AddPage(this);
		}
	}

	public cUIPageGroup GetPageGroup()
	{
		return m_PageGroup;
	}

	public void ShowPage(bool immediate)
	{
		if (m_PageGroup != null)
		{
			m_PageGroup.PageShowing(this, immediate);
		}

		gameObject.SetActive(true);
		StartTransition(eTransition.SHOWING, immediate);
		OnPageShow(name);
	}

	/// <summary>
	/// A silent hide raises no OnPageHide.
	/// </summary>
	public void HidePage(bool immediate, bool silent)
	{
		if (!gameObject.activeSelf || (m_Transition == eTransition.HIDING && !immediate))
		{
			return;
		}

		if (m_Transition != eTransition.HIDING && !silent)
		{
			OnPageHide(name);
		}

		StartTransition(eTransition.HIDING, immediate);
	}

	public void FadeObject(bool fadeIn)
	{
		if (fadeIn)
		{
			ShowPage(false);
		}
		else
		{
			HidePage(false, false);
		}
	}

	public void CloseViaBackButton()
	{
		HidePage(false, false);
		OnPageClosedViaBackButton();
	}

	// Visible means on screen and arrived, which includes a page that is becoming hidden.
	public bool IsVisible()
	{
		return gameObject.activeInHierarchy && m_Transition != eTransition.SHOWING;
	}

	public bool IsVisibleOrBecomingVisible()
	{
		return gameObject.activeInHierarchy && m_Transition != eTransition.HIDING;
	}

	public bool IsBecomingVisible()
	{
		return m_Transition == eTransition.SHOWING;
	}

	public bool IsBecomingHidden()
	{
		return m_Transition == eTransition.HIDING;
	}

	private void StartTransition(eTransition transition, bool immediate)
	{
		m_Transition = transition;
		m_fTimer = m_fTransitionTime;

		// An inactive hierarchy gets no Update, so the transition would never end.
		if (immediate || !gameObject.activeInHierarchy)
		{
			EndTransition();
		}
	}

	private void EndTransition()
	{
		if (m_Transition == eTransition.HIDING)
		{
			gameObject.SetActive(false);
		}

		m_Transition = eTransition.NONE;
	}

	private void Update()
	{
		if (m_Transition != eTransition.NONE)
		{
			m_fTimer -= Time.unscaledDeltaTime;

			if (m_fTimer <= 0.0f)
			{
				EndTransition();
			}
		}
	}

	private void OnDisable()
	{
		m_Transition = eTransition.NONE;
	}
}
