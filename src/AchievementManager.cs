using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class cSectionSetHelperList
{
	public int m_SectionInt;
	public string m_SectionName = System.String.Empty;
}

public class cSectionSetHelper : MonoBehaviour
{
	public List<cSectionSetHelperList> m_SetsInSections = new List<cSectionSetHelperList>();
	public List<cSectionSetManager.eCollectionType> m_CollectionTypes = new List<cSectionSetManager.eCollectionType>();

	public int m_SetDifficulty = 1;
	public int m_SetSectionAfterTurn = -1;
	public int m_TutorialSection = -1;
	public int m_TransitionSection = -1;

	public void AddToList(string sectionName, int sectionInt)
	{
		cSectionSetHelperList entry = new cSectionSetHelperList();
		entry.m_SectionInt = sectionInt;
		entry.m_SectionName = sectionName;

		m_SetsInSections.Add(entry);
	}

	/// <summary>
	/// Joins the enum values as integers separated by commas, e.g. [2, 5] gives "2,5". An empty
	/// list gives an empty string.
	/// </summary>
	public string ConvertCollectionTypesToString()
	{
		string returnString = string.Empty;
		int i = 0;
		foreach (cSectionSetManager.eCollectionType collType in m_CollectionTypes)
		{
			if (i != 0) returnString += ",";
			returnString += ((int)collType).ToString();
			++i;
		}

		return returnString;
	}
	
}

public class cAchievementManager : ElneRex.SaveData.cSaveDataComponent 
{
	/// <summary>
	/// One flag per achievement. It is set when stored progress changes and cleared when
	/// SubmitAchievements sends that entry.
	/// </summary>
	private bool[] m_bAchievementChanged = new bool[(int)cAchievements.eAchievements.ACHIEVEMENT_COUNT];
	
	[System.Serializable]
	public class cSaveDataAchievements : ElneRex.SaveData.cSaveDataComponent.cSaveData
	{
		/// <summary>
		/// Holds 0-100 percentages indexed by achievement enum value. Its length caps
		/// ACHIEVEMENT_COUNT at 128.
		/// </summary>
		[SerializeField]
		public float[] m_AchievementProgressData = new float[128]; //These were a percentage at version 1.3.0 and increased to 128 to account for deleted achievements (added to the end so don't get new array indices for the existing achievement)

		public cSaveDataAchievements()
		{
			for (int i=0; i < m_AchievementProgressData.Length; ++i)
				m_AchievementProgressData[i] = 0;
		}
	};
	
	private static cAchievementManager m_sInstance = null;
	public override void ObjectToSaveData(System.Object obj)
	{
		m_SaveData = (cSaveDataAchievements)obj;
	}
	
	public cSaveDataAchievements GetSaveData()
	{
		return (cSaveDataAchievements)m_SaveData;
	}
	
	
	/// <summary>
	/// Falls back to zeroed progress when no save data was assigned, so later GetSaveData calls can
	/// be indexed.
	/// </summary>
	void Load()
	{
		if(GetSaveData() == null)
		{
			m_SaveData = new cSaveDataAchievements();
		}
	}

	void Start() {
		ElneRex.FFSocial.cFacebookManager.OnFBConflictContinue += OnAcceptFBConflict;
	}

	/// <summary>
	/// Zeroes every achievement locally. Entries that change are flagged, but nothing is sent from
	/// here.
	/// </summary>
	public void OnAcceptFBConflict()
	{
		//Reset (forceSubmit will cause an upload at the end)
		for(cAchievements.eAchievements achievementToGet = (cAchievements.eAchievements)0; achievementToGet < cAchievements.eAchievements.ACHIEVEMENT_COUNT; achievementToGet = achievementToGet + 1)
		{
			SetAchievementProgress (achievementToGet, 0.0f, false);	//DO NOT FORCE SUBMIT. Even if it something (e.g. in the cloud) is greater.. i.e. from a previous save/config. This will be resubmitted automatically anyway because m_isDirty will be true.
		}

	}

	/// <summary>
	/// Uploads all ACHIEVEMENT_COUNT percentages as a list in enum order. The download side reads
	/// them back by position, so the order must match.
	/// </summary>
	protected override void ProcessDBSyncForUpload(Dictionary<string, object> dict)
	{
		//dictionary with string keys and object values
		//need to convert to something that the JSON thing knows how to convert to proper json

		//[{"ACHIEVEMENT_BABYSITTER", 0.59}, {"ACHIEVEMENT_OH_BURN", 1.0}, {"ACHIEVEMENT_NUMBER_ONE", 2.0}]
		//[25.7548389, 76.9899063, 7.40943432, 3.72911835, 4.390499, 8.600218, 1.56143379, 23.434885, 23.0317936, 5.44106245, 0, 6.526993, 123123]
		List<float> progressList = new List<float>();
		progressList.Capacity = (int)cAchievements.eAchievements.ACHIEVEMENT_COUNT;
		
		for(cAchievements.eAchievements achievementToGet = (cAchievements.eAchievements)0; achievementToGet < cAchievements.eAchievements.ACHIEVEMENT_COUNT; achievementToGet = achievementToGet + 1)
		{
			progressList.Add(GetSaveData().m_AchievementProgressData[(int)achievementToGet]);
		}

		dict.Add(m_DBSyncKey, progressList);
	}
	
