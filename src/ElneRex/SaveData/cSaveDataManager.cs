using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace ElneRex.SaveData
{
	// Keeps every cSaveDataComponent's save object in one binary file in the data folder.
	public class cSaveDataManager : MonoBehaviour
	{
		[Serializable]
		private class cSaveFile
		{
			public int m_Version;
			public Dictionary<string, cSaveDataComponent.cSaveData> m_SaveData = new Dictionary<string, cSaveDataComponent.cSaveData>();
		}

		public string m_FileName = "savedata.dat";

		private static cSaveDataManager m_sInstance = null;
		private int m_SaveDataVersion = 1;
		private cSaveDataComponent[] m_Components = null;

		public static cSaveDataManager GetInstance()
		{
			return m_sInstance;
		}

		public string GetSaveFilePath()
		{
			return Path.Combine(Application.persistentDataPath, m_FileName);
		}

		private void Awake()
		{
			if (m_sInstance == null)
			{
				DontDestroyOnLoad(gameObject);
				m_sInstance = this;
				if (cGameInit.m_Instance)
					cGameInit.m_Instance.UpdateLoadingProgress(2.0f);
			}
			else
			{
				DestroyImmediate(gameObject);
			}
		}

		// Every component has made its fresh save object in Awake by now; the file replaces them.
		private void Start()
		{
			m_Components = FindObjectsOfType<cSaveDataComponent>();
			foreach (cSaveDataComponent component in m_Components)
			{
				if (component.m_DBSyncKey.Length == 0)
					component.m_DBSyncKey = component.GetType().Name;
				component.OnLinkRemoteData();
			}
			LoadGame();
			if (cGameInit.m_Instance)
				cGameInit.m_Instance.UpdateLoadingProgress(4.0f);
		}

		private void OnApplicationPause(bool paused)
		{
			if (paused)
				SaveGame();
		}

		private void OnApplicationQuit()
		{
			SaveGame();
		}

		// All objects are in place before any AfterLoad, so one component's AfterLoad may read another's data.
		private void LoadGame()
		{
			if (!File.Exists(GetSaveFilePath()))
				return;

			cSaveFile file = (cSaveFile)FromBytes(File.ReadAllBytes(GetSaveFilePath()));
			m_SaveDataVersion = file.m_Version;
			List<cSaveDataComponent> loaded = new List<cSaveDataComponent>();
			foreach (cSaveDataComponent component in m_Components)
			{
				cSaveDataComponent.cSaveData data;
				if (file.m_SaveData.TryGetValue(component.GetType().Name, out data))
				{
					component.OnBeforeLoad();
					component.ObjectToSaveData(data);
					loaded.Add(component);
				}
			}
			foreach (cSaveDataComponent component in loaded)
				component.OnAfterLoad();
		}

		// Does nothing before Start has loaded the file, so an early call cannot overwrite it.
		public void SaveGame()
		{
			if (m_Components == null)
				return;

			cSaveFile file = new cSaveFile();
			file.m_Version = m_SaveDataVersion;
			foreach (cSaveDataComponent component in m_Components)
			{
				component.OnBeforeSave();
				file.m_SaveData[component.GetType().Name] = component.GetSaveDataObject();
			}
			File.WriteAllBytes(GetSaveFilePath(), ToBytes(file));
			foreach (cSaveDataComponent component in m_Components)
				component.OnAfterSave();
		}

		public void SetSaveDataVersion(int version, bool save)
		{
			m_SaveDataVersion = version;
			if (save)
				SaveGame();
		}

		// Called by the database sync: each component adds or reads its entry under its m_DBSyncKey.
		public void ProcessDBSyncForUpload(Dictionary<string, object> dict)
		{
			foreach (cSaveDataComponent component in m_Components)
				component.OnDBSyncUpload(dict);
		}

		public void ProcessDBSyncForDownload(Dictionary<string, object> dict)
		{
			foreach (cSaveDataComponent component in m_Components)
				component.OnDBSyncDownload(dict);
		}

		public static byte[] ToBytes(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, obj);
				return stream.ToArray();
			}
		}

		public static object FromBytes(byte[] bytes)
		{
			using (MemoryStream stream = new MemoryStream(bytes))
				return new BinaryFormatter().Deserialize(stream);
		}
	}
}
