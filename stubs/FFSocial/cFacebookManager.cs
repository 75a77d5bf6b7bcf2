// Stand-in for the Facebook sign-in and sharing service: signs the local player in when the game asks and prints shared stories; there is no Facebook app here.
using System;
using UnityEngine;

namespace ElneRex.FFSocial
{
	public class cFacebookManager : MonoBehaviour
	{
		public static Action OnShareStorySuccess = () => {};
		public static Action OnFBFirstEverLoginSuccess = () => {};
		public static Action OnFBConflictContinue = () => {};
		public static Action OnFBConflictOccured = () => {};

		const string m_FirstLoginKey = "FacebookFirstLogin";
		const string m_LastKnownUserKey = "FacebookLastKnownUserID";
		const string m_UserID = "local_player";

		static cFacebookManager m_Instance = null;
		bool m_bLoggedIn;

		void Awake()
		{
			if (m_Instance == null)
			{
				m_Instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				DestroyImmediate(gameObject);
			}
		}

		public static cFacebookManager GetInstance()
		{
			return m_Instance;
		}

		public bool IsLoggedIn()
		{
			return m_bLoggedIn;
		}

		public void Login()
		{
			if (m_bLoggedIn)
			{
				return;
			}
			m_bLoggedIn = true;
			Debug.Log("Facebook: signed in as " + m_UserID);
			if (!PlayerPrefs.HasKey(m_FirstLoginKey))
			{
				PlayerPrefs.SetInt(m_FirstLoginKey, 1);
				OnFBFirstEverLoginSuccess();
			}
		}

		// Sharing needs a signed-in player, so the share signs in first.
		public void ShareStory(string story)
		{
			Login();
			Debug.Log("Facebook share: " + story);
			OnShareStorySuccess();
		}

		public void PlayerConflict_Continue()
		{
			OnFBConflictContinue();
		}

		public void SetLastKnownFBUserID()
		{
			PlayerPrefs.SetString(m_LastKnownUserKey, m_UserID);
		}
	}
}
