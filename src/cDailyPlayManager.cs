/*
 * Keeps one persistent instance, reports loading progress to cGameInit in Awake and Start, and
 * reads the current daily play day from the player save data.
 */
using UnityEngine;

public class cDailyPlayManager : MonoBehaviour
{
	static cDailyPlayManager m_sInstance = null;
	void Awake()
	{
		if( m_sInstance == null )
		{
			DontDestroyOnLoad( gameObject );
			m_sInstance = this;
			// cGameInit may not exist yet, so progress is only reported when it does; Awake
			// reports 2 and Start reports 4.
			if( cGameInit.m_Instance )
			{
				cGameInit.m_Instance.UpdateLoadingProgress( 2.0f );
			}
		}
		else
		{
			DestroyImmediate( gameObject );
		}
	}

	// Use this for initialization
	void Start()
	{
		if( cGameInit.m_Instance )
		{
			cGameInit.m_Instance.UpdateLoadingProgress( 4.0f );
		}
	}

	public static cDailyPlayManager GetInstance()
	{
		return m_sInstance;
	}

	public static bool IsDisabled()
	{
		return true;
	}

	public int GetDaysCompleted()
	{
		return cSaveDataComponent_Player.GetInstance().GetSaveData().GetCurrentDailyPlayDay();
	}

	private bool CalculateDaysCompleted()
	{
		return false;
	}

	public void ShowDailyPlay()
	{
		if( CalculateDaysCompleted() )
		{
			cPopupManager.GetInstance().OpenPopup( "popup_Daily_Play" );
		}
	}
}
