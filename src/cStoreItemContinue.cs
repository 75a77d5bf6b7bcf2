/*
 * Prices and performs a continue. On each Refresh it picks one of three ways: a free perk continue
 * when the perk manager grants the first one and no continue has been used yet; a free continue
 * taken from an owned stock of this item; or payment in the item's virtual currency, at a cost
 * that doubles with each paid continue already used. Refresh stores the chosen way and the cost
 * and toggles the perk text, deal text, price and icon. PurchaseItem acts on that stored choice,
 * so Refresh must run after the game state changes. Each successful way ends with the menu's
 * continue handler, an analytics event and a sound.
 */
using UnityEngine;

using TMPro;

using ElneRex.Store;
using Soomla.Store;

public class cStoreItemContinue : cStoreItem
{
    public enum eContinueType
    {
        PERK,
        DEAL_ITEM,
        CURRENCY
    }

    /// <summary>
    /// Maps each way to the label logged with the continue event; any other value throws.
    /// </summary>
    private string getAnalyticsText(eContinueType continueType)
    {
        switch (continueType)
        {
            case eContinueType.PERK:
                {
                    return "Perk";
                }
            case eContinueType.DEAL_ITEM:
                {
                    return "Owned";
                }
            case eContinueType.CURRENCY:
                {
                    return "Purchased";
                }
            default: throw new System.ArgumentException();
        }
    }

    /// <summary>
    /// Stays CURRENCY until the first Refresh with an item ID.
    /// </summary>
    private eContinueType m_ContinueType = eContinueType.CURRENCY;

    public TextMeshProUGUI m_PerkText;
    public TextMeshProUGUI m_DealText;

    /// <summary>
    /// Set by Refresh, 0 for the free ways; CanAfford and PurchaseItem charge this value.
    /// </summary>
    private int m_CurrentCost;

    /// <summary>
    /// Set when a currency payment could not be afforded. It is cleared on enable and at the start
    /// of each PurchaseItem, and callers read it through HasAttemptedToBuy.
    /// </summary>
    private bool m_AttemptedToBuy;

    protected override void AfterEnable()
    {
        m_AttemptedToBuy = false;
    }

    /// <summary>
    /// Checked in priority order: the perk first, then owned stock, then currency. The perk only
    /// applies when the count of continues used is zero or less.
    /// </summary>
    public eContinueType ChooseMethod()
    {
        if (cCharacterPerkManager.GetInstance() != null && cCharacterPerkManager.GetInstance().ShouldGiveFirstFreeContinue())
        {
            if(cGameManager.GetInstance().GetContinuesUsed() <= 0)
            {
                return eContinueType.PERK;
            }
        }

        if (cFatStoreManager.GetInstance().GetItemBalance(m_SoomlaItemID) > 0)
        {
            return eContinueType.DEAL_ITEM;
        }

        //if we have no deal item do this instead
        return eContinueType.CURRENCY;
    }

    public override void Refresh()
    {
        if (string.IsNullOrEmpty(m_SoomlaItemID) == false)
        {
            SetupStoreItem();

            // Recomputed on every Refresh, so the display and a later PurchaseItem match the
            // current game state.
            m_ContinueType = ChooseMethod();

            switch (m_ContinueType)
            {
                case eContinueType.PERK:
                    {
                        m_CurrentCost = 0;

                        break;
                    }
                case eContinueType.DEAL_ITEM:
                    {
                        m_CurrentCost = 0;

                        if (m_DealText != null)
                        {
                            // Example: a balance of 3 shows "3 Free".
                            m_DealText.text = string.Format("{0} Free", cFatStoreManager.GetInstance().GetItemBalance(m_SoomlaItemID));
                        }

                        break;
                    }
                case eContinueType.CURRENCY:
                    {
                        // Without a game manager this stays 0 and the base price is charged.
                        int temppaidContinues = 0;
                        if (cGameManager.GetInstance() != null)
                        {
                            temppaidContinues = cGameManager.GetInstance().GetPaidContinuesUsed();
                        }

                        PurchasableVirtualItem pvi = (PurchasableVirtualItem)GetVirtualItem(m_SoomlaItemID);
                        if (pvi != null)
                        {
                            int baseFee = ((PurchaseWithVirtualItem)pvi.PurchaseType).Amount;

                            //HOW MANY HAVE WE USED ALREADY
                            if (temppaidContinues > 0)
                            {
                                // Example: with a base fee of 10 and 2 paid continues used, the
                                // loop gives 10, then 20, then 40. With none used, the else branch
                                // gives the same result as zero passes of the loop.
                                m_CurrentCost = baseFee;
                                //double per continue bought this run
                                for (int i = 0; i < temppaidContinues; i++)
                                {
                                    m_CurrentCost *= 2;
                                }
                            }
                            else
                            {
                                //its the first continue
                                m_CurrentCost = baseFee;
                            }                                                     
                        }

                        // Written without digit grouping, so 1500 shows as "1500". If the item
                        // lookup gave null, the previous cost is shown.
                        SetPriceText(m_CurrentCost.ToString());

                        break;
                    }
                default: throw new System.ArgumentException();
            }

            // Exactly one of the perk text, the deal text and the price with its icon is shown,
            // matching the chosen way.
            if (m_DealText != null)
            {
                m_DealText.gameObject.SetActive(m_ContinueType == eContinueType.DEAL_ITEM);
            }

            if (m_PerkText != null)
            {
                m_PerkText.gameObject.SetActive(m_ContinueType == eContinueType.PERK);
            }

            ShowPriceText(m_ContinueType == eContinueType.CURRENCY);
            ShowCurrencyIcon(m_ContinueType == eContinueType.CURRENCY);
        }
    }

