using UnityEngine;
using System.Collections.Generic;

public class cUnlockedItemManager : MonoBehaviour {

	//Remember that when theres a new thing to unlock the list must be extended
	public enum eUnlockRewardType
	{
		GADGET,
		CHARACTER,
		HIGHSCORE
	};

	/// <summary>
	/// Rewards are queued and read first in, first out by GetRewardToShow.
	/// </summary>
	public struct sUnlockInfo
	{
		public eUnlockRewardType 	m_UnlockRewardType;
		public string				m_RewardToShow;
	};

	public List<sUnlockInfo>		m_UnlockInfos = new List<sUnlockInfo>();

	static cUnlockedItemManager		m_Instance = null;
	
	void Awake()
	{
		//Perserve between scenes, but make sure there is only one
		if(m_Instance == null)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			//Destroy itself, singleton already exists. 
			DestroyImmediate(gameObject);
		}	

	}
	
	public static cUnlockedItemManager GetInstance()
	{
		return m_Instance;
	}

	public void ShowRewardPopup ()
	{
		//Open the unlocked message and nothing else because one item has already of been set up
		cPopupManager.GetInstance().OpenPopup("popup_unlocked_message");
	}

	public void ShowRewardPopup (eUnlockRewardType rewardType, string reward)
	{
		SetRewardToShow(rewardType, reward);
		ShowRewardPopup();
	}

	public void SetRewardToShow(eUnlockRewardType rewardType, string reward)
	{
		m_UnlockInfos.Add(new sUnlockInfo(){m_UnlockRewardType = rewardType, m_RewardToShow = reward});
	}

	public void GetRewardToShow (out eUnlockRewardType rewardType, out string reward)
	{
		// Each read removes the oldest entry; an empty queue reports a highscore.
		if(m_UnlockInfos.Count > 0)
		{
			rewardType = m_UnlockInfos[0].m_UnlockRewardType;
			reward = m_UnlockInfos[0].m_RewardToShow;
			
			m_UnlockInfos.RemoveAt (0);
		}
		else
		{
			rewardType = eUnlockRewardType.HIGHSCORE;
			reward = "highscore!";
		}
	}
}
