/*
 * Drone store entry that fills the [SECONDS] placeholder in its description with the current
 * drone's duration and hides a "new" banner once any drone has been bought.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public class cDroneStoreItem : cStoreItem 
{
	public GameObject m_NewBanner = null;

	protected override void SetDescriptionText(string description)
	{
		if( m_DescriptionText != null && m_DescriptionText.m_TextMeshPro != null )
		{
            // The token is replaced only when the character controller has a drone; the duration
            // is truncated, so 7.9 shows as 7.
            if (description.Contains("[SECONDS]") && cGameManager.GetInstance().GetCharacterController().ForceGetDrone() != null)
            {
                float time = cGameManager.GetInstance().GetCharacterController().ForceGetDrone().GetDuration();
                description = description.Replace("[SECONDS]", ((int)time).ToString());
            }

            m_DescriptionText.text = description;
        }
	}

	public override void OnPurchaseSuccess()
	{
		base.OnPurchaseSuccess();

		// Forced, because the purchase stat is only incremented on the next line.
		UpdateNewBanner( true ); 

		cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods( cStatsEnum.eIntStats.INTSTAT_DRONES_PURCHASED, 1 );
	}

	public override void Refresh()
	{
		base.Refresh();

		UpdateNewBanner( false );
	}

	public void UpdateNewBanner( bool force )
	{
		// The banner is only ever hidden here; unforced, it hides once the all-time
		// drones-purchased stat is above zero.
		if( m_NewBanner != null && 
			(  
		        force 
			 || (   cSaveDataComponent_Stats.GetInstance() 
				 && cSaveDataComponent_Stats.GetInstance().GetIntStat( cStatsEnum.eIntStats.INTSTAT_DRONES_PURCHASED, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME ) > 0  )  ) )
		{
			m_NewBanner.SetActive( false );
		}
	}
}
