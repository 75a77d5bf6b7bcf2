/*
 * A store entry for an item with a chain of upgrades. Update calls Refresh every two seconds.
 * Refresh first makes sure the base item is owned for the first store slot, then runs the base
 * refresh, then flags the text-centering children dirty. SetupStoreItem walks the upgrade chain to
 * find m_VirtualUpgradeId, the next thing the buy button should purchase. It then sets the level,
 * pips, name, description, and either the price or the fully upgraded display. PurchaseItem buys
 * that id, and a successful purchase refreshes the entry, updates boosts and fires
 * m_Action_OnSuccess.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using ElneRex;
using ElneRex.Store;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class cStoreItemUpgrade : cStoreItem
{
    /// <summary>
    /// The item the buy button purchases: the base item, the first upgrade, or the next upgrade
    /// after the one owned. SetupStoreItem sets it and PurchaseItem reads it.
    /// </summary>
    protected string m_VirtualUpgradeId = string.Empty;

    protected const bool m_CheckForUpgrades = true;

    protected int m_CurrentUpgradeLevel = 0;

    public cTemporaryTextHolder m_UpgradeLevel;

    /// <summary>
    /// RefreshUpgradePips enables pips with an index below m_CurrentUpgradeLevel. For example,
    /// level 2 with five pips shows the first two.
    /// </summary>
    [Tooltip("Sub Level upgrades are used to define how many 'pips' it takes to get to the next major upgrade.")]
    public Image[] m_UpgradePips;

    public GameObject m_LockedButtonText;
    public GameObject m_LockedIcon;

    public UnityEvent m_Action_OnSuccess;

    public GameObject m_NewBanner;

    private float m_RefreshTimer = 0.0f;

    private List<cUITextMeshProCenter> m_TextMeshProCenterComponent = new List<cUITextMeshProCenter>();

    public string m_FullyUpgradedText = "Fully Upgraded";

    private void Update()
    {
        m_RefreshTimer += Time.deltaTime;

        // The timer resets to zero rather than subtracting, so any time over the two seconds is
        // dropped.
        if (m_RefreshTimer >= 2.0f)
        {
            m_RefreshTimer = 0.0f;
            Refresh();
        }
    }

    /// <summary>
    /// With the two-second threshold in Update, starting at 1.5 brings the first refresh after
    /// about half a second of frame time.
    /// </summary>
    protected override void AfterEnable()
    {
        // So that it refreshes straight away.
        m_RefreshTimer = 1.5f;
    }

    public override void CreateStoreItem(string itemId)
    {
        base.CreateStoreItem(itemId);

        // These children are gathered here so Refresh can mark each one dirty after the text has
        // changed.
        m_TextMeshProCenterComponent.AddRange(GetComponentsInChildren<cUITextMeshProCenter>());
    }

    public override void Refresh()
    {
        // Only the object's own active flag is checked, not whether its parents are active.
        if (!gameObject.activeSelf)
        {
            return;
        }

        GiveBaseItem();
        base.Refresh();

        for(int i = 0, j = m_TextMeshProCenterComponent.Count; i < j; i++)
        {
            m_TextMeshProCenterComponent[i].SetDirty();
        }
    }

    private void GiveBaseItem()
    {
        // Ensure that we have the base thing. i.e. if 'Magnet' is missing, this'll give 'Magnet' again so we can upgrade it and not buy it for the first time.
        if (m_StoreItemIndex == 0)
        {
            // Only the entry in store slot 0 registers the rule, so each upgradable item is
            // covered once.
            cFatStoreManager.GetInstance().AddRule_alwaysHaveItem(m_SoomlaItemID, "Setting up Upgradable items");
        }
    }

    public void RefreshUpgradePips()
    {
        int c = 0;
        foreach (Image pip in m_UpgradePips)
        {
            if (c < m_CurrentUpgradeLevel)
            {
                pip.enabled = true;
            }
            else
            {
                pip.enabled = false;
            }

            c++;
        }

        UpdateNewBanner();
    }

    protected override void SetupStoreItem()
    {
        string virtualItemName = string.Empty;
        string virtualItemDescription = string.Empty;
        bool fullyUpgraded = false;

        
        GiveBaseItem();
        virtualItemName = GetVirtualItem(m_SoomlaItemID).Name;
        virtualItemDescription = GetVirtualItem(m_SoomlaItemID).Description;
        m_CurrentUpgradeLevel = 0;
        // An empty result is taken to mean no upgrade is owned yet.
        m_VirtualUpgradeId = cFatStoreManager.GetInstance().GetVirtualGoodCurrentUpgrade(m_SoomlaItemID);
        
        if (string.IsNullOrEmpty(m_VirtualUpgradeId))
        {
            // The player doesn't have the base version, show that.
            if (GetItemBalance(m_SoomlaItemID) == 0)
            {
                m_VirtualUpgradeId = m_SoomlaItemID;
            }
            else
            {
                // Don't worry, this is just in case they owned the upgrade first.
                UpgradeVG firstUpgrade = StoreInfo.GetFirstUpgradeForVirtualGood(m_SoomlaItemID);
                m_VirtualUpgradeId = firstUpgrade.ItemId;
            }
        }
        else
        {
            // Move onto next item.
            UpgradeVG curUpgrade = (UpgradeVG)StoreInfo.GetItemByItemId(m_VirtualUpgradeId);
            // If there is no next id, or it does not resolve to an item, m_VirtualUpgradeId stays
            // on the current upgrade.
            string nextUpgradeId = curUpgrade.NextItemId;

            if (!string.IsNullOrEmpty(nextUpgradeId))
            {
                UpgradeVG nextUpgrade = (UpgradeVG)StoreInfo.GetItemByItemId(nextUpgradeId);

                if (nextUpgrade != null)
                {
                    m_VirtualUpgradeId = nextUpgradeId;
                }
            }
        }

        m_CurrentUpgradeLevel = cFatStoreManager.GetInstance().GetVirtualGoodUpgradeLevel(m_SoomlaItemID);

        // If the item chosen above is already owned, walk forward. Example: the chain is U1→U2→U3,
        // the manager reports level 1, and the id is U2. If U2 is owned, the level becomes 2 and
        // the id moves to U3. U3 has a balance of zero, so the walk stops and the manager is told
        // level 2.
        if (cFatStoreManager.GetInstance().GetItemBalance(m_VirtualUpgradeId) > 0)
        {
            UpgradeVG curUpgrade = (UpgradeVG)StoreInfo.GetItemByItemId(m_VirtualUpgradeId);

            bool hasFullyUpgradedThis = false;

            // There's a possibility that the player has the next one, so skip ahead to that.
            while (curUpgrade != null && !hasFullyUpgradedThis)
            {
                // Increment Upgrade Level.
                m_CurrentUpgradeLevel++;

                string nextUpgradeId = curUpgrade.NextItemId;

                

                if (!string.IsNullOrEmpty(nextUpgradeId))
                {

                    curUpgrade = (UpgradeVG)StoreInfo.GetItemByItemId(nextUpgradeId);

                    if (curUpgrade != null)
                    {
                        m_VirtualUpgradeId = nextUpgradeId;

                        if (cFatStoreManager.GetInstance().GetItemBalance(m_VirtualUpgradeId) == 0)
                        {
                            hasFullyUpgradedThis = true;
                            cFatStoreManager.GetInstance().UpgradeVirtualGoodToLevel(m_SoomlaItemID, m_CurrentUpgradeLevel, true, "Syncing of data. Fix possible UI corruption");
                        }
                    }
                }
                else
                {
                    curUpgrade = null;
                    // The chain has ended, so the id stays on the last upgrade found.
                    break;
                }
            }
        }

        if (!string.IsNullOrEmpty(m_VirtualUpgradeId))
        {
            virtualItemName = StoreInfo.GetItemByItemId(m_VirtualUpgradeId).Name;
            virtualItemDescription = StoreInfo.GetItemByItemId(m_VirtualUpgradeId).Description;
            // The level is re-read from the manager, which replaces the count kept by the loop.
            m_CurrentUpgradeLevel = cFatStoreManager.GetInstance().GetVirtualGoodUpgradeLevel(m_SoomlaItemID);

            if (cFatStoreManager.GetInstance().IsVirtualGoodFullyUpgraded(m_SoomlaItemID))
            {
                fullyUpgraded = true;
            }

            RefreshUpgradePips();
        }

        SetNameText(virtualItemName);
        SetDescriptionText(virtualItemDescription);

        if (fullyUpgraded)
        {
            ShowLockedText(false);
            ShowLockedIcon(true);

            SetPriceText(m_FullyUpgradedText);
            ShowCurrencyIcon(false);

            // The owned image, price and buy button are only switched when an owned image is
            // assigned.
            if (m_AlreadyOwnedImage != null)
            {
                ShowAlreadyOwnedImage(true);
                ShowPriceText(false);
                ShowBuyButtonHolder(false);
            }
        }
        else
        {
            if (m_AlreadyOwnedImage != null)
            {
                ShowBuyButtonHolder(true);
                ShowAlreadyOwnedImage(false);
                ShowLockedText(false);
                ShowLockedIcon(false);
                ShowPriceText(true);
            }

            VirtualItem virtualItem = GetVirtualItem(m_VirtualUpgradeId);
            // Default to just showing the cost, only upgrade the icon & cost if it's not the one they already have
            if(virtualItem is UpgradeVG && m_SoomlaItemID != m_VirtualUpgradeId)
            {
                UpgradeVG upgradeVG = (UpgradeVG)StoreInfo.GetItemByItemId(m_VirtualUpgradeId);
                int cost = ((PurchaseWithVirtualItem)upgradeVG.PurchaseType).Amount;
                SetPriceText(cost.ToString("#,##0"));
                SetupCurrencyIcon(m_VirtualUpgradeId);
            }
            else
            {
                SetPriceText(GetItemCost(m_SoomlaItemID));
                SetupCurrencyIcon(m_SoomlaItemID);
            }
        }

        m_SetupComplete = true;
        
        // m_SetupComplete was set just above, so only the null test on m_3DObject decides this
        // branch.
        if(m_3DObject != null && m_SetupComplete)
        {
            m_3DObject.Setup3DObject(m_SoomlaItemID);
        }
    }

    private void ShowLockedText(bool status)
    {
    }

    private void ShowLockedIcon(bool status)
    {
        if(m_LockedIcon != null)
        {
            m_LockedIcon.SetActive(status);
        }
    }

    public override void PurchaseItem()
    {
        // The id bought is the next upgrade, not the base item, and the three callbacks are handed
        // to the manager.
        cFatStoreManager.GetInstance().StartPurchaseItem(m_VirtualUpgradeId, false, OnPurchaseStart, OnPurchaseSuccess, OnPurchaseFailed);
    }

    public override bool IsUpgradableItem()
    {
        return true;
    }

    public override bool IsItemFullyUpgraded()
    {
        // With no item id the entry reports not fully upgraded.
        if (!string.IsNullOrEmpty(m_SoomlaItemID))
        {
            return cFatStoreManager.GetInstance().IsVirtualGoodFullyUpgraded(m_SoomlaItemID);
        }
        else
        {
            return false;
        }
    }

    public void FullyUpgradeForFree()
    {
        if (!string.IsNullOrEmpty(m_SoomlaItemID))
        {
            cFatStoreManager.GetInstance().FullyUpgradeVirtualGood(m_SoomlaItemID, true);
        }
    }

    public override void OnPurchaseFailed()
    {
        base.OnPurchaseFailed();
    }

    public override void OnPurchaseSuccess()
    {
        base.OnPurchaseSuccess();

        // Refreshing after the base success handling moves the entry on to the next upgrade before
        // boosts and listeners react.
        Refresh();

        // Force update boosts if they're purchasing or upgrading a Boost item.
        if(cGameManager.GetInstance().m_BoostsManager != null)
        {
            cGameManager.GetInstance().m_BoostsManager.UpdateBoostUpgrades();
        }
        m_Action_OnSuccess.Invoke();
    }

    public void UpdateNewBanner()
    {
        if(m_NewBanner != null)
        {
            // Once any upgrade level is reached the banner is hidden; nothing here shows it again.
            if(m_CurrentUpgradeLevel > 0)
            {
                m_NewBanner.SetActive(false);
            }
        }
    }
}
