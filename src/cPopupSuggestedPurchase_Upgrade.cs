/*
 * Shows one upgrade offer from a set of prepared store entries. ShowUpgradeType activates the
 * entry whose object name matches, refreshes it and remembers the name for the analytics logged on
 * purchase or ignore. Disabling the popup hides every entry again.
 */
using UnityEngine;

public class cPopupSuggestedPurchase_Upgrade : cPopupBase 
{
	[Tooltip("This is the store upgrade categories in this popup")]
	public GameObject[]									m_StoreUpgradeItems;

	/// <summary>
	/// Set by ShowUpgradeType even when no entry matched, so analytics report the requested name
	/// exactly as given.
	/// </summary>
	private string m_CurrentUpgradeType;

	private void OnDisable()
	{
		// Hiding every entry here means each showing starts with none active until ShowUpgradeType
		// picks one.
		foreach(GameObject gadget in m_StoreUpgradeItems)
		{
			if( gadget != null && gadget.gameObject != null)
			{
				gadget.gameObject.SetActive(false);
			}
		}
	}
	
	public override bool SetupPopup ()
	{
		UpdateContents();
		
		return true;
	}
	
	protected override void UpdateContents()
	{
	}
		
	public void ShowUpgradeType( string upgradeName)
	{
		foreach(GameObject gadget in m_StoreUpgradeItems)
		{
			if( gadget != null && gadget.gameObject != null)
			{
				// The match on the GameObject name ignores case, so "Magnet" selects an entry
				// named "magnet".
				if( string.Compare( gadget.gameObject.name, upgradeName, true) == 0)
				{
					gadget.gameObject.SetActive(true);
					//Refresh it in this case so that it displays the correct stuff
					cStoreItemUpgrade storeUpgrade = gadget.gameObject.GetComponentInChildren<cStoreItemUpgrade>();
					if( storeUpgrade != null)
					{
						storeUpgrade.Refresh();
					}
				}
				else
				{
					gadget.gameObject.SetActive(false);
				}
			}
		}
		
		m_CurrentUpgradeType = upgradeName;
	}

	public void SuccessfulPurchase()
	{
		cAnalyticsManager.GetInstance().LogEvent( "Suggested Purchase", 
		                                          "Type", "Gadget",
		                                          "Purchased", "Gadget - " + m_CurrentUpgradeType,
		                                          "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		
	}
	
	public void IgnorePurchase()
	{
		cAnalyticsManager.GetInstance().LogEvent( "Suggested Purchase", 
		                                          "Type", "Gadget",
		                                          "Ignored", "Gadget - " + m_CurrentUpgradeType,
		                                          "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		
		cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BACK, null, true);
		ClosePopup();
	}
}
