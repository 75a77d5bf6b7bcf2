/*
 * Presents a fixed special-item offer whose setup has no content to update. The two handlers log
 * whether the offer was bought or ignored and then close, and the back sound plays only on ignore.
 */
using UnityEngine;

public class cPopupSuggestedPurchase_GemCloner : cPopupBase 
{
	public override bool SetupPopup ()
	{
		UpdateContents();
		return true;
	}
	
	/// <summary>
	/// No runtime data is read, so setup does nothing.
	/// </summary>
	protected override void UpdateContents()
	{
	}	

	public void SuccessfulPurchase()
	{
		cAnalyticsManager.GetInstance().LogEvent( "Suggested Purchase", 
												 "Type", "Special Item",
												 "Purchased", "Special Item - Gem Cloner",
												 "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		ClosePopup();
	}
	
	public void IgnorePurchase()
	{
		cAnalyticsManager.GetInstance().LogEvent( "Suggested Purchase", 
												 "Type", "Special Item",
												 "Ignored", "Special Item - Gem Cloner",
												 "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BACK, null, true);
		ClosePopup();
	}	
}
