/*
 * Drives one store entry's UI from Soomla store data. An entry is bound to an item ID through
 * CreateStoreItem or a preset m_SoomlaItemID, and Refresh rebuilds its name, description, price,
 * owned state and currency icon through SetupStoreItem. Refresh runs on enable once the store
 * manager reports Soomla initialised, after a purchase succeeds or fails, when restored
 * transactions finish for a lifetime item, and when market prices arrive. Purchases go through
 * cFatStoreManager with this entry's start, success and failure callbacks, gated by a press
 * cooldown and the wait popup. Subclasses hook in through BeforeEnable, AfterEnable and the
 * virtual setters and show helpers, which each skip UI references left unassigned.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using TMPro;

using ElneRex.Store;

using Soomla.Store;

public class cStoreItem : MonoBehaviour
{
    /// <summary>
    /// Cooldown in seconds, compared against Time.fixedTime; IsOKToPress refuses a purchase pressed
    /// within 0.75 s of m_LastPressed.
    /// </summary>
    private const float m_TimeBetweenPresses = 0.75f;

    /// <summary>
    /// Category and position recorded by the three-argument CreateStoreItem.
    /// </summary>
    protected int m_StoreItemIndex;
    protected cStoreCategory m_StoreCategory;

    /// <summary>
    /// When true, a purchase shows the manager's wait popup, IsOKToPress refuses presses while the
    /// manager is still waiting, and each accepted press restarts the cooldown.
    /// </summary>
    public bool m_ShowWaitPopupOnStartPurchase;

    /// <summary>
    /// Selects which of the manager's equip or unequip calls gets its reduce flag set; NOT_SET
    /// passes false to both.
    /// </summary>
    public enum eEquipableItemBehaviour
    {
        NOT_SET,
        REDUCE_ON_EQUIP,
        REDUCE_ON_UNEQUIP
    }

    public eEquipableItemBehaviour m_EquipableItemBehaviour;

    public cFatStoreManager.eCurrencyIconSizes m_CurrencyIconSize;
    public Image m_CurrencyIcon;
    /// <summary>
    /// Texture last fetched for the currency icon; the icon's sprite is built from it.
    /// </summary>
    protected Texture2D m_CurrencyTexture;

    //switching to new temporary text holder
    public cTemporaryTextHolder m_NameText;
    public cTemporaryTextHolder m_DescriptionText;
    public cTemporaryTextHolder m_PriceText;
    public cTemporaryTextHolder m_LockedPriceText;

    public cUpgrade3DObject m_3DObject;
    /// <summary>
    /// Time.fixedTime of the last counted press. OnEnable backdates it by the cooldown so the first
    /// press after enabling is accepted.
    /// </summary>
    private float m_LastPressed;

    /// <summary>
    /// Set by SetupStoreItem, Equip, Unequip and the no-argument IsItemEquipped; while it or the
    /// lifetime flag is true, the price is replaced by m_AlreadyOwnedText.
    /// </summary>
    protected bool m_AlreadyEquipped;
    /// <summary>
    /// Together with m_AlreadyEquipped, switches SetupPricingDisplay to the owned display and stops
    /// SetupStoreItem writing a price.
    /// </summary>
    protected bool m_AlreadyOwnLifetimePurchase;

    [Tooltip("If you specify an image here, the price text and currency will be hidden and this image shown. The Already Owned Text will also be ignored")]
    public Image m_AlreadyOwnedImage;
    public GameObject m_BuyButtonHolder;

    public TextMeshProUGUI m_AmountOwned;

    /// <summary>
    /// Item this entry shows. While it is empty, Refresh leaves the UI unchanged, and Equip and
    /// Unequip do nothing.
    /// </summary>
    public string m_SoomlaItemID = string.Empty;
    public string m_AlreadyOwnedText = "Purchased";
    public string m_AmountOwnedPrefix = "Items Owned: ";
    /// <summary>
    /// The 3D object is only set up while this is true.
    /// </summary>
    protected bool m_SetupComplete;


	// Use this for initialization
	void Start ()
    {
        // These handlers are added here and removed when the entry is destroyed.
        StoreEvents.OnRestoreTransactionsFinished += RestoreItemsProcessed;
        StoreEvents.OnMarketItemsRefreshFinished += OnRefreshMarketDetails;

        //do auto centreing on pricetext
        if (m_PriceText != null)
        {
            m_PriceText.SetupAutoCenterComponent();
        }

        if (m_LockedPriceText != null)
        {
            m_LockedPriceText.SetupAutoCenterComponent();
        }
    }

    /// <summary>
    /// Mirrors the subscriptions made in Start, so the static store events stop calling this
    /// component once it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        StoreEvents.OnRestoreTransactionsFinished -= RestoreItemsProcessed;
        StoreEvents.OnMarketItemsRefreshFinished -= OnRefreshMarketDetails;
    }

    /// <summary>
    /// Order matters: BeforeEnable, then a Refresh only when StoreInfo.Goods is loaded and the
    /// manager reports Soomla initialised, then the cooldown reset, then AfterEnable. If Soomla is
    /// not ready, the entry keeps its old content until a later Refresh, such as the one from
    /// OnRefreshMarketDetails.
    /// </summary>
    void OnEnable()
    {
        BeforeEnable();

        if (StoreInfo.Goods != null)
        {
            if (cFatStoreManager.GetInstance() != null && cFatStoreManager.GetInstance().HasSoomlaBeenInitialised())
            {
                Refresh();
            }
        }

        // Example: at fixedTime 10.0 this stores 9.25, and since 9.25 + 0.75 is not greater than
        // 10.0, a press is accepted at once.
        m_LastPressed = Time.fixedTime - m_TimeBetweenPresses;

        AfterEnable();
    }

    protected virtual void BeforeEnable()
    {

    }

    protected virtual void AfterEnable()
    {

    }

    /// <summary>
    /// Two gates: the wait popup still pending (only when this entry uses it), then the cooldown.
    /// PurchaseItem updates m_LastPressed only when the popup is used, so entries without the popup
    /// are never held back by the cooldown.
    /// </summary>
    protected bool IsOKToPress()
    {
        if (m_ShowWaitPopupOnStartPurchase && cFatStoreManager.GetInstance().WaitingForPurchase())
        {
            //player pressed button and the popup hasnt disappeared yet do not let us continue
            return false;
        }

        // Example: after a press at 5.0, a press at 5.5 is refused (5.75 > 5.5), and one at 5.75
        // is accepted.
        if ((m_LastPressed + m_TimeBetweenPresses) > Time.fixedTime)
            return false;

        return true;
    }

    /// <summary>
    /// Checks only this object's own active flag, not its parents'. CreateStoreItem bypasses this
    /// check and sets up the entry even while inactive.
    /// </summary>
    public virtual void Refresh()
    {
        if (gameObject.activeSelf == false)
        {
            //only refresh when this object is turned on
            return;
        }

        if (string.IsNullOrEmpty(m_SoomlaItemID) == false)
        {
            SetupStoreItem();
        }
    }

    public virtual void CreateStoreItem(cStoreCategory cat, string itemId, int itemNum)
    {
        m_StoreCategory = cat;
        m_StoreItemIndex = itemNum;

        CreateStoreItem(itemId);
    }

    /// <summary>
    /// Stores the ID and builds the display immediately.
    /// </summary>
    public virtual void CreateStoreItem(string itemID)
    {
        m_SoomlaItemID = itemID;
        SetupStoreItem();
    }

    /// <summary>
    /// An empty ID or a refused press does nothing. Otherwise the manager receives this entry's
    /// OnPurchaseStart, OnPurchaseSuccess and OnPurchaseFailed as its callbacks.
    /// </summary>
    public virtual void PurchaseItem(string itemId)
    {
        if (IsOKToPress())
        {
            if(string.IsNullOrEmpty(itemId) == false)
            {
                if (m_ShowWaitPopupOnStartPurchase)
                {
                    m_LastPressed = Time.fixedTime;
                }

                cFatStoreManager.GetInstance().StartPurchaseItem(itemId,
                                                                m_ShowWaitPopupOnStartPurchase,
                                                                new cFatStoreManager.StartPurchaseCallback(this.OnPurchaseStart),
                                                                new cFatStoreManager.SuccessfulPurchaseCallback(this.OnPurchaseSuccess),
                                                                new cFatStoreManager.FailedPurchaseCallback(this.OnPurchaseFailed));
            }

        }
    }

    public virtual void PurchaseItem()
    {
        PurchaseItem(m_SoomlaItemID);
    }

    /// <summary>
    /// Fills name, description, price, owned count, currency icon and 3D object. The cast assumes
    /// the ID is a purchasable item; the owned flag is only ever set true here, never cleared, and
    /// the equipped flag follows the store.
    /// </summary>
    protected virtual void SetupStoreItem()
    {
        // For an unknown ID, GetItemName and GetItemDescription return the lookup exception's
        // message, so that message is displayed as the text.
        SetNameText(GetItemName());
        SetDescriptionText(GetItemDescription());

        PurchasableVirtualItem item = (PurchasableVirtualItem)GetVirtualItem(m_SoomlaItemID);

        if(item is LifetimeVG && GetItemBalance(m_SoomlaItemID) > 0)
        {
            m_AlreadyOwnLifetimePurchase = true;
        }

        // Items that are not EquippableVG always get false here, even after Equip was called on
        // this entry.
        m_AlreadyEquipped = item is EquippableVG && cFatStoreManager.GetInstance().IsEquipped(m_SoomlaItemID);

        // Market-priced items show the store's price-and-currency string and no owned count.
        // Virtual-priced items show the amount and the owned count. SetupPricingDisplay runs after
        // both flags are computed because it reads them.
        if (item.PurchaseType is PurchaseWithMarket)
        {
            //bought with other currencies

            SetupPricingDisplay(m_SoomlaItemID, false);//dont show the currency icon as we cant be sure which currency this is - price will come from google
            // When owned or equipped, SetupPricingDisplay has already written m_AlreadyOwnedText;
            // skipping the price here keeps that text.
            if (m_AlreadyOwnLifetimePurchase == false && m_AlreadyEquipped == false)
            {
                string priceText = ((PurchaseWithMarket)item.PurchaseType).MarketItem.MarketPriceAndCurrency;
                SetPriceText(priceText);
            }
        }
        else
        {
            //bought with virtual currency
            SetupPricingDisplay(m_SoomlaItemID, true);
            if (m_AlreadyOwnLifetimePurchase == false && m_AlreadyEquipped == false)
            {
                PurchasableVirtualItem pvi = (PurchasableVirtualItem)GetVirtualItem(m_SoomlaItemID);

                if (pvi != null)
                {
                    int price = ((PurchaseWithVirtualItem)item.PurchaseType).Amount;
                    // Example: 12500 becomes "12,500" under a culture that groups digits with
                    // commas.
                    SetPriceText(price.ToString("#,##0"));
                }
            }

            // Written whether or not the item is owned.
            SetAmountOwnedText(GetItemBalance(m_SoomlaItemID));//number of item owned maybe this should be in cEquippableStoreItem class?
        }

        // Runs after SetupPricingDisplay. For a market-priced good, no currency is found and the
        // icon is left unchanged.
        SetupCurrencyIcon(m_SoomlaItemID);

        //3D/Wake Object setup
        if (m_3DObject != null && m_SetupComplete)
        {
            // Needs both an assigned object and m_SetupComplete.
            m_3DObject.Setup3DObject(m_SoomlaItemID);
        }
    }

    /// <summary>
    /// Returns the ID of the currency a virtual good costs. A market-priced good or a non-good item
    /// gives an empty string.
    /// </summary>
    public string GetCurrencyID()
    {
        VirtualItem item = GetVirtualItem(m_SoomlaItemID);
        if (item is VirtualGood)
        {
            PurchaseType purchaseType = ((VirtualGood)item).PurchaseType;
            if (purchaseType is PurchaseWithMarket)
            {
                //not valid for this purchase type
                return string.Empty;
            }
            else
            {
                return ((PurchaseWithVirtualItem)purchaseType).TargetItemId;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// A good shows the icon of the currency it is paid with, and a currency item shows its own
    /// icon. Any other item, or an empty ID, leaves the icon unchanged.
    /// </summary>
    protected virtual void SetupCurrencyIcon(string itemId)
    {
        if (string.IsNullOrEmpty(itemId) == false)
        {
            //get the currency to show for this item
            VirtualItem item = GetVirtualItem(itemId);

            if(item is VirtualGood)
            {
                PurchaseType purchaseType = ((VirtualGood)item).PurchaseType;
                if (purchaseType is PurchaseWithMarket)
                {
                    //not valid for this purchase type
                }
                else
                {
                    SetupCurrencyIconWithCurrencyId(((PurchaseWithVirtualItem)purchaseType).TargetItemId);
                }
            }
            else if(item is VirtualCurrency)
            {
                SetupCurrencyIconWithCurrencyId(itemId);
            }
        }
    }

    /// <summary>
    /// Each call builds a new sprite covering the whole texture with a centred pivot. If the
    /// manager returns no texture, the icon keeps its current sprite and visibility.
    /// </summary>
    protected virtual void SetupCurrencyIconWithCurrencyId(string currencyId)
    {
        if (m_CurrencyIcon != null)
        {
            m_CurrencyTexture = cFatStoreManager.GetInstance().GetCurrencyIcon(currencyId, m_CurrencyIconSize);
            if (m_CurrencyTexture != null)
            {
                ShowCurrencyIcon(true);
                m_CurrencyIcon.sprite = Sprite.Create(m_CurrencyTexture, new Rect(0, 0, m_CurrencyTexture.width, m_CurrencyTexture.height), new Vector2(0.5f, 0.5f));
            }
        }
    }

    /// <summary>
    /// Owned with an owned image: the image replaces the price, icon and buy button. Owned without
    /// an image: only the price text changes, to m_AlreadyOwnedText. Not owned with an image: the
    /// buy state is shown again, with the icon following showCurrencyIcon. Not owned without an
    /// image: nothing changes.
    /// </summary>
    protected virtual void SetupPricingDisplay(string itemId, bool showCurrencyIcon = true)
    {
        if(m_AlreadyOwnLifetimePurchase || m_AlreadyEquipped)
        {
            //we have already bought this a lifetime purchase
            SetPriceText(m_AlreadyOwnedText);
            if(m_AlreadyOwnedImage != null)
            {
                //use the replacement image instead
                ShowAlreadyOwnedImage(true);
                ShowPriceText(false);
                ShowCurrencyIcon(false);
                ShowBuyButtonHolder(false);
            }
        }
        else if(m_AlreadyOwnedImage != null)
        {
            ShowBuyButtonHolder(true);
            ShowAlreadyOwnedImage(false);
            ShowPriceText(true);
            ShowCurrencyIcon(showCurrencyIcon);
        }
    }

    /// <summary>
    /// Defaults for plain items: not upgradable, and counted as fully upgraded.
    /// </summary>
    public virtual bool IsUpgradableItem()
    {
        return false;
    }

    public virtual bool IsItemFullyUpgraded()
    {
        return true;
    }

    /// <summary>
    /// Returns the market price string or the virtual amount formatted like the price text; a null
    /// lookup result or any other purchase type gives an empty string.
    /// </summary>
    public virtual string GetItemCost(string itemId)
    {
        PurchasableVirtualItem pvi = (PurchasableVirtualItem)GetVirtualItem(itemId);
        if (pvi == null)
        {
            //item wasnt found
            return string.Empty;
        }

        //name of costing item comes from StoreAssets
        if (pvi.PurchaseType is PurchaseWithMarket)
        {
            return ((PurchaseWithMarket)pvi.PurchaseType).MarketItem.MarketPriceAndCurrency;
        }
        else if(pvi.PurchaseType is PurchaseWithVirtualItem)
        {
            return ((PurchaseWithVirtualItem)pvi.PurchaseType).Amount.ToString("#,##0");
        }

        return string.Empty;
    }

    /// <summary>
    /// Numeric version of GetItemCost: MarketItem.Price for market items, the amount for virtual
    /// items, otherwise 0.
    /// </summary>
    public virtual double GetItemCostAsDouble(string itemId)
    {
        PurchasableVirtualItem pvi = (PurchasableVirtualItem)GetVirtualItem(itemId);
        if (pvi == null)
        {
            //item wasnt found
            return 0;
        }

        if (pvi.PurchaseType is PurchaseWithMarket)
        {
            return ((PurchaseWithMarket)pvi.PurchaseType).MarketItem.Price;
        }
        else if (pvi.PurchaseType is PurchaseWithVirtualItem)
        {
            return ((PurchaseWithVirtualItem)pvi.PurchaseType).Amount;
        }

        return 0;
    }

    /// <summary>
    /// The reduce flag is true only for REDUCE_ON_EQUIP. The local flag is set without asking the
    /// store again.
    /// </summary>
    public virtual void Equip(string itemId)
    {
        if (string.IsNullOrEmpty(itemId) == false)
        {
            cFatStoreManager.GetInstance().EquipItem(itemId, m_EquipableItemBehaviour == eEquipableItemBehaviour.REDUCE_ON_EQUIP);
            m_AlreadyEquipped = true;
        }
    }

    public virtual void Equip()
    {
        Equip(m_SoomlaItemID);
    }

    /// <summary>
    /// The reduce flag is true only for REDUCE_ON_UNEQUIP, and the local flag is cleared.
    /// </summary>
    public virtual void Unequip(string itemId)
    {
        if (string.IsNullOrEmpty(m_SoomlaItemID) == false)
        {
            cFatStoreManager.GetInstance().UnEquipItem(itemId, m_EquipableItemBehaviour == eEquipableItemBehaviour.REDUCE_ON_UNEQUIP);
            m_AlreadyEquipped = false;
        }
    }

    public virtual void Unequip()
    {
        Unequip(m_SoomlaItemID);
    }

    /// <summary>
    /// Queries the store and caches the answer in m_AlreadyEquipped. The overload taking an ID
    /// leaves the cache untouched.
    /// </summary>
    public virtual bool IsItemEquipped()
    {
        if (string.IsNullOrEmpty(m_SoomlaItemID) == false)
        {
            m_AlreadyEquipped = cFatStoreManager.GetInstance().IsEquipped(m_SoomlaItemID);
            return m_AlreadyEquipped;
        }
        else
        {
            return false;
        }
    }

    public virtual bool IsItemEquipped(string itemId)
    {
        if (string.IsNullOrEmpty(itemId) == false)
        {
            return cFatStoreManager.GetInstance().IsEquipped(itemId);
        }
        else
        {
            return false;
        }
    }


    public virtual void OnPurchaseStart()
    {
        if(m_ShowWaitPopupOnStartPurchase && cFatStoreManager.GetInstance() != null)
        {
            cFatStoreManager.GetInstance().ShowWaitPopup();
        }
    }

    /// <summary>
    /// Closes the popup and plays the purchase sound, then refreshes so the new balance or owned
    /// state is shown.
    /// </summary>
    public virtual void OnPurchaseSuccess()
    {
        //update cached store manager item
        if(m_ShowWaitPopupOnStartPurchase && cFatStoreManager.GetInstance() != null)
        {
            cFatStoreManager.GetInstance().CloseWaitPopup();
        }

        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_PURCHASE);
        Refresh();
    }

    /// <summary>
    /// Refreshes so the entry shows its pre-purchase state again, then plays the button sound.
    /// </summary>
    public virtual void OnPurchaseFailed()
    {
        if (m_ShowWaitPopupOnStartPurchase && cFatStoreManager.GetInstance() != null)
        {
            cFatStoreManager.GetInstance().CloseWaitPopup();
        }

        Refresh();
        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_BUTTON_PRESS);
    }

    /// <summary>
    /// Refreshes only after a successful restore, while the object is active in the hierarchy and
    /// has an ID, and only for LifetimeVG items. This uses activeInHierarchy, while Refresh itself
    /// checks activeSelf.
    /// </summary>
    public virtual void RestoreItemsProcessed(bool success)
    {
        //update in case we bought things while app was closed
        if (success)
        {
            if(gameObject.activeInHierarchy == true)
            {
                if(string.IsNullOrEmpty(m_SoomlaItemID) == false)
                {
                    VirtualItem item = StoreInfo.GetItemByItemId(m_SoomlaItemID);
                    if(item is LifetimeVG)
                    {
                        Refresh();
                    }
                }
            }
        }
    }

    public VirtualItem GetVirtualItem(string itemId)
    {
        return StoreInfo.GetItemByItemId(itemId);
    }

    public int GetItemBalance(string itemId)
    {
        return cFatStoreManager.GetInstance().GetItemBalance(itemId);
    }

    public virtual string GetItemName()
    {
        try
        {
            return StoreInfo.GetItemByItemId(m_SoomlaItemID).Name;
        }
        catch (VirtualItemNotFoundException e)
        {
            return e.Message;
        }
    }

    public virtual string GetItemDescription()
    {
        try
        {
            return StoreInfo.GetItemByItemId(m_SoomlaItemID).Description;
        }
        catch (VirtualItemNotFoundException e)
        {
            return e.Message;
        }
    }

    protected virtual void SetNameText(string name)
    {
        if (m_NameText != null)
        {
            m_NameText.text = name;
        }
    }

    protected virtual void SetDescriptionText(string description)
    {
        if (m_DescriptionText != null && m_DescriptionText.m_TextMeshPro != null)
        {
            m_DescriptionText.text = description;
        }
    }

    /// <summary>
    /// Also writes the locked price text, so both stay the same. The locked text is written even
    /// when m_PriceText is unassigned.
    /// </summary>
    protected virtual void SetPriceText(string priceText)
    {
        if (m_PriceText != null && m_PriceText.m_TextMeshPro != null)
        {
            m_PriceText.text = priceText;
        }

        SetLockedPriceText(priceText);//set locked price text now as well
    }

    /// <summary>
    /// Toggles the TextMeshPro component's object, not the holder itself.
    /// </summary>
    protected virtual void ShowPriceText(bool show)
    {
        if (m_PriceText != null && m_PriceText.m_TextMeshPro != null)
        {
            m_PriceText.m_TextMeshPro.gameObject.SetActive(show);
        }
    }

    protected virtual void SetLockedPriceText(string priceText)
    {
        if (m_LockedPriceText != null && m_LockedPriceText.m_TextMeshPro != null)
        {
            m_LockedPriceText.text = priceText;
        }
    }

    protected virtual void ShowLockedPriceText(bool show)
    {
        if (m_LockedPriceText != null && m_LockedPriceText.m_TextMeshPro != null)
        {
            m_LockedPriceText.m_TextMeshPro.gameObject.SetActive(show);
        }
    }

    protected virtual void SetAmountOwnedText(int numOwned)
    {
        if (m_AmountOwned != null)
        {
            // Example: the default prefix and 1200 give "Items Owned: 1,200".
            m_AmountOwned.text = m_AmountOwnedPrefix + numOwned.ToString("#,##0");
        }
    }

    protected virtual void ShowAmountOwnedText(bool show)
    {
        if (m_AmountOwned != null)
        {
            m_AmountOwned.gameObject.SetActive(show);
        }
    }

    protected virtual void ShowCurrencyIcon(bool show)
    {
        if (m_CurrencyIcon != null)
        {
            m_CurrencyIcon.gameObject.SetActive(show);
        }
    }

    protected virtual void ShowAlreadyOwnedImage(bool show)
    {
        if (m_AlreadyOwnedImage != null)
        {
            m_AlreadyOwnedImage.gameObject.SetActive(show);
        }
    }

    protected virtual void ShowBuyButtonHolder(bool show)
    {
        if (m_BuyButtonHolder != null)
        {
            m_BuyButtonHolder.SetActive(show);
        }

    }

    protected virtual void OnRefreshMarketDetails(List<MarketItem> items)
    {
        //refresh UI incase we downloaded prices for the first time after UI has been displayed
        Refresh();
    }
}
