using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.Text.RegularExpressions;
using System.IO;

// All classes in here go into the ElneRex namespace
namespace ElneRex
{
	[RequireComponent(typeof(cATSSetup))]
	public class FatApp : MonoBehaviour
	{
		////////////// ENUM ////////////////

		public enum eOnlineStatus
		{
			ONLINE_STATUS_NONE = 0,
			ONLINE_STATUS_WIFI = 1,
			ONLINE_STATUS_3G = 2
		}

		public enum eNativeMessageType
		{
			NATIVE_MESSAGE_STANDARD,
			NATIVE_MESSAGE_GO_TO_SETTINGS,
			NATIVE_MESSAGE_FORCE_UPDATE_VERSION,
			NATIVE_MESSAGE_SUGGEST_UPDATE_VERSION,
			NATIVE_MESSAGE_NO_CONNECTION_FOR_PURCHASE
		}

		[Serializable]
		public class cCoreSpotlightSetup
		{
			public string m_Title;
			public string[] m_AlternateNames;
			public string m_description;
			/// <summary>
			/// If using a custom image, it needs to be copied into the xcode project.
			/// Default is AppIcon76x76 which will use the App Icon
			/// </summary>
			[Tooltip ("If using a custom image, it needs to be copied into the xcode project. Default is AppIcon76x76 which will use the App Icon ")]
			public string m_Image = "AppIcon76x76";
			public string[] m_Keywords;
		};

		/// <summary>
		/// Gets the in store URL.
		/// </summary>
		/// <value>The in store URL.</value>
		public string APP_IN_STORE_URL
		{
			get{ return URLBuilder.GetAppInStoreURL(this);}
		}

		/// <summary>
		/// Gets the rate app URL.
		/// </summary>
		/// <value>The rate app URL.</value>
		public string RATE_APP_URL
		{
			get{ return URLBuilder.GetAppInStoreURL(this);}
		}

		/// <summary>
		/// Gets the share app URL.
		/// </summary>
		/// <value>The share app URL.</value>
		public string SHARE_APP_URL
		{
			get{ return URLBuilder.GetShareAppURL(this);}
		}
		private eOnlineStatus m_OnlineStatus;

		/// <summary>
		/// The arbitary version represented as a string
		/// </summary>
		public TextAsset m_VersionXML;
		private int m_P4Version = 0;

		private eNativeMessageType m_LastNativeMessageType;
		private string m_BundleVersion = string.Empty;
		private bool m_CanAccessIOSSettings;
		[Tooltip("If you want to use I2 transalation, tick this. It'll be automatically turned off if I2 isn't deined in the player Scripting Define Symbols")]
		public bool m_UseI2Transalation	= true;
		public string m_iOS_AppID = "000000000";
		public string m_GameName = "Agent Dash";
		public cCoreSpotlightSetup[] m_CoreSpotlightSetup;
		private bool m_ShowingNativeMessage = false;

		float m_ReachabilityCheckTimer = 3.0f;
		NetworkReachability m_AppReachability;

		private bool m_FacebookAppInstalled = false;
		private bool m_HasCheckedForFacebookAppInstalled = false;

		//////////////////////////////////////////////////

		static FatApp m_Instance = null;

		public static Action<eOnlineStatus, bool> OnReachabilityChanged = (a, b)=>{};

		void _EnableUserNotification(bool bRegisterForRemoteNotifications)
		{
		}


		/// <summary>
		/// Checks if the user has notifications enabled and asks them to turn them on if not.
		/// </summary>
		/// <param name="respondToNoPermissions">If set to <c>true</c> open the associated native call to respond.</param>
		void _CheckUserNotificationPermissions(bool respondToNoPermissions)
		{
			AndroidJavaObject currentActivity = FatApp_AndroidJava.GetCurrentActivity ();

			try
			{
				AndroidJavaObject notificationManager = currentActivity.Call<AndroidJavaObject>("getSystemService", new object[]{ "notification"});
				bool enabled = notificationManager.Call<bool>("areNotificationsEnabled");

				// Not enabled, yep.
				if(!enabled && respondToNoPermissions)
				{
					onDontHaveUserNotificationPermissions(string.Empty);
				}
			}
			catch (AndroidJavaException)
			{
				//Not supported by this device.
			}
		}

