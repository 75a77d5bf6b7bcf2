/*
 * Subscribes to the store and sync events in its constructor and turns each one into a call on
 * cFatStoreManager, keeping no state of its own. A market purchase raises the anticipation flag
 * when it starts and clears it on success, cancel or store error. A cancel or an error also
 * reports a failed purchase. Sync start and finish events set and clear the manager's waiting
 * flags for metadata and for state.
 */
namespace ElneRex.Store {
	using System.Collections.Generic;
	using Soomla.Store;
	using Soomla.Sync;

	// Hands the store plug-in's events on to cFatStoreManager; created once by its SetupStore.
	public class StoreEventHandler {

		/// <summary>
		/// The events are static and nothing in this class removes these handlers, so each extra
		/// instance would forward every event once more.
		/// </summary>
		public StoreEventHandler () {
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			StoreEvents.OnItemPurchased += onItemPurchased;
			StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
			StoreEvents.OnMarketPurchase += onMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
			StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
			StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
			SyncEvents.OnMetaDataSyncStarted += onMetaDataSyncStarted;
			SyncEvents.OnMetaDataSyncFinished += onMetaDataSyncFinished;
			SyncEvents.OnStateSyncStarted += onStateSyncStarted;
			SyncEvents.OnStateSyncFinished += onStateSyncFinished;
		}

		private void onSoomlaStoreInitialized () {
			cFatStoreManager.GetInstance().SoomlaHasBeenInitialised();
		}

		// cFatStoreManager tracks an upgrade by its base good, so that id is reported for an UpgradeVG.
		private void onItemPurchased (PurchasableVirtualItem pvi, string payload) {
			cFatStoreManager.GetInstance().ProcessPurchase(true, pvi is UpgradeVG ? ((UpgradeVG)pvi).GoodItemId : pvi.ItemId);
		}

		private void onMarketPurchaseStarted (PurchasableVirtualItem pvi) {
			cFatStoreManager.OnAnticipatingMarketPurchase();
		}

		// The paid item is given and reported through OnItemPurchased.
		private void onMarketPurchase (PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
			cFatStoreManager.OnNotAnticipatingMarketPurchase();
		}

		private void onMarketPurchaseCancelled (PurchasableVirtualItem pvi) {
			cFatStoreManager.OnNotAnticipatingMarketPurchase();
			cFatStoreManager.GetInstance().ProcessPurchase(false, pvi.ItemId);
		}

		private void onUnexpectedStoreError (int errorCode) {
			cFatStoreManager.OnNotAnticipatingMarketPurchase();
			// A store error carries no item, so the failure is reported without an id, and the
			// error code is not passed on.
			cFatStoreManager.GetInstance().ProcessPurchase(false);
		}

		private void onRestoreTransactionsFinished (bool success) {
			cFatStoreManager.GetInstance().RestorePurchasesComplete(success);
		}

		/// <summary>
		/// Metadata syncs and state syncs are tracked by separate flags, each set true on start and
		/// false on finish.
		/// </summary>
		private void onMetaDataSyncStarted () {
			cFatStoreManager.GetInstance().SetWaitingForSoomlaToSyncMeta(true);
		}

		private void onMetaDataSyncFinished () {
			cFatStoreManager.GetInstance().SetWaitingForSoomlaToSyncMeta(false);
		}

		private void onStateSyncStarted () {
			cFatStoreManager.GetInstance().SetWaitingForSoomlaToSyncState(true);
		}

		private void onStateSyncFinished () {
			cFatStoreManager.GetInstance().SetWaitingForSoomlaToSyncState(false);
		}
	}
}
