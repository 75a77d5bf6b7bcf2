using Soomla.Store;


/// <summary>
/// Show this when we don't have enough currency to purchase something
/// </summary>
public class cPopupNotEnoughGems : cPopupBase
{

    /// ////////////////////////////////////  PUBLIC VARIABLES   /////////////////////////////////
    public TMPro.TextMeshProUGUI m_TitleComponent;
    public TMPro.TextMeshProUGUI m_BodyComponent;
    public TMPro.TextMeshProUGUI m_StoreButtonTextComponent;
    public TMPro.TextMeshProUGUI m_CancelButtonTextComponent;

    public cStoreItemIAP[] m_StoreItems;

    [UnityEngine.Multiline]
    public string m_Body = string.Empty;
    public string m_StoreButtonText = string.Empty;
    public string m_CancelButtonText = string.Empty;

    private string m_DesiredItemID = string.Empty;
    private string m_DesiredCurrencyId = string.Empty;



    /// ///////////////////// PURE VIRTUAL FUNCTION IMPLEMENTATIONS   //////////////////////////////
    public override bool SetupPopup()
    {
        UpdateContents();
        return true;
    }


    protected override void UpdateContents()
    {
        if (m_TitleComponent != null)
        {
            m_TitleComponent.text = m_Title;
        }

        if (m_BodyComponent != null)
        {
            m_BodyComponent.text = m_Body;
        }

        if (m_StoreButtonTextComponent != null)
        {
            m_StoreButtonTextComponent.text = m_StoreButtonText;
        }

        if (m_CancelButtonTextComponent != null)
        {
            m_CancelButtonTextComponent.text = m_CancelButtonText;
        }
    }


    /// <summary>
    /// Shows up to one pack per store item slot, taking the smallest packs of the given currency
    /// that cover amountNeeded. Example: needing 300 with packs of 100, 500, 1200 and 2 slots shows
    /// 500 and 1200. itemCost is not read here.
    /// </summary>
    public void SetupPurchaseOptions(string itemID, string currencyId, int itemCost, int amountNeeded)
    {
        //  Remember what item tried to get purchased
        m_DesiredItemID = itemID;
        m_DesiredCurrencyId = currencyId;

        //  Now set up the list of items within here to match the criteria we need.
        int numStoreItems = m_StoreItems.Length;
        for (int i = 0; i < numStoreItems; i++)
        {
            if (m_StoreItems[i] != null)
            {
                m_StoreItems[i].SetItemIsInNotEnoughCurrencyPopup(this);
            }
        }

        //  Go through the currency packs and see which ones suit our spending needs
        int numCurrencyPacks = StoreInfo.CurrencyPacks.Count;
        System.Collections.Generic.List<VirtualCurrencyPack> storeCurrencyPacks = new System.Collections.Generic.List<VirtualCurrencyPack>();
        for (int i = 0; i < numCurrencyPacks; i++)
        {
            // Ordinal compare, so currency IDs must match exactly, including case.
            if (string.Compare(StoreInfo.CurrencyPacks[i].CurrencyItemId, currencyId) == 0)
            {
                storeCurrencyPacks.Add(StoreInfo.CurrencyPacks[i]);
            }
        }

        //  Sort them by currency amount from low to high
        storeCurrencyPacks.Sort(new VCPComparer());

        int numOptions = m_StoreItems.Length;
        int numStore = storeCurrencyPacks.Count;
        System.Collections.Generic.List<int> wantedCurrencyPacks = new System.Collections.Generic.List<int>();

        //  If the store contains something we want, stick it in the option list
        for (int i = 0; i < numStore; i++)
        {
            if (storeCurrencyPacks[i].CurrencyAmount >= amountNeeded)
            {
                // Stores the index into the sorted list, not the pack itself.
                wantedCurrencyPacks.Add(i);

                //  Only add as many options as there are store items
                if (wantedCurrencyPacks.Count >= numOptions)
                {
                    break;
                }
            }
        }

        int numWanted = wantedCurrencyPacks.Count;

        //  Show a store item for each wanted pack and hide the rest
        for (int i = 0; i < numOptions; i++)
        {
            if (i < numWanted)
            {
                //  On for new system
                m_StoreItems[i].gameObject.SetActive(true);

                m_StoreItems[i].CreateStoreItem(storeCurrencyPacks[wantedCurrencyPacks[i]].ItemId);
            }
            else
            {
                //  Off for the current system
                m_StoreItems[i].gameObject.SetActive(false);
            }
        }
    }


    public void PlayerPurchasedItemInPopup(string purchasedCurrencyPackId)
    {
        TelemetryCall("Purchased");

        // The game is left paused if the pause page is showing, so closing this popup does not
        // resume play under it.
        if (!cUIManager.GetInstance().IsPageVisibleOrBecomingVisible("pause_ui_page"))
        {
            cGameManager.GetInstance().TryUnpauseGameDuringRun();
        }

        ClosePopup();
    }


    public void CancelPopUp()
    {
        TelemetryCall("Cancelled");
        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_BACK, null, true);

        if (!cUIManager.GetInstance().IsPageVisibleOrBecomingVisible("pause_ui_page"))
        {
            cGameManager.GetInstance().TryUnpauseGameDuringRun();
        }

        ClosePopup();
    }





    /// ////////////////////////////////// PRIVATE FUNCTIONS   /////////////////////////////////
    private void TelemetryCall(string purchaseStatus)
    {
        //  Currency_Amount, Cancelled
        string category = m_DesiredCurrencyId + " - " + purchaseStatus;

        //  Get the item deets if we've been given the correct stuff.
        string telemetry = m_DesiredItemID;

        VirtualItem boughtItem = StoreInfo.GetItemByItemId(m_DesiredItemID);

        if (boughtItem != null)
        {
            //  Upgrades count as goods
            if (boughtItem.GetType() == typeof(UpgradeVG))
            {
                // For upgrades the good they belong to is looked up, so its category is used in
                // the log.
                m_DesiredItemID = ((UpgradeVG) boughtItem).GoodItemId;
            }
        }

        //  Check to see if we were buying a currency pack, if so, count it as the category
        VirtualCategory currencyCategory = StoreInfo.GetCategoryForVirtualGood(m_DesiredItemID);
        if (currencyCategory != null)
        {
            telemetry = currencyCategory.Name;
        }

        //  Log the event
        cAnalyticsManager.GetInstance().LogEvent("Not Enough Currency", "Type", m_DesiredCurrencyId, category, telemetry, "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
    }





    /// ////////////////////////////////// HELPER CLASSES   /////////////////////////////////
    protected class VCPComparer : System.Collections.Generic.Comparer<VirtualCurrencyPack>
    {
        /// <summary>
        /// Orders packs by the currency amount they give, smallest first.
        /// </summary>
        public override int Compare(VirtualCurrencyPack x, VirtualCurrencyPack y)
        {
            return System.Collections.Generic.Comparer<int>.Default.Compare(x.CurrencyAmount, y.CurrencyAmount);
        }
    }
}
