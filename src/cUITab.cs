using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tab button: pressing its Button shows the tab's page (which hides the other pages of an
/// exclusive group) and raises OnTabPressed.
/// </summary>
[RequireComponent(typeof(Button))]
public class cUITab : MonoBehaviour
{
	public static event Action OnTabPressed = delegate {};

	public string m_PageName = string.Empty;

	private void Awake()
	{
		GetComponent<Button>().onClick.AddListener(TabPressed);
	}

	private void TabPressed()
	{
		cUIManager.GetInstance().TryShowPage(m_PageName);
		OnTabPressed();
	}
}