		bool _CanOpenSettings()
		{
			return true;
		}

		void _OpenSettings()
		{
			try
			{
				AndroidJavaObject currentActivity = FatApp_AndroidJava.GetCurrentActivity ();
                AndroidJavaObject androidIntent = new AndroidJavaObject("android.content.Intent", new object[] { "android.settings.SETTINGS" });
                currentActivity.Call("startActivity", new object[] { androidIntent });
            }
			catch (AndroidJavaException e)
			{
                Debug.LogException (e, this);
			}
		}

		void _ShowNativeAlert(string title, string message, string cancelButton)
		{
			FatApp_AndroidJava.ShowNativeAlert(title, message, cancelButton, null);
		}

		void _ShowNativeAlertTwoButtons(string title, string message, string cancelButton, string otherButton)
		{
			FatApp_AndroidJava.ShowNativeAlert(title, message, cancelButton, otherButton);
		}
		
		bool _IsFacebookAppInstalled()
		{
			AndroidJavaObject currentActivity = FatApp_AndroidJava.GetCurrentActivity ();
				
			AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject launchIntent = FatApp_AndroidJava.CallNullableMethod(pm, "getLaunchIntentForPackage", new object[]{ "com.facebook.katana" });
			
			return launchIntent != null;
		}

		void Awake()
		{
			if( m_Instance == null )
			{
				m_Instance = this;
				DontDestroyOnLoad(this.gameObject);
				
				// determine if this iOS device has setting menus
				m_CanAccessIOSSettings = _CanOpenSettings ();

				// Read app version data from te XML and store as strings
				ReadVersionXML();

				// set setup for searching
				SpotlightRegisterSearchTerms();

				if(m_UseI2Transalation)
				{
					#if !I2
					m_UseI2Transalation = false;
					Debug.LogError("You tried to use localisation in FattApp.cs, but couldn't find I2");
					#endif
				}
			}
			else
			{
				DestroyImmediate(this.gameObject);
			}
		}

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <returns>The instance.</returns>
		public static FatApp GetInstance()
		{
			return m_Instance;
		}

		////////////////////////////////////////////////// UPDATE

		void Update()
		{
			UnityReachabilityCheck();
		}

		/// <summary>
		/// Check every few seconds using the built in UnityEngine method
		/// On Android, this is pretty reliable
		/// </summary>
		void UnityReachabilityCheck()
		{
			if(m_ReachabilityCheckTimer > 0)
			{
				m_ReachabilityCheckTimer -= Time.deltaTime;
				
				if(m_ReachabilityCheckTimer <= 0)
				{
					m_ReachabilityCheckTimer = 3.0f;

					if(Application.internetReachability != m_AppReachability)
					{
						bool bIsFirstCheck = false;
						if(m_AppReachability == NetworkReachability.NotReachable)
						{
							bIsFirstCheck = true;
						}

						m_AppReachability = Application.internetReachability;
						
						switch(m_AppReachability)
						{
							case NetworkReachability.ReachableViaCarrierDataNetwork:
							{
								m_OnlineStatus = eOnlineStatus.ONLINE_STATUS_3G;
								break;
							}

							case NetworkReachability.ReachableViaLocalAreaNetwork:
							{
								m_OnlineStatus = eOnlineStatus.ONLINE_STATUS_WIFI;
								break;
							}

							default:
							{
								m_OnlineStatus = eOnlineStatus.ONLINE_STATUS_NONE;
								break;
							}
						}
						OnReachabilityChanged.Invoke(m_OnlineStatus, bIsFirstCheck);
					}
				}
			}
		}

