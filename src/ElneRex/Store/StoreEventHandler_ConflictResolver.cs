namespace ElneRex.Store {
	using UnityEngine;
	using Soomla.Sync;

	// Optional component beside cFatStoreManager: picks which side wins when a state sync conflicts.
	public class StoreEventHandler_ConflictResolver : MonoBehaviour {

		public SoomlaSync.ConflictStrategy m_Strategy = SoomlaSync.ConflictStrategy.REMOTE_STATE;

		public void RegisterConflictStrategy () {
			SoomlaSync.StateConflictStrategy = m_Strategy;
		}
	}
}
