// Stand-in for the Facebook sign-in and sharing service: signs the local player in when the game asks, keeps the sign-in across starts as the Facebook app does, hands on the friends that the user wrote in friends.json in the data folder, and prints shared stories; there is no Facebook app here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace ElneRex.FFSocial
{
	public class cFacebookManager : MonoBehaviour
	{
		public static Action OnShareStorySuccess = () => {};
		public static Action OnFBFirstEverLoginSuccess = () => {};
		public static Action OnFBConflictContinue = () => {};
		public static Action OnFBConflictOccured = () => {};
		// Each friend of the signed-in player, with the scores keyed as cSocialPlayer keeps them.
		public static Action<string, Dictionary<string, int>> OnFriendFound = (name, scores) => {};

		const string m_FirstLoginKey = "FacebookFirstLogin";
		const string m_LastKnownUserKey = "FacebookLastKnownUserID";
		const string m_SignedInKey = "FacebookSignedIn";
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

		void Start()
		{
			if (PlayerPrefs.GetInt(m_SignedInKey, 0) == 1)
			{
				Login();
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
			PlayerPrefs.SetInt(m_SignedInKey, 1);
			Debug.Log("Facebook: signed in as " + m_UserID);
			if (!PlayerPrefs.HasKey(m_FirstLoginKey))
			{
				PlayerPrefs.SetInt(m_FirstLoginKey, 1);
				OnFBFirstEverLoginSuccess();
			}
			string friends = Path.Combine(Application.persistentDataPath, "friends.json");
			if (File.Exists(friends))
			{
				foreach (KeyValuePair<string, Dictionary<string, int>> friend in JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, int>>>(File.ReadAllText(friends)))
				{
					OnFriendFound(friend.Key, friend.Value);
				}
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
