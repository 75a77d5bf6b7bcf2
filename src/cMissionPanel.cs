using UnityEngine;
using TMPro;

/// <summary>
/// The mission panel on the "Mission_Objectives" page: the set and its score multiplier, the three
/// active missions with their progress, and the skip offer. While the panel is open the finished
/// set waits (cMissionManager.m_bMissionScreenActive); closing it collects the set.
/// </summary>
public class cMissionPanel : MonoBehaviour
{
	public TextMeshProUGUI m_SetText;

	public TextMeshProUGUI[] m_MissionTexts = new TextMeshProUGUI[cMissionManager.MAX_ACTIVE_MISSIONS];

	// Offered while a mission is left to skip, as the suggestion rules do.
	public GameObject m_SkipButton;

	void OnEnable()
	{
		if (cMissionManager.GetInstance() != null)
		{
			cMissionManager.GetInstance().m_bMissionScreenActive = true;
		}
	}

	void OnDisable()
	{
		if (cMissionManager.GetInstance() == null)
		{
			return;
		}
		cMissionManager.GetInstance().m_bMissionScreenActive = false;
		cMissionManager.GetInstance().CollectCompletedMissionsDelayed();
	}

	void Update()
	{
		cMissionManager missions = cMissionManager.GetInstance();
		m_SkipButton.SetActive(missions.GetActiveMissionsComplete() < missions.GetActiveMissionCount());
		m_SetText.text = "Set " + missions.GetSaveData().m_CurrentSet + ", score multiplier x" + cSaveDataComponent_Player.GetInstance().GetSaveData().GetScoreMultiplier(false);
		for (int i = 0; i < m_MissionTexts.Length; i++)
		{
			cMission mission = missions.GetActiveMission(i);
			m_MissionTexts[i].text = mission == null ? "" : mission.GetName() + ": "
				+ mission.GetDescription().Replace("[RemainingCount]", mission.GetRemainingCount().ToString()).Replace("[CurrentCount]", mission.GetCurrentCount().ToString())
				+ (mission.IsComplete() ? " - done" : "");
		}
	}
}
