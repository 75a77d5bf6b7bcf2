/*
 * Opens owned boxes one at a time. CollectMysteryBox adds a box to the store balance and marks
 * that one was gained in a run; once the runner is alive and out of runner mode, Update starts
 * processing after m_DelayAfterRun. Each opening draws a prize from m_Prizes by weight, stores it
 * in the m_Current fields and opens the popup. The popup calls PopupFinished to spend the box and
 * give the prize, then PopupHidden so the next box opens half a second later. Processing stops
 * when the balance reaches zero.
 */
using UnityEngine;
using ElneRex.Store;

/// <summary>
/// Opens the mystery boxes the player owns one after another: draws a prize from the weighted
/// table, shows it in the mystery box popup and gives it when the popup reveals it.
/// </summary>
public class cMysteryBoxManager : MonoBehaviour
{
	public enum eMysteryPrizes
	{
		PRIZE_TIER1_GEMS_CURRENCY,
		PRIZE_TIER2_GEMS_CURRENCY,
		PRIZE_TIER3_GEMS_CURRENCY,
		PRIZE_TIER4_GEMS_CURRENCY,
		PRIZE_TIER5_GEMS_CURRENCY,
		PRIZE_TIER6_GEMS_CURRENCY,
		PRIZE_TIER7_GEMS_CURRENCY,
		PRIZE_SMALL_MICROFILMS_CURRENCY,
		PRIZE_MEDIUM_MICROFILMS_CURRENCY,
		PRIZE_LARGE_MICROFILMS_CURRENCY,
		PRIZE_SMALL_BLOCKYDASH_CURRENCY,
		PRIZE_MEDIUM_BLOCKYDASH_CURRENCY,
		PRIZE_LARGE_BLOCKYDASH_CURRENCY,
		PRIZE_SMALL_BLOCKYRILEY_CURRENCY,
		PRIZE_MEDIUM_BLOCKYRILEY_CURRENCY,
		PRIZE_LARGE_BLOCKYRILEY_CURRENCY,
		PRIZE_SMALL_SWIMSUIT_DASH_CURRENCY,
		PRIZE_MEDIUM_SWIMSUIT_DASH_CURRENCY,
		PRIZE_LARGE_SWIMSUIT_DASH_CURRENCY,
		PRIZE_SMALL_SWIMSUIT_GOODTUG_CURRENCY,
		PRIZE_MEDIUM_SWIMSUIT_GOODTUG_CURRENCY,
		PRIZE_LARGE_SWIMSUIT_GOODTUG_CURRENCY,
		PRIZE_5X_MULTIPLIERS,
		PRIZE_AIRDROPS,
		PRIZE_STANDARD_DRONE,
	}

	[System.Serializable]
	public class cMysteryPrize
	{
		public eMysteryPrizes m_Prize;
		public string m_SoomlaID;
		public int m_Amount;
		/// <summary>
		/// Relative chance: only its share of the table's total counts, and a weight of zero is
		/// never drawn. The default table totals 1002, so the 50-gem tier comes up 160 in 1002
		/// draws and the 25000-gem tier 1 in 1002.
		/// </summary>
		public int m_Weight;

		public cMysteryPrize(eMysteryPrizes prize, string soomlaId, int amount, int weight)
		{
			m_Prize = prize;
			m_SoomlaID = soomlaId;
			m_Amount = amount;
			m_Weight = weight;
		}
	}

