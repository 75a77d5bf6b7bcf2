/*
 * Shows a timed sync notice. Setup resets the timer and copies any non-empty title, body and
 * button strings into their text fields. Each update then counts time and closes the popup after
 * the recheck delay or the timeout.
 */
using UnityEngine;
using TMPro;


public class cPopupSync : cPopupBase
{
	public TextMeshProUGUI m_TitleComponent;

	public TextMeshProUGUI m_BodyComponent;

	public TextMeshProUGUI m_ButtonTextComponent;

	[Multiline]
	public string m_Body = string.Empty;

	public string m_ButtonText = string.Empty;

	/// <summary>
	/// Lets the recheck close fire only once per showing; UpdateContents clears it.
	/// </summary>
	private bool m_HasRechecked;

	private float m_Timer;

	[Tooltip("If there is a problem and this screen stays visible, how long till it auto-dismisses itself?")]
	public float m_Timeout = 60;

	public float m_RecheckTime = 7;

	public override bool SetupPopup()
    {
		UpdateContents();

		return true;
	}

	protected override void UpdateContents()
    {
		m_Timer = 0.0f;
		m_HasRechecked = false;

		if (m_TitleComponent != null && !string.IsNullOrEmpty(m_Title))
        {
			m_TitleComponent.text = m_Title;
		}

		if (m_BodyComponent != null && !string.IsNullOrEmpty(m_Body))
        {
			m_BodyComponent.text = m_Body;
		}

		if (m_ButtonTextComponent != null && !string.IsNullOrEmpty(m_ButtonText))
        {
			m_ButtonTextComponent.text = m_ButtonText;
		}
	}

	protected override void UpdatePopup()
    {
		m_Timer += Time.deltaTime;

		// With the defaults the first close comes after 7 seconds. The timer then restarts, so if
		// updates continue, the timeout closes the popup again 60 seconds later.
		if (m_Timer > m_RecheckTime && !m_HasRechecked)
        {
			m_HasRechecked = true;
			m_Timer = 0.0f;
			ClosePopup();
		}

		if (m_Timer > m_Timeout)
        {
			m_Timer = 0.0f;
			ClosePopup();
		}
	}
}
