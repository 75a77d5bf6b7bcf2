using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using ElneRex.Store;

/// <summary>
/// The deal packs sold for real money: each is a store item whose purchase gives the items listed
/// in the deal; a timed deal is offered only until its time runs out.
/// </summary>
public class cDealPacks : MonoBehaviour
{
	public enum eDealType
	{
		DEAL_PERMANENT,
		DEAL_TIMED
	}

	[Serializable]
	public class cDealContent
	{
		public string m_SoomlaID;
		public int m_Amount;
	}

	[Serializable]
	public class cDealPacksItem
	{
		public string m_SoomlaID;
		public eDealType m_DealType;
		public float m_DurationHours = 48.0f;
		public Sprite[] m_Icons = new Sprite[0];
		public cDealContent[] m_DealItems;

		private bool m_bRefreshRequested;

		public bool HasRefreshBeenRequested()
		{
			return m_bRefreshRequested;
		}

		public void RequestRefresh(bool request)
		{
			m_bRefreshRequested = request;
		}

		/// <summary>
		/// Seconds left; a timed deal's clock starts the first time it is asked for and is kept in
		/// PlayerPrefs.
		/// </summary>
		public double GetTimeRemaining()
		{
			string key = "prefs_key_deal_end_" + m_SoomlaID;
			string endTicks = PlayerPrefs.GetString(key);
			if (string.IsNullOrEmpty(endTicks))
			{
				endTicks = DateTime.UtcNow.AddHours(m_DurationHours).Ticks.ToString();
				PlayerPrefs.SetString(key, endTicks);
			}
			return (new DateTime(long.Parse(endTicks)) - DateTime.UtcNow).TotalSeconds;
		}

		public bool IsDealValid()
		{
			if (cFatStoreManager.GetInstance().GetItemBalance(m_SoomlaID) > 0)
			{
				return false;
			}
			return m_DealType != eDealType.DEAL_TIMED || GetTimeRemaining() > 0;
		}

		/// <summary>
		/// Writes the time left as "hh:mm", "hh:mm:ss" for popups that ask for seconds, or
		/// "Nd hh:mm" when days are asked for; returns whether the text changed.
		/// </summary>
		public bool UpdateTimeRemaining(ref string text, bool showDays, bool isPopup, bool showSeconds)
		{
			TimeSpan left = TimeSpan.FromSeconds(Math.Max(0.0, GetTimeRemaining()));
			string newText;
			if (isPopup && showSeconds)
			{
				newText = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
			}
			else if (showDays && left.Days > 0)
			{
				newText = string.Format("{0}d {1:00}:{2:00}", left.Days, left.Hours, left.Minutes);
			}
			else
			{
				newText = string.Format("{0:00}:{1:00}", (int)left.TotalHours, left.Minutes);
			}

			bool changed = newText != text;
			text = newText;
			return changed;
		}
	}

	public static Action OnMarketPurchaseRestored = delegate() {};

	public cDealPacksItem[] m_Deals = new cDealPacksItem[0];

	// The store tile of the deal info popup, which shows the deal picked on the deals page.
	public cDealsItem m_PresentationItem;

	private static cDealPacks m_sInstance = null;

	void Awake()
	{
		if (m_sInstance == null)
		{
			m_sInstance = this;
			DontDestroyOnLoad(gameObject);
			if (cGameInit.m_Instance) cGameInit.m_Instance.UpdateLoadingProgress();
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	void Start()
	{
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
	}

	void OnDestroy()
	{
		StoreEvents.OnMarketPurchase -= onMarketPurchase;
		StoreEvents.OnRestoreTransactionsFinished -= onRestoreTransactionsFinished;
	}

	public static cDealPacks GetInstance()
	{
		return m_sInstance;
	}

	public cDealPacksItem GetDealItem(string soomlaId)
	{
		foreach (cDealPacksItem deal in m_Deals)
		{
			if (deal.m_SoomlaID == soomlaId)
			{
				return deal;
			}
		}
		return null;
	}

	public void SetItemIDForPresentation(string soomlaId)
	{
		m_PresentationItem.m_SoomlaItemID = soomlaId;
	}

	void onMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> extra)
	{
		cDealPacksItem deal = GetDealItem(pvi.ItemId);
		if (deal == null)
		{
			return;
		}

		foreach (cDealContent content in deal.m_DealItems)
		{
			cFatStoreManager.GetInstance().GiveItemForFree(content.m_SoomlaID, content.m_Amount, "Deal Pack " + deal.m_SoomlaID);
		}
	}

	void onRestoreTransactionsFinished(bool success)
	{
		if (!success)
		{
			return;
		}

		foreach (cDealPacksItem deal in m_Deals)
		{
			if (cFatStoreManager.GetInstance().GetItemBalance(deal.m_SoomlaID) > 0)
			{
				OnMarketPurchaseRestored();
				return;
			}
		}
	}
}
