using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One prize line of the mystery briefcase popup: icon, amount and name.
/// </summary>
public class cMysteryBoxInfoBox : MonoBehaviour
{
	public Image m_Icon;
	public TextMeshProUGUI m_AmountText;
	public TextMeshProUGUI m_TitleText;

	public void ChangeIcon(Sprite icon)
	{
		m_Icon.sprite = icon;
	}

	public void ChangeAmount(int amount)
	{
		m_AmountText.text = amount.ToString("#,##0");
	}

	public void ChangeTitle(string title)
	{
		m_TitleText.text = title;
	}
}
