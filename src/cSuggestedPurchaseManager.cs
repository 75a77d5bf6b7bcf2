/*
 * Offers one in-app purchase after a run, while outside runner mode, by opening a popup. Update
 * waits for the results page. It compares the session run count kept in player prefs with the game
 * manager's record of the run last handled, so each run is looked at once, and calls
 * SuggestPurchase on every m_RunsBetweenSuggestions-th run. SuggestPurchase walks the offers as a
 * ring, starting after the one shown last. It asks IsSuggestionValid of each and hands the first
 * that holds to ShowSuggestion, which opens that offer's popup.
 */
using UnityEngine;
using ElneRex.Store;

/// <summary>
/// After a run, on the results page, offers one purchase: the next offer after the last one shown
/// whose rule holds. At most one offer follows each run, and only every m_RunsBetweenSuggestions
/// runs of a session.
/// </summary>
public class cSuggestedPurchaseManager : MonoBehaviour
{
	/// <summary>
	/// Order matters: the values index m_PopupNames, and NONE, being last, also gives the number of
	/// offers (six) that the ring in SuggestPurchase walks.
	/// </summary>
	public enum eSuggestedPurchase
	{
		AREA,
		CHARACTER,
		MISSION,
		UPGRADE,
		GEM_CLONER,
		DOUBLE_AGENT,
		NONE
	}

	private static readonly string[] m_PopupNames = { "popup_Suggested_Purchase_Area", "popup_Suggested_Purchase_Character", "popup_Suggested_Purchase_Mission",
		"popup_Suggested_Purchase_Upgrade", "popup_Suggested_Purchase_GemCloner", "popup_Suggested_Purchase_DoubleAgent" };

	public int m_RunsBetweenSuggestions = 2;
	public int m_RunsBeforeAreaSuggestion = 5;
	public int m_RunsBeforeCharacterSuggestion = 5;
	public int m_RunsBeforeMissionSuggestion = 3;
	[Tooltip("Store IDs of the upgradable gadgets; the categories in the upgrade popup are named after them")]
	public string[] m_UpgradeTypes = { "Upgrade_Jetpack", "Upgrade_Magnet", "Upgrade_Slowmo", "Upgrade_Cloak", "Upgrade_Multiplier_Gadget" };
	public string m_GemClonerSoomlaID = "Gem_Cloner";
	public string m_DoubleAgentSoomlaID = "Double_Agent";

	/// <summary>
	/// NONE until the first offer, so the first ring search starts at AREA.
	/// </summary>
	private eSuggestedPurchase m_CurrentSuggestion = eSuggestedPurchase.NONE;
	/// <summary>
	/// Filled by IsSuggestionValid for UPGRADE and read by ShowSuggestion, so that check must run
	/// before the popup is set up.
	/// </summary>
	private string m_UpgradeToSuggest = string.Empty;

	private static cSuggestedPurchaseManager m_sInstance = null;

	void Awake()
	{
		m_sInstance = this;
	}

	public static cSuggestedPurchaseManager GetInstance()
	{
		return m_sInstance;
	}

	void Update()
	{
		cGameManager gameManager = cGameManager.GetInstance();
		if (gameManager == null || gameManager.IsRunnerMode() || !cUIManager.GetInstance().IsPageVisible("Results_Results"))
		{
			return;
		}

		int run = PlayerPrefs.GetInt("prefs_key_runs_per_session");
		// The run is marked before the modulo test, so a run that gets no offer is also not
		// checked again while the results page stays up.
		if (gameManager.m_nPopupShownForRun == run)
		{
			return;
		}
		gameManager.m_nPopupShownForRun = run;

		// With m_RunsBetweenSuggestions = 2, runs 2, 4 and 6 of the session get an offer, and runs
		// 1, 3 and 5 do not.
		if (run % m_RunsBetweenSuggestions == 0)
		{
			SuggestPurchase();
		}
	}

	private void SuggestPurchase()
	{
		int count = (int)eSuggestedPurchase.NONE;
		for (int i = 1; i <= count; i++)
		{
			// The ring size is count + 1 = 7. From NONE (6), i = 1..6 gives 0..5, every offer.
			// From MISSION (2) it gives 3, 4, 5, 6, 0, 1, so NONE is skipped and the offer shown
			// last is not tried again.
			eSuggestedPurchase suggestion = (eSuggestedPurchase)(((int)m_CurrentSuggestion + i) % (count + 1));
			if (suggestion != eSuggestedPurchase.NONE && IsSuggestionValid(suggestion))
			{
				ShowSuggestion(suggestion);
				return;
			}
		}
	}

	private bool IsSuggestionValid(eSuggestedPurchase suggestion)
	{
		switch (suggestion)
		{
		case eSuggestedPurchase.AREA:
			return GetRunsSince(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_STARTING_AREA_CHANGED) >= m_RunsBeforeAreaSuggestion;
		case eSuggestedPurchase.CHARACTER:
			return GetRunsSince(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_CHARACTER_BOUGHT) >= m_RunsBeforeCharacterSuggestion && !cCharacterManager.GetInstance().AreAllMainCharactersOwned();
		case eSuggestedPurchase.MISSION:
			return GetRunsSince(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_MISSION_COMPLETED) >= m_RunsBeforeMissionSuggestion && cMissionManager.GetInstance().GetRandomActiveMission() != null;
		case eSuggestedPurchase.UPGRADE:
			m_UpgradeToSuggest = string.Empty;
			foreach (string upgrade in m_UpgradeTypes)
			{
				// The first gadget in m_UpgradeTypes order that is not fully upgraded is the one
				// suggested.
				if (!cFatStoreManager.GetInstance().IsVirtualGoodFullyUpgraded(upgrade))
				{
					m_UpgradeToSuggest = upgrade;
					return true;
				}
			}
			return false;
		case eSuggestedPurchase.GEM_CLONER:
			return cFatStoreManager.GetInstance().GetItemBalance(m_GemClonerSoomlaID) <= 0;
		case eSuggestedPurchase.DOUBLE_AGENT:
			return cFatStoreManager.GetInstance().GetItemBalance(m_DoubleAgentSoomlaID) <= 0;
		}
		return false;
	}

	private int GetRunsSince(cStatsEnum.eIntStats stat)
	{
		return cSaveDataComponent_Stats.GetInstance().GetIntStat(stat, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME);
	}

	private void ShowSuggestion(eSuggestedPurchase suggestion)
	{
		m_CurrentSuggestion = suggestion;
		string popupName = m_PopupNames[(int)suggestion];

		// An offer without its own popup is shown by name in the placeholder popup.
		if (cPopupManager.GetInstance().GetPopup(popupName) == null)
		{
			popupName = "popup_Suggested_Purchase_Placeholder";
		}
		else if (suggestion == eSuggestedPurchase.UPGRADE)
		{
			GetComponent<cSetupSuggestedPopup>().SetupSuggestedPopup(m_UpgradeToSuggest);
		}
		cPopupManager.GetInstance().OpenPopup(popupName);
	}

	public string GetSuggestedPurchaseAsString()
	{
		// Gives "NONE" until an offer has been shown.
		return m_CurrentSuggestion.ToString();
	}
}
