/*
 * Store entry for in-app purchase items. It adds an item image, shows the granted currency's icon
 * for currency packs, and can be linked to a not-enough-currency popup. Each enable rebuilds the
 * entry through CreateStoreItem when an ID is set. After the base success handling, a successful
 * purchase tells the linked popup which item was bought.
 */
using UnityEngine;

using UnityEngine.UI;
using TMPro;

using ElneRex.Store;

using Soomla;
using Soomla.Store;

public class cStoreItemIAP : cStoreItem
{
    protected Texture2D m_IAPTexture;
    public RawImage m_IAPImage;

    //to auto close
    cPopupNotEnoughGems m_NotEnoughCurrencyPopup;

    /// <summary>
    /// Runs after the base OnEnable, so the entry is built here even when the manager does not
    /// report Soomla as initialised.
    /// </summary>
    protected override void AfterEnable()
    {
        if(string.IsNullOrEmpty(m_SoomlaItemID) == false)
        {
            CreateStoreItem(m_SoomlaItemID);
        }
    }

    /// <summary>
    /// The base version fills the text and pricing first. Only items whose exact type is
    /// VirtualCurrencyPack, not subclasses, then get the icon of the currency the pack grants,
    /// overriding the icon set from the item ID.
    /// </summary>
    public override void CreateStoreItem(string itemId)
    {
        base.CreateStoreItem(itemId);
        SetupIAPImage();

        //update currency icon (manual as LifetimeVG automatically set this as virtual currency)
        PurchasableVirtualItem item = (PurchasableVirtualItem)GetVirtualItem(itemId);
        if (item != null && item.GetType() == typeof(VirtualCurrencyPack))
        {
            SetupCurrencyIcon(((VirtualCurrencyPack)item).CurrencyItemId);
        }
    }

    protected void SetupIAPImage()
    {
        if (string.IsNullOrEmpty(m_SoomlaItemID) == false)
        {
            if (m_IAPImage != null)
            {
                m_IAPImage.texture = cFatStoreManager.GetInstance().GetIAPIcon(m_SoomlaItemID);
            }
        }
    }

    /// <summary>
    /// The argument is used directly as the currency ID. SetupStoreItem passes the item ID, and
    /// CreateStoreItem then passes a pack's currency ID. A new sprite is built only when the
    /// fetched texture differs from the cached one.
    /// </summary>
    protected override void SetupCurrencyIcon(string currencyId)
    {
        if (m_CurrencyIcon != null)
        {
            if (m_CurrencyTexture != cFatStoreManager.GetInstance().GetCurrencyIcon(currencyId, m_CurrencyIconSize))
            {
                //only need to reset sprite if texture has changed
                m_CurrencyTexture = cFatStoreManager.GetInstance().GetCurrencyIcon(currencyId, m_CurrencyIconSize);
                if(m_CurrencyTexture != null)
                {
                    ShowCurrencyIcon(true);
                    m_CurrencyIcon.sprite = Sprite.Create(m_CurrencyTexture, new Rect(0, 0, m_CurrencyTexture.width, m_CurrencyTexture.height), new Vector2(0.5f, 0.5f));
                }
            }
        }
    }

    /// <summary>
    /// Stored so that OnPurchaseSuccess can notify this popup.
    /// </summary>
    public void SetItemIsInNotEnoughCurrencyPopup(cPopupNotEnoughGems notEnoughCurrencyPopup)
    {
        m_NotEnoughCurrencyPopup = notEnoughCurrencyPopup;
    }

    /// <summary>
    /// The popup is notified after the base refresh, sound and popup close.
    /// </summary>
    public override void OnPurchaseSuccess()
    {
        base.OnPurchaseSuccess();

        //close popup
        if (m_NotEnoughCurrencyPopup != null)
        {
            m_NotEnoughCurrencyPopup.PlayerPurchasedItemInPopup(m_SoomlaItemID);
        }
    }
}
