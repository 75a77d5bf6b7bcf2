/*
 * Shows the currently suggested purchase, as a string from the suggested purchase manager, in an
 * optional text field.
 */
using UnityEngine;
using TMPro;

public class cPopupSuggestedPurchase_Placeholder : cPopupBase 
{
	public TextMeshProUGUI m_PlaceholderType;

	public override bool SetupPopup ()
	{
		UpdateContents();
		return true;
	}
	
	protected override void UpdateContents()
	{
		if (m_PlaceholderType != null)
		{
			m_PlaceholderType.text = cSuggestedPurchaseManager.GetInstance().GetSuggestedPurchaseAsString();
		}
	}	
}
