/*
 * Connects the game to an ad network interface. A single persistent instance forwards interstitial
 * and rewarded-video requests, pushes remote configuration JSON to the interface, and tells the
 * interface once the player has paid real money. Reward results arrive as string callbacks:
 * RewardGivenCallBack parses a currency and an amount, and SetupReward arms a three-second delay.
 * Update then grants the reward through the store manager, retrying every two seconds until the
 * store is initialised. CheckRewardAmount and the audio and queued-string getters let other code
 * read the latest callback results.
 */
using UnityEngine;

public class AdFrameworkManager : MonoBehaviour
{
	private ElneRex.RemoteData.cRemoteData m_RemoteData;
	public string m_RemoteDataName = System.String.Empty;

	/// <summary>
	/// Holds the message from the last RewardQueuedCallBack. It is cleared to null only when a
	/// reward message is parsed to its end.
	/// </summary>
	private string m_QueuedString;
	private bool m_AdHasAudio;
	
	
	private string m_RewardCurrency = System.String.Empty;
	/// <summary>
	/// Currency of the last parsed reward, read by CheckRewardAmount. It is cleared only when the
	/// next reward callback starts.
	/// </summary>
	private string m_RewardCurrencyForExternalCheck = System.String.Empty;
	
	public AdFrameworkInterface m_AdNetworkInterface;
	
	/// <summary>
	/// Seconds left before the pending reward is granted; 0 means no reward is pending.
	/// </summary>
	private float m_RewardDelay = 0.0f;
	private int m_RewardAmount = 0;
	private int m_RewardAmountForExternalCheck = 0;

	/// <summary>
	/// Starts as an empty handler, so AdvertHasAudioCallBack can invoke it without a null check
	/// when nothing has subscribed.
	/// </summary>
	public static System.Action<bool> AdvertsHaveAudio = (bool a) => {};
	
