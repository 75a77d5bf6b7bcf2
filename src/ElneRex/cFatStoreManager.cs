namespace ElneRex.Store {
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Soomla;
	using Soomla.Highway;
	using Soomla.Store;
	using Soomla.Sync;
	using Soomla.Levelup;
	using Soomla.Profile;

	public class cFatStoreManager : MonoBehaviour {

		private const float m_DelayAfterSyncFinished = 0.75f;

		private static cFatStoreManager m_Instance = null;
		private static StoreEventHandler handler;

		// Various Icons
		public List<cCurrencyIcons> m_CurrencyIcons = new List<cCurrencyIcons>();
		public Dictionary<string, int> m_CurrencyIconLookup = new Dictionary<string, int>();

		public List<cIAPIcons> m_IAPIcons = new List<cIAPIcons>();
		public Dictionary<string, int> m_IAPIconLookup = new Dictionary<string, int>();

		// Wait Popup
		public string m_WaitPopupName = "popup_wait";

		private static Dictionary<string, cStoreCategory> m_StoreCategories = new Dictionary<string, cStoreCategory>();
		private static List<cStoreCategory> m_PopulateQueue = new List<cStoreCategory>();
		private static List<cStoreCategory> m_PopulateSecondPassQueue = new List<cStoreCategory>();
		private string m_LastAttemptedPurchase = string.Empty;

		public delegate void StartPurchaseCallback();
		public delegate void SuccessfulPurchaseCallback();
		public delegate void FailedPurchaseCallback();

		public enum eCurrencyIconSizes {
			CURRENCY_ICON_SMALL = 0,
			CURRENCY_ICON_MEDIUM = 1,
			CURRENCY_ICON_LARGE = 2,
		};

		public static System.Action OnStartMarketPurchase 	= delegate() {};
		public static System.Action OnEndMarketPurchase 	= delegate() {};
		public static System.Action OnAnticipatingMarketPurchase 	= delegate() {};
		public static System.Action OnNotAnticipatingMarketPurchase = delegate() {};

		public static System.Action OnStartMarketRestore 	= delegate() {};
		public static System.Action OnEndMarketRestore 		= delegate() {};

		private enum ePurchaseState {
			STATE_NONE,
			STATE_START_PURCHASE,
			STATE_WAITING_FOR_COMPLETION,
			STATE_COMPLETED,
			STATE_ERROR,
		};
		private class sPurchaseItem {
			public string m_ItemID = string.Empty;
			public ePurchaseState m_PurchaseState = ePurchaseState.STATE_NONE;
			public bool m_ShowWaitPanel = false;
			public StartPurchaseCallback m_StartCallback = null;
			public SuccessfulPurchaseCallback m_SuccessfulCallback = null;
			public FailedPurchaseCallback m_FailedCallback = null;

			public void Setup (string itemId, ePurchaseState state, bool showWait,
								StartPurchaseCallback start = null, SuccessfulPurchaseCallback success = null, FailedPurchaseCallback failed = null) {
				m_ItemID = itemId;
				m_PurchaseState = state;
				m_ShowWaitPanel = showWait;
				m_StartCallback = start;
				m_SuccessfulCallback = success;
				m_FailedCallback = failed;
			}
			public void ResetToDefault () {
				m_ItemID = string.Empty;
				m_PurchaseState = ePurchaseState.STATE_NONE;
				m_ShowWaitPanel = false;
				m_StartCallback = null;
				m_SuccessfulCallback = null;
				m_FailedCallback = null;
			}
			public void OnPurchaseStarted () {
				if (m_StartCallback != null) {
					m_StartCallback();
				}
				m_PurchaseState = ePurchaseState.STATE_WAITING_FOR_COMPLETION;
			}
			/// <summary>
			/// Callbacks run before the reset, so they can still read the item id; after it the
			/// state is back to STATE_NONE, not the COMPLETED or ERROR value set just before.
			/// </summary>
			public void OnPurchaseSuccess () {
				if (m_SuccessfulCallback != null) {
					m_SuccessfulCallback();
				}
				m_PurchaseState = ePurchaseState.STATE_COMPLETED;
				ResetToDefault();
			}
			public void OnPurchaseFailed () {
				if (m_FailedCallback != null) {
					m_FailedCallback();
				}
				m_PurchaseState = ePurchaseState.STATE_ERROR;
				ResetToDefault();
			}
		};
		private static sPurchaseItem m_PurchaseItem = new sPurchaseItem();

		

		//
		// Standing Orders
		//
		private struct sAlwaysHaveItemRuleInfo
		{
			public string				why;
			public bool					bEquipWhenGiving;
		}
		private class sStandingOrders {
			// Always have item [string:soomla:itemID] [object:sAlwaysHaveItemRuleInfo]
			public Dictionary<string, object> m_alwaysHaveItem = new Dictionary<string, object>();
		};
		private static sStandingOrders m_StandingOrders = new sStandingOrders();

		//
		// Queued Orders
		//
		private enum eQueuedEquipState
		{
			EQUIP,
			UNEQUIP,
		}
		private class sQueuedOrders {
			// New balances for virtual items [string:soomlaItemID] [int:amount]
			public Dictionary<string, int> m_balanceChanges			= new Dictionary<string, int>();
			// New upgrade levels for virtual goods [string soomlaItemID] [int upgrade level]
			public Dictionary<string, int> m_upgrades				= new Dictionary<string, int>();
			// New equip or unequipped virtual goods [string soomlaItemID] [eQueuedEquipState]
			public Dictionary<string, eQueuedEquipState> m_equipping= new Dictionary<string, eQueuedEquipState>();

			public void Clear()
			{
				m_balanceChanges.Clear();
				m_upgrades.Clear();
				m_equipping.Clear();
			}
		};
		private static sQueuedOrders m_QueuedOrders = new sQueuedOrders();

		//
		// Soomla Sync stuff
		//
		private enum SoomlaSyncFlags {
			NONE = 0,
			META_SYNC = 1 << 0,
			STATE_SYNC = 1 << 1,
		};
		private bool m_SoomlaInitialised;
		private SoomlaSyncFlags m_SoomlaSyncState;
		private bool m_HaveCompletedAStateSync;
		private bool m_WaitingAfterSyncFinished;
		private List<System.Action> m_AfterSyncActions = new List<System.Action>();
		private bool m_UseSoomlaProfile;

		public static System.Action OnSoomlaSyncStarted 	= delegate() {};
		public static System.Action OnSoomlaSyncFinished 	= delegate() {};

		//
		// Levelup Querying
		//
		private enum eLevelUpAction {
			LEVEL_START,
			LEVEL_PAUSE,
			LEVEL_END,
			LEVEL_END_AND_COMPLETE,
			LEVEL_COMPLETED,
			LEVEL_INC_SCORE,
		};
		private class sQueuedLevelUpActions {
			public eLevelUpAction m_Action;
			public string m_LevelID;
			public string m_ScoreType;
			public int m_IncScore;
			
			public sQueuedLevelUpActions(eLevelUpAction action, string levelID)
			{
				m_Action = action;
				m_LevelID = levelID;
				m_ScoreType = string.Empty;
				m_IncScore = 0;
			}
			
			public sQueuedLevelUpActions(eLevelUpAction action, string levelID, string scoreType, int incScore)
			{
				m_Action = action;
				m_LevelID = levelID;
				m_ScoreType = scoreType;
				m_IncScore = incScore;
			}
		};
		private const int m_InitialQueuedLevelUpActions = 2000;
		private static List<sQueuedLevelUpActions> m_QueuedLevelUpActions = new List<sQueuedLevelUpActions>(m_InitialQueuedLevelUpActions);

		void Awake() {
			DontDestroyOnLoad(gameObject);
			if (m_Instance == null) {
				cStorePopupController.initialise(m_WaitPopupName);

				// Mid way through loading
				if (cGameInit.m_Instance) {
					cGameInit.m_Instance.UpdateLoadingProgress(2.0f);
				}

				// Store singleton
				m_Instance = this;
				// cache the icon lookups
				int nIndex = 0;
				// The first icon wins for a duplicate name; indexes still advance so they match
				// positions in the list.
				foreach (cCurrencyIcons icon in m_CurrencyIcons) {
					if (!m_CurrencyIconLookup.ContainsKey(icon.GetCurrencyName())) {
						m_CurrencyIconLookup.Add(icon.GetCurrencyName(), nIndex);
					}
					++nIndex;
				}
				nIndex = 0;
				foreach (cIAPIcons icon in m_IAPIcons) {
					if (!m_IAPIconLookup.ContainsKey(icon.GetSoomlaID())) {
						m_IAPIconLookup.Add(icon.GetSoomlaID(), nIndex);
					}
					++nIndex;
				}
 			}
		}

		void Start () {
			SetupStore();
			// Mid way through loading
			if (cGameInit.m_Instance) {
				cGameInit.m_Instance.UpdateLoadingProgress(4.0f);
			}
		}

		void Update () {
			// One category is populated per frame, and the second pass runs only after the first
			// queue is empty; nothing populates until Soomla has initialised.
			if (m_PopulateQueue.Count > 0) {
				// Only populate the UI if we've got valid information, if not wait until it's verified
				if (m_SoomlaInitialised) {
					PopulateStore(m_PopulateQueue[0]);
					m_PopulateQueue.RemoveAt(0);
				}
			} else if (m_PopulateSecondPassQueue.Count > 0) {
				if (m_SoomlaInitialised) {
					PopulateStore(m_PopulateSecondPassQueue[0]);
					m_PopulateSecondPassQueue.RemoveAt(0);
				}
			}
		}
		
		public static cFatStoreManager GetInstance () {
			return m_Instance;
		}

		// Currency Icon
		public Texture2D GetCurrencyIcon (string currencyName, eCurrencyIconSizes iconSize) {
			if (m_CurrencyIconLookup.ContainsKey(currencyName)) {
				return m_CurrencyIcons[m_CurrencyIconLookup[currencyName]].GetCurrencyIcon(iconSize);
			} else {
				return null;
			}
		}

		public Texture2D GetCurrencyIconSmall (string currencyName) {
			if (m_CurrencyIconLookup.ContainsKey(currencyName)) {
				return m_CurrencyIcons[m_CurrencyIconLookup[currencyName]].GetIconSmall();
			} else {
				return null;
			}
		}

		public Texture2D GetCurrencyIconMedium (string currencyName) {
			if (m_CurrencyIconLookup.ContainsKey(currencyName)) {
				return m_CurrencyIcons[m_CurrencyIconLookup[currencyName]].GetIconMedium();
			} else {
				return null;
			}
		}

		public Texture2D GetCurrencyIconLarge (string currencyName) {
			if (m_CurrencyIconLookup.ContainsKey(currencyName)) {
				return m_CurrencyIcons[m_CurrencyIconLookup[currencyName]].GetIconLarge();
			} else {
				return null;
			}
		}

		// IAP Icon
		public Texture2D GetIAPIcon (string soomlaId) {
			if (m_IAPIconLookup.ContainsKey(soomlaId)) {
				return m_IAPIcons[m_IAPIconLookup[soomlaId]].GetTexture();
			} else {
				return null;
			}
		}
		
		public void GetIAPIcon (string soomlaId, out Texture2D tex) {
			if (m_IAPIconLookup.ContainsKey(soomlaId)) {
				m_IAPIcons[m_IAPIconLookup[soomlaId]].GetTexture(out tex);
			} else {
				tex = null;
			}
		}

		// Store information
		public string GetItemName (string soomlaItemID) {
			if (string.IsNullOrEmpty(soomlaItemID)) {
				return string.Empty;
			}
			VirtualItem item = StoreInfo.GetItemByItemId(soomlaItemID);
			if (item == null) {
				return string.Empty;
			}
			return item.Name;
		}
		public string GetItemDescription (string soomlaItemID) {
			if (string.IsNullOrEmpty(soomlaItemID)) {
				return string.Empty;
			}
			VirtualItem item = StoreInfo.GetItemByItemId(soomlaItemID);
			if (item == null) {
				return string.Empty;
			}
			return item.Description;
		}

		// Returns the market price and currency, for most item types that can be bought with real money
		public virtual string GetItemCost (string itemId) {
			PurchasableVirtualItem pvi = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
			if (pvi == null) {
				return string.Empty;
			}

			if (pvi.PurchaseType is PurchaseWithMarket) {
				return ((PurchaseWithMarket)pvi.PurchaseType).MarketItem.MarketPriceAndCurrency;
			}
			if (pvi.PurchaseType is PurchaseWithVirtualItem) {
				return ((PurchaseWithVirtualItem)pvi.PurchaseType).Amount.ToString("#,##0");
			}
			return string.Empty;
		}

		// Returns the market price and currency, for most item types that can be bought with real money
		public virtual double GetItemCostAsDouble (string itemId) {
			PurchasableVirtualItem pvi = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
			if (pvi == null) {
				return 0.0d;
			}
			
			if (pvi.PurchaseType is PurchaseWithMarket) {
				return ((PurchaseWithMarket)pvi.PurchaseType).MarketItem.Price;
			}
			if (pvi.PurchaseType is PurchaseWithVirtualItem) {
				return ((PurchaseWithVirtualItem)pvi.PurchaseType).Amount;
			}
			return 0.0d;
		}

		// Returns true if this purchase is real money that will affect ad hoc purchases.  False if it's an in-game item
		public bool IsRealMoneyPurchase (string itemId) {
			if (string.IsNullOrEmpty(itemId)) {
				return false;
			}
			PurchasableVirtualItem pvi = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
			if (pvi == null) {
				return false;
			}
			
			if (pvi.PurchaseType is PurchaseWithMarket) {
				return true;
			}
			if (pvi.PurchaseType is PurchaseWithVirtualItem) {
				return false;
			}
			return false;

		}

		public int GetNumItemsInPack (string itemId) {
			if (string.IsNullOrEmpty(itemId)) {
				return 0;
			}
			VirtualGood vg = (VirtualGood)StoreInfo.GetItemByItemId(itemId);
			if (vg == null) {
				return 0;
			}
			if (vg.GetType() == typeof(SingleUsePackVG)) {
				return ((SingleUsePackVG)vg).GoodAmount;
			}
			return 0;
		}

		private int getUpgradeVGMaximumLevel (string itemId) {
			UpgradeVG upgradeVG = StoreInfo.GetFirstUpgradeForVirtualGood(itemId);
			// A good with no upgrades returns 0, so callers comparing levels treat it as not
			// upgradeable.
			if (upgradeVG == null) {
				return 0;
			}
			// The counter starts at 1 for the base item, then adds one per upgrade in the chain.
			// Example: base plus upgrades A->B gives 1 for A and 2 for B... the result is 1 plus
			// the number of steps followed from the first upgrade, so a single first upgrade with
			// no next returns 1.
			int nLevel = 1;		// Series starts at 2, item that can be bought in the shop is #1
			string nextLevelID = null;
			while (!string.IsNullOrEmpty(nextLevelID = upgradeVG.NextItemId)) {
				upgradeVG = (UpgradeVG)StoreInfo.GetItemByItemId(nextLevelID);
				++nLevel;
			}
			return nLevel;
		}

		void SetupStore () {
			handler = new StoreEventHandler();

			StoreEventHandler_ConflictResolver conflictResolverHandler = this.GetComponent<StoreEventHandler_ConflictResolver>();
			if (conflictResolverHandler != null) {
				conflictResolverHandler.RegisterConflictStrategy ();
			}

			// Highway needs to initialise first
			SoomlaHighway.Initialize();
			// Soomla Sync always needs to be initialised before the Store
			SoomlaSync.Initialize(true, true);
			// Now the Store
			SoomlaStore.Initialize(new FatStore());
			
			// Optional Soomla Profile component
			ProfileEvents profileEvents = FindObjectOfType<ProfileEvents>();
			if (profileEvents != null) {
				m_UseSoomlaProfile = true;
				SoomlaProfile.Initialize();
			}
			
			// Finally, any 3rd party setups can now go live
			World overallWorld = new World("mainWorld");
			Level mainLevel = new Level("mainLevel");
			Score mainXP = new Score("mainScore");
			VirtualItemScore mainGems = new VirtualItemScore("gemsScore", "currency_gems");
			mainLevel.AddScore(mainXP);
			mainLevel.AddScore(mainGems);
			
			overallWorld.AddInnerWorld(mainLevel);
			
			SoomlaLevelUp.Initialize(overallWorld);

			FatApp.OnReachabilityChanged += RefreshMarketDetails;
		}

		private void RefreshMarketDetails (FatApp.eOnlineStatus status, bool bWasOffline) {
			if (status != FatApp.eOnlineStatus.ONLINE_STATUS_NONE) {
				// Update the market items with market details - this includes in-game currencies (which we probably don't want people seeing!)
				SoomlaStore.RefreshMarketItemsDetails();
			}
		}

		/// <summary>
		/// Rules are applied only on the first call and only when no sync is pending; otherwise the
		/// post-sync coroutine applies them.
		/// </summary>
		public void SoomlaHasBeenInitialised () {
			bool bJustDone = !m_SoomlaInitialised;
			// Store only got initialised when soomla has synced for both the meta and state data
			m_SoomlaInitialised = true;

			// Right, just done the full first sync. Do any rules that we needed to apply before the store became available...
			// But if we're still waiting for a sync then don't bother as it will be applied after the sync has finished
			if (bJustDone && !IsWaitingForSoomlaSync()) {
				applyAllRules();
			}
		}

		public bool HasSoomlaBeenInitialised () {
			return m_SoomlaInitialised;
		}

		private IEnumerator WaitAfterSyncFinished ()
		{
			yield return new WaitForSeconds(m_DelayAfterSyncFinished);
			// Clearing the flag before the queued actions run matters: beginStoreAction checks
			// IsWaitingForSoomlaSync, and with the flag still set each replayed action would be
			// queued again instead of running.
			m_WaitingAfterSyncFinished = false;
			// Any queued orders gain time to use virtually, so clear this up now
			m_QueuedOrders.Clear();

			// Apply any rules so that we know we have the correct items for other systems
			applyAllRules();

			// Perform any yield actions now
			foreach (System.Action act in m_AfterSyncActions) {
				act();
			}
			m_AfterSyncActions.Clear();

			// Level-up actions are also queued before the first state sync completes, so they stay
			// queued until a state sync has finished, even across meta-only syncs.
			if (m_HaveCompletedAStateSync) {
				// Resend any queued level up requests
				foreach (sQueuedLevelUpActions act in m_QueuedLevelUpActions) {
					switch (act.m_Action) {
					case eLevelUpAction.LEVEL_INC_SCORE:
						LevelUpDoAction(act.m_Action, act.m_LevelID, act.m_ScoreType, act.m_IncScore);
						break;
					default:
						LevelUpDoAction(act.m_Action, act.m_LevelID);
						break;
					}
				}
				m_QueuedLevelUpActions.Clear();
			}

			// Everything is now ready, any off line activity can now be resolved
			OnSoomlaSyncFinished();
		}

		private void onSoomlaSyncStart (SoomlaSyncFlags syncType)
		{
			// syncType is a single flag, so XOR equals it only when that flag was not already set;
			// a repeated start for a flag already running does not restart anything.
			if ((m_SoomlaSyncState ^ syncType) == syncType) {
				// If we're currently in the "wait" phase, then stop it now
				if (m_WaitingAfterSyncFinished) {
					// The coroutine is started by name, so it can only be stopped by the same
					// name; renaming the method breaks this call without a compile error.
					StopCoroutine("WaitAfterSyncFinished");
				}
				// OnSoomlaSyncStarted fires only when no settle delay was running, so listeners
				// see one start for a sync that restarts inside the delay window.
				if (!m_WaitingAfterSyncFinished) {
					OnSoomlaSyncStarted();
				}
				m_WaitingAfterSyncFinished = false;
			}
			m_SoomlaSyncState |= syncType;
		}

		private void onSoomlaSyncStop (SoomlaSyncFlags syncType)
		{
			if (syncType == SoomlaSyncFlags.STATE_SYNC) {
				m_HaveCompletedAStateSync = true;
			}
			// XOR is zero only when the flag being stopped is the sole flag still set, so the
			// settle delay starts only once both meta and state syncs have finished. Example:
			// state=META|STATE, stop META gives STATE, which is not zero, so nothing starts yet.
			if ((m_SoomlaSyncState ^ syncType) == 0) {
				m_WaitingAfterSyncFinished = true;
				StartCoroutine("WaitAfterSyncFinished");
			}
			m_SoomlaSyncState &= ~syncType;
		}

		//
		// Soomla stuff
		//
		public void SetWaitingForSoomlaToSyncMeta (bool state) {
			if (state) {
				onSoomlaSyncStart(SoomlaSyncFlags.META_SYNC);
			} else {
				onSoomlaSyncStop(SoomlaSyncFlags.META_SYNC);
			}
		}

		public void SetWaitingForSoomlaToSyncState (bool state) {
			if (state) {
				onSoomlaSyncStart(SoomlaSyncFlags.STATE_SYNC);
			} else {
				onSoomlaSyncStop(SoomlaSyncFlags.STATE_SYNC);
			}
		}

		public bool IsWaitingForSoomlaSync () {
			if (m_SoomlaSyncState != SoomlaSyncFlags.NONE ||
			    m_WaitingAfterSyncFinished) {
				return true;
			}
			return false;
		}

		public bool IsWaitingForSoomlaSyncOrFirstStateSync () {
			return IsWaitingForSoomlaSync() || !m_HaveCompletedAStateSync;
		}

		//
		// If we are muting/delaying soomla stuff, show a message
		//
		public static System.Action<string, bool>	OnStoreAccessDuringSync 	= delegate(string description, bool bSilent) {};
		public void ForceSyncMessage () {
			OnStoreAccessDuringSync("ForceSyncMessage", false);
		}


		// Returns TRUE if soomla profile component is in use, so we should use their event system instead of ours
		public bool UsingProfileComponent () {
			return m_UseSoomlaProfile;
		}


		public void RegisterStoreCategory(cStoreCategory category, bool checkIfExists) {
			string categoryName = category.GetName();
			// A category already registered with checkIfExists goes to the second-pass queue
			// instead of being added again; without checkIfExists a repeated name throws from
			// Dictionary.Add.
			if (m_StoreCategories.ContainsKey(categoryName) && checkIfExists) {
				m_PopulateSecondPassQueue.Add(category);
			} else {
				m_StoreCategories.Add(categoryName, category);
				m_PopulateQueue.Add(category);
			}
		}

		public cStoreCategory GetStoreCategoryObject(string category) {
			if (m_StoreCategories.ContainsKey(category)) {
				return m_StoreCategories[category];
			} else {
				return null;
			}
		}

		private void PopulateStore (cStoreCategory category) {
			// Currencies first
			foreach(VirtualCurrency virtualCurrency in StoreInfo.Currencies) {
				if (string.Compare(virtualCurrency.Name, category.GetName()) == 0) {
					// For each pack
					foreach(VirtualCurrencyPack pack in StoreInfo.CurrencyPacks) {
						if (string.Compare(pack.CurrencyItemId, virtualCurrency.ItemId) == 0) {
							category.MakeStoreItem(pack);
						}
					}
				}
			}
			
			// Now Virtual Items that are within this category definition
			foreach(VirtualCategory virtualCategory in StoreInfo.Categories) {
				if (string.Compare(virtualCategory.Name, category.GetName()) == 0) {
					// For each item
					foreach(string itemId in virtualCategory.GoodItemIds) {
						foreach (VirtualGood virtualGood in StoreInfo.Goods) {
							if (string.Compare(itemId, virtualGood.ItemId) == 0) {
								category.MakeStoreItem(virtualGood);
							}
						}
					}
				}
			}

			// Make sure the final list of items are in the correct positions
			category.PositionStoreItems();
		}

		public void ShowWaitPopup () {
			OnStartMarketPurchase();
		}

		public void CloseWaitPopup () {
			OnEndMarketPurchase();
		}

		//
		// Store Actions
		//
		public static System.Action<string, string, int, int> OnCantAffordVirtualItem 	= delegate(string a, string b, int c, int d) {};
		public static System.Action<string, int, string>	OnGiveCurrencyForFree 		= delegate(string a, int b, string c) {};
		public static System.Action<string, string, bool>	OnGiveItemForFree 		= delegate(string a, string b, bool c) {};

		/// <summary>
		/// While syncing, the real action is deferred to m_AfterSyncActions and runs in order after
		/// the settle delay; onDelayAction runs at once so the pending local state reflects the
		/// change in the meantime.
		/// </summary>
		private void beginStoreAction (string description, System.Action action, System.Action onDelayAction = null, bool bSilent = false) {
			if (IsWaitingForSoomlaSync()) {
				OnStoreAccessDuringSync(description, bSilent);

				if (onDelayAction != null) {
					onDelayAction();
				}
				m_AfterSyncActions.Add(action);
				return;
			}

			action();
		}

		private void purchaseVirtualGood (string itemId, bool bSilent) {
			// Get the total number of upgrades of this item...
			bool bUpgradeable = false;
			VirtualItem vi = StoreInfo.GetItemByItemId(itemId);
			if (vi is UpgradeVG) {
				bUpgradeable = true;
			}
			if (bUpgradeable) {
				try {
					UpgradeVG upgradeItem = (UpgradeVG)StoreInfo.GetItemByItemId(itemId);
					string itemUpgradeId = upgradeItem.GoodItemId;

					// The tracked id becomes the base good, not the upgrade id, so ProcessPurchase
					// must report the base good for the success to match.
					m_PurchaseItem.m_ItemID = itemUpgradeId;
					StoreInventory.UpgradeGood(itemUpgradeId);
				} catch (InsufficientFundsException) {
					m_PurchaseItem.OnPurchaseFailed();
					if (!bSilent) {
						// Handle "can't afford item"
						UpgradeVG upgradeItem = (UpgradeVG)StoreInfo.GetItemByItemId(itemId);
						if (upgradeItem != null) {
							HandleCantAffordItem(upgradeItem.ItemId, ((PurchaseWithVirtualItem)upgradeItem.PurchaseType).TargetItemId, ((PurchaseWithVirtualItem)upgradeItem.PurchaseType).Amount);
						}
					}
				}
			} else {
				// If we own the item already, and cant buy anymore of it...
				if (vi is LifetimeVG) {
					//even if bSilent, we can handle failed attempts by equipping the item
					int nItemBalance = GetItemBalance(itemId);
					if (nItemBalance > 0) {
						m_PurchaseItem.OnPurchaseFailed();
						return;
					}
				}
				try {
					StoreInventory.BuyItem(itemId);
				} catch (InsufficientFundsException) {
					m_PurchaseItem.OnPurchaseFailed();
					if (!bSilent) {
						// Handle "can't afford item"
						PurchasableVirtualItem pvi = (PurchasableVirtualItem)StoreInfo.GetItemByItemId (itemId);
						if (pvi != null) {
							HandleCantAffordItem(pvi.ItemId, ((PurchaseWithVirtualItem)pvi.PurchaseType).TargetItemId, ((PurchaseWithVirtualItem)pvi.PurchaseType).Amount);
						}

					}
				}
			}
		}

		private void enqueueStateForPurchaseVirtualGood (VirtualGood vg) {
			int nPrice = ((PurchaseWithVirtualItem)((PurchasableVirtualItem)vg).PurchaseType).Amount;
			string currencyItemId = ((PurchaseWithVirtualItem)((PurchasableVirtualItem)vg).PurchaseType).TargetItemId;

			// Upgradeable
			if (vg is UpgradeVG) {
				// Upgradeable item - this will be the virtual item itself
				UpgradeVG upgradeItem = (UpgradeVG)vg;
				string itemUpgradeId = upgradeItem.GoodItemId;

				// If we don't already have this item, we need to "grant" it first as we can't automatically unlock it upon purchase of an upgrade
				if (GetItemBalance(itemUpgradeId) == 0) {
					queuedState_changeBalance(itemUpgradeId, 1);
				}

				// Get the maximum upgrade level for this item - they are currently all the same
				int nMaximumLevel = getUpgradeVGMaximumLevel(itemUpgradeId);
				int nCurrentLevel = GetVirtualGoodUpgradeLevel(itemUpgradeId);
				// At max level nothing is queued, so neither currency nor level changes for the
				// pending view.
				if (nCurrentLevel < nMaximumLevel) {
					// Work out how much this is going to cost in coins
					queuedState_changeBalance(currencyItemId, -nPrice);

					queuedState_upgradeVGToLevel(itemUpgradeId, nCurrentLevel + 1);
				}
			} else {
				// Otherwise just grant the virtual good at no cost
				queuedState_changeBalance(currencyItemId, -nPrice);
				queuedState_changeBalance(vg.ItemId, 1);
			}

		}

		public void StartPurchaseItem (string itemId, bool showWait, StartPurchaseCallback start = null, SuccessfulPurchaseCallback success = null, FailedPurchaseCallback failed = null) {
			m_LastAttemptedPurchase = itemId;
			beginStoreAction("StartPurchaseItem", delegate() {
				m_PurchaseItem.Setup(itemId, ePurchaseState.STATE_START_PURCHASE, showWait, start, success, failed);
				m_PurchaseItem.OnPurchaseStarted();
				purchaseVirtualGood(itemId, false);
			});
		}

		// Purchase without the popup, intended for providing free stuff to the player, without asking
		public void QuickPurchaseItem (string itemId, StartPurchaseCallback start = null, SuccessfulPurchaseCallback success = null, FailedPurchaseCallback failed = null) {
			m_LastAttemptedPurchase = itemId;
			// start and failed are called with no null check, so callers of QuickPurchaseItem must
			// always pass them.
			start();

			VirtualItem vi = StoreInfo.GetItemByItemId(itemId);
			// Check valid item....
			if (vi == null) {
				failed();
				return;
			}

			// Check item type...
			if (!vi.GetType().IsSubclassOf(typeof(VirtualGood))) {
				failed ();
				return;
			}

			// Check if we should be buying this...
			VirtualGood vg = (VirtualGood)vi;
			// Check if player can't afford this....
			if (vg.PurchaseType is PurchaseWithMarket) {
				failed();
				return;
			}

			if (!CanAffordItem(vg)) {
				PurchasableVirtualItem pvi = (PurchasableVirtualItem)StoreInfo.GetItemByItemId (itemId);
				if (pvi != null) {
					HandleCantAffordItem(pvi.ItemId, ((PurchaseWithVirtualItem)pvi.PurchaseType).TargetItemId, ((PurchaseWithVirtualItem)pvi.PurchaseType).Amount);
				}
				failed();
				return;
			}

			// If we own the item already, and cant buy anymore of it...
			bool bLifetime = false;
			if (vi is LifetimeVG) {
				bLifetime = true;
			}
			if (bLifetime) {
				int nItemBalance = GetItemBalance(itemId);
				if (nItemBalance > 0) {
					failed();
					return;
				}
			}

			// Check sync status	
			if (IsWaitingForSoomlaSync()) {
				beginStoreAction("QuickPurchaseItem", delegate() {
					// Dummy call for purposes don't'yer know... should be ok as all the visible stuff is handled immediately 
					m_PurchaseItem.Setup(itemId, ePurchaseState.STATE_START_PURCHASE, false,
					                     delegate() {
											// START
					                     },
					                     delegate() {
											// SUCCESS
					                     },
					                     delegate() {
											// FAILED
					                     });
					m_PurchaseItem.OnPurchaseStarted();
					purchaseVirtualGood(itemId, true);
				}, delegate () {
					enqueueStateForPurchaseVirtualGood(vg);
				}, true);

				// Can't know if this will be successful just yet, but just assume it so the correct UI stuff happens
				success();
			} else {
				m_PurchaseItem.Setup(itemId, ePurchaseState.STATE_START_PURCHASE, false, start, success, failed);
				m_PurchaseItem.OnPurchaseStarted();
				purchaseVirtualGood(itemId, false);
			}

		}

		public bool WaitingForPurchase () {
			return m_PurchaseItem.m_PurchaseState != ePurchaseState.STATE_NONE;
		}

		// Forgets the purchase in progress and everything queued during a sync.
		public void ResetState () {
			m_PurchaseItem.ResetToDefault();
			m_QueuedOrders.Clear();
			m_AfterSyncActions.Clear();
		}

		public string GetLastPurchaseItemName () {
			return GetItemName(m_LastAttemptedPurchase);
		}

		public void HandleCantAffordItem (string itemID, string currency, int cost) {
			int currentBalance = GetItemBalance(currency);
			int deficit = cost - currentBalance;
			// Handle this here, or expect them to handle it themselves?
			OnCantAffordVirtualItem(itemID, currency, cost, deficit);
		}

		public void RestorePurchases () {
			OnStartMarketRestore();
			SoomlaStore.RestoreTransactions();
		}

		public void RestorePurchasesComplete (bool status) {
			OnEndMarketRestore();
		}

		public void ProcessPurchase (bool success, string itemId = "") {
			// Only a purchase that is waiting for completion is resolved; any other state resets
			// the tracked purchase.
			switch (m_PurchaseItem.m_PurchaseState) {
			case ePurchaseState.STATE_NONE:
			case ePurchaseState.STATE_START_PURCHASE:
			default:
				// Something has gone terribly wrong, this should never be in this state
				m_PurchaseItem.ResetToDefault();
				break;
			
			case ePurchaseState.STATE_WAITING_FOR_COMPLETION:
				if (success) {
					// verify this is the right item that's been purchased
					if (string.Compare(itemId, m_PurchaseItem.m_ItemID) == 0) {
						m_PurchaseItem.OnPurchaseSuccess();
					}
				} else {
					m_PurchaseItem.OnPurchaseFailed();
				}
				break;
			}
		}

		//
		// Give For Free stuff - currency+virtualitems
		// This allows people to add stuff that just rewards the player with free stuff.
		// Most cases *shouldn't* need to use this code - it's intended for if the soomla sync data has gone AWOL.  Or when data is restored
		// (By default, data persists after an app installation, but that can be changed via the settings to wipe out the dat on uninstall - in which case, use this)
		// Applying *most* rules should use the standing orders system. (AddRule...)
		//
		private void GiveCurrencyForFree (string currencyId, int amount, string why) {
			beginStoreAction("GiveCurrencyForFree " + currencyId + " " + amount + " " + why, delegate() {
				StoreInventory.GiveItem(currencyId, amount);
				OnGiveCurrencyForFree(currencyId, amount, why);
			}, delegate () {
				queuedState_changeBalance(currencyId, amount);
			}, true);
		}

		public void GiveItemForFree (VirtualItem item, int amount, string why, bool bSilent = false) {
			if (item != null) {
				if (item.GetType() == typeof(VirtualCurrency)) {
					GiveCurrencyForFree(item.ItemId, amount, why);
				} else {
					beginStoreAction("GiveItemForFree " + item.ItemId + " " + amount + " " + why, delegate() {
						StoreInventory.GiveItem(item.ItemId, amount);
						OnGiveItemForFree(item.ItemId, why, bSilent);
					}, delegate () {
						queuedState_changeBalance(item.ItemId, amount);
					}, true);
				}
			}
		}
		public void GiveItemForFree (string itemId, int amount, string why, bool bSilent = false) {
			try {
				VirtualItem vi = StoreInfo.GetItemByItemId(itemId);
				GiveItemForFree(vi, amount, why, bSilent);
			} catch (VirtualItemNotFoundException) {
				Debug.Log("GiveItemForFree : virtual item '" + itemId + "' not found in store");
			}
		}

		public void GiveItemForFreeIfNotOwned (string itemId, string why, bool bEquip = false) {
			beginStoreAction("GiveItemForFreeIfNotOwned " + itemId + " " + why, delegate() {
				int nItemBalance = StoreInventory.GetItemBalance(itemId);
				if (nItemBalance == 0) {
					VirtualItem vi = StoreInfo.GetItemByItemId(itemId);
					if (vi != null) {
						StoreInventory.GiveItem(itemId, 1);
						OnGiveItemForFree(itemId, why, false);
						if (bEquip) {
							StoreInventory.EquipVirtualGood(itemId);
						}
					}
				}
			}, null, true);
		}

		public void GiveAmountForFreeIfHigherThanCurrent (string itemId, int amount, string why) {
			beginStoreAction("GiveAmountForFreeIfHigherThanCurrent " + itemId + " " + amount + " " + why, delegate() {
				int nItemBalance = StoreInventory.GetItemBalance(itemId);
				if (nItemBalance < amount) {
					GiveItemForFree(itemId, amount, why);
				}
			}, null, true);
		}

		public void InvokeIfItemIsOwned (string itemId, System.Action action) {
			beginStoreAction("InvokeIfItemIsOwned " + itemId, delegate() {
				int nItemBalance = StoreInventory.GetItemBalance(itemId);
				if (nItemBalance == 0) {
					// Not got the item
					return;
				}

				action();
			}, null, true);
		}

		public void InvokeIfItemIsNotOwned (string itemId, System.Action action) {
			beginStoreAction("InvokeIfItemIsNotOwned " + itemId, delegate() {
				int nItemBalance = StoreInventory.GetItemBalance(itemId);
				if (nItemBalance != 0) {
					// Already got the item
					return;
				}
				
				action();
			}, null, true);
		}

		public void EquipItem (string itemId, bool bReduce = false) {
			beginStoreAction("EquipItem " + itemId, delegate() {
				StoreInventory.EquipVirtualGood(itemId);
				VirtualItem item = StoreInfo.GetItemByItemId(itemId);
				if (item == null) {

				} else if (bReduce) {
					StoreInventory.TakeItem(itemId, 1);
				}
			}, delegate () {
				queuedState_equipItem(itemId);
			}, true);
		}

		public void UnEquipItem (string itemId, bool bReduce = false) {
			beginStoreAction("UnEquipItem " + itemId, delegate() {
				StoreInventory.UnEquipVirtualGood(itemId);
				VirtualItem item = StoreInfo.GetItemByItemId(itemId);
				if (item == null) {
					
				} else if (bReduce) {
					StoreInventory.TakeItem(itemId, 1);
				}
			}, delegate () {
				queuedState_unequipItem(itemId);
			}, true);
		}

		public void TakeItem (VirtualGood item, int amount = 1, string why = "") {
			if (item != null) {
				beginStoreAction("TakeItem (VirtualGood) " + item.ItemId + " " + amount + " " + why, delegate() {
					StoreInventory.TakeItem(item.ItemId, amount);
				}, delegate () {
					queuedState_changeBalance(item.ItemId, -amount);
				}, true);
			}
		}

		public void TakeItem (string itemId, int amount = 1, string why = "") {
			beginStoreAction("TakeItem (Item ID) " + itemId + " " + amount + " " + why,  delegate() {
				VirtualItem item = StoreInfo.GetItemByItemId(itemId);
				if (item != null) {
					StoreInventory.TakeItem(itemId, amount);
				}
			}, delegate () {
					queuedState_changeBalance(itemId, -amount);
			}, true);
		}

		//
		// Items & Currency
		//
		public bool CanAffordItem (VirtualItem vi) {
			PurchasableVirtualItem pvi = vi as PurchasableVirtualItem;
			if (pvi != null && pvi.PurchaseType is PurchaseWithVirtualItem) {
				return CanAffordItem(((PurchaseWithVirtualItem)pvi.PurchaseType).TargetItemId, ((PurchaseWithVirtualItem)pvi.PurchaseType).Amount);
			}
			return pvi != null;
		}
		public bool CanAffordItem (VirtualGood vg) {
			return CanAffordItem((VirtualItem)vg);
		}
		public bool CanAffordItem (VirtualCurrencyPack cp) {
			return CanAffordItem((VirtualItem)cp);
		}
		public bool CanAffordItem (string currencyId, int amountNeeded) {
			return GetItemBalance(currencyId) >= amountNeeded;
		}

		public int GetItemBalance (VirtualGood vg) {
			if (vg != null) {
				return GetItemBalance(vg.ItemId);
			}
			return 0;
		}

		public int GetItemBalance (string itemId) {
			int nAmount = 0;
			int nRealBalance = StoreInventory.GetItemBalance(itemId);
			// Queued deltas count only while a sync or the settle delay is running; outside that
			// window the real balance alone is returned. Example: real 50, queued -30 gives 20.
			if (IsWaitingForSoomlaSync()) {
				if (m_QueuedOrders.m_balanceChanges.TryGetValue(itemId, out nAmount)) {
					nAmount += nRealBalance;
					return nAmount;
				}
			}
			return nRealBalance;
		}

		//
		// Upgrades
		//
		public void UpgradeVirtualGoodToLevel (string itemId, int level, bool forFree, string why) {
			beginStoreAction("UpgradeVirtualGoodToLevel " + itemId + " " + level + " " + forFree + " " + why, delegate() {
				
				// Add the item to our inventory for completeness. (All upgrade level #1 items are in the shop to purchase)
				VirtualItem vi = StoreInfo.GetItemByItemId(itemId);
				if (StoreInventory.GetItemBalance(itemId) == 0) {
					GiveItemForFree(itemId, 1, why);
				}
				
				UpgradeVG currentUpgrade = VirtualGoodsStorage.GetCurrentUpgrade((VirtualGood)vi);
				// With no current upgrade the good is at level 1, so the first upgrade in the
				// chain is the next to give.
				if (currentUpgrade == null) {
					// Assume Level #1, so next upgrade is Level #2
					currentUpgrade = StoreInfo.GetFirstUpgradeForVirtualGood(itemId);
				} else {
					// Get the next level upgrade...
					string nextLevelItemId = currentUpgrade.NextItemId;
					if (string.IsNullOrEmpty(nextLevelItemId)) {
						currentUpgrade = null;
					} else {
						currentUpgrade = (UpgradeVG)StoreInfo.GetItemByItemId(nextLevelItemId);
					}
				}
				if (currentUpgrade == null) {
					// We couldn't modify the upgrade level (might be exceeding max upgrade level?)
					return;
				}
				
				// Right we have the correct upgrade object, upgrade it enough to reach the required upgrade level...
				int currentLevel = StoreInventory.GetGoodUpgradeLevel(itemId);
				// Gives one upgrade per missing level from the real level up to the target, and
				// stops early at the end of the chain, so a target above the maximum ends at the
				// maximum.
				for (int n = currentLevel; n < level; ++n) {
					currentUpgrade.Give (1);
					// Get the next level upgrade...
					string nextLevelItemId = currentUpgrade.NextItemId;
					if (string.IsNullOrEmpty(nextLevelItemId)) {
						break;
					}
					currentUpgrade = (UpgradeVG)StoreInfo.GetItemByItemId(nextLevelItemId);
				}
			}, delegate () {
				queuedState_upgradeVGToLevel(itemId, level);
			}, true);
		}

		public void FullyUpgradeVirtualGood (string itemId, bool forFree) {
			beginStoreAction("FullyUpgradeVirtualGood " + forFree, delegate() {
				
				// Add the item to our inventory for completeness. (All upgrade level #1 items are in the shop to purchase)
				VirtualItem vi = StoreInfo.GetItemByItemId(itemId);
				if (StoreInventory.GetItemBalance(itemId) == 0) {
					StoreInventory.GiveItem(itemId, 1);
				}
				
				UpgradeVG currentUpgrade = VirtualGoodsStorage.GetCurrentUpgrade((VirtualGood)vi);
				if (currentUpgrade == null) {
					// Assume Level #1, so next upgrade is Level #2
					currentUpgrade = StoreInfo.GetFirstUpgradeForVirtualGood(itemId);
				}
				if (currentUpgrade == null) {
					// We couldn't modify the upgrade level (might be exceeding max upgrade level?)
					return;
				}
				
				// Right we have the correct upgrade object, add all upgrades until there are no more...
				while (true) {
					currentUpgrade.Give (1);
					// Get the next level upgrade...
					string nextLevelItemId = currentUpgrade.NextItemId;
					if (string.IsNullOrEmpty(nextLevelItemId)) {
						break;
					}
					currentUpgrade = (UpgradeVG)StoreInfo.GetItemByItemId(nextLevelItemId);
				}
			}, delegate () {
				queuedState_fullyUpgradeVG(itemId);
			}, true);
		}

		public string GetVirtualGoodCurrentUpgrade (string goodItemId) {
			int offlineLevel = 0;
			// The queued upgrade level is read only while a sync is pending; a queued level lower
			// than or equal to the real level is ignored below.
			if (IsWaitingForSoomlaSync()) {
				m_QueuedOrders.m_upgrades.TryGetValue(goodItemId, out offlineLevel);
			}
			int nRealLevel = StoreInventory.GetGoodUpgradeLevel(goodItemId);
			string realLevelID = StoreInventory.GetGoodCurrentUpgrade(goodItemId);
			// The level id is built by walking the upgrade chain from the real level up to the
			// queued level and stops at the last upgrade. Example: real 0, queued 3 starts at the
			// first upgrade as level 1 and steps forward twice.
			if (offlineLevel > nRealLevel) {
				UpgradeVG upgrade;
				if (nRealLevel == 0) {
					upgrade = StoreInfo.GetFirstUpgradeForVirtualGood(goodItemId);
					if (upgrade == null) {
						return string.Empty;
					}
					nRealLevel = 1;
				} else {
					upgrade = (UpgradeVG)StoreInfo.GetItemByItemId(realLevelID);
				}
				for (; nRealLevel < offlineLevel; ++nRealLevel) {
					if (string.IsNullOrEmpty(upgrade.NextItemId)) {
						// trying to upgrade past the final upgrade level
						break;
					}
					upgrade = (UpgradeVG)StoreInfo.GetItemByItemId(upgrade.NextItemId);
				}
				realLevelID = upgrade.ItemId;
				return realLevelID;
			}
			return realLevelID;
		}

		public int GetVirtualGoodUpgradeLevel (string goodItemId) {
			int offlineLevel = 0;
			if (IsWaitingForSoomlaSync()) {
				m_QueuedOrders.m_upgrades.TryGetValue(goodItemId, out offlineLevel);
			}
			int nRealLevel = StoreInventory.GetGoodUpgradeLevel(goodItemId);
			if (offlineLevel > nRealLevel) {
				return offlineLevel;
			}
			return nRealLevel;
		}

		public bool IsVirtualGoodFullyUpgraded (string goodItemId) {
			int offlineLevel = 0;
			if (IsWaitingForSoomlaSync()) {
				// A queued level at or above the chain length counts as fully upgraded even before
				// it reaches real inventory.
				if (m_QueuedOrders.m_upgrades.TryGetValue(goodItemId, out offlineLevel)) {
					int nMaximumLevel = getUpgradeVGMaximumLevel(goodItemId);
					if (offlineLevel >= nMaximumLevel) {
						return true;
					}
				}
			}
			string currentUpgradeItemId = StoreInventory.GetGoodCurrentUpgrade(goodItemId);
			if (string.IsNullOrEmpty(currentUpgradeItemId)) {
				return false;
			}
			UpgradeVG currentUpgrade = (UpgradeVG)StoreInfo.GetItemByItemId(currentUpgradeItemId);
			bool bUpgraded = (currentUpgrade != null) && string.IsNullOrEmpty(currentUpgrade.NextItemId);
			return bUpgraded;
		}

		//
		// Equip Check
		//
		public bool IsEquipped (string itemId) {
			// A queued equip or unequip overrides the real state only during a sync; items with no
			// queued entry fall back to inventory.
			if (IsWaitingForSoomlaSync()) {
				eQueuedEquipState state;
				if (m_QueuedOrders.m_equipping.TryGetValue(itemId, out state)) {
					return state == eQueuedEquipState.EQUIP;
				}
			}
			return StoreInventory.IsVirtualGoodEquipped(itemId);
		}


		//
		// Queued Orders
		//
		private void queuedState_changeBalance (string itemId, int amount) {
			int offlineAmount = 0;
			// Deltas add up per item, so several offline grants and takes combine into one net
			// change; a missing key starts at zero.
			m_QueuedOrders.m_balanceChanges.TryGetValue(itemId, out offlineAmount);
			offlineAmount += amount;
			m_QueuedOrders.m_balanceChanges[itemId] = offlineAmount;
		}

		private void queuedState_upgradeVGToLevel (string itemId, int level) {
			VirtualItem vi = StoreInfo.GetItemByItemId(itemId);
			if (vi == null) {
				return;
			}

			// Don't bother storing info to lower an upgrade, just apply IF greater
			int offlineLevel = 0;
			// Upgrade levels in the queue only ever rise; a request for an equal or lower level
			// leaves the stored level as it is.
			if (m_QueuedOrders.m_upgrades.TryGetValue(itemId, out offlineLevel)) {
				if (offlineLevel >= level) {
					return;
				}
			}

			m_QueuedOrders.m_upgrades[itemId] = level;
		}

		private void queuedState_fullyUpgradeVG (string itemId) {
			int maxLevel = getUpgradeVGMaximumLevel(itemId);
			queuedState_upgradeVGToLevel(itemId, maxLevel);
		}

		private void queuedState_equipItem (string itemId) {
			VirtualItem vi = StoreInfo.GetItemByItemId(itemId);
			if (vi == null) {
				return;
			}

			if (!(vi is EquippableVG)) {
				return;
			}
			EquippableVG equip = (EquippableVG)vi;
			// This mirrors the equipping model locally: CATEGORY marks every good in the category
			// unequipped and GLOBAL marks every equippable good unequipped, then the target is
			// marked equipped last so it is not overwritten.
			if (equip.Equipping == EquippableVG.EquippingModel.CATEGORY) {
				VirtualCategory category = null;
				try {
					category = StoreInfo.GetCategoryForVirtualGood (itemId);
				} catch (VirtualItemNotFoundException) {
					return;
				}
				// Categories are the easy part, cool
				foreach (string itemInCategory in category.GoodItemIds) {
					m_QueuedOrders.m_equipping[itemInCategory] = eQueuedEquipState.UNEQUIP;
				}
			} else if (equip.Equipping == EquippableVG.EquippingModel.GLOBAL) {
				// Unequip stuff that uses global equipping method
				foreach (VirtualGood global in StoreInfo.Goods) {
					if (global is EquippableVG) {
						m_QueuedOrders.m_equipping[global.ItemId] = eQueuedEquipState.UNEQUIP;
					}
				}
			}
			// Equip the item
			m_QueuedOrders.m_equipping[itemId] = eQueuedEquipState.EQUIP;
		}

		private void queuedState_unequipItem (string itemId) {
			VirtualItem vi = StoreInfo.GetItemByItemId(itemId);
			if (vi == null) {
				return;
			}
			
			m_QueuedOrders.m_equipping[itemId] = eQueuedEquipState.UNEQUIP;
		}


		private void applyRule_alwaysHaveItem (KeyValuePair<string,object> rule) {
			sAlwaysHaveItemRuleInfo info = (sAlwaysHaveItemRuleInfo)rule.Value;

			// Only apply rule if we don't have the item
			int nItemBalance = StoreInventory.GetItemBalance(rule.Key);
			// Only a zero balance triggers the grant, so a rule never tops up an item already
			// owned.
			if (nItemBalance == 0) {
				VirtualItem vi = StoreInfo.GetItemByItemId(rule.Key);
				if (vi == null) {
					return;
				}

				StoreInventory.GiveItem(rule.Key, 1);
				// A null reason is logged under a fixed label instead of passing null to
				// listeners.
				OnGiveItemForFree(rule.Key, info.why == null ? "anonymous store rule" : info.why, false);
				if (info.bEquipWhenGiving) {
					StoreInventory.EquipVirtualGood(rule.Key);
				}
			}
		}

		// Apply all rules, for onload/resume
		private void applyAllRules () {
			foreach (KeyValuePair<string,object> kvp in m_StandingOrders.m_alwaysHaveItem) {
				applyRule_alwaysHaveItem(kvp);
			}
		}

		//
		// Standing Orders - perform actions for work around hacky things to make sure
		// we almost *always* have certain items....
		//
		public void AddRule_alwaysHaveItem (string itemId, string why = null, bool bEquipWhenGiving = false) {
			sAlwaysHaveItemRuleInfo info = new sAlwaysHaveItemRuleInfo();
			info.why = why;
			info.bEquipWhenGiving = bEquipWhenGiving;
			m_StandingOrders.m_alwaysHaveItem[itemId] = info;

			// A new rule is applied at once only when the store is ready; otherwise it waits for
			// applyAllRules on init or after sync.
			if (HasSoomlaBeenInitialised() && !IsWaitingForSoomlaSync()) {
				applyRule_alwaysHaveItem(new KeyValuePair<string, object>(itemId, info));
			}
		}


		//
		// ************************************* Level UP! **********************************
		//
		// Level Up!'s system is broken insomuch that it will not allow us to load previously saved level data from a previous instantiation
		// This means the user for example starting a level, quitting the app, resuming (from locally saved 'good' data), then ENDING the level
		// wont get the level end event because the level is already running.  So - don't use too many EVENTS with levelUP.. or know what you're doing!
		//

		public void LevelUpStartLevel (string levelID) {
			try {
				Level lvl = SoomlaLevelUp.GetLevel(levelID);
				if (lvl != null) {
					// Check if Soomla Sync is currently running an update, if so we'll need to queue this up until after the store has finished resyncing
					if (IsWaitingForSoomlaSyncOrFirstStateSync()) {
						m_QueuedLevelUpActions.Add(new sQueuedLevelUpActions(eLevelUpAction.LEVEL_START, levelID));
					} else {
						LevelUpDoAction(eLevelUpAction.LEVEL_START, levelID);
					}
				}
			} catch {
				Debug.LogError("Unable to find and log start of level " + levelID);
			}
		}

		public void LevelUpPauseLevel (string levelID) {
			try {
				Level lvl = SoomlaLevelUp.GetLevel(levelID);
				if (lvl != null) {
					// Check if Soomla Sync is currently running an update, if so we'll need to queue this up until after the store has finished resyncing
					if (IsWaitingForSoomlaSyncOrFirstStateSync()) {
						m_QueuedLevelUpActions.Add(new sQueuedLevelUpActions(eLevelUpAction.LEVEL_PAUSE, levelID));
					} else {
						LevelUpDoAction(eLevelUpAction.LEVEL_PAUSE, levelID);
					}
				}
			} catch {
				Debug.LogError("Unable to find and log pause of level " + levelID);
			}
		}
		
		public void LevelUpEndLevel (string levelID, bool completed) {
			try {
				Level lvl = SoomlaLevelUp.GetLevel(levelID);
				if (lvl != null) {
					// Check if Soomla Sync is currently running an update, if so we'll need to queue this up until after the store has finished resyncing
					if (IsWaitingForSoomlaSyncOrFirstStateSync()) {
						if (completed) {
							m_QueuedLevelUpActions.Add(new sQueuedLevelUpActions(eLevelUpAction.LEVEL_END_AND_COMPLETE, levelID));
						} else {
							m_QueuedLevelUpActions.Add(new sQueuedLevelUpActions(eLevelUpAction.LEVEL_END, levelID));
						}
					} else {
						if (completed) {
							LevelUpDoAction(eLevelUpAction.LEVEL_END_AND_COMPLETE, levelID);
						} else {
							LevelUpDoAction(eLevelUpAction.LEVEL_END, levelID);
						}
					}
				}

			} catch {
				Debug.LogError("Unable to find and log end of level " + levelID);
			}
		}

		public void LevelUpCompleteLevel (string levelID) {
			try {
				Level lvl = SoomlaLevelUp.GetLevel(levelID);
				if (lvl != null) {
					// Check if Soomla Sync is currently running an update, if so we'll need to queue this up until after the store has finished resyncing
					if (IsWaitingForSoomlaSyncOrFirstStateSync()) {
						m_QueuedLevelUpActions.Add(new sQueuedLevelUpActions(eLevelUpAction.LEVEL_COMPLETED, levelID));
					} else {
						LevelUpDoAction(eLevelUpAction.LEVEL_COMPLETED, levelID);
					}
				}
				
			} catch {
				Debug.LogError("Unable to find and log start of level " + levelID);
			}
		}

		// Level ID, ScoreType ID, inc value
		public void LevelUpIncScore (string levelID, string scoreType, int incValue) {
			try {
				Level lvl = SoomlaLevelUp.GetLevel(levelID);
				if (lvl != null) {
					// Check if Soomla Sync is currently running an update, if so we'll need to queue this up until after the store has finished resyncing
					if (IsWaitingForSoomlaSyncOrFirstStateSync()) {
						m_QueuedLevelUpActions.Add(new sQueuedLevelUpActions(eLevelUpAction.LEVEL_INC_SCORE, levelID, scoreType, incValue));
					} else {
						LevelUpDoAction(eLevelUpAction.LEVEL_INC_SCORE, levelID, scoreType, incValue);
					}
				}
			} catch {
				Debug.LogError("Unable to find and log start of level " + levelID);
			}
		}

		private void LevelUpDoAction (eLevelUpAction action, string levelID) {
			switch (action) {
			case eLevelUpAction.LEVEL_START:
				// Start is skipped when the level is already running, so a replayed start after a
				// resume does not restart it.
				if (SoomlaLevelUp.GetLevel(levelID).State != Level.LevelState.Running) {
					SoomlaLevelUp.GetLevel(levelID).Start();
				}
				break;
			case eLevelUpAction.LEVEL_PAUSE:
				if (SoomlaLevelUp.GetLevel(levelID).State == Level.LevelState.Running) {
					SoomlaLevelUp.GetLevel(levelID).Pause();
				}
				break;
			case eLevelUpAction.LEVEL_END:
				// End runs only for a running or paused level; ending a level that never started
				// here does nothing.
				if (IsCurrentStateRunning(SoomlaLevelUp.GetLevel(levelID).State)) {
					SoomlaLevelUp.GetLevel(levelID).End(false);
				}
				break;
			case eLevelUpAction.LEVEL_END_AND_COMPLETE:
				if (IsCurrentStateRunning(SoomlaLevelUp.GetLevel(levelID).State)) {
					SoomlaLevelUp.GetLevel(levelID).End(true);
				}
				break;
			case eLevelUpAction.LEVEL_COMPLETED:
				SoomlaLevelUp.GetLevel(levelID).SetCompleted(true);
				break;
			}
		}
		private void LevelUpDoAction (eLevelUpAction action, string levelID, string scoreType, int incScore) {
			switch (action) {
			case eLevelUpAction.LEVEL_INC_SCORE:
				// The integer increment is widened to double because LevelUp scores are doubles.
				SoomlaLevelUp.GetLevel(levelID).IncScore(scoreType, (double)incScore);
				break;
			}
		}

		private bool IsCurrentStateRunning (Level.LevelState state) {
			return (state == Level.LevelState.Running) || (state == Level.LevelState.Paused);
		}
	}
}
