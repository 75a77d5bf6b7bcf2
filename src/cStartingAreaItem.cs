using UnityEngine;
using UnityEngine.Events;

using ElneRex;
using ElneRex.Store;

using Soomla.Store;

//A starting area store item is a areeeeaa
public class cStartingAreaItem : cStoreItem 
{
	///Something else we do when the player succeeds in getting this upgrade
	public UnityEvent m_Action_OnSuccess;

	//When equipping this item does not give you a free play from it, we give you one of this iem too. 
	public string m_AlternatePriceSoomlaItemID = string.Empty;

	//Components which are turned on when the item is locked
	public GameObject m_PurchaseCostText;
	//Components which are turned on when the item is unlocked, but still requires a purchase
	public GameObject m_PurchaseEquipText;

	//Private variables to track the lock status of this object
	bool m_IsLocked = true;

	public bool m_UnlockAndEquipByDefault;

	///Return the environment associated with this item
	public cSectionsManager.eEnvironment GetStartAreaEnvironmentForItem ()
	{
		// Any unknown ID, or an empty one, falls back to JUNGLE.
		if(string.Compare(m_SoomlaItemID, "Starting_Area_Jungle")==0)
		{
			return cSectionsManager.eEnvironment.JUNGLE;
		}
		else if(string.Compare(m_SoomlaItemID, "Starting_Area_Town")==0)
		{
			return cSectionsManager.eEnvironment.TOWN;
		}
		else if(string.Compare(m_SoomlaItemID, "Starting_Area_Snow")==0)
		{
			return cSectionsManager.eEnvironment.SNOW;
		}
		return cSectionsManager.eEnvironment.JUNGLE;
	}

	bool m_RefreshRequest;
	bool m_EquipRequest;
	// Update is called once per frame
	void Update () {
		
		// Store events only set flags, and Refresh runs later on Update.
		if(m_RefreshRequest)
		{
			m_RefreshRequest = false;
			Refresh();
		}
	}
	
	protected override void BeforeEnable()
	{
		// These handlers are removed again in OnDisable.
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		StoreEvents.OnGoodEquipped += onGoodEquipChanged;
		StoreEvents.OnGoodUnEquipped += onGoodEquipChanged;

		/*******************************************
		 * INITIAL UNLOCKS :
		 *  Because cStartingAreaItem both is UI and 
		 *  Data. These unlocks live here. 
		 *******************************************/
		if(m_UnlockAndEquipByDefault)
		{
			//Give the free replacement if it exists. 
			if(!string.IsNullOrEmpty(m_AlternatePriceSoomlaItemID))
			{
				//Give this free item if we don't already have it. 
                cFatStoreManager.GetInstance().GiveItemForFreeIfNotOwned(m_AlternatePriceSoomlaItemID, "Giving default starting area", true);
			}
		}

		//Give the user this item for FREE if its currently equipped. 
		if(!string.IsNullOrEmpty(m_SoomlaItemID) && cTweakables.m_StartInEnvironment == GetStartAreaEnvironmentForItem())
		{
            // The area that is the current start environment is always owned, so the player can't
            // be left without the start they are playing.
            cFatStoreManager.GetInstance().GiveItemForFreeIfNotOwned(m_SoomlaItemID, "Matching current starting area", true);
		}

		m_RefreshRequest = false;
	}
	
	void OnDisable()
	{
		StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
		StoreEvents.OnGoodEquipped -= onGoodEquipChanged;
		StoreEvents.OnGoodUnEquipped -= onGoodEquipChanged;
	}
	
	void onGoodBalanceChanged(VirtualGood good, int balance, int amount)
	{
		if(good.ItemId == m_SoomlaItemID)
		{
			// A positive balance after a change asks Refresh to equip the item, so a purchase or
			// gift equips it.
			m_EquipRequest = balance > 0;
			m_RefreshRequest = true;
		}
	}
	
	void onGoodEquipChanged(EquippableVG good)
	{
		if(good.ItemId == m_SoomlaItemID)
		{
			m_RefreshRequest = true;
		}
	}
	
