/// <summary>
/// Picks which continue offers to show when the continue UI is enabled. The store-item offer is
/// always shown. The rewarded-video offer is shown only when the continue item chooses the currency
/// method, an ad manager exists and can show a "Continue" rewarded video, and the video continue
/// hasn't been used yet. The continue item is found in the store holder's children and cached for
/// the purchase helpers.
/// </summary>
public class cContinueButtonChoice : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject m_VideoContinueHolder;
    public UnityEngine.GameObject m_StoreItemContinueHolder;

    private cStoreItemContinue m_ContinueItem;

    void OnEnable()
    {
        // If either holder is unassigned, OnEnable returns early and neither holder's active state
        // changes.
        if (m_VideoContinueHolder == null || m_StoreItemContinueHolder == null)
        {
            // fail silent as stuff hides and shows
            return;
        }

        SetupContinueItems();

        bool showVideoButton = false;

        if (m_ContinueItem.ChooseMethod() == cStoreItemContinue.eContinueType.CURRENCY)
        {
            // Only do if rewarded video ready to play
            showVideoButton = ((AdFrameworkManager.GetInstance() != null) && 
                            (AdFrameworkManager.GetInstance().CanShowRewardedVideo("Continue") &&
                            (!cGameManager.GetInstance().m_bVideoContinueUsed)));
        }
        
        // set active    
        m_StoreItemContinueHolder.SetActive(true);
        m_VideoContinueHolder.SetActive(showVideoButton);
    }

    public void VideoButtonPressed()
    {
        cGameManager.GetInstance().ShowContinueVideoAd();
        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_BUTTON_PRESS, null, true);
    }

    public bool HasAttemptedToBuy()
    {
        SetupContinueItems();

        if (m_ContinueItem != null)
        {
            return m_ContinueItem.HasAttemptedToBuy();
        }

        return false;
    }

    public void RequestPurchase()
    {
        SetupContinueItems();

        if (m_ContinueItem != null)
        {
            if (m_ContinueItem.CanAfford())
            {
                m_ContinueItem.PurchaseItem();
            }
            else
            {
                // When the item can't be afforded, the attempted-to-buy flag is cleared instead of
                // buying.
                m_ContinueItem.SetAttemptedToBuy(false);
            }
        }
    }

    private void SetupContinueItems()
    {
        if ( m_ContinueItem == null )
        {
            // Searched again on each call until found, then cached.
            m_ContinueItem = m_StoreItemContinueHolder.GetComponentInChildren<cStoreItemContinue>();
        }
    }
}
