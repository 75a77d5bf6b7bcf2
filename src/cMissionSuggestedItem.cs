/*
 * Sells the completion of one active mission. ChangeMissionID picks the mission and shows
 * m_SkipPrice. Once a press is allowed, PurchaseItem takes the price in m_CurrencyID,
 * force-completes the mission with it and tells the popup. A short balance goes to the store's
 * can't-afford handling instead.
 */
using ElneRex.Store;

// Store tile of the suggested mission popup: buys the skip of one active mission with gems.
public class cMissionSuggestedItem : cStoreItem
{
	[UnityEngine.HideInInspector]
	public cPopupSuggestedPurchase_Mission m_SuggestedMissionController;

	public string m_CurrencyID = "currency_gems";
	public int m_SkipPrice = 500;

	/// <summary>
	/// Stays -1 until ChangeMissionID is called.
	/// </summary>
	private int m_MissionID = -1;

	public void ChangeMissionID(int missionID)
	{
		m_MissionID = missionID;
		SetPriceText(m_SkipPrice.ToString("#,##0"));
	}

	public override void PurchaseItem()
	{
		if (!IsOKToPress())
			return;

		if (cFatStoreManager.GetInstance().CanAffordItem(m_CurrencyID, m_SkipPrice))
		{
			cFatStoreManager.GetInstance().TakeItem(m_CurrencyID, m_SkipPrice, "Mission Skip");
			cMissionManager.GetInstance().ForceCompleteMission(m_MissionID, m_SkipPrice);
			OnPurchaseSuccess();
			m_SuggestedMissionController.SuccessfulPurchase();
		}
		else
		{
			cFatStoreManager.GetInstance().HandleCantAffordItem(m_SoomlaItemID, m_CurrencyID, m_SkipPrice);
		}
	}
}
