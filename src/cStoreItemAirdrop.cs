using UnityEngine;

using Soomla;
using Soomla.Store;

using ElneRex.Store;

/// <summary>
/// Supply-drop entry: uses the owned stock first, else buys one with virtual currency, then uses it
/// right away.
/// </summary>
public class cStoreItemAirdrop : cStoreItem
{
    public string m_FreeText = "FREE";

    /// <summary>
    /// Unlike the base Refresh, this runs even while inactive and reads the balance even with no ID
    /// set.
    /// </summary>
    public override void Refresh()
    {
        if (string.IsNullOrEmpty(m_SoomlaItemID) == false)
        {
            SetupStoreItem();
        }

        //custom stuff for airdrop item - we arent showing buy buttons and amount owned text
        if(GetItemBalance(m_SoomlaItemID) > 0)
        {
            //its straight off - we already have one - no cost to the player
            ShowPriceText(false);
            ShowCurrencyIcon(false);
            ShowAmountOwnedText(true);
        }
        else
        {
            //its to be purchased
            ShowPriceText(true);
            ShowCurrencyIcon(true);
            ShowAmountOwnedText(false);
            SetPriceText(GetItemCost(m_SoomlaItemID));
        }
    }

    public override void PurchaseItem()//overrided as this doesnt use the popup manager
    {
        PurchasableVirtualItem pvi = (PurchasableVirtualItem)GetVirtualItem(m_SoomlaItemID);
        if (pvi == null)
        {
            //item wasnt found
            return;
        }

        // Assumes the drop is bought with a virtual item; a market purchase type would make this
        // cast throw.
        int price = ((PurchaseWithVirtualItem)pvi.PurchaseType).Amount;
        string currencyName = ((PurchaseWithVirtualItem)pvi.PurchaseType).TargetItemId;

        if (GetItemBalance(m_SoomlaItemID) > 0)
        {
            AirDropStart();
        }
        else
        {
            //its to be purchased
            if (cFatStoreManager.GetInstance().CanAffordItem(currencyName, price))
            {
                // The base PurchaseItem still applies the press lockout and wait popup rules.
                PurchaseItem(m_SoomlaItemID);
            }
            else
            {
                cFatStoreManager.GetInstance().HandleCantAffordItem(m_SoomlaItemID, currencyName, price);
            }
        }
    }

    /// <summary>
    /// Replaces the base success handling, so no purchase sound or Refresh runs; the drop starts at
    /// once.
    /// </summary>
    public override void OnPurchaseSuccess()//custom override of successful purchase callback
    {
        AirDropStart();        
    }

    void AirDropStart()
    {
        // Takes one from the fixed "Boost_AirDrop" ID, not m_SoomlaItemID, so that ID must match
        // this entry for a purchase to be used up.
        cFatStoreManager.GetInstance().TakeItem("Boost_AirDrop", 1, "In Game Use");
        int newBalance = cFatStoreManager.GetInstance().GetItemBalance("Boost_AirDrop");

        //do the rest of the purchased stuff
        cGameManager.GetInstance().StartFullScreenTransitionToWhiteForAirdrop();
        // The new balance lets the menu decide whether the in-game button stays shown.
        cEasyMenu.GetInstance().HideButton(cButton.eButton.INGAME_AIRDROP, newBalance);
        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_BUTTON_PRESS);
    }
}