		/// <summary>
		/// Reads the version XML.
		/// </summary>
		public void ReadVersionXML()
		{
			// Store p4 and file name
			if ( m_VersionXML != null )
			{
				XmlDocument xml = new XmlDocument();
				xml.LoadXml( m_VersionXML.text );
				
				// Get version root
				XmlNode versionRoot = xml.SelectSingleNode( "Version" );
				if ( versionRoot != null )
				{
					XmlNode node;
					node = versionRoot.SelectSingleNode( "P4" );
					if ( node != null )
					{
						int.TryParse( node.InnerText, out m_P4Version );
					}
					
					int[] xmlVersionSegments = new int[4];
					node = versionRoot.SelectSingleNode( "StringVersionMajor" );
					if ( node != null )
					{
						int.TryParse( node.InnerText, out xmlVersionSegments[0] );
					}
					
					node = versionRoot.SelectSingleNode( "StringVersionMinor" );
					if ( node != null )
					{
						int.TryParse( node.InnerText, out xmlVersionSegments[1] );
					}
					
					node = versionRoot.SelectSingleNode( "StringVersionBuild" );
					if ( node != null )
					{
						int.TryParse( node.InnerText, out xmlVersionSegments[2] );
					}
					
					node = versionRoot.SelectSingleNode( "TestFlightVersion" );
					if ( node != null )
					{
						int.TryParse( node.InnerText, out xmlVersionSegments[3] );
					}

					string versionFormat;
					if(xmlVersionSegments[2] == 0)
					{
						versionFormat = "{0}.{1} ({3})";
					}
					else
					{
						versionFormat = "{0}.{1}.{2} ({3})";
					}
					m_BundleVersion = string.Format(versionFormat, xmlVersionSegments[0], xmlVersionSegments[1], xmlVersionSegments[2], xmlVersionSegments[3]);
				}
			}
			else
			{
				Debug.LogError( "Unable to read Versions XML! Ensure this is assigned in the FatApp component" );
			}
		}

		/// <summary>
		/// Used by IAP Controller for validation
		/// </summary>
		/// <returns>The App ID.</returns>
		public string GetAppID()
		{
			return m_iOS_AppID;
		}

		public static string GetUniqueID()
		{
			string fauidPath = Application.persistentDataPath + "/fauid.txt";

			string result = null;

			// read from disk
			if (File.Exists(fauidPath))
			{
				StreamReader streamReader = null; ;
				bool tryingToReadRandomFile = false;

				try
				{
					streamReader = File.OpenText(fauidPath);
					string uuidAsText = streamReader.ReadLine();
					
					// Didn't find anything.. maybe this is a random file which was saved?
					if(uuidAsText == null)
					{
						tryingToReadRandomFile = true;
					}
					else
					{
						// What we're reading should be a GUID.. if it isn't then we're reading a random file
						try
						{
							result = new Guid(uuidAsText).ToString("D");
						}
						catch (SystemException)
						{
							tryingToReadRandomFile = true;
						}
					}
				}
				catch (SystemException)
				{
				}
				finally
				{
					if(streamReader != null )
					{
						streamReader.Close();
					}
				}

				if(tryingToReadRandomFile)
				{
					try
					{
						// Delete bad file
						File.Delete(fauidPath);
					}
					catch (SystemException)
					{
					}
				}
			}
			
			// create new UUID and save to file
			if (result == null)
			{
				result = Guid.NewGuid().ToString("D");
			}

			if (!File.Exists(fauidPath))
			{
				StreamWriter streamWriter = null;
				try
				{
					streamWriter = File.CreateText(fauidPath);
					streamWriter.WriteLine(result);
				}
				catch (SystemException)
				{
				}
				finally
				{
					if(streamWriter != null )
					{
						streamWriter.Close();
					}
				}
			}

			return result;
		}


		/// <summary>
		/// Opens the elnerex on app store.
		/// </summary>
		public static void OpenElneRexOnAppStore()
		{
			URLBuilder.ShowMoreGames();
		}

		/// <summary>
		/// Determines whether this instance is online.
		/// </summary>
		/// <returns><c>true</c> if this instance is online; otherwise, <c>false</c>.</returns>
		public bool IsOnline()
		{
			return m_OnlineStatus != eOnlineStatus.ONLINE_STATUS_NONE;
		}

		/// <summary>
		/// Determines if is showing native message.
		/// </summary>
		/// <returns><c>true</c> if this instance is showing native message; otherwise, <c>false</c>.</returns>
		public bool IsShowingNativeMessage()
		{
			return m_ShowingNativeMessage;
		}

		/// <summary>
		/// Gets the last shown native message.
		/// </summary>
		/// <returns>The last shown native message.</returns>
		public eNativeMessageType GetLastShownNativeMessage()
		{
			return m_LastNativeMessageType;
		}

