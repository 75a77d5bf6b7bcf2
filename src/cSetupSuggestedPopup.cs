/*
 * Finds the upgrade suggested-purchase popup by name and tells it which upgrade item to show.
 */
using UnityEngine;

public class cSetupSuggestedPopup : MonoBehaviour {

	public void SetupSuggestedPopup(string item)
	{
		if(cPopupManager.GetInstance() != null)
		{
			// A direct cast throws if the popup found is another type, while a null result passes
			// through.
			cPopupSuggestedPurchase_Upgrade sug_purch = (cPopupSuggestedPurchase_Upgrade)cPopupManager.GetInstance().GetPopup("popup_Suggested_Purchase_Upgrade");

			if(sug_purch != null)
			{
				sug_purch.ShowUpgradeType(item);
			}
		}
	}
}
