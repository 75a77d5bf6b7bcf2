using UnityEngine;

public class cStartingAreaManager : MonoBehaviour
{

///Nesting for a struct to link soomlaId and our unlock value
	[System.Serializable]
	public class cStartingAreaUnlock 
	{
		public string					m_SoomlaId;
		public int						m_UnlockAtMultiplier;
	};

	/// <summary>
	/// Entries are matched by exact, case-sensitive ID; with duplicates, the first one found is
	/// used.
	/// </summary>
	public cStartingAreaUnlock []  m_StartingAreaUnlock;


	static cStartingAreaManager		m_Instance = null;
	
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
	
	public static cStartingAreaManager GetInstance()
	{
		return m_Instance;
	}

	///Return the multiplier at which the specified soomla item unlocks. 0 if soomla item does not exist
	public int GetUnlockAtMultiplierValue(string soomlaId)
	{
		// A null array throws here, so it must be assigned in the inspector.
		for(int iii = 0, len = m_StartingAreaUnlock.Length; iii < len; iii++)
		{
			if(string.Compare(soomlaId, m_StartingAreaUnlock[iii].m_SoomlaId)==0)
			{
				return m_StartingAreaUnlock[iii].m_UnlockAtMultiplier;
			}
		}
		return 0;
	}
}
