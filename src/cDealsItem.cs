/*
 * Shows one deal pack as a store entry: it finds the deal by m_SoomlaItemID through the cDealPacks
 * singleton, shows or hides its timer and icons, and either buys the deal or opens an info popup,
 * depending on m_ButtonAction. Each frame, Update answers refresh requests from the deal and, for
 * timed deals, rewrites the timer label, deactivating the object once time runs out or the deal is
 * no longer valid. OnDisable drops the cached deal so the next Refresh looks it up again; for
 * purchase buttons without m_RetainSoomlaID it also clears the item ID, which must then be set
 * again before reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public class cDealsItem : cStoreItem 
{
	public enum eButtonAction
	{
		SHOW_INFO_POPUP,
		PURCHASE
	};

	[Tooltip("If this is a generic popup template used by more than one deal, do not retain the ID. If this is a specific popup for a specific deal (like the starter pack prompt), retain the ID")] public bool m_RetainSoomlaID = false;

	public eButtonAction m_ButtonAction = eButtonAction.SHOW_INFO_POPUP;
	public TMPro.TextMeshProUGUI m_TimerText = null;
	/// <summary>
	/// Buffer filled by UpdateTimeRemaining each frame and compared with the label, so the label is
	/// only written when the text actually changes.
	/// </summary>
	private string m_TimerString = string.Empty;
	/// <summary>
	/// Cached deal, null until SetupFromDealsManager finds it and reset in OnDisable; Update does
	/// nothing while it is null.
	/// </summary>
	cDealPacks.cDealPacksItem m_DealsItem = null;
	public LayoutGroup m_IconLayout = null;
	public GameObject m_TimerContainer = null;
	[Tooltip("Note that this is only applicable for popups")]
	public bool m_ShowSeconds = false;
	public UnityEngine.Events.UnityEvent m_ShowInfoPopupAction;
	public UnityEngine.Events.UnityEvent m_OnCompletedPurchase;

	bool m_ParentIsPopup = false;

	// Use this for initialization
	void Awake () 
	{
		// Set once, if any ancestor has a cPopupBase; Update passes it on to UpdateTimeRemaining.
		if( GetComponentInParent<cPopupBase>() )
		{
			m_ParentIsPopup = true;
		}
	}
		
	void OnDisable()
	{
		m_DealsItem = null;
		 
		if( m_ButtonAction == eButtonAction.PURCHASE && !m_RetainSoomlaID )
		{
			m_SoomlaItemID = string.Empty;
		}
		m_AlreadyEquipped = false;
		m_AlreadyOwnLifetimePurchase = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if( m_DealsItem != null )
		{
			if( m_DealsItem.HasRefreshBeenRequested() )
			{
				// The request is cleared before Refresh runs, so one request causes one refresh.
				m_DealsItem.RequestRefresh( false );
				Refresh();
			}

			if( m_TimerText != null && m_DealsItem.m_DealType == cDealPacks.eDealType.DEAL_TIMED )
			{
				m_DealsItem.UpdateTimeRemaining( ref m_TimerString, false, m_ParentIsPopup, m_ShowSeconds );

				if( string.Compare( m_TimerString, m_TimerText.text ) != 0 )
				{
					m_TimerText.text = m_TimerString;
					// Expiry is only checked on frames where the displayed text changed, so the
					// object hides on the first such frame once time is at or below zero or the
					// deal is invalid.
					if( m_DealsItem.GetTimeRemaining() <= 0 || !m_DealsItem.IsDealValid() )
					{
						this.gameObject.SetActive( false );
					}
				}
			}
		}
	}

	public void SetupFromDealsManager()

	{

		if( cDealPacks.GetInstance() == null )
		{
			Debug.LogError("DealsManager can not be found!");
			return;
		}

		// Attempt to get the deals item if one isnt set.
		if( !string.IsNullOrEmpty( m_SoomlaItemID ) && m_DealsItem == null )
		{
			m_DealsItem = cDealPacks.GetInstance().GetDealItem( m_SoomlaItemID );
		}

		if( m_DealsItem != null )
		{
			// Only timed deals are checked for validity; an invalid one hides the whole object and
			// stops setup.
			if( m_DealsItem.m_DealType == cDealPacks.eDealType.DEAL_TIMED && !m_DealsItem.IsDealValid() )
			{
				gameObject.SetActive( false );
				return;
			}
			else
			{
				if( m_TimerContainer != null )
				{
					m_TimerContainer.SetActive( m_DealsItem.m_DealType == cDealPacks.eDealType.DEAL_TIMED );
				}
			}
		}
			
		if( m_IconLayout != null && m_DealsItem != null )
		{
			int index = 0;
			// Icons map to layout children by index: with 3 icons and 5 children, children 0 to 2
			// get sprites and are shown, and the loop below hides 3 and 4.
			foreach( Sprite icon in m_DealsItem.m_Icons )
			{
				m_IconLayout.transform.GetChild( index ).gameObject.SetActive(true);

				try
				{
					m_IconLayout.transform.GetChild( index ).GetComponent<Image>().sprite = icon;
				}
				catch{}

				// The index advances even when the assignment failed, so a child without an Image
				// does not hold back the icons after it.
				index++;
			}
			
			for( int i = index; i < m_IconLayout.transform.childCount; i++ )
			{
				m_IconLayout.transform.GetChild( i ).gameObject.SetActive(false);
			}
		}
	}

	public override void Refresh()
	{
		if( m_DealsItem == null )
		{
			// The deal is looked up only when none is cached.
			SetupFromDealsManager();
		}

		if( !string.IsNullOrEmpty( m_SoomlaItemID ) )
		{	
			SetupStoreItem();
		}
	}
		
	public override void PurchaseItem()
	{
		if( m_ButtonAction == eButtonAction.PURCHASE )
		{
			base.PurchaseItem();
		}
		else
		{
			cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS );
			// The ID is handed to cDealPacks before the event fires, so the popup opened by the
			// event can read which deal to present.
			cDealPacks.GetInstance().SetItemIDForPresentation( m_SoomlaItemID );
			m_ShowInfoPopupAction.Invoke();
		}
	}

	public override void OnPurchaseSuccess()
	{
		base.OnPurchaseSuccess();

		if( m_DealsItem == null )
		{
			return;
		}

        if (m_DealsItem.m_DealItems == null)
            return;

        // A purchase button asks for a refresh, which Update picks up on a later frame and turns
        // into a Refresh call.
        if (m_ButtonAction == eButtonAction.PURCHASE)
        {
            m_DealsItem.RequestRefresh(true);
            m_OnCompletedPurchase.Invoke();
        }
    }
}
