/*
 * Suggests skipping one active mission. Setup picks a random active mission, hands its ID to the
 * store item and fills in the title and description. The ID stays in m_MissionID for the analytics
 * events sent when the offer is bought or ignored.
 */
using UnityEngine;
using TMPro;

public class cPopupSuggestedPurchase_Mission : cPopupBase 
{
	public cMissionSuggestedItem m_StoreItem;
	public TextMeshProUGUI m_MissionTitle;
	public TextMeshProUGUI m_MissionDescription;

	/// <summary>
	/// -1 means no mission was available; it is still passed to the store item and logged as
	/// "Mission - -1".
	/// </summary>
	private int m_MissionID = -1;

	public override bool SetupPopup ()
	{
		UpdateContents();
		return true;
	}
	
	protected override void UpdateContents()
	{
		cMission mission = cMissionManager.GetInstance().GetRandomActiveMission();
		// With no active mission the store item and analytics get -1; the texts keep whatever they
		// showed before.
		if (mission == null)
		{
			m_MissionID = -1;
			m_StoreItem.ChangeMissionID(m_MissionID);
			return;
		}

		if( m_StoreItem.m_SuggestedMissionController == null)
		{
			m_StoreItem.m_SuggestedMissionController = this;
		}

		m_MissionID = mission.GetID();
		m_StoreItem.ChangeMissionID(m_MissionID);

        if (m_MissionTitle)
		    m_MissionTitle.SetText(mission.GetName());

        if (m_MissionDescription)
        {
            // Placeholder tokens are replaced with live counts looked up by ID, e.g. "Finish
            // [CurrentCount] of 10, [RemainingCount] left" with counts 3 and 7 becomes "Finish 3
            // of 10, 7 left".
            string fullDescription = mission.GetDescription().Replace("[RemainingCount]", cMissionManager.GetInstance().GetMissionFromID(mission.GetID()).GetRemainingCount().ToString());
            fullDescription = fullDescription.Replace("[CurrentCount]", cMissionManager.GetInstance().GetMissionFromID(mission.GetID()).GetCurrentCount().ToString());
		    m_MissionDescription.SetText(fullDescription);
        }
	}
	
	public void BuyMission()
	{
        // A missing store item falls back to the ignore path, so the popup still logs and closes.
        if (m_StoreItem)
		    m_StoreItem.PurchaseItem();
        else
            IgnorePurchase();
	}
	
	public void SuccessfulPurchase()
	{
		cAnalyticsManager.GetInstance().LogEvent( "Suggested Purchase", 
												 "Type", "Mission Skip",
												 "Purchased", "Mission - " + m_MissionID.ToString(),
												 "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		ClosePopup();
	}
	
	public void IgnorePurchase()
	{
		cAnalyticsManager.GetInstance().LogEvent( "Suggested Purchase", 
												 "Type", "Mission Skip",
												 "Ignored", "Mission - " + m_MissionID.ToString(),
												 "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BACK, null, true);
		ClosePopup();
	}
}
