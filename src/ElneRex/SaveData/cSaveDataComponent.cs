using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex.SaveData
{
	// Base of a component whose cSaveData object cSaveDataManager loads, saves and syncs.
	public abstract class cSaveDataComponent : MonoBehaviour
	{
		[Serializable]
		public class cSaveData
		{
		}

		public string m_DBSyncKey = string.Empty;

		protected cSaveData m_SaveData = null;
		protected cSaveData m_DownloadedSaveData = null;
		protected bool m_HasDownloadedSaveData = false;

		public abstract void ObjectToSaveData(object obj);

		public cSaveData GetSaveDataObject()
		{
			return m_SaveData;
		}

		protected virtual void BeforeLoad()
		{
		}

		protected virtual void AfterLoad()
		{
		}

		protected virtual void BeforeSave()
		{
		}

		protected virtual void AfterSave()
		{
		}

		protected virtual void LinkRemoteData()
		{
		}

		// By default the whole save object travels to the server as one string.
		protected virtual void ProcessDBSyncForUpload(Dictionary<string, object> dict)
		{
			dict.Add(m_DBSyncKey, Convert.ToBase64String(cSaveDataManager.ToBytes(m_SaveData)));
		}

		protected virtual void ProcessDBSyncForDownload(Dictionary<string, object> dict)
		{
			if (dict != null && dict.ContainsKey(m_DBSyncKey) && dict[m_DBSyncKey] is string)
			{
				m_DownloadedSaveData = (cSaveData)cSaveDataManager.FromBytes(Convert.FromBase64String((string)dict[m_DBSyncKey]));
				m_HasDownloadedSaveData = true;
			}
		}

		protected virtual void AfterDatabaseDownloadGameData()
		{
		}

		protected void ReplaceSaveDataWithDownloadedData()
		{
			ObjectToSaveData(m_DownloadedSaveData);
		}

		// Polled every frame: hands newly downloaded data to AfterDatabaseDownloadGameData.
		public void LinkToDBSync()
		{
			if (m_HasDownloadedSaveData)
				AfterDatabaseDownloadGameData();
		}

		// Entry points for cSaveDataManager, which cannot call the protected steps itself.
		public void OnBeforeLoad() { BeforeLoad(); }
		public void OnAfterLoad() { AfterLoad(); }
		public void OnBeforeSave() { BeforeSave(); }
		public void OnAfterSave() { AfterSave(); }
		public void OnLinkRemoteData() { LinkRemoteData(); }
		public void OnDBSyncUpload(Dictionary<string, object> dict) { ProcessDBSyncForUpload(dict); }
		public void OnDBSyncDownload(Dictionary<string, object> dict) { ProcessDBSyncForDownload(dict); }
	}
}
