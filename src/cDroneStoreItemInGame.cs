/*
 * In-run drone purchase button: Refresh shows the price and owned count, PurchaseItem checks
 * whether the player can afford the item in its virtual currency before buying or handing the
 * shortfall to cFatStoreManager, and OnPurchaseSuccess adds a drone use to the run, updates the
 * in-game drone buttons and counts the purchase in stats.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public class cDroneStoreItemInGame : cStoreItem 
{
	public override void Refresh()
	{
		if( !string.IsNullOrEmpty( m_SoomlaItemID ) )
		{	
			SetupStoreItem();
		}

		int amountOwned = GetItemBalance( m_SoomlaItemID );
		SetPriceText( GetItemCost( m_SoomlaItemID ) );

		if( amountOwned > 0 )
		{
			ShowAmountOwnedText( true );
			SetAmountOwnedText( amountOwned );
		}
		else
		{
			// The owned-count label is hidden when the balance is zero.
			ShowAmountOwnedText( false );
		}
	}

	public override void PurchaseItem()
	{
		PurchasableVirtualItem purchasable = (PurchasableVirtualItem)GetVirtualItem( m_SoomlaItemID );

		if( purchasable == null )
		{
			return;
		}

		// Price and currency come from the item's purchase type, which is cast to
		// PurchaseWithVirtualItem.
		int requiredAmount = ((Soomla.Store.PurchaseWithVirtualItem)purchasable.PurchaseType).Amount;
		string currencyId = ((Soomla.Store.PurchaseWithVirtualItem)purchasable.PurchaseType).TargetItemId;

		if( ElneRex.Store.cFatStoreManager.GetInstance().CanAffordItem( currencyId, requiredAmount ) )
		{
			PurchaseItem( m_SoomlaItemID );
		}
		else
		{
			ElneRex.Store.cFatStoreManager.GetInstance().HandleCantAffordItem( m_SoomlaItemID, currencyId, requiredAmount );
		}

		// The click sound plays whether or not the purchase went ahead.
		cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS );
	}

	public override void OnPurchaseSuccess()
	{
		int amountOwned = GetItemBalance( m_SoomlaItemID );
		cGameManager.GetInstance().m_DroneUsesLeftForRun++;
		cEasyMenu.GetInstance().UpdateText_Value( cButton.eButton.INGAME_USE_DRONE, amountOwned );

		SetAmountOwnedText( amountOwned );


		// After buying, the buy button is hidden if the player cannot afford another drone.
		if( !ElneRex.Store.cFatStoreManager.GetInstance().CanAffordItem( (VirtualGood)StoreInfo.GetItemByItemId( "Standard_Drone" ) ) )
		{
			// Hide the button
			cEasyMenu.GetInstance().HideButton( cButton.eButton.INGAME_BUY_DRONE );
		}

		// Increase the amount of drones purchased
		cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods( cStatsEnum.eIntStats.INTSTAT_DRONES_PURCHASED, 1 );
	}
}
