using UnityEngine;

/// <summary>
/// Offers the starter pack once a session, on the player's m_ShopVisitsBeforePrompt-th visit to the
/// shop, while the starter deal is still on offer.
/// </summary>
public class cStarterPackPrompt : MonoBehaviour
{
	public string m_StarterPackSoomlaID = "Starter_Pack";
	public int m_ShopVisitsBeforePrompt = 2;

	private int m_ShopVisits = 0;
	private bool m_bPrompted = false;

	private static cStarterPackPrompt m_sInstance = null;

	void Awake()
	{
		m_sInstance = this;
	}

	void OnDestroy()
	{
		if (m_sInstance == this)
		{
			m_sInstance = null;
		}
	}

	public static cStarterPackPrompt GetInstance()
	{
		return m_sInstance;
	}

	public void HasEnteredShop()
	{
		m_ShopVisits++;
		if (m_bPrompted || m_ShopVisits < m_ShopVisitsBeforePrompt || cDealPacks.GetInstance() == null)
		{
			return;
		}

		cDealPacks.cDealPacksItem deal = cDealPacks.GetInstance().GetDealItem(m_StarterPackSoomlaID);
		if (deal != null && deal.IsDealValid())
		{
			m_bPrompted = true;
			cPopupManager.GetInstance().OpenPopup("popup_StarterDeal");
		}
	}
}