	//Check which way this object is supposed to behave. 
	public override void Refresh()
	{
		if(!string.IsNullOrEmpty(m_SoomlaItemID))
		{
			RefreshLockStatus();
			
			// These are reset before SetupStoreItem, so they hold only what it sets this time.
			m_AlreadyOwnLifetimePurchase = false;
			m_AlreadyEquipped = false;
			
			SetupStoreItem();

			//Equip this if set.
			if(m_AlreadyEquipped==false)
			{
				if(m_EquipRequest)
				{
					Equip();

					// Equipping here resets the runs-since-change counter in every stat period.
					cSaveDataComponent_Stats.GetInstance().SetStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_STARTING_AREA_CHANGED,0);
				}
				else if(m_AlreadyOwnLifetimePurchase == true)
				{
	                // A balance held without an equip request is taken back, so owning this item
	                // only acts as a trigger to equip it.
	                cFatStoreManager.GetInstance().TakeItem(m_SoomlaItemID, 1, string.Empty);
				}
			}

			m_SetupComplete = true;
			m_EquipRequest = false;

			UpdateLockedDisplay();
		}
	}

	public override void PurchaseItem ()
	{
		//If we are locked do the normal unlock for free purchase
		if(m_AlreadyOwnLifetimePurchase == false && m_IsLocked)
		{
			//Buy the replacement item for free instead
			if(!string.IsNullOrEmpty(m_AlternatePriceSoomlaItemID))
			{
                base.PurchaseItem(m_AlternatePriceSoomlaItemID);
			}
		}
		else
		{
			//This item is unlocked
			base.PurchaseItem();
		}
	}

	/// <summary>
	/// Everytime the item is purchased, check for giving a replacement item. 
	/// </summary>
	public override void OnPurchaseSuccess ()
	{
		//Give them the locked version free 
		{
            // Buying the alternate item also grants the area itself, and that balance change then
            // equips it through onGoodBalanceChanged.
            cFatStoreManager.GetInstance().GiveItemForFreeIfNotOwned(m_SoomlaItemID, "Starting area unlocked", true);


			m_Action_OnSuccess.Invoke();
		}
	}

	private void UpdateLockedDisplay ()
	{
		if(m_IsLocked)
		{
			m_PurchaseCostText.SetActive(true);
			m_PurchaseEquipText.SetActive(false);

            // The locked display shows the name, description and price of the alternate item.
            Soomla.Store.PurchasableVirtualItem svg = GetVirtualItem(m_AlternatePriceSoomlaItemID) as Soomla.Store.PurchasableVirtualItem;

			if(svg is Soomla.Store.VirtualGood)
			{
				SetNameText(svg.Name);
				SetDescriptionText(svg.Description);
				if(svg.PurchaseType is Soomla.Store.PurchaseWithMarket)
				{
					SetPriceText(((Soomla.Store.PurchaseWithMarket)svg.PurchaseType).MarketItem.MarketPriceAndCurrency);
				}
				else
				{
					Soomla.Store.PurchaseWithVirtualItem pwvi = (Soomla.Store.PurchaseWithVirtualItem)svg.PurchaseType;

					SetupCurrencyIcon(pwvi.TargetItemId);
					SetPriceText(((Soomla.Store.PurchaseWithVirtualItem)svg.PurchaseType).Amount.ToString("#,##0"));
				}
			}
		}
		else
		{
			bool free = false;
            Soomla.Store.PurchasableVirtualItem svg = GetVirtualItem(m_SoomlaItemID) as Soomla.Store.PurchasableVirtualItem;

            {
                // svg is used without a null check, so the item ID must resolve to a purchasable
                // item.
                if (svg.PurchaseType is Soomla.Store.PurchaseWithMarket)
                {
                }
                else
                {
                    Soomla.Store.PurchaseWithVirtualItem pwvi = (Soomla.Store.PurchaseWithVirtualItem)svg.PurchaseType;

                    // A virtual price of zero counts as free, and the equip label is shown in
                    // place of the cost.
                    if (pwvi.Amount == 0)
                    {
                        free = true;
                    }
                }
            }



            if (m_AlreadyEquipped)
			{
				m_PurchaseCostText.SetActive(false);
				m_PurchaseEquipText.SetActive(false);
			}
			else if(free)
			{
				m_PurchaseCostText.SetActive(false);
				m_PurchaseEquipText.SetActive(true);
			}
			else
			{
				SetupCurrencyIcon(m_SoomlaItemID);
				m_PurchaseCostText.SetActive(true);
				m_PurchaseEquipText.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Once m_IsLocked is cleared, this never locks the item again.
	/// </summary>
	private void RefreshLockStatus ()
	{
		//Check the multiplier in save data. If it large enough, unlock
		int mult = (int)cSaveDataComponent_Player.GetInstance().GetSaveData().GetScoreMultiplier(true);

		// An area missing from the manager returns 0, so it is unlocked at any multiplier.
		if(mult>= cStartingAreaManager.GetInstance().GetUnlockAtMultiplierValue(m_SoomlaItemID))
		{
			m_IsLocked = false;
		}
		else
		{
			//If we own the alternate way to get this then we can do the item :D
			//NOTE: Checking balance as we are currently giving this item for free. 
            if (!string.IsNullOrEmpty(m_AlternatePriceSoomlaItemID) && cFatStoreManager.GetInstance().GetItemBalance(m_AlternatePriceSoomlaItemID) > 0)
			{
				m_IsLocked = false;
			}
		}
	}

	/// <summary>
	/// Uses an item, typically this involves equipping it. but maybe not always
	/// </summary>
	public override void Equip (string itemId)
	{
		RefreshLockStatus();

		if(!m_IsLocked)
		{
            cFatStoreManager.GetInstance().EquipItem(itemId);

			//Before changing the start zone, we have to make sure the setup has been performed
			if(cGameManager.GetInstance()!=null && m_SetupComplete)
			{
				cGameManager.GetInstance().ChangeStartSection(GetStartAreaEnvironmentForItem());
			}

			m_AlreadyEquipped = true;
		}
	}
}
