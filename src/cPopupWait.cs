/*
 * Shows a wait message with a timeout. Opening turns off the popup manager's graphic raycaster and
 * closing turns it back on. Updates raise the static OnShown event once the popup reaches its
 * shown state and close the popup after m_Timeout seconds. The static Shown flag is shared by
 * every instance and cleared on close.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cPopupWait : cPopupBase
{
	public TextMeshProUGUI m_TitleComponent;
	public TextMeshProUGUI m_BodyComponent;
	public TextMeshProUGUI m_ButtonTextComponent;

	[Multiline]
	public string m_Body = string.Empty;

	public string m_ButtonText = string.Empty;

	[Tooltip("If there is a problem and this screen stays visible, how long till it auto-dismisses itself?")]
	public float m_Timeout = 60;

	private float m_Timer;

	/// <summary>
	/// Invoked when this popup is shown and animated in.
	/// </summary>
	public static System.Action OnShown = ()=>{};

	/// <summary>
	/// Checks if this popup is still in view.
	/// </summary>
	private static bool m_Shown = false;
	
	/// <summary>
	/// Queries if the popup is still in view.
	/// </summary>
	public static bool Shown
	{
		get { return m_Shown; }
	}

	public override bool SetupPopup()
	{
		UpdateContents();
		return true;
	}

	protected override void UpdateContents()
	{
		m_Timer = 0.0f;

		if(m_TitleComponent != null && !string.IsNullOrEmpty(m_Title))
		{
			m_TitleComponent.text = m_Title;
		}

		if(m_BodyComponent != null && !string.IsNullOrEmpty(m_Body))
		{
			m_BodyComponent.text = m_Body;
		}

		if(m_ButtonTextComponent != null && !string.IsNullOrEmpty(m_ButtonText))
		{
			m_ButtonTextComponent.text = m_ButtonText;
		}
	}

	protected override void UpdatePopup()
	{
		// The flag limits OnShown to one call per showing, even though UpdatePopup runs
		// repeatedly.
		if( !m_Shown && GetPopupState() == ePopupState.POPUP_SHOWN)
		{
			m_Shown = true;
			OnShown.Invoke();
		}

		m_Timer += Time.deltaTime;
		
		if(m_Timer > m_Timeout)
		{
			m_Timer = 0.0f;
			ClosePopup();
		}
	}

	public override bool OpenPopup(bool immediate = false)
	{
		cPopupManager.GetInstance().EnableGraphicRaycaster(false);

		return base.OpenPopup(immediate);
	}

	public override void ClosePopup(bool immediate = false)
	{
		// The raycaster is re-enabled after the base close, and Shown goes false so the next open
		// can fire OnShown again.
		base.ClosePopup(immediate);

		cPopupManager.GetInstance().EnableGraphicRaycaster(true);

		m_Shown = false;
	}
}
