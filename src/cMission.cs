using System;
using System.Xml;
using UnityEngine;

using ElneRex.Store;

// One mission read from an element of Missions/missions.xml; its progress lives in a save slot.
public class cMission
{
	public bool m_bStartedMidGame = false;

	private int m_ID = -1;
	private int m_Group = 0;
	private cMissionTypes.eMissionEventTypes m_Type;
	private int m_Count = 0;
	private int m_Reward = 0;
	private string m_RewardItemID = "currency_gems";
	private string m_Name = string.Empty;
	private string m_Description = string.Empty;
	// With an AllTimeStat the mission counts that all-time stat's growth since it was activated;
	// otherwise the best value of the mission stats period (this run, since the set began).
	private bool m_bAllTime = false;
	private cStatsEnum.eIntStats m_AllTimeStat;

	// Replaced by the save slot in Load; missions left without a slot keep this unsaved state.
	private cMissionManager.cMissionSaveData m_SaveData = new cMissionManager.cMissionSaveData();

	public bool Initialise(XmlNode node)
	{
		if (node.Attributes == null || !int.TryParse(GetAttribute(node, "ID"), out m_ID) || !Enum.TryParse(GetAttribute(node, "Type"), out m_Type))
			return false;

		int.TryParse(GetAttribute(node, "Set"), out m_Group);
		int.TryParse(GetAttribute(node, "Count"), out m_Count);
		int.TryParse(GetAttribute(node, "Reward"), out m_Reward);
		m_RewardItemID = GetAttribute(node, "RewardItem") ?? m_RewardItemID;
		m_Name = GetAttribute(node, "Name") ?? m_Name;
		m_Description = GetAttribute(node, "Description") ?? m_Description;
		m_bAllTime = Enum.TryParse(GetAttribute(node, "AllTimeStat"), out m_AllTimeStat);
		return true;
	}

	private static string GetAttribute(XmlNode node, string name)
	{
		XmlAttribute attribute = node.Attributes[name];
		return attribute != null ? attribute.Value : null;
	}

	public void Load(ref cMissionManager.cMissionSaveData data)
	{
		m_SaveData = data;
	}

	public int GetID()
	{
		return m_ID;
	}

	public int GetGroup()
	{
		return m_Group;
	}

	public string GetName()
	{
		return m_Name;
	}

	public string GetDescription()
	{
		return m_Description;
	}

	public int GetCurrentCount()
	{
		return Mathf.Min(m_SaveData.m_iCount, m_Count);
	}

	public int GetRemainingCount()
	{
		return Mathf.Max(m_Count - m_SaveData.m_iCount, 0);
	}

	public bool IsComplete()
	{
		return m_SaveData.m_bComplete;
	}

	public bool IsEventType(cMissionTypes.eMissionEventTypes type)
	{
		return m_Type == type;
	}

	// A mission restored as active keeps the baseline it was activated with.
	public void SetActive(bool active)
	{
		if (active && !m_SaveData.m_bActive)
			ResetAlltimeStartWhenActivated();

		m_SaveData.m_bActive = active;
	}

	public void ResetAlltimeStartWhenActivated()
	{
		if (m_bAllTime && cSaveDataComponent_Stats.GetInstance() != null)
			m_SaveData.m_iAllTimeStatWhenActivated = cSaveDataComponent_Stats.GetInstance().GetIntStat(m_AllTimeStat, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME);
	}

	// SetCount -1 adds one; otherwise SetCount is added (additive) or becomes the count.
	public void OnEvent(cMissionTypes.eMissionEventTypes type, int SetCount, bool additive)
	{
		if (type != m_Type || IsComplete())
			return;

		if (SetCount < 0)
			m_SaveData.m_iCount++;
		else if (additive)
			m_SaveData.m_iCount += SetCount;
		else
			m_SaveData.m_iCount = SetCount;

		CheckIfComplete();
	}

	public void CheckMissionFromStat(cMissionTypes.eMissionEventTypes type, cStatsEnum.eIntStats stat)
	{
		if (type != m_Type || IsComplete())
			return;

		cSaveDataComponent_Stats stats = cSaveDataComponent_Stats.GetInstance();
		if (m_bAllTime)
			m_SaveData.m_iCount = stats.GetIntStat(m_AllTimeStat, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME) - m_SaveData.m_iAllTimeStatWhenActivated;
		else
			m_SaveData.m_iCount = Mathf.Max(m_SaveData.m_iCount, stats.GetIntStat(stat, cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS));

		CheckIfComplete();
	}

	public void CheckIfComplete()
	{
		if (!IsComplete() && m_SaveData.m_iCount >= m_Count)
			Complete(false, 0.0);
	}

	public void OnEndGame()
	{
		CheckIfComplete();
	}

	// A forced (bought) completion fills the count. The manager collects the set once all are complete.
	public void Complete(bool force, double price)
	{
		if (force)
			m_SaveData.m_iCount = m_Count;

		m_SaveData.m_bComplete = true;
		cMissionManager.GetInstance().CollectCompletedMissionsDelayed();
	}

	// Gives the reward once, then frees the mission's active slot for the next set.
	public void CollectReward()
	{
		if (!m_SaveData.m_bRewardCollected && m_Reward > 0)
			cFatStoreManager.GetInstance().GiveItemForFree(m_RewardItemID, m_Reward, "Mission Reward");

		m_SaveData.m_bRewardCollected = true;
		cMissionManager.GetInstance().SetMissionActive(m_ID, false);
	}
}
