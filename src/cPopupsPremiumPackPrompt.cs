#if AMAZON && (UNITY_ANDROID || UNITY_AMAZON)
#define ANDROID_OVERRIDE
#endif

#if M4A && (UNITY_ANDROID || UNITY_AMAZON)
#define ANDROID_OVERRIDE
#endif

#if UNITY_ANDROID
#if !ANDROID_OVERRIDE
using Soomla.Store;
#endif
#endif

using UnityEngine;
using UnityEngine.UI;

public class cPopupsPremiumPackPrompt : cPopupBase
{
	public override bool SetupPopup ()
	{
		UpdateContents();
		return true;
	}

	protected override void UpdateContents ()
	{
	}

	public void SuccessfulPurchase()
	{
		if(ShouldReportAnalytics())
		{
			cAnalyticsManager.GetInstance().LogEvent("Custom Suggested Purchase Popup", 
			                                                     new string[]{"Type", "Premium Pack Prompt",
																				"Purchased", "Premium Pack Prompt", 
				                                          						"Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory()}
			                                                    );
		}

		ClosePopup();
	}

	public void IgnorePurchase()
	{
		if(ShouldReportAnalytics())
		{
			cAnalyticsManager.GetInstance().LogEvent("Custom Suggested Purchase Popup", 
			                                                     new string[]{"Type", "Premium Pack Prompt",
																				"Ignored", "Premium Pack Prompt", 
				                                          						"Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory()}
			                                                    );
		}

                cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_BACK);
        	
		ClosePopup();
	}

	//Avoids logging analytics about the popup when its shown from the deals popup. 
	private bool ShouldReportAnalytics()
	{
		//Because this can be shown in various different environments we might need to do different things
		//Assume normal for now
		cUIPageGroup overlay = cUIManager.GetInstance().GetTopMostPageGroupOfType(cUIPageGroup.eGroupType.GROUP_TYPE_OVERLAY);

		if(overlay != null && overlay.GetCurrentPage() == "deals")
		{
			//no analytics here. 
			return false;
		}

		//By default report it
		return true;
	}
}
