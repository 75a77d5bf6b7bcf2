namespace ElneRex.Store {

	// Opens the sync popup when the player reaches the store while it is syncing.
	public static class cStorePopupController {

		public const string SYNC_POPUP_NAME = "popup_sync";

		private static string m_WaitPopupName = string.Empty;

		public static void initialise (string waitPopupName) {
			m_WaitPopupName = waitPopupName;
			cFatStoreManager.OnStoreAccessDuringSync += onStoreAccessDuringSync;
		}

		// Silent accesses show nothing, nor does an access while the wait popup is up.
		private static void onStoreAccessDuringSync (string description, bool bSilent) {
			cPopupManager popupManager = cPopupManager.GetInstance();
			if (!bSilent && popupManager != null && !popupManager.IsPopupActive(m_WaitPopupName)) {
				popupManager.OpenPopup(SYNC_POPUP_NAME);
			}
		}
	}
}