	private static AdFrameworkManager m_Instance = null;
	void Awake()
	{
		// The first instance survives scene loads; any later copy destroys its whole GameObject at
		// once.
		if (m_Instance == null)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);

		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}
	
	public static AdFrameworkManager GetInstance()
	{
		return m_Instance;
	}
	
	// Use this for initialization
	void Start ()
	{
		// A player who has already paid needs no purchase listeners, so the interface is told
		// straight away. Otherwise both purchase and restore events are watched so that the first
		// payment gets recorded.
		if (cSaveDataComponent_Player.GetInstance().PlayerHasSpentRealMoney)
		{
			setPaymentMade();
		}
		else
		{
			Soomla.Store.StoreEvents.OnMarketPurchase += onMarketPurchase;
			cDealPacks.OnMarketPurchaseRestored += onMarketPurchaseRestore;
		}

		LinkRemoteData();
	}
	
	void TestFakeData()
	{
		m_AdNetworkInterface.SetNewData("{\"ads\":{\"locations\":[\"Startup\",\"Results\"],\"networks\":[\"fyber\",\"chartboost\"], \"premium\":[\"currency_gems\", \"currency_microfilms\"],\"nonpremium\":{\"exact_gems\":1234,\"exact_microfilms\":2}, \"adsstart\":0,\"adstimer\":10,\"noadspaid\":1}}");
	}

	void onMarketPurchase(Soomla.Store.PurchasableVirtualItem pvi, string purchaseToken, System.Collections.Generic.Dictionary<string, string> dict)
	{
		recordPaymentMade();
	}

	void onMarketPurchaseRestore()
	{
		recordPaymentMade();
	}


	void recordPaymentMade()
	{
		if (!cSaveDataComponent_Player.GetInstance().PlayerHasSpentRealMoney)
		{
			cSaveDataComponent_Player.GetInstance().PlayerHasSpentRealMoney = true;
			setPaymentMade();
		}

		// Both handlers are removed after the first payment, so later purchases do nothing here.
		// The save flag stops the interface from being told twice.
		Soomla.Store.StoreEvents.OnMarketPurchase -= onMarketPurchase;
		cDealPacks.OnMarketPurchaseRestored -= onMarketPurchaseRestore;

	}

	void setPaymentMade()
	{
		m_AdNetworkInterface.SetPaymentMade(1);
	}
	
	public void Update()
	{
		if (m_RewardDelay > 0.0f)
		{
			m_RewardDelay -= Time.deltaTime;
			if (m_RewardDelay <= 0.0f)
			{
				m_RewardDelay = 0.0f;
				// The grant waits until the store manager exists and reports Soomla initialised;
				// otherwise the delay is reset to 2 seconds and checked again.
				if (ElneRex.Store.cFatStoreManager.GetInstance() && ElneRex.Store.cFatStoreManager.GetInstance().HasSoomlaBeenInitialised())
				{
					//Broadcast an event that handles everything automatically
					ElneRex.Store.cFatStoreManager.GetInstance().GiveItemForFree(m_RewardCurrency, m_RewardAmount, "Advert Reward", false);

					// Only the two premium currencies get a money popup; other items are granted
					// silently.
					if (string.Compare(m_RewardCurrency, "currency_gems") == 0 || string.Compare(m_RewardCurrency, "currency_microfilms") == 0 )
					{
						cNotificationManager.GetInstance().AddNewMoneyRewardPopup(m_RewardCurrency, m_RewardAmount);
					}
				}
				else
				{
					//SOomla is not loaded so wait
					m_RewardDelay = 2.0f;
					return;
				}
			}
		}
	}
	
	void SetupReward(string currency, int amount)
	{
		m_RewardCurrency = currency;
		m_RewardAmount = amount;
		m_RewardAmountForExternalCheck = amount;	//As the outerrewarddelay will be erased but we want to be able to view what it was.
		// Update counts these 3 seconds down before granting.
		m_RewardDelay = 3.0f;
	}
	
	public int CheckRewardAmount(ref string currency)
	{
		// Returns the amount once: a second call gets 0 until another reward is parsed, while the
		// currency keeps its value.
		int ret = m_RewardAmountForExternalCheck;
		currency = m_RewardCurrencyForExternalCheck;
		m_RewardAmountForExternalCheck = 0;	//Set this to 0, but not the string as we want that to last as long as it wants
		
		return ret;
	}


		private void LinkRemoteData()
	{
		//Try and find the no ads remote data component set
		if(m_RemoteDataName.Length > 0)
		{
			// Linking needs both a non-empty set name and an existing remote data manager;
			// otherwise m_RemoteData stays null and nothing registers.
			if (ElneRex.RemoteData.cRemoteDataManager.GetInstance())
			{
				m_RemoteData = ElneRex.RemoteData.cRemoteDataManager.GetInstance().GetRemoteDataSetWithName(m_RemoteDataName);
			}
		}
		
		//if we have found one now link to it
		if(m_RemoteData != null)
		{
			Debug.Log ("Registering for remote data callback");
			ElneRex.RemoteData.cRemoteDataManager.RegisterComponent(OnRemoteDataProcessed, m_RemoteDataName);
			// Pushes the data already loaded now, since the callback fires only on later
			// processing.
			UpdateAdFrameworkWithNewData();
		}
	}

	public void OnRemoteDataProcessed(ElneRex.RemoteData.cRemoteData remoteData, string crcName)
	{
		Debug.Log ("Received callback as remote data has been processed - update the adFramework!");
		// The callback is shared by every registered set, so only the matching name triggers an
		// update.
		if (string.Compare(crcName, m_RemoteDataName) == 0)
		{
			UpdateAdFrameworkWithNewData();
		}
	}

	void UpdateAdFrameworkWithNewData()
	{
		if (m_RemoteData != null)
		{
			//Pass out json data
			m_AdNetworkInterface.SetNewData(m_RemoteData.GetJsonString());
		}	
	}
	
	public void RewardQueuedCallBack(string message)
	{
		m_QueuedString = message;
	}
	
	public void RewardGivenCallBack(string message)
	{
		Debug.Log("AdFramework - reward given callback - message: " + message);
		// For {"exact_gems":5}, firstQuote is 1 and the closing quote is at 12, so secondQuote is
		// 11 and Substring(2, 10) gives exact_gems. The colon at 13 and the brace at 15 give
		// Substring(14, 1), which is "5".
		int firstQuote = message.IndexOf("\"");
		int secondQuote = message.IndexOf("\"", firstQuote+1) - firstQuote;
		string currency = System.String.Empty;
		m_RewardAmountForExternalCheck = 0;
		m_RewardCurrencyForExternalCheck = System.String.Empty;
		
		// With no quote, firstQuote is -1 and the length becomes -1, so Substring throws. The
		// early return then leaves m_QueuedString and m_AdHasAudio unchanged.
		try
		{
			currency = message.Substring(firstQuote+1, secondQuote-1);
		}
		catch
		{
			Debug.LogWarning("AdFramework - parsing currency string - substring failed.");
			return;
		}
		
		int firstColon = message.IndexOf(":");
		int closeBracket = message.IndexOf("}") - firstColon;
		string amount = System.String.Empty;
		try
		{
			amount = message.Substring(firstColon+1, closeBracket-1);
		}
		catch
		{
			Debug.LogWarning("AdFramework - parsing amount string - substring failed.");
			return;
		}
		
		double amountNumber;
		// The exact_ names map to store currency ids. Amounts of 0 or below set up nothing, and
		// fractions are truncated, so 5.9 grants 5.
		if (double.TryParse(amount, out amountNumber))
		{
			string currId = currency;
			if (currId == "exact_gems") currId = "currency_gems";
			if (currId == "exact_microfilms") currId = "currency_microfilms";
			
			if (amountNumber > 0)
			{
				m_RewardCurrencyForExternalCheck = currId;
				Debug.Log ("AdFramework - reward - currency = " + currId + " amount = " + amount);
				SetupReward(currId, (int)amountNumber);
			}
		}
		else
		{
			Debug.LogWarning("AdFramework - parsing reward string - amount not a double.");
		}
		
		m_QueuedString = null;
		m_AdHasAudio = false;
		
	}
	
	public void AdvertHasAudioCallBack(string message)
	{
		// Only the exact string "1" counts as audio; anything else, including "true", gives false.
		m_AdHasAudio = message == "1";
		AdvertsHaveAudio(m_AdHasAudio);
	}
	
	public bool DoesAdvertHaveAudio()
	{
		return m_AdHasAudio;
	}
	
	public string GetQueuedString()
	{
		return m_QueuedString;
	}
	
	public bool CanShowInterstitial(string location)
	{
		return m_AdNetworkInterface.CanShowInterstitial(location);
	}
	
	public bool ShowInterstitial(string location)
	{
	    cSaveDataComponent_Stats pStats = cSaveDataComponent_Stats.GetInstance();
        int runsStarted = pStats.GetIntStat(cStatsEnum.eIntStats.INTSTAT_RUNS_STARTED, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME);
        // An interstitial needs more than one run started in all time and at least one run since
        // boot.
        if (runsStarted > 1)
        {
            if(pStats.GetIntStat(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_BOOT, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME) > 0)
            {
        		Debug.Log ("AdFramework - Show Interstitial started");
                bool retVal = m_AdNetworkInterface.ShowInterstitial(location);
                if(!retVal)
                {
                	Debug.Log ("Skip location for " + location + " = " + AdFrameworkInterface.GetInstance().GetInterstitialSkipCount(location));
                	Debug.Log ("Interstitial block time = " + AdFrameworkInterface.GetInstance().GetInterstitialBlockTime());
                }
                return retVal;
            }
            else
            {
            	Debug.Log ("AdFramework - Show Interstitial failed - User has not completed a run yet.");
            }
        }
        else
        {
        	Debug.Log ("AdFramework - Show Interstitial failed - User has not completed the tutorial and one subsequent run");
        }
        return false;
	}
	
	public bool ShowRewardedVideo(string location, string strCurrency)
	{
		return m_AdNetworkInterface.ShowRewardedVideo(location, strCurrency);
	}
	
	public bool CanShowRewardedVideo(string location)
	{
		return m_AdNetworkInterface.CanShowRewardedVideo(location);
	}
	
	public bool IsActive()
	{
		return m_AdNetworkInterface.IsActive();
	}
}