    public bool HasAttemptedToBuy()
    {
        return m_AttemptedToBuy;
    }

    public void SetAttemptedToBuy(bool status)
    {
        m_AttemptedToBuy = status;
    }

    /// <summary>
    /// Checks against the cost from the last Refresh, not the base fee.
    /// </summary>
    public bool CanAfford()
    {
        PurchasableVirtualItem pvi = (PurchasableVirtualItem)GetVirtualItem(m_SoomlaItemID);
        if (pvi == null)
        {
            //item wasnt found
            return false;
        }

        int price = m_CurrentCost;
        string currencyName = ((PurchaseWithVirtualItem)pvi.PurchaseType).TargetItemId;
        if (cFatStoreManager.GetInstance().CanAffordItem(currencyName, price))
        {
            //can afford
            return true;

        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Replaces the base purchase flow completely: there is no cooldown, no wait popup and no
    /// manager purchase call. A null item lookup returns before any sound or analytics.
    /// </summary>
    public override void PurchaseItem()
    {
        m_AttemptedToBuy = false;

        PurchasableVirtualItem pvi = (PurchasableVirtualItem)GetVirtualItem(m_SoomlaItemID);
        if (pvi == null)
        {
            //item wasnt found
            return;
        }

        bool wasSuccess = true;

        switch (m_ContinueType)
        {
            case eContinueType.PERK:
                {
                    //call easy menu button pressed event
                    cEasyMenu.GetInstance().ButtonContinuePressed();
                    break;
                }
            case eContinueType.DEAL_ITEM:
                {
                    // Uses one unit of the owned stock.
                    int price = 1;
                    string itemID = m_SoomlaItemID;

                    cFatStoreManager.GetInstance().TakeItem(itemID, price, "");

                    cEasyMenu.GetInstance().ButtonContinuePressed();
                    break;
                }
            case eContinueType.CURRENCY:
                {
                    int price = m_CurrentCost;
                    string currencyName = ((PurchaseWithVirtualItem)pvi.PurchaseType).TargetItemId;

                    if (cFatStoreManager.GetInstance().CanAffordItem(currencyName, price))
                    {
                        // A zero price passes the afford check and skips the charge and the stats,
                        // but the continue still goes ahead.
                        if (price > 0)
                        {
                            cFatStoreManager.GetInstance().TakeItem(currencyName, price, "");
                            cGameManager.GetInstance().IncreasePaidContinuesUses();

                            cAnalyticsManager.GetInstance().LogSpentMoneyEvent(currencyName, price, "Continue");

                            // Spending stats and missions are updated only for these two currency
                            // IDs; any other currency is charged without a stat update.
                            if (currencyName == "currency_microfilms")
                            {
                                cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_MICROFILMS_SPENT, price);
                                cMissionManager.GetInstance().CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SPEND_MICROFILMS, cStatsEnum.eIntStats.INTSTAT_MICROFILMS_SPENT);
                            }
                            else if (currencyName == "currency_gems")
                            {
                                cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_GEMS_SPENT, price);
                                cMissionManager.GetInstance().CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SPEND_GEMS, cStatsEnum.eIntStats.INTSTAT_GEMS_SPENT);
                            }
                        }

                        //call easy menu button pressed event
                        cEasyMenu.GetInstance().ButtonContinuePressed();
                    }
                    else
                    {
                        //cant afford!
                        cFatStoreManager.GetInstance().HandleCantAffordItem(m_SoomlaItemID, currencyName, price);
                        // Stays set until the next enable or purchase attempt, so the caller can
                        // see through HasAttemptedToBuy that the payment failed.
                        m_AttemptedToBuy = true;

                        wasSuccess = false;
                    }
                    break;
                }
            default: throw new System.ArgumentException();
        }

        if (wasSuccess)
        {
            string typeText = getAnalyticsText(m_ContinueType);

            cAnalyticsManager.GetInstance().LogEvent("Continue", new string[] { "Type", typeText, typeText, cGameManager.GetInstance().GetContinuesUsed().ToString(), "Distance", cSaveDataComponent_Stats.GetInstance().GetDistanceRunCategory() });
            cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_PURCHASE);
        }
        else
        {
            cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_BUTTON_PRESS);
        }
    }
}