	protected override void ProcessDBSyncForDownload(Dictionary<string, object> dict)
	{


		// Set only when some server value is higher than the local one. Lower server values are
		// ignored.
		bool forceSubmit = false;
		if (dict != null)
		{
			if (dict.ContainsKey(m_DBSyncKey))
			{
				List<object> listRetrieved = (List<object>)dict[m_DBSyncKey];

				if (listRetrieved != null)
				{
					int len = listRetrieved.Count;
					// Stops at whichever is shorter, the server list or ACHIEVEMENT_COUNT, so a
					// short or long list never indexes out of range.
					for(cAchievements.eAchievements achievementToGet = (cAchievements.eAchievements)0; (int)achievementToGet < len && achievementToGet < cAchievements.eAchievements.ACHIEVEMENT_COUNT; achievementToGet = achievementToGet + 1)
					{
						float previous = GetSaveData().m_AchievementProgressData[(int)achievementToGet];
						float dataFromServer = System.Convert.ToSingle(listRetrieved[(int)achievementToGet]);

						if (dataFromServer > previous) //Never let them decrease. UNLESS fb conflict resolution told us to reset.
						{
							// Server values are 0-100 but SetAchievementProgress expects 0-1. For
							// example, 59 becomes 0.59 and is stored back as 59.
							SetAchievementProgress(achievementToGet, dataFromServer / 100.0f, false);
							forceSubmit = true;
						}
					}
				}
			}
		}

		//Don't just submit this, if you paid or earned money they will see the updates.
		if (forceSubmit)
		{
			SubmitAchievements();
		}
	}
	
	
	
	
	
	public static cAchievementManager GetInstance()
	{
		return m_sInstance;
	}
	
	void Awake()
	{
		// Only the first instance survives scene loads. Later ones are destroyed before they can
		// load.
		if(m_sInstance == null)
		{
			DontDestroyOnLoad(this.gameObject);
			m_sInstance = this;
			for(int i=0;i<m_bAchievementChanged.Length;i++)
			m_bAchievementChanged[i] = false;
			Load();
		}
		else
		{
			DestroyImmediate(this.gameObject);
		}
	}
	
	public void SetAchievementProgress(cAchievements.eAchievements achievement, float progress = 1.0f, bool forceSubmit = false)
	{
		// For example, 0.59 becomes 59. Results are clamped to 0-100.
		progress *= 100.0f; //It is stored as a 0-100 percentage in the CRC and in the save.
		
		if (progress > 100.0f)
		{
			progress = 100.0f; //Clamp it
		}

		if (progress < 0.0f)
		{
			progress = 0.0f;
		}
		
		// Flags only real changes, so setting the same value again adds nothing to the next
		// submit.
		if (GetSaveData().m_AchievementProgressData[(int)achievement] != progress)
		{
			GetSaveData().m_AchievementProgressData[(int)achievement] = progress;
			m_bAchievementChanged[(int)achievement] = true;
		}
		
		if(forceSubmit)
		{
			SubmitAchievements();
		}
	}
	
	/// <summary>
	/// Sends only flagged achievements, keyed by their ID, and clears each flag as it is added.
	/// Indices stay below ACHIEVEMENT_COUNT, so the trailing "invalid" ID is never sent.
	/// </summary>
	public void SubmitAchievements()
	{
		Dictionary<string, double> dict = new Dictionary<string, double>();
		
		cSaveDataAchievements achievementData = GetSaveData();
		for(int i=0;i<m_bAchievementChanged.Length;i++)
		{
			if(m_bAchievementChanged[i])
			{
				dict.Add(cAchievements.achievementIDs[i], achievementData.m_AchievementProgressData[i]);	//Progress value is stored as a 0-100 percentage in the XML.
				m_bAchievementChanged[i]=false;	//Moved inside here so that once an achievement is earned it no longer needs updating. (since this is the only part that sets this, do it here.)
			}
		}
		
		ElneRex.FFSocial.cNativeSocial.Agent.SubmitAchievements(dict, true);
	}
}
