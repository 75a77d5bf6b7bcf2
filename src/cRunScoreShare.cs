using UnityEngine;

/// <summary>
/// Hands the run's score to the cShareAction beside it, so the results page's share button shares
/// that score.
/// </summary>
public class cRunScoreShare : MonoBehaviour
{
	void OnEnable()
	{
		if (cSaveDataComponent_Stats.GetInstance() != null)
		{
			GetComponent<cShareAction>().SetScoreShareDetails(false, cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME));
		}
	}
}
