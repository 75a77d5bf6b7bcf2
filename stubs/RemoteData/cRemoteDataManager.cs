// Stand-in for the remote settings service: it has received no data sets and no new message, so the game's own defaults apply.
using System;
using UnityEngine;

namespace ElneRex.RemoteData
{
	public class cRemoteDataManager : MonoBehaviour
	{
		static cRemoteDataManager m_Instance = null;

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

		public static cRemoteDataManager GetInstance()
		{
			return m_Instance;
		}

		// No data set ever arrives, so the callback is never called.
		public static void RegisterComponent(Action<cRemoteData, string> callback, string name)
		{
		}

		public cRemoteData GetRemoteDataSetWithName(string name)
		{
			return null;
		}

		public bool HasGotNewFFMessage()
		{
			return false;
		}
	}
}
