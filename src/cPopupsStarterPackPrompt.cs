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

public class cPopupsStarterPackPrompt : cPopupBase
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
		string analyticsLocation = GetAnalyticsLocation();
		cAnalyticsManager.GetInstance().LogEvent("Custom Suggested Purchase Popup", 
		                                                     new string[]{"Type", analyticsLocation,
																				"Purchased", analyticsLocation, 
				                                          						"Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory()}
		                                                    );

		ClosePopup();
	}

	public void IgnorePurchase()
	{
		string analyticsLocation = GetAnalyticsLocation();
		cAnalyticsManager.GetInstance().LogEvent("Custom Suggested Purchase Popup", 
		                                                     new string[]{"Type", analyticsLocation,
																				"Ignored", analyticsLocation, 
				                                          						"Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory()}
		                                                    );
		cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_BACK);

		ClosePopup();
	}

	string GetAnalyticsLocation()
	{
		cUIPageGroup overlay = cUIManager.GetInstance().GetTopMostPageGroupOfType(cUIPageGroup.eGroupType.GROUP_TYPE_OVERLAY);

		if(overlay != null)
		{
			if(overlay.GetCurrentPage() == "deals")
			{
				return "Starter Pack Prompt - Deals Page";
			}
			else
			{
				return "Starter Pack Prompt - Store";
			}
		}
		else
		{
			return "Starter Pack Prompt - Main Hub";
		}
	}
}
