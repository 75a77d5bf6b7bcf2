using UnityEngine;

/// <summary>
/// The briefcase in the mystery box popup: OpenBriefcase plays its opening, then tells the popup to
/// reveal the prize.
/// </summary>
public class cMysteryBox3DObject : MonoBehaviour
{
	public Animation m_Animation;
	public string m_OpenAnimationName = "MysteryBriefcaseOpen";
	public float m_OpenTime = 1.0f;

	private cPopupMysteryBox m_Popup;
	private bool m_bOpening;
	private float m_fOpenTimer;

	public void SetPopup(cPopupMysteryBox popup)
	{
		m_Popup = popup;
		m_bOpening = false;
	}

	public void OpenBriefcase()
	{
		if (m_Animation != null)
		{
			m_Animation.Play(m_OpenAnimationName);
		}
		m_fOpenTimer = m_OpenTime;
		m_bOpening = true;
	}

	void Update()
	{
		if (m_bOpening)
		{
			m_fOpenTimer -= Time.deltaTime;
			if (m_fOpenTimer <= 0.0f)
			{
				m_bOpening = false;
				m_Popup.RevealPrize();
			}
		}
	}
}