	// A prize is drawn with the chance weight / total weight.
	public cMysteryPrize[] m_Prizes = new cMysteryPrize[]
	{
		new cMysteryPrize(eMysteryPrizes.PRIZE_TIER1_GEMS_CURRENCY, "currency_gems", 50, 160),
		new cMysteryPrize(eMysteryPrizes.PRIZE_TIER2_GEMS_CURRENCY, "currency_gems", 100, 150),
		new cMysteryPrize(eMysteryPrizes.PRIZE_TIER3_GEMS_CURRENCY, "currency_gems", 250, 120),
		new cMysteryPrize(eMysteryPrizes.PRIZE_TIER4_GEMS_CURRENCY, "currency_gems", 500, 80),
		new cMysteryPrize(eMysteryPrizes.PRIZE_TIER5_GEMS_CURRENCY, "currency_gems", 1000, 40),
		new cMysteryPrize(eMysteryPrizes.PRIZE_TIER6_GEMS_CURRENCY, "currency_gems", 2500, 15),
		new cMysteryPrize(eMysteryPrizes.PRIZE_TIER7_GEMS_CURRENCY, "currency_gems", 25000, 1),
		new cMysteryPrize(eMysteryPrizes.PRIZE_SMALL_MICROFILMS_CURRENCY, "currency_microfilms", 1, 60),
		new cMysteryPrize(eMysteryPrizes.PRIZE_MEDIUM_MICROFILMS_CURRENCY, "currency_microfilms", 3, 20),
		new cMysteryPrize(eMysteryPrizes.PRIZE_LARGE_MICROFILMS_CURRENCY, "currency_microfilms", 5, 8),
		new cMysteryPrize(eMysteryPrizes.PRIZE_SMALL_BLOCKYDASH_CURRENCY, "currency_blocky_dash", 10, 30),
		new cMysteryPrize(eMysteryPrizes.PRIZE_MEDIUM_BLOCKYDASH_CURRENCY, "currency_blocky_dash", 25, 12),
		new cMysteryPrize(eMysteryPrizes.PRIZE_LARGE_BLOCKYDASH_CURRENCY, "currency_blocky_dash", 50, 5),
		new cMysteryPrize(eMysteryPrizes.PRIZE_SMALL_BLOCKYRILEY_CURRENCY, "currency_blocky_riley", 10, 30),
		new cMysteryPrize(eMysteryPrizes.PRIZE_MEDIUM_BLOCKYRILEY_CURRENCY, "currency_blocky_riley", 25, 12),
		new cMysteryPrize(eMysteryPrizes.PRIZE_LARGE_BLOCKYRILEY_CURRENCY, "currency_blocky_riley", 50, 5),
		new cMysteryPrize(eMysteryPrizes.PRIZE_SMALL_SWIMSUIT_DASH_CURRENCY, "currency_swimsuit_dash", 10, 30),
		new cMysteryPrize(eMysteryPrizes.PRIZE_MEDIUM_SWIMSUIT_DASH_CURRENCY, "currency_swimsuit_dash", 25, 12),
		new cMysteryPrize(eMysteryPrizes.PRIZE_LARGE_SWIMSUIT_DASH_CURRENCY, "currency_swimsuit_dash", 50, 5),
		new cMysteryPrize(eMysteryPrizes.PRIZE_SMALL_SWIMSUIT_GOODTUG_CURRENCY, "currency_swimsuit_goodtug", 10, 30),
		new cMysteryPrize(eMysteryPrizes.PRIZE_MEDIUM_SWIMSUIT_GOODTUG_CURRENCY, "currency_swimsuit_goodtug", 25, 12),
		new cMysteryPrize(eMysteryPrizes.PRIZE_LARGE_SWIMSUIT_GOODTUG_CURRENCY, "currency_swimsuit_goodtug", 50, 5),
		new cMysteryPrize(eMysteryPrizes.PRIZE_5X_MULTIPLIERS, "5X_Multiplier", 3, 60),
		new cMysteryPrize(eMysteryPrizes.PRIZE_AIRDROPS, "Boost_AirDrop", 3, 60),
		new cMysteryPrize(eMysteryPrizes.PRIZE_STANDARD_DRONE, "Standard_Drone", 1, 40),
	};

	public string m_MysteryBoxSoomlaID = "Mystery_Box";
	public string m_PopupName = "popup_mystery_box";
	public float m_DelayAfterRun = 1.0f;

	/// <summary>
	/// The last draw, set by OpenNextBox and given by PopupFinished; it is kept until the next
	/// draw.
	/// </summary>
	[HideInInspector] public eMysteryPrizes m_CurrentMysteryPrize;
	[HideInInspector] public int m_CurrentPrizeAmount;
	[HideInInspector] public string m_CurrentPrizeSoomlaID = string.Empty;

	/// <summary>
	/// While true, Update opens boxes; m_bPopupShowing holds it back until PopupHidden.
	/// </summary>
	private bool m_bProcessBoxes;
	private float m_fProcessDelay;
	private bool m_bPopupShowing;
	private bool m_bCollectedInRun;

	private static cMysteryBoxManager m_sInstance = null;