		/// <summary>
		/// Gets the iOS major version number.
		/// </summary>
		/// <returns>The iOS major version number.</returns>
		public int GetIOSMajorVersionNumber()
		{
			string osString = SystemInfo.operatingSystem;
			Match match = Regex.Match(osString, @"(\d+)(\.\d+)*$");
			int majorVersion;
			if (match.Success && System.Int32.TryParse(match.Groups[1].Value, out majorVersion))
			{
				return majorVersion;
			}
			return -1;
		}
		
		/// <summary>
		/// Updates the bundle version.
		/// </summary>
		private void UpdateBundleVersion ()
		{
		}

		/// <summary>
		/// Gets the bundle version.
		/// </summary>
		/// <returns>The bundle version.</returns>
		public string GetBundleVersion ()
		{
			return m_BundleVersion;
		}

		/// <summary>
		/// Gets the P4 version, this is same across all platforms
		/// </summary>
		/// <returns>The P4 version.</returns>
		public int GetP4Version()
		{
			return m_P4Version;
		}

		/// <summary>
		/// Registers the user notification service.
		/// </summary>
		/// <param name="bRespondToNoPermissions">If set to <c>true</c> b respond to no permissions.</param>
		public void RegisterUserNotificationService(bool bRespondToNoPermissions)
		{
			_EnableUserNotification (true);

			StartCoroutine (CheckNotificationPermissions_Delay(bRespondToNoPermissions));
		}

		/// <summary>
		/// Checks the notification permissions_ delay.
		/// Wait a few seconds before asking this.
		/// </summary>
		/// <returns>The notification permissions_ delay.</returns>
		/// <param name="bRespondToNoPermissions">If set to <c>true</c> b respond to no permissions.</param>
		IEnumerator CheckNotificationPermissions_Delay(bool bRespondToNoPermissions)
		{
			float timer = 0;
			while (timer < 4.0f)
			{
				timer += Time.deltaTime;
				yield return null;
			}
			
			_CheckUserNotificationPermissions(bRespondToNoPermissions);
			yield return null;
		}

		/// <summary>
		/// Determines whether this instance is other audio playing.
		/// </summary>
		/// <returns><c>true</c> if this instance is other audio playing; otherwise, <c>false</c>.</returns>
		public bool IsOtherAudioPlaying()
		{
			return false;
		}

		/// <summary>
		/// Saves the texture to camera roll.
		/// </summary>
		/// <param name="texture">Texture.</param>
		public void SaveTextureToCameraRoll(Texture2D texture)
		{
		}

		/// <summary>
		/// Shows the version update.
		/// </summary>
		public void ShowVersionUpdate()
		{
			string title = "New Version";
			string message = "A new version is available. Update now?";
			string cancelButton = "Not Now";
			string otherButton = "OK";

			if(IsShowingNativeMessage() == true && GetLastShownNativeMessage() == eNativeMessageType.NATIVE_MESSAGE_SUGGEST_UPDATE_VERSION)
			{
				// Already showing it
				return;
			}

			ShowNativeAlert(eNativeMessageType.NATIVE_MESSAGE_SUGGEST_UPDATE_VERSION, title, message, cancelButton, otherButton);
		}

		/// <summary>
		/// Shows the version force update from the end point.
		/// </summary>
		public void ShowVersionForceUpdate()
		{
			string title = "New Version";
			string message = "A new version is available. Update now?";
			string cancelButton = "OK";

			if(IsShowingNativeMessage() == true && GetLastShownNativeMessage() == eNativeMessageType.NATIVE_MESSAGE_FORCE_UPDATE_VERSION)
			{
				// Already showing it
				return;
			}

			ShowNativeAlert(eNativeMessageType.NATIVE_MESSAGE_FORCE_UPDATE_VERSION, title, message, cancelButton);
		}

		/// <summary>
		/// Shows the native alert.
		/// </summary>
		/// <param name="messageType">Message type.</param>
		/// <param name="title">Title.</param>
		/// <param name="message">Message.</param>
		/// <param name="cancelButton">Cancel button.</param>
		public void ShowNativeAlert(eNativeMessageType messageType, string title, string message, string cancelButton)
		{
			m_LastNativeMessageType = messageType;
			_ShowNativeAlert(title, message, cancelButton);

			// ensure the boolean is already checked, then re-set until this is called back
			m_ShowingNativeMessage = true;
		}

