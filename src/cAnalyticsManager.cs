/*
 * Turns store, social and reward events into analytics calls on an AnalyticsInterface. A single
 * persistent instance subscribes to Facebook, native social, Soomla store and store-manager events
 * in Awake and removes them in OnDestroy. Each handler builds an event name and string arguments,
 * laid out mostly as alternating key and value strings, and passes them to a LogEvent overload.
 * The overload with a numeric sum sends to both Flurry and Countly, while the all-string one goes
 * through the interface's own LogEvent.
 */
using UnityEngine;

public class cAnalyticsManager : MonoBehaviour
{
	public AnalyticsInterface m_Interface;
	
	private static cAnalyticsManager m_Instance = null;
	// Use this for initialization
	void Awake()
	{
		// Only the first instance reports loading progress 2, survives scene loads and subscribes;
		// later copies are destroyed immediately.
		if(m_Instance == null)
		{
			if (cGameInit.m_Instance) {
				cGameInit.m_Instance.UpdateLoadingProgress (2f);
			}
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
			HookUpActions();
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	void Start ()
	{
		// Start runs after every Awake, so progress 4 follows the value set there.
		if (cGameInit.m_Instance) {
			cGameInit.m_Instance.UpdateLoadingProgress (4f);
		}
	}
	
	public static cAnalyticsManager GetInstance()
	{
		return m_Instance;
	}
	
	/// <summary>
	/// This list must stay in step with OnDestroy: every handler added here is removed there.
	/// </summary>
	private void HookUpActions()
	{
	    ElneRex.FFSocial.cFacebookManager.OnShareStorySuccess         += OnShareSuccess;
	    ElneRex.FFSocial.cFacebookManager.OnFBFirstEverLoginSuccess   += LogInFirstTimeFacebook;
	    ElneRex.FFSocial.cNativeSocialManager.OnFirstEverAuthenticatedSuccess += LogInfirstTimeGameCenter;
	    Soomla.Store.StoreEvents.OnMarketPurchase                   += onMarketPurchase;
	    Soomla.Store.StoreEvents.OnItemPurchased                    += onItemPurchased;
        ElneRex.Store.cFatStoreManager.OnGiveCurrencyForFree          += GiveCurrencyForFree;
        ElneRex.Store.cFatStoreManager.OnGiveItemForFree              += GiveItemForFree;


		Soomla.Store.StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		Soomla.Store.StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
	}


	/// <summary>
	/// A duplicate destroyed in Awake also reaches here. Removing handlers it never added leaves
	/// the surviving instance subscribed, because delegate removal matches the target object too.
	/// </summary>
	void OnDestroy()
	{
	    ElneRex.FFSocial.cFacebookManager.OnShareStorySuccess         -= OnShareSuccess;
	    ElneRex.FFSocial.cFacebookManager.OnFBFirstEverLoginSuccess   -= LogInFirstTimeFacebook;
	    ElneRex.FFSocial.cNativeSocialManager.OnFirstEverAuthenticatedSuccess -= LogInfirstTimeGameCenter;
	    Soomla.Store.StoreEvents.OnMarketPurchase                   -= onMarketPurchase;
		Soomla.Store.StoreEvents.OnItemPurchased 					-= onItemPurchased;
	    ElneRex.Store.cFatStoreManager.OnGiveCurrencyForFree        -= GiveCurrencyForFree;
        ElneRex.Store.cFatStoreManager.OnGiveItemForFree              -= GiveItemForFree;


		Soomla.Store.StoreEvents.OnMarketPurchaseStarted -= onMarketPurchaseStarted;
		Soomla.Store.StoreEvents.OnMarketPurchaseCancelled -= onMarketPurchaseCancelled;
		Soomla.Store.StoreEvents.OnUnexpectedStoreError -= onUnexpectedStoreError;
	}

	public void onMarketPurchaseStarted(Soomla.Store.PurchasableVirtualItem pvi)
	{
		LogEvent("Soomla Validation", "Type", "STARTED","STARTED", pvi.ItemId);
	}

	public void onMarketPurchaseCancelled(Soomla.Store.PurchasableVirtualItem pvi)
	{
		LogEvent("Soomla Validation", "Type", "CANCELLED","CANCELLED", pvi.ItemId);
	}

	public void onUnexpectedStoreError(int errorCode)
	{
		// Code 1 is logged as a verification connection with "Allowed"; any other code is logged
		// as an error with its number as text.
		if (errorCode == 1) { //This is the verification error
			LogEvent("Soomla Validation", "Type", "VERIFICATION CONNECTION", "VERIFICATION CONNECTION", "Allowed");
		} else {
			LogEvent("Soomla Validation", "Type", "VERIFICATION ERROR", "VERIFICATION ERROR", errorCode.ToString());
		}
	}

    public void GiveItemForFree(string soomlaID, string why, bool bSilent = false)
    {
		// Silent grants produce no analytics event.
		if (bSilent) return;

		//Now flesh this out. Generally we want to record some stuff.
		Soomla.Store.PurchasableVirtualItem item = (Soomla.Store.PurchasableVirtualItem)Soomla.Store.StoreInfo.GetItemByItemId(soomlaID);

		//Now check the item type.
		string category = soomlaID;	//e.g. check if is upgrade, if so, use that, else, use the item name
		// This is an exact type match, so only UpgradeVG itself uses the upgraded good's id for
		// the category lookup.
		if (item.GetType() == typeof(Soomla.Store.UpgradeVG))
		{
			category = ((Soomla.Store.UpgradeVG)item).GoodItemId;
		}
		
		Soomla.Store.VirtualCategory categoryToCheck = Soomla.Store.StoreInfo.GetCategoryForVirtualGood(category);
		if (categoryToCheck != null)
		{
			category = categoryToCheck.Name;
		}

		// For example, an upgrade of a good in category Wheels is logged as "Wheels - " followed
		// by the upgrade's own id. The category name is used only when the lookup finds one.
		string combined = category + " - " + soomlaID;
		LogEvent("Free IG Item", "Type", why, why, combined);
    }
    
    public void ReceivedCurrency(string currencyId, int amount, string why)
    {
		string name = "Recieved IGC - " + currencyId;

		LogEvent(name, amount, "Type", why);
    }
    
    public void GiveCurrencyForFree(string currencyId, int amount, string why)
    {
		string name = "Free IGC - " + currencyId;
		
		LogEvent (name, amount, "Type", why);
		// A free currency grant therefore logs two events: Free IGC and then Recieved IGC.
		ReceivedCurrency(currencyId, amount, why);
    }
	
	public void onMarketPurchase(Soomla.Store.PurchasableVirtualItem pvi, string purchaseToken, System.Collections.Generic.Dictionary<string, string> dict)
	{
		LogEvent("Soomla Validation", "Type", "COMPLETED", "COMPLETED", pvi.ItemId);	//Repeat this as a non-status-specific request.

		// Purchases other than currency packs log the In-App Purchase event with "Other" and a sum
		// of 0.
		string why = "Other";
		int amount = 0;
		
		//Based on the type. Do stuff.
		if (pvi.GetType() == typeof(Soomla.Store.VirtualCurrencyPack))
		{
			why = ((Soomla.Store.VirtualCurrencyPack)pvi).CurrencyItemId;
			amount = ((Soomla.Store.VirtualCurrencyPack)pvi).CurrencyAmount;
			
			ReceivedCurrency(why, amount, "In-App Purchase");
		}

		LogEvent("In-App Purchase", amount, "Type", why, "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
	}
	
	public void onItemPurchased(Soomla.Store.PurchasableVirtualItem pvi, string payload)
	{
		// Only purchases paid with another virtual item are logged; everything else passes
		// silently.
		if (pvi.PurchaseType is Soomla.Store.PurchaseWithVirtualItem)
		{
			string combined = pvi.ItemId;
			if (pvi is Soomla.Store.UpgradeVG)
			{
				combined = ((Soomla.Store.UpgradeVG)pvi).GoodItemId;
			}
			
			Soomla.Store.VirtualCategory categoryToCheck = Soomla.Store.StoreInfo.GetCategoryForVirtualGood(combined);
			if (categoryToCheck != null)
			{
				combined = categoryToCheck.Name;
			}
			
			// The price and the id of the currency spent come from the purchase type, not from the
			// item bought.
			int amount = ((Soomla.Store.PurchaseWithVirtualItem)pvi.PurchaseType).Amount;
			string id = ((Soomla.Store.PurchaseWithVirtualItem)pvi.PurchaseType).TargetItemId;
			string totalID = "Virtual Purchase - " + id;
			LogEvent(totalID, amount, "Type", combined, combined, pvi.ItemId, "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());

			// A virtual purchase also logs a Spent IGC event under the paying currency, with the
			// category as the reason.
			LogSpentMoneyEvent(id, amount, combined);
		}
		
		
	}
	
	public void LogSpentMoneyEvent(string currencyName, int amount, string reason)
	{
		string combined = "Spent IGC - " + currencyName;
		
		LogEvent(combined, amount, "Type", reason);
	}
	
	
	private void LogInFirstTimeFacebook()
	{
		OnLogInSocialFirstTime("Facebook");
	}
	
	private void LogInfirstTimeGameCenter()
	{
		OnLogInSocialFirstTime(ElneRex.FFSocial.cNativeSocial.Agent.SocialName);
	}

	private void OnLogInSocialFirstTime(string socialName)
	{
		string typeString = "Runs completed - " + socialName;
		// The all-time runs-started count is sent as a string value keyed by the social network's
		// name.
		LogEvent("Social", "Type", socialName, typeString, cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INTSTAT_RUNS_STARTED, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME).ToString(), "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
	}

	private void OnShareSuccess()
	{
		LogEvent("Social", "Facebook Interaction", "Share", "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
	}
	
	public void LogEvent(string eventName, params string[] args)
	{
		m_Interface.LogEvent(eventName, args);
	}
	
	/// <summary>
	/// An int in the second position binds to this overload rather than the all-string one. Flurry
	/// gets only the arguments, while Countly gets a count of 1 plus the sum.
	/// </summary>
	public void LogEvent(string eventName, double sum, params string[] args)
	{
		m_Interface.LogEventFlurry(eventName, args);
		m_Interface.LogEventCountly(eventName, 1, sum, args);
	}
	
	public void LogEventBegin(string eventName, params string[] args)
	{
		m_Interface.LogEventBegin(eventName, args);
	}
	
	public void LogEventEnd(string eventName, params string[] args)
	{
		m_Interface.LogEventEnd(eventName, args);
	}
	
	public void LogEventFlurry(string eventName, params string[] args)
	{
		m_Interface.LogEventFlurry(eventName, args);
	}
	
	public void LogEventFlurryBegin(string eventName, params string[] args)
	{
		m_Interface.LogEventFlurryBegin(eventName, args);
	}
	
	public void LogEventFlurryEnd(string eventName, params string[] args)
	{
		m_Interface.LogEventFlurryEnd(eventName, args);
	}
	
	public void LogEventCountly(string eventName, int count, double sum, params string[] args)
	{
		m_Interface.LogEventCountly(eventName,count,sum,args);
	}

}
