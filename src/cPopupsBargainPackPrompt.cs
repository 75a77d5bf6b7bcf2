/*
 * Prompts for a bargain pack. Buying or ignoring logs a custom suggested-purchase event, unless
 * the top overlay page group is showing the "deals" page, and then closes the popup. The back
 * sound plays on ignore.
 */
using UnityEngine;

public class cPopupsBargainPackPrompt : cPopupBase 
{
	public override bool SetupPopup ()
	{
		UpdateContents();
		return true;
	}
	
	protected override void UpdateContents()
	{
	}

	public void SuccessfulPurchase()
	{
		if( ShouldReportAnalytics())
		{
			cAnalyticsManager.GetInstance().LogEvent( "Custom Suggested Purchase Popup", 
													 "Type", "Bargain Pack Prompt",
													 "Purchased", "Bargain Pack Prompt",
													 "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		}
		ClosePopup();
	}
	
	public void IgnorePurchase()
	{
		if( ShouldReportAnalytics())
		{
			cAnalyticsManager.GetInstance().LogEvent( "Custom Suggested Purchase Popup", 
													 "Type", "Bargain Pack Prompt",
													 "Ignored", "Bargain Pack Prompt",
													 "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		}
		cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BACK, null, true);
		ClosePopup();
	}
	
	private bool ShouldReportAnalytics()
	{
		// With no overlay page group open, analytics are always reported.
		if( cUIManager.GetInstance().GetTopMostPageGroupOfType( cUIPageGroup.eGroupType.GROUP_TYPE_OVERLAY) != null)
		{
			string currentPage = cUIManager.GetInstance().GetTopMostPageGroupOfType( cUIPageGroup.eGroupType.GROUP_TYPE_OVERLAY).GetCurrentPage();
			// The exact page name "deals" is the only case that suppresses logging.
			if( currentPage == "deals")
			{
				return false;
			}
		}
		
		return true;
	}
}
