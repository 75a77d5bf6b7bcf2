/*
 * A store item that toggles its locked and unlocked objects and grants the reward configured on
 * its Soomla item.
 */
using UnityEngine;

using Soomla;
using Soomla.Store;
using ElneRex.Store;

public class cDailyPlayItem : cStoreItem
{
	public GameObject m_Locked;
	public GameObject m_Unlocked;

	public void Init()
	{
		Refresh();
	}

	public void RefreshCurrencyIcon()
	{
		Refresh();
		SetupCurrencyIcon( m_SoomlaItemID );
	}

	public void SetPrizeVisible( bool visible )
	{
		m_Locked.SetActive( !visible );
		m_Unlocked.SetActive( visible );
	}

	public void GiveReward()
	{
		PurchasableVirtualItem item = (PurchasableVirtualItem)GetVirtualItem( m_SoomlaItemID );
		if( item != null )
		{
			int quantity = 0;
			string itemID = "gems";
			// The purchase type must be PurchaseWithVirtualItem, or the cast throws; its target id
			// and amount are granted free, replacing the defaults above.
			quantity = ((PurchaseWithVirtualItem)item.PurchaseType).Amount;
			itemID = ((PurchaseWithVirtualItem)item.PurchaseType).TargetItemId;
			cFatStoreManager.GetInstance().GiveItemForFree( itemID, quantity, "Daily Play", false );
		}
		else
		{
			Debug.LogError( "Couldn't find virtual item - " + m_SoomlaItemID );
		}
	}
}