		/// <summary>
		/// Shows the native alert.
		/// </summary>
		/// <param name="messageType">Message type.</param>
		/// <param name="title">Title.</param>
		/// <param name="message">Message.</param>
		/// <param name="cancelButton">Cancel button.</param>
		/// <param name="otherButton">Other button.</param>
		public void ShowNativeAlert(eNativeMessageType messageType, string title, string message, string cancelButton, string otherButton)
		{
			m_LastNativeMessageType = messageType;
			_ShowNativeAlertTwoButtons(title, message, cancelButton, otherButton);

			// ensure the boolean is already checked, then re-set until this is called back
			m_ShowingNativeMessage = true;
		}
		
		/// <summary>
		/// Sets up spotlight search terms.
		/// </summary>
		public void SpotlightRegisterSearchTerms( )
		{
		}
		/// <summary>
		/// Determines whether replay kit is available.
		/// </summary>
		/// <returns><c>true</c> if this instance is replay kit available; otherwise, <c>false</c>.</returns>
		public bool IsReplayKitAvailable( )
		{		
			return false;
		}

		/// <summary>
		/// Determines whether this instance is replay kit recording.
		/// </summary>
		/// <returns><c>true</c> if this instance is replay kit recording; otherwise, <c>false</c>.</returns>
		public bool IsReplayKitRecording( )
		{
			return false;
		}
		
		/// <summary>
		/// Toggles replay kit record.
		/// </summary>
		/// <param name="useMicrophone">If set to <c>true</c> use microphone.</param>
		public void ToggleReplayKit( bool useMicrophone )
		{
			if ( IsReplayKitAvailable() )
			{
				if ( IsReplayKitRecording() )
				{
					ReplayKitStopRecording();
				}
				else
				{
					ReplayKitStartRecording( useMicrophone );
				}
			}
		}

		public void ReplayKitStartRecording( bool useMicrophone )
		{
		}

		public void ReplayKitStopRecording()
		{
		}

		/// <summary>
		/// Determines whether Facebook app is installed.
		/// </summary>
		/// <returns><c>true</c> if this the user has Facebook app installed; otherwise, <c>false</c>.</returns>
		public bool IsFacebookAppInstalled( bool forceRefresh = false )
		{
			if(m_HasCheckedForFacebookAppInstalled && !forceRefresh)
			{
				return m_FacebookAppInstalled;
			}

			m_FacebookAppInstalled = _IsFacebookAppInstalled();
			m_HasCheckedForFacebookAppInstalled = true;

			return m_FacebookAppInstalled;
		}

		public bool CanOpenURL( string url )
		{
			return true;
		}
		