	void Awake()
	{
		// One instance is kept across scene loads, and any later copy is destroyed at once.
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

	public static cMysteryBoxManager GetInstance()
	{
		return m_sInstance;
	}

	void Update()
	{
		// Briefcases collected in a run are opened once the run is over.
		if (m_bCollectedInRun && cGameManager.GetInstance() != null && cGameManager.GetInstance().IsRunnerAlive() && !cGameManager.GetInstance().IsRunnerMode())
		{
			// Cleared first so the after-run delay is started once, not on every frame.
			m_bCollectedInRun = false;
			ProcessDelayedMysteryBoxes(true, m_DelayAfterRun);
		}

		// The delay does not run down while a popup is open.
		if (!m_bProcessBoxes || m_bPopupShowing)
		{
			return;
		}

		m_fProcessDelay -= Time.deltaTime;
		if (m_fProcessDelay > 0.0f)
		{
			return;
		}

		// The balance is read on each opening, so boxes given or taken elsewhere count too; at
		// zero, processing stays off until ProcessDelayedMysteryBoxes is called again.
		if (GetCurrentBoxCount() > 0)
		{
			OpenNextBox();
		}
		else
		{
			m_bProcessBoxes = false;
		}
	}

	/// <summary>
	/// true opens every owned box in turn, starting delay seconds from now; false stops after the
	/// box being shown.
	/// </summary>
	public void ProcessDelayedMysteryBoxes(bool process, float delay)
	{
		// Passing false while a popup is shown leaves that popup open and only holds back later
		// boxes.
		m_bProcessBoxes = process;
		m_fProcessDelay = delay;
	}

	public void CollectMysteryBox()
	{
		// The box enters the balance at once; the flag only puts its opening off until the run is
		// over.
		cFatStoreManager.GetInstance().GiveItemForFree(m_MysteryBoxSoomlaID, 1, "Mystery Box Collected");
		m_bCollectedInRun = true;
	}

	public int GetCurrentBoxCount()
	{
		return cFatStoreManager.GetInstance().GetItemBalance(m_MysteryBoxSoomlaID);
	}

	private void OpenNextBox()
	{
		// The total is summed on each opening, so changes to m_Prizes take effect at the next box.
		int totalWeight = 0;
		foreach (cMysteryPrize prize in m_Prizes)
		{
			totalWeight += prize.m_Weight;
		}

		// The integer Range excludes totalWeight, so each roll from 0 to total-1 falls in exactly
		// one entry. With the default table, roll 200 passes the 50-gem tier (200-160=40) and
		// stops in the 100-gem tier (40-150<0). With all weights zero, nothing matches and the
		// previous draw is kept.
		int roll = Random.Range(0, totalWeight);
		foreach (cMysteryPrize prize in m_Prizes)
		{
			roll -= prize.m_Weight;
			if (roll < 0)
			{
				m_CurrentMysteryPrize = prize.m_Prize;
				m_CurrentPrizeSoomlaID = prize.m_SoomlaID;
				m_CurrentPrizeAmount = prize.m_Amount;
				break;
			}
		}

		// Set before opening so Update waits for PopupHidden.
		m_bPopupShowing = true;
		cPopupManager.GetInstance().OpenPopup(m_PopupName);
	}

	/// <summary>
	/// Called by the popup when the prize is revealed: the box is used up and the prize given.
	/// </summary>
	public void PopupFinished()
	{
		// The box leaves the balance only when the reveal is reported, not when the popup opens.
		cFatStoreManager.GetInstance().TakeItem(m_MysteryBoxSoomlaID, 1, "Mystery Box Opened");
		cFatStoreManager.GetInstance().GiveItemForFree(m_CurrentPrizeSoomlaID, m_CurrentPrizeAmount, "Mystery Box Prize");
		cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INSTAT_MYSTERYBOXES_OPENED, 1);
	}

	public void PopupHidden()
	{
		m_bPopupShowing = false;
		// Half a second between one popup closing and the next box opening.
		m_fProcessDelay = 0.5f;
	}

	/// <summary>
	/// The name comes from the store's item name for the entry's ID; when the prize is not in the
	/// table, both refs are left as passed in.
	/// </summary>
	public void GetPrizeDetails(eMysteryPrizes prize, ref string name, ref int amount)
	{
		foreach (cMysteryPrize entry in m_Prizes)
		{
			if (entry.m_Prize == prize)
			{
				name = cFatStoreManager.GetInstance().GetItemName(entry.m_SoomlaID);
				amount = entry.m_Amount;
				return;
			}
		}
	}
}
