/*
 * A mystery box store item that blocks repeated purchases. Purchase sets a busy flag, and success
 * or failure starts a 0.2 second countdown in Update that clears it. On success it also asks the
 * mystery box manager to process delayed boxes with a 0.1 value and hides the new banner. Refresh
 * hides the banner only once the all-time count of opened boxes is above zero.
 */
using UnityEngine;


public class cMysteryBoxStoreItem : cStoreItem 
{
    public GameObject m_NewBanner;

    private bool m_bPurchasing;
    private float m_fPurchasingDelay;

    public void Purchase()
    {
        // Ignored while the busy flag is set or any popup is active, so a second tap before the
        // countdown ends does nothing.
        if(m_bPurchasing || cPopupManager.GetInstance().AreAnyPopupsActive())
            return;

        m_bPurchasing = true;
        PurchaseItem();
    }

    public override void OnPurchaseSuccess()
    {
        base.OnPurchaseSuccess();
        cMysteryBoxManager.GetInstance().ProcessDelayedMysteryBoxes(true, .1f);
        UpdateNewBanner(true);

        m_fPurchasingDelay = .2f;
    }

     public override void OnPurchaseFailed()
    {
        base.OnPurchaseFailed();
        m_fPurchasingDelay = .2f;
    }

    public override void Refresh()
    {
        base.Refresh();
        UpdateNewBanner(false);
    }

    public void Update()
    {
        if(m_fPurchasingDelay > 0.0f)
        {
            m_fPurchasingDelay -= Time.deltaTime;

            if(m_fPurchasingDelay <= 0.0f)
            {
                m_fPurchasingDelay = 0.0f;
                m_bPurchasing = false;
            }
        }
    }

    public void UpdateNewBanner(bool force)
    {
        if(m_NewBanner != null)
        {
            // Forced on purchase; otherwise the banner is hidden only when the stats component
            // exists and reports at least one box opened.
            if(force || ( cSaveDataComponent_Stats.GetInstance() && cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INSTAT_MYSTERYBOXES_OPENED, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME) > 0 ) )
            {
                m_NewBanner.SetActive(false);
            }
        }
    }
}