		//////////////////////////////////////////////////
		// Called from native code
		
//		/// <summary>
//		/// On bundle version retrieved, set string member
//		/// This is used by the iOS variation since we cannot get localised infomation from NSBundle from
//		/// a single thread (the main thread will work i think, but I'm not sure)
//		/// </summary>
		public void onGetBundleVersion( string data )
		{
			m_BundleVersion = data;
		}
		
//		/// <summary>
//		/// Raises the network reachable event.
//		/// </summary>
//		/// <param name="data">Data.</param>
		public void onReachabilityChanged( string data )
		{
			if( data.Length > 0 )
			{
				int intValue = 0;
				if ( Int32.TryParse(data, out intValue) == true )
				{
					bool bIsFirstCheck = false;
					if(m_OnlineStatus == eOnlineStatus.ONLINE_STATUS_NONE)
					{
						bIsFirstCheck = true;
					}
					m_OnlineStatus = (eOnlineStatus)intValue;
					
					OnReachabilityChanged.Invoke(m_OnlineStatus, bIsFirstCheck);
				}
			}
		}
		
//		/// <summary>
//		/// On dont have user notification permissions.
//		/// </summary>
//		/// <param name="data">Data.</param>
		public void onDontHaveUserNotificationPermissions(string data)
		{
			string title = "Notifications";
			string message = "To ensure you receive notifications, open Settings - Sound & notification - App notifications and set Block all for [GameName] to the OFF position.";
			string cancelButton = "Not Now";
			string otherButton = "Settings";

			// Replace placeholder
			message = message.Replace ("[GameName]", m_GameName);

			// Ask user to go to Setting
			ShowNativeAlert( eNativeMessageType.NATIVE_MESSAGE_GO_TO_SETTINGS, title, message, cancelButton, otherButton );
		}
		
//		/// <summary>
//		/// On image save success.
//		/// </summary>
//		/// <param name="data">Data.</param>
		public void onImageSaveSuccess(string data)
		{
			Debug.Log( "Image Save Succeeded" );
		}
		
//		/// <summary>
//		/// On image save failed.
//		/// </summary>
//		/// <param name="data">Data.</param>
		public void onImageSaveFailed(string data)
		{
			Debug.Log( "Image Save Failed" );
		}
		
//		/// <summary>
//		/// Raises the native alert callback event.
//		/// </summary>
//		/// <param name="data">Data.</param>
		public void onNativeAlertCallback(string data)
		{
			int intValue = -1;
			if ( Int32.TryParse(data, out intValue) == true )
			{
				Debug.Log("Button pressed = " + intValue);

				switch(m_LastNativeMessageType)
				{
				case eNativeMessageType.NATIVE_MESSAGE_GO_TO_SETTINGS:
				{
					// index 1 is the "OK" button pressed
					if( intValue == 1 )
					{
						_OpenSettings();
					}
					break;
				}

				case eNativeMessageType.NATIVE_MESSAGE_FORCE_UPDATE_VERSION:
				{
					Application.OpenURL( APP_IN_STORE_URL );
					break;
				}

				case eNativeMessageType.NATIVE_MESSAGE_SUGGEST_UPDATE_VERSION:
				{
					if( intValue == 1 )
					{
						Application.OpenURL( APP_IN_STORE_URL );
					}
					break;
				}
				}
			}
			else
			{
				Debug.Log("Can't determine the button press");
			}
			m_ShowingNativeMessage = false;
		}
		
//		/// <summary>
//		/// Raises the replay kit became available event.
//		/// </summary>
		public void onReplayKitBecameAvailable()
		{
			Debug.Log( "ReplayKit is available on this platform" );
		}
		
//		/// <summary>
//		/// Raises the replay kit became unvailable event.
//		/// </summary>
		public void onReplayKitBecameUnvailable()
		{
			Debug.Log( "ReplayKit is not available right now" );
		}
		
//		/// <summary>
//		/// Raises the replay kit stopped with error event.
//		/// </summary>
		public void onReplayKitStoppedWithError()
		{
			Debug.Log( "ReplayKit has crashed..." );
			ShowReplayKitError();
		}
		
//		/// <summary>
//		/// Raises the replay kit started event.
//		/// </summary>
//		/// <param name="data">Data.</param>
		public void onReplayKitStarted(string data)
		{
			Debug.Log( "ReplayKit started recording" );
		}
		
//		/// <summary>
//		/// Raises the replay kit start error event.
//		/// </summary>
//		/// <param name="data">Data.</param>
		public void onReplayKitStartError(string data)
		{
			Debug.Log( "ReplayKit could not start recording" );
		}
		
//		/// <summary>
//		/// Raises the replay kit stopped event.
//		/// </summary>
//		/// <param name="data">Data.</param>
		public void onReplayKitStopped(string data)
		{
			Debug.Log( "ReplayKit stopped recording" );
		}
		
//		/// <summary>
//		/// Raises the replay kit stop error event.
//		/// </summary>
//		/// <param name="data">Data.</param>
		public void onReplayKitStopError(string data)
		{
			Debug.Log( "ReplayKit could not stop recording" );
			ShowReplayKitError();
		}
		
//		/// <summary>
//		/// Shows the replay kit error.
//		/// </summary>
		public void ShowReplayKitError()
		{
			string title = "ReplayKit";
			string message = "An error occured with ReplayKit.";
			string cancelButton = "OK";

			ShowNativeAlert( eNativeMessageType.NATIVE_MESSAGE_STANDARD, title, message, cancelButton );
		}
		
//		/// <summary>
//		/// Shows the replay kit unavailable.
//		/// </summary>
		public void ShowReplayKitUnavailable()
		{
			string title = "ReplayKit";
			string message = "ReplayKit is currently unavailable.";
			string cancelButton = "OK";

			ShowNativeAlert( eNativeMessageType.NATIVE_MESSAGE_STANDARD, title, message, cancelButton );
		}
	}
}
