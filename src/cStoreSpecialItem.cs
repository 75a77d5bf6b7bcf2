/*
 * Store entry that runs a configurable event after a purchase and, after a purchase or a restore,
 * calls Refresh about 0.1 seconds later through a countdown in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public class cStoreSpecialItem : cStoreItem {

	public UnityEngine.Events.UnityEvent m_Action_OnSuccess;

    public float m_RefreshDelay;

    public override void OnPurchaseSuccess()
	{
		base.OnPurchaseSuccess();

		m_Action_OnSuccess.Invoke();

        SetRefreshDelay();
	}

    public override void RestoreItemsProcessed(bool success)
    {
        base.RestoreItemsProcessed(success);

        SetRefreshDelay();
    }

    public void SetRefreshDelay()
    {
        m_RefreshDelay = 0.1f;
    }

    public void Update()
    {
        if(m_RefreshDelay > 0)
        {
            // Counts down by frame time; when it reaches zero it is set to exactly 0, so Refresh
            // runs once per delay.
            m_RefreshDelay -= Time.deltaTime;

            if(m_RefreshDelay <= 0)
            {
                m_RefreshDelay = 0;
                Refresh();
            }
        }
    }
}
