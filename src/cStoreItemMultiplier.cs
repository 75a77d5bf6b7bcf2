/*
 * A store entry for a consumable score multiplier. Refresh shows how many units the player owns
 * when the balance is positive, and the price otherwise. PurchaseItem uses an owned unit if there
 * is one, buys a unit if the player can afford it, or passes the shortfall to the store manager.
 * Using a unit directly and completing a purchase both end in ApplyMultiplier. ApplyMultiplier
 * takes one "5X_Multiplier" unit, stores a temporary 5.0 score multiplier in the player save data
 * and has the game manager recompute the score multiplier.
 */
using UnityEngine;
using ElneRex.Store;
using ElneRex;
using Soomla.Store;

public class cStoreItemMultiplier : cStoreItem
{
    public string m_FreeText = "FREE";

    public override void Refresh()
    {
        if (!string.IsNullOrEmpty(m_SoomlaItemID))
        {
            SetupStoreItem();
        }

        int balance = GetItemBalance(m_SoomlaItemID);

        // A positive balance hides the price and currency icon in favour of the owned count; a
        // balance of zero or less shows the cost instead.
        if (balance > 0)
        {
            ShowPriceText(false);
            ShowCurrencyIcon(false);
            ShowAmountOwnedText(true);
            SetAmountOwnedText(balance);
        }
        else
        {
            ShowPriceText(true);
            ShowCurrencyIcon(true);
            ShowAmountOwnedText(false);
            SetPriceText(GetItemCost(m_SoomlaItemID));
        }
    }

    public override void PurchaseItem()
    {
        // Always try application of existing item first.
        PurchasableVirtualItem virtualItem = (PurchasableVirtualItem)GetVirtualItem(m_SoomlaItemID);
        // An explicit cast of null stays null, so a missing item ends the purchase here; an item
        // of another type throws at the cast instead.
        if (virtualItem == null)
        {
            return;
        }

        // The cost is paid in another virtual item: Amount units of TargetItemId, and those are
        // what the affordability check compares.
        PurchaseWithVirtualItem virtualItemPurchaseType = (PurchaseWithVirtualItem)virtualItem.PurchaseType;

        int purchaseAmount = virtualItemPurchaseType.Amount;
        string purchaseTarget = virtualItemPurchaseType.TargetItemId;

        // Stock already owned is always used before any new purchase is attempted.
        if (GetItemBalance(m_SoomlaItemID) > 0)
        {
            ApplyMultiplier();
        }
        else if (cFatStoreManager.GetInstance().CanAffordItem(purchaseTarget, purchaseAmount))
        {
            PurchaseItem(m_SoomlaItemID);
        }
        else
        {
            cFatStoreManager.GetInstance().HandleCantAffordItem(m_SoomlaItemID, purchaseTarget, purchaseAmount);
        }
    }

    public override void OnPurchaseSuccess()
    {
        // A freshly bought unit is applied straight away rather than left in stock.
        ApplyMultiplier();
    }

    private void ApplyMultiplier()
    {
        // The item id here is fixed and does not depend on m_SoomlaItemID.
        cFatStoreManager.GetInstance().TakeItem("5X_Multiplier", 1, "In Game Use");

        int newAmountLeft = cFatStoreManager.GetInstance().GetItemBalance("5X_Multiplier");

        cSaveDataComponent_Player.GetInstance().GetSaveData().SetTemporaryScoreMultiplier(5.0f);

        cGameManager.GetInstance().UpdateScoreMultiplier();

        // The balance read just after the take is passed along with the button id.
        cEasyMenu.GetInstance().HideButton(cButton.eButton.INGAME_PLUS_5_MULTIPLIER, newAmountLeft);

        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_BUTTON_PRESS);
    }
}
