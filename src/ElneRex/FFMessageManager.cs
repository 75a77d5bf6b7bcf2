/*
 * Decides whether to show a full-screen message and shows it, either through the ad framework or
 * through the in-game FF_Message_Screen page. Start compares the build number from FatApp with the
 * one stored in PlayerPrefs, and from that sets whether the build changed and how many sessions
 * have passed. CanShowInterstitial blocks while the page is visible or the ad framework is active,
 * then checks run and session counts. ShowInterstitial calls it first and records the run count
 * that stops a repeat.
 */
using UnityEngine;

using ElneRex.RemoteData;

namespace ElneRex
{
	public class FFMessageManager : MonoBehaviour
	{
		//////////////////////////////////////////////////

		[Tooltip("Editor only setting to limit the number of views if it gets annoying. (<0 indicates no limit)")]
		public int m_MaxEditorViews = -1;
		//Editor only for testing
		//if it gets annoying

		private string m_ff_message_noupdate_count = "crc_ff_message_no_update_count";
		private string m_ff_message_updated_count = "crc_ff_message_updated_count";
		private string m_ff_message_last_p4_key = "crc_ff_message_last_p4_key";
		private int m_LastSessionRunCount = -1;

		private bool m_bAppHasBeenUpdated = false;
		private int m_nSessions = 0;
		private int m_ShowCount;

		//////////////////////////////////////////////////

		static FFMessageManager m_Instance = null;
		/// <summary>
		/// Keeps the first instance as the one GetInstance returns; a later copy destroys its whole
		/// GameObject at once.
		/// </summary>
		void Awake()
		{
			if( m_Instance == null )
			{
				m_Instance = this;
			}
			else
			{
				DestroyImmediate( this.gameObject );
			}
		}
		
		////////////////////
		
		void Start()
		{
			int p4 = FatApp.GetInstance().GetP4Version();
			// No stored build key means a first launch, so the no-update counter starts at 0.
			if(!PlayerPrefs.HasKey(m_ff_message_last_p4_key))
			{
				PlayerPrefs.SetInt(m_ff_message_noupdate_count, 0);
				m_bAppHasBeenUpdated = false;
				m_nSessions = 0;
			}
			else if(PlayerPrefs.HasKey(m_ff_message_updated_count) && p4 == PlayerPrefs.GetInt(m_ff_message_last_p4_key))
			{
				// Same build as last time and the update counter already exists, so one more
				// session since the update is counted. Once that key exists it stays, so every
				// later session on the same build comes here. Example: stored 510, counter 1,
				// launching 510 gives 2.
				m_nSessions = PlayerPrefs.GetInt(m_ff_message_updated_count) + 1;
				PlayerPrefs.SetInt(m_ff_message_updated_count, m_nSessions);
				m_bAppHasBeenUpdated = true;
			}
			else if(p4 != PlayerPrefs.GetInt(m_ff_message_last_p4_key))
			{
				// A different build resets the since-update count; the next launch on that build
				// reaches the branch above and gets 1.
				PlayerPrefs.SetInt(m_ff_message_updated_count, 0);
				m_bAppHasBeenUpdated = true;
				m_nSessions = 0;
			}
			else
			{
				// Same build and no update counter yet, so a counter of 1 becomes 2.
				m_nSessions = PlayerPrefs.GetInt(m_ff_message_noupdate_count) + 1;
				PlayerPrefs.SetInt(m_ff_message_noupdate_count, m_nSessions);
				m_bAppHasBeenUpdated = false;
			}
			// Stored last so the comparisons above always read the previous launch's build.
			PlayerPrefs.SetInt(m_ff_message_last_p4_key, p4);
		}
		
		public static FFMessageManager GetInstance()
		{
			return m_Instance;
		}

		////////////////////////////////////////////////// SHOW INTERAL LEVEL

		public bool IsBusy()
		{
			return cUIManager.GetInstance().IsPageVisible( "FF_Message_Screen" );
		}

		public bool CanShowInterstitial( bool bForced = false )
		{
			if( IsBusy() )
			{
				return false;
			}

			if ( AdFrameworkManager.GetInstance().IsActive() )
			{
				return false;
			}
			
			//We're doing a lot of checks
			//Only carry out when not forced
			if(!bForced)
			{
				///IF WE DON'T ENOUGH RUNS, DON'T SHOW MESSAGE
				int sessionRunCount = PlayerPrefs.GetInt("prefs_key_runs_per_session");
				// m_LastSessionRunCount starts at -1 and is set by ShowInterstitial, so the run
				// count must rise past its value at the last show.
				if( sessionRunCount < cTweakables.m_NumberOfRunsBeforeFFMessage || sessionRunCount <= m_LastSessionRunCount )
				{
					return false;
				}
				
				//IF THE APP HAS BEEN UPDATED
				//LIMIT FURTHER BASED ON RUN COUNT SINCE UPDATING
				if(m_bAppHasBeenUpdated)
				{
					if(m_nSessions <  cTweakables.m_NumberOfPostUpdateSessionsBeforeFFMessage)
					{
						return false;
					}
				}
				//IF THE APP HAS NOT BEEN UPDATED
				//LIMIT FURTHER BASED ON RUN COUNT
				else if(m_nSessions < cTweakables.m_NumberOfSessionsBeforeFFMessage)
				{
					return false;
				}
				
				//IF THERE IS A NEW FF MESSAGE
				//SHOW IT
				if ( cRemoteDataManager.GetInstance().HasGotNewFFMessage() == true )
				{
					// A new remote message returns here and skips the ad framework check below.
					return true;
				}
			}
				
			// Forced calls reach this line after only the busy and active checks.
			return AdFrameworkInterface.GetInstance().CanShowFFMessage(bForced);
		}

		public bool ShowInterstitial( bool bForced = false )
		{
			if( CanShowInterstitial( bForced ) )
			{
				// Recorded before anything is shown, so even a call that ends up showing nothing
				// blocks another try until the run count rises.
				m_LastSessionRunCount = PlayerPrefs.GetInt("prefs_key_runs_per_session");
				bool bOpenedExternal = AdFrameworkInterface.GetInstance().ShowFFMessage(bForced);
				if(bOpenedExternal)
				{
					return true;
				}

				// Forced calls never fall back to the in-game page.
				if ( cRemoteDataManager.GetInstance().HasGotNewFFMessage() == true && !bForced)
				{
					cUIManager.GetInstance().ShowPage("FF_Message_Screen");
					return true;
				}
			}
			return false;
		}
	}
}
