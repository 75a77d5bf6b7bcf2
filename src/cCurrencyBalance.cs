using UnityEngine;
using TMPro;
using ElneRex.Store;

public class cCurrencyBalance : MonoBehaviour
{
    //! Store item id of the currency to display
    public string       m_Currency = string.Empty;

    //! Update frequency
    public float        m_UpdateFrequency = 0.2f;

    /// <summary>
    /// A value of zero or less turns off the count animation, and the new balance is shown at once.
    /// </summary>
    public float        m_CountTimeWhenChanged;
    private float       m_ChangedTimer;
    private bool        m_bAnimatingChange = false;

    // request for refresh
    public bool         m_RefreshBalanceRequested = true;
    
    // update frequency variables
    private TextMeshProUGUI m_TextMeshProComponent;
    private float           m_Timer = 0.0f;

    // balance data
    private int m_Balance;
    private int m_PreviousBalance;

    // needs set up data
    private bool m_NeedsSetup = false;
    
    // Use this for initialization
    void Start() 
    {
        // Find the TMPro component and store it.
        m_TextMeshProComponent = GetComponent<TextMeshProUGUI>();
        
        // if we manage to store it, update the balance and run the coroutine
        if ( m_TextMeshProComponent != null )
        {
            // This coroutine runs alongside the timed UpdateBalance calls in Update.
            StartCoroutine( "UpdateBalance", m_UpdateFrequency );
        }
    }
    
    //! Update is called once per frame
    private void Update() 
    {
        // this runs if SOOMLA has been initialised now, but not at OnEnable() - the cause of this
        // is the cCurrencyBalance script sometimes being enabled before SOOMLA has communicated back to us
        // to say that it has been initialised (onBillingInitialized seems to trigger the event back to us
        // before the success callback for StoreEvents.Instance.Initialize() occurs, which means we can't
        // ever guarantee performing the setup action in OnEnable(), unfortunately
        if ( m_NeedsSetup )
        {
            // Setup is retried every frame until the store reports it is initialised, and the
            // balance timer below stays paused until then.
            if ( cFatStoreManager.GetInstance() == null )
            {
                return;
            }
            
            if ( cFatStoreManager.GetInstance().HasSoomlaBeenInitialised() == false )
            {
                return;
            }

            // setup initial values
            m_PreviousBalance = cFatStoreManager.GetInstance().GetItemBalance( m_Currency );
            // Both balances start equal, so the first update after enabling shows the true balance
            // without a count.
            m_Balance = m_PreviousBalance;
            UpdateBalance();

            // reset to defaults
            m_Timer = 0.0f;
            m_ChangedTimer = 0.0f;
            m_bAnimatingChange = false;
            m_NeedsSetup = false;
            
        }
        
        // increment timer
        m_Timer += Time.deltaTime;

        // if the time has reached the point where we want to update...
        if ( m_Timer > m_UpdateFrequency )
        {
            // update
            UpdateBalance();
            
            // reset timer
            m_Timer = 0.0f;
        }

        // check if animating change
        if ( m_bAnimatingChange == true )
        {
            // check if finished
            if ( m_ChangedTimer <= 0.0f )
            {    
                m_bAnimatingChange = false;
            }
            else
            {
                // Working out our value to set for this frame based upon the timer
                int displayedValue = (int)Mathf.Lerp( m_PreviousBalance, m_Balance, (1.0f - (m_ChangedTimer / m_CountTimeWhenChanged)) );

                // Set our current displayed value. This will be one of a sequence - 136, 137, 138...
                m_TextMeshProComponent.text = displayedValue.ToString( "#,##0" );
                
                // update previous balance
                m_PreviousBalance = displayedValue;

                // Take away the time since we've been in this frame so that at the end of our displaying of the changed value, we are finished.
                m_ChangedTimer -= Time.deltaTime;

                // Need to re-do the check of whether we are still animating or not.
                if ( Mathf.Abs(displayedValue - m_Balance) <= 1 )
                {
                    m_bAnimatingChange = false;
                    m_ChangedTimer = 0.0f;
                }
            }
        }
    }

    //! OnEnable is called when the object becomes enabled and active.
    private void OnEnable() 
    {
        // Reset the displayed balance when this Menu screen is launched again - this will make sure the
        // currency displayed always equals the true balance the user has.

        // trigger value setup
        m_NeedsSetup = true;
    }

    //! Request a balance refresh.
    public void RequestBalanceRefresh()
    {
        m_RefreshBalanceRequested = true;
    }

    //! Update the balance from data store
    private void UpdateBalance()
    {
        // attempt to get inventory balance value
        if ( cFatStoreManager.GetInstance() == null )
        {
            return;
        }

        if ( cFatStoreManager.GetInstance().HasSoomlaBeenInitialised() == false )
        {
            return;
        }

        // ensure component is valid
        if ( m_TextMeshProComponent == null )
        {
            m_TextMeshProComponent = GetComponent<TextMeshProUGUI>();
        }

        // skip if animating
        if ( m_bAnimatingChange == true)
        {
            // While the count runs, refreshes are skipped so the store balance can't restart the
            // animation partway through.
            return;
        }

        // update balances
        m_PreviousBalance = m_Balance;
        m_Balance = cFatStoreManager.GetInstance().GetItemBalance( m_Currency );
        
        // set up a animating change if balance changed and a value has been set for the count time
        if ( m_PreviousBalance != m_Balance && m_CountTimeWhenChanged > 0.0f )
        {
            // start change animation
            m_bAnimatingChange = true;
            m_ChangedTimer = m_CountTimeWhenChanged;
        }
        else
        {
            // no change required
            // set text mesh pro text
            m_TextMeshProComponent.text = m_Balance.ToString( "#,##0" );
        }

        // The refresh request is cleared only when the balance was actually read.
        m_RefreshBalanceRequested = false;
    }
}
