// Stand-in for the Soomla store plug-in: catalogue, inventory kept in PlayerPrefs ("soomla." keys), events, and a market that answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
		public static Action<EquippableVG> OnGoodEquipped = delegate { };
		public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
		public static Action OnRestoreTransactionsStarted = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
	}

	public static class SoomlaStore
	{
		// FOR TESTS ONLY: when true, a market (real-money) purchase is answered paid. Nothing in src or host may set it.
		public static bool TestAnswerMarketPaid = false;

		public static bool Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			StoreEvents.OnSoomlaStoreInitialized();
			return true;
		}

		/// <summary>
		/// Unlike the plug-in, which asks the market for current prices, this hands back each
		/// market item exactly as the catalogue holds it and raises the finished event at once.
		/// </summary>
		public static void RefreshMarketItemsDetails()
		{
			List<MarketItem> items = new List<MarketItem>();
			foreach (PurchasableVirtualItem pvi in StoreInfo.m_MarketItems.Values)
			{
				items.Add(((PurchaseWithMarket)pvi.PurchaseType).MarketItem);
			}
			StoreEvents.OnMarketItemsRefreshFinished(items);
		}

		// There is no market to ask, so nothing is restored; the answer comes like a purchase's.
		public static void RestoreTransactions()
		{
			StoreEvents.OnRestoreTransactionsStarted();
			new GameObject("SoomlaMarket").AddComponent<MarketAnswer>();
		}

		// Every market purchase is answered unpaid (cancelled, nothing given) unless a test set TestAnswerMarketPaid;
		// the answer comes half a second later, as from the phone's store dialog (MarketAnswer).
		public static void BuyMarketItem(string productId, string payload)
		{
			PurchasableVirtualItem pvi;
			if (!StoreInfo.m_MarketItems.TryGetValue(productId, out pvi))
			{
				return;
			}
			StoreEvents.OnMarketPurchaseStarted(pvi);
			MarketAnswer answer = new GameObject("SoomlaMarket").AddComponent<MarketAnswer>();
			answer.m_Item = pvi;
			answer.m_Payload = payload;
		}

		internal static void AnswerMarketPurchase(PurchasableVirtualItem pvi, string payload)
		{
			if (!TestAnswerMarketPaid)
			{
				StoreEvents.OnMarketPurchaseCancelled(pvi);
				return;
			}
			StoreEvents.OnMarketPurchase(pvi, payload, new Dictionary<string, string>());
			pvi.Give(1);
			StoreEvents.OnItemPurchased(pvi, payload);
		}
	}

	internal class MarketAnswer : MonoBehaviour
	{
		internal PurchasableVirtualItem m_Item;
		internal string m_Payload;
		private float m_fTimer = 0.5f;

		private void Update()
		{
			m_fTimer -= Time.unscaledDeltaTime;
			if (m_fTimer > 0f)
			{
				return;
			}
			Destroy(gameObject);
			if (m_Item == null)
			{
				StoreEvents.OnRestoreTransactionsFinished(true);
				return;
			}
			SoomlaStore.AnswerMarketPurchase(m_Item, m_Payload);
		}
	}

	public static class StoreInfo
	{
		public static List<VirtualCurrency> Currencies;
		public static List<VirtualCurrencyPack> CurrencyPacks;
		public static List<VirtualGood> Goods;
		public static List<VirtualCategory> Categories;

		private static Dictionary<string, VirtualItem> m_Items = new Dictionary<string, VirtualItem>();
		private static Dictionary<string, VirtualCategory> m_GoodsCategories = new Dictionary<string, VirtualCategory>();
		private static Dictionary<string, List<UpgradeVG>> m_GoodsUpgrades = new Dictionary<string, List<UpgradeVG>>();
		internal static Dictionary<string, PurchasableVirtualItem> m_MarketItems = new Dictionary<string, PurchasableVirtualItem>();

		internal static void SetStoreAssets(IStoreAssets assets)
		{
			Currencies = new List<VirtualCurrency>(assets.GetCurrencies());
			CurrencyPacks = new List<VirtualCurrencyPack>(assets.GetCurrencyPacks());
			Goods = new List<VirtualGood>(assets.GetGoods());
			Categories = new List<VirtualCategory>(assets.GetCategories());
			m_Items.Clear();
			m_GoodsCategories.Clear();
			m_GoodsUpgrades.Clear();
			m_MarketItems.Clear();
			List<VirtualItem> all = new List<VirtualItem>(Currencies);
			all.AddRange(CurrencyPacks);
			all.AddRange(Goods);
			foreach (VirtualItem item in all)
			{
				m_Items[item.ItemId] = item;
				PurchasableVirtualItem pvi = item as PurchasableVirtualItem;
				if (pvi != null && pvi.PurchaseType is PurchaseWithMarket)
				{
					m_MarketItems[((PurchaseWithMarket)pvi.PurchaseType).MarketItem.ProductId] = pvi;
				}
				UpgradeVG upgrade = item as UpgradeVG;
				if (upgrade != null)
				{
					if (!m_GoodsUpgrades.ContainsKey(upgrade.GoodItemId))
					{
						m_GoodsUpgrades[upgrade.GoodItemId] = new List<UpgradeVG>();
					}
					m_GoodsUpgrades[upgrade.GoodItemId].Add(upgrade);
				}
			}
			foreach (VirtualCategory category in Categories)
			{
				foreach (string goodItemId in category.GoodItemIds)
				{
					m_GoodsCategories[goodItemId] = category;
				}
			}
		}

		// Null for an unknown id (and before Initialize).
		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item = null;
			if (itemId != null)
			{
				m_Items.TryGetValue(itemId, out item);
			}
			return item;
		}

		// Null when the good is in no category.
		public static VirtualCategory GetCategoryForVirtualGood(string goodItemId)
		{
			VirtualCategory category = null;
			if (goodItemId != null)
			{
				m_GoodsCategories.TryGetValue(goodItemId, out category);
			}
			return category;
		}

		// The chain in catalogue order; null when the good has no upgrades.
		public static List<UpgradeVG> GetUpgradesForVirtualGood(string goodItemId)
		{
			List<UpgradeVG> upgrades = null;
			if (goodItemId != null)
			{
				m_GoodsUpgrades.TryGetValue(goodItemId, out upgrades);
			}
			return upgrades;
		}

		public static UpgradeVG GetFirstUpgradeForVirtualGood(string goodItemId)
		{
			List<UpgradeVG> upgrades = GetUpgradesForVirtualGood(goodItemId);
			return upgrades == null ? null : upgrades.Find(upgrade => string.IsNullOrEmpty(upgrade.PrevItemId));
		}
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem pvi = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (pvi != null)
			{
				pvi.Buy(string.Empty);
			}
		}

		// Buys the next level of the good's upgrade chain; nothing at the last level.
		public static void UpgradeGood(string goodItemId)
		{
			UpgradeVG current = StoreInfo.GetItemByItemId(GetGoodCurrentUpgrade(goodItemId)) as UpgradeVG;
			UpgradeVG next = current == null ? StoreInfo.GetFirstUpgradeForVirtualGood(goodItemId) : StoreInfo.GetItemByItemId(current.NextItemId) as UpgradeVG;
			if (next != null)
			{
				next.Buy(string.Empty);
			}
		}

		public static void GiveItem(string itemId, int amount)
		{
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			if (item != null)
			{
				item.Give(amount);
			}
		}

		// A balance never goes below 0.
		public static void TakeItem(string itemId, int amount)
		{
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			if (item != null)
			{
				item.Take(amount);
			}
		}

		public static int GetItemBalance(string itemId)
		{
			return StoreStorage.GetBalance(itemId);
		}

		public static void EquipVirtualGood(string goodItemId)
		{
			EquippableVG good = StoreInfo.GetItemByItemId(goodItemId) as EquippableVG;
			if (good != null)
			{
				good.Equip();
			}
		}

		public static void UnEquipVirtualGood(string goodItemId)
		{
			EquippableVG good = StoreInfo.GetItemByItemId(goodItemId) as EquippableVG;
			if (good != null)
			{
				good.Unequip();
			}
		}

		public static bool IsVirtualGoodEquipped(string goodItemId)
		{
			return PlayerPrefs.GetInt(StoreStorage.KEY_EQUIPPED + goodItemId) == 1;
		}

		// 0 with no upgrade, 1 for the first upgrade of the chain, ... N for the last.
		public static int GetGoodUpgradeLevel(string goodItemId)
		{
			string current = GetGoodCurrentUpgrade(goodItemId);
			if (current.Length == 0)
			{
				return 0;
			}
			int nLevel = 1;
			for (UpgradeVG upgrade = StoreInfo.GetFirstUpgradeForVirtualGood(goodItemId); upgrade != null && upgrade.ItemId != current; upgrade = StoreInfo.GetItemByItemId(upgrade.NextItemId) as UpgradeVG)
			{
				++nLevel;
			}
			return nLevel;
		}

		// The id of the good's current UpgradeVG, or "" when none.
		public static string GetGoodCurrentUpgrade(string goodItemId)
		{
			return PlayerPrefs.GetString(StoreStorage.KEY_UPGRADE + goodItemId);
		}

		// Balances are read from storage on every call, so there is nothing to reload.
		public static void RefreshLocalInventory()
		{
		}
	}

	public static class VirtualGoodsStorage
	{
		public static UpgradeVG GetCurrentUpgrade(VirtualGood good)
		{
			return StoreInfo.GetItemByItemId(StoreInventory.GetGoodCurrentUpgrade(good.ItemId)) as UpgradeVG;
		}
	}

	// The plug-in's own storage, kept in PlayerPrefs so that it is saved with the data folder.
	internal static class StoreStorage
	{
		/// <summary>
		/// Balances, equipped flags and upgrades sit under these plain PlayerPrefs keys rather than
		/// in the plug-in's own encrypted storage, so they can be read or changed straight from the
		/// prefs.
		/// </summary>
		public const string KEY_BALANCE = "soomla.balance.";
		public const string KEY_EQUIPPED = "soomla.equipped.";
		public const string KEY_UPGRADE = "soomla.upgrade.";

		public static int GetBalance(string itemId)
		{
			return PlayerPrefs.GetInt(KEY_BALANCE + itemId);
		}

		public static int Add(VirtualItem item, int amount)
		{
			int nBalance = Math.Max(0, GetBalance(item.ItemId) + amount);
			PlayerPrefs.SetInt(KEY_BALANCE + item.ItemId, nBalance);
			PlayerPrefs.Save();
			if (item is VirtualCurrency)
			{
				StoreEvents.OnCurrencyBalanceChanged((VirtualCurrency)item, nBalance, amount);
			}
			else if (item is VirtualGood)
			{
				StoreEvents.OnGoodBalanceChanged((VirtualGood)item, nBalance, amount);
			}
			return nBalance;
		}

		public static void SetEquipped(EquippableVG good, bool bEquipped)
		{
			PlayerPrefs.SetInt(KEY_EQUIPPED + good.ItemId, bEquipped ? 1 : 0);
			PlayerPrefs.Save();
			if (bEquipped)
			{
				StoreEvents.OnGoodEquipped(good);
			}
			else
			{
				StoreEvents.OnGoodUnEquipped(good);
			}
		}

		public static void SetCurrentUpgrade(string goodItemId, UpgradeVG upgrade)
		{
			PlayerPrefs.SetString(KEY_UPGRADE + goodItemId, upgrade == null ? string.Empty : upgrade.ItemId);
			PlayerPrefs.Save();
			VirtualGood good = StoreInfo.GetItemByItemId(goodItemId) as VirtualGood;
			if (upgrade != null && good != null)
			{
				StoreEvents.OnGoodUpgrade(good, upgrade);
			}
		}
	}
}
