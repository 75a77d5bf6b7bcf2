namespace ElneRex.Store {
	using System.Collections.Generic;
	using UnityEngine;
	using Soomla.Store;

	// A store page or list. Once the store is initialised, cFatStoreManager hands it every pack of the currency
	// named m_CategoryName, or every good of the category of that name, and it builds one tile per item.
	public class cStoreCategory : MonoBehaviour {

		public string m_CategoryName = string.Empty;
		// A tile with a cStoreItem (or subclass) component, copied once per item
		public GameObject m_StoreItemTemplate;
		// Tiles are parented here, or to this object when empty
		public Transform m_ItemHolder;
		public float m_ItemSpacing = 200.0f;

		protected List<cStoreItem> m_StoreItems = new List<cStoreItem>();

		void Start () {
			cFatStoreManager.GetInstance().RegisterStoreCategory(this, true);
		}

		public string GetName () {
			return m_CategoryName;
		}

		public virtual void MakeStoreItem (VirtualCurrencyPack pack) {
			makeStoreItem(pack.ItemId);
		}

		public virtual void MakeStoreItem (VirtualGood good) {
			makeStoreItem(good.ItemId);
		}

		// Lays the tiles out in a row, in the order they were made.
		public virtual void PositionStoreItems () {
			for (int i = 0; i < m_StoreItems.Count; ++i) {
				m_StoreItems[i].transform.localPosition = new Vector3(i * m_ItemSpacing, 0.0f, 0.0f);
			}
		}

		private void makeStoreItem (string itemId) {
			GameObject tile = Instantiate(m_StoreItemTemplate);
			tile.transform.SetParent(m_ItemHolder != null ? m_ItemHolder : transform, false);
			cStoreItem storeItem = tile.GetComponent<cStoreItem>();
			// The index is the tile's place in this category; cStoreItemUpgrade gives its base good at index 0.
			storeItem.CreateStoreItem(this, itemId, m_StoreItems.Count);
			m_StoreItems.Add(storeItem);
			tile.SetActive(true);
		}
	}
}
