// The scenes the editor held: "Boot" (app object and loading screen), "Managers" (kept managers and popups) and "MainScene" (the game).
using UnityEngine;
using UnityEngine.EventSystems;
using ElneRex;
using ElneRex.FFSocial;
using ElneRex.RemoteData;
using ElneRex.SaveData;
using ElneRex.Store;
using ElneRex.Sync;

namespace Host
{
	public static class Scenes
	{
		public static void Register()
		{
			// The scene builders run when a scene of that name loads. The prefab factories are
			// registered in the same call, so the Session constructor has them all before Boot
			// loads "Boot".
			EngineHost.RegisterScene("Boot", Boot);
			EngineHost.RegisterScene("Managers", Managers);
			EngineHost.RegisterScene("MainScene", MainScene);
			RunBuilder.RegisterPrefabs();
			UiBuilder.RegisterPrefabs();
		}

		static void Boot()
		{
			GameObject app = Make.Go("FatApp");
			FatApp fatApp = app.AddComponent<FatApp>();
			// The version text asset is loaded from Resources, and the translation setting is
			// turned off.
			fatApp.m_VersionXML = Resources.Load<TextAsset>("Version");
			fatApp.m_UseI2Transalation = false;
			app.AddComponent<cATSSetup>();

			GameObject screen = Make.Canvas("LoadingScreen");
			// The loading screen is a tagged canvas with a CanvasGroup. Its loading bar object
			// carries cGameInit with a text and a fill image, and the white screen starts
			// inactive.
			screen.tag = "FullscreenUI";
			screen.AddComponent<CanvasGroup>();
			cLoadingScreen loading = screen.AddComponent<cLoadingScreen>();
			loading.m_LoadingScreen = Make.Go("Loading", screen);
			loading.m_BackgroundImage = Make.Image("Background", loading.m_LoadingScreen);
			cGameInit init = Make.Add<cGameInit>("LoadingBar", loading.m_LoadingScreen);
			init.m_Text = Make.Text("LoadingText", init.gameObject);
			init.m_ProgressBar = Make.Image("Fill", init.gameObject);
			loading.m_WhiteScreen = Make.Image("WhiteScreen", screen, false).gameObject;
		}

		static void Managers()
		{
			GameObject events = Make.Go("EventSystem");
			events.AddComponent<EventSystem>();
			// The event system object carries cKeepAlive, as does the message manager below.
			events.AddComponent<cKeepAlive>();

			Make.Add<cSaveDataManager>("SaveDataManager");
			Make.Add<cSaveDataComponent_Player>("SaveData_Player");
			Make.Add<cSaveDataComponent_Stats>("SaveData_Stats");
			Make.Add<cMissionManager>("MissionManager");
			Make.Add<cAchievementManager>("AchievementManager");

			CharacterManager();
			Make.Add<cCharacterPerkManager>("CharacterPerkManager");

			GameObject store = Make.Go("StoreManager");
			cFatStoreManager storeManager = store.AddComponent<cFatStoreManager>();
			storeManager.m_WaitPopupName = "popup_wait";
			// Adds one currency icon entry per listed currency, carrying only its name.
			foreach (string currency in new[] { "currency_gems", "currency_microfilms", "currency_blocky_dash", "currency_blocky_riley", "currency_swimsuit_dash", "currency_swimsuit_goodtug" })
				storeManager.m_CurrencyIcons.Add(new cCurrencyIcons { m_CurrencyName = currency });
			store.AddComponent<StoreEventHandler_ConflictResolver>();

			GameObject analytics = Make.Go("AnalyticsManager");
			// Both the analytics interface and the ad interface are added to the object of their
			// own manager.
			analytics.AddComponent<cAnalyticsManager>().m_Interface = analytics.AddComponent<AnalyticsInterface>();
			GameObject ads = Make.Go("AdFrameworkManager");
			AdFrameworkManager adManager = ads.AddComponent<AdFrameworkManager>();
			adManager.m_AdNetworkInterface = ads.AddComponent<AdFrameworkInterface>();
			adManager.m_RemoteDataName = "ads";

			Make.Add<cFFDatabaseController>("DatabaseController");
			Make.Add<cRemoteDataManager>("RemoteDataManager");
			Make.Add<cFacebookManager>("FacebookManager");
			Make.Add<cSocialPlayerManager>("SocialPlayerManager");
			Make.Add<cUnlockedItemManager>("UnlockedItemManager");
			Make.Add<FFMessageManager>("FFMessageManager").gameObject.AddComponent<cKeepAlive>();
			Make.Add<cDailyPlayManager>("DailyPlayManager");

			cWeeklyTournamentManager weekly = Make.Add<cWeeklyTournamentManager>("WeeklyTournamentManager");
			// There are two reward tiers: position 1 gives 2500 at priority 2, and position 3
			// gives 500 at priority 1.
			weekly.m_WeeklyTournamentRewards = new[]
			{
				new cWeeklyTournamentManager.cWeeklyTournamentRewards { m_RewardPriority = 2, m_MyPositionNeeded = 1, m_NumItemsToGive = 2500 },
				new cWeeklyTournamentManager.cWeeklyTournamentRewards { m_RewardPriority = 1, m_MyPositionNeeded = 3, m_NumItemsToGive = 500 },
			};
			// A new event is created before the listener is added, and showing it opens
			// "popup_weekly_leaderboard".
			weekly.m_ShowPopup = new UnityEngine.Events.UnityEvent();
			weekly.m_ShowPopup.AddListener(() => cPopupManager.GetInstance().OpenPopup("popup_weekly_leaderboard"));

			cStartingAreaManager areas = Make.Add<cStartingAreaManager>("StartingAreaManager");
			// The three starting areas unlock at multipliers 0, 4 and 8.
			areas.m_StartingAreaUnlock = new[]
			{
				new cStartingAreaManager.cStartingAreaUnlock { m_SoomlaId = "Starting_Area_Jungle", m_UnlockAtMultiplier = 0 },
				new cStartingAreaManager.cStartingAreaUnlock { m_SoomlaId = "Starting_Area_Town", m_UnlockAtMultiplier = 4 },
				new cStartingAreaManager.cStartingAreaUnlock { m_SoomlaId = "Starting_Area_Snow", m_UnlockAtMultiplier = 8 },
			};

			GameObject rate = Make.Go("RateMeManager");
			cRateMeRules_Dash rules = rate.AddComponent<cRateMeRules_Dash>();
			cRateMeManager rateMe = rate.AddComponent<cRateMeManager>();
			// When a run ends, the run count is incremented before the new score is added, in the
			// order the listeners were added.
			rateMe.m_OnRunEnded.AddListener(rules.IncrementRuns);
			rateMe.m_OnRunEnded.AddListener(rules.AddNewScore);

			GameObject mystery = Make.Go("MysteryBoxManager");
			mystery.AddComponent<cMysteryBoxManager>();
			cDealPacks deals = mystery.AddComponent<cDealPacks>();
			deals.m_Deals = new[]
			{
				Deal("Starter_Pack", cDealPacks.eDealType.DEAL_PERMANENT, "currency_gems", 5000, "Boost_AirDrop", 2),
				Deal("Bargain_Pack", cDealPacks.eDealType.DEAL_TIMED, "currency_gems", 10000, "Standard_Drone", 3),
				Deal("Value_Pack", cDealPacks.eDealType.DEAL_TIMED, "currency_gems", 25000, "currency_microfilms", 15),
				Deal("Premium_Pack", cDealPacks.eDealType.DEAL_TIMED, "currency_gems", 60000, "currency_microfilms", 40),
			};

			// The kept UI is built before the popups, and the popups receive the deal packs made
			// above.
			UiBuilder.KeptUi();
			UiBuilder.Popups(deals);
		}

		/// <summary>
		/// Each deal holds exactly two contents, each an item ID with an amount.
		/// </summary>
		static cDealPacks.cDealPacksItem Deal(string id, cDealPacks.eDealType type, string item1, int amount1, string item2, int amount2)
		{
			return new cDealPacks.cDealPacksItem
			{
				m_SoomlaID = id, m_DealType = type,
				m_DealItems = new[] { new cDealPacks.cDealContent { m_SoomlaID = item1, m_Amount = amount1 }, new cDealPacks.cDealContent { m_SoomlaID = item2, m_Amount = amount2 } },
			};
		}

		// The character-select scroll: each main character with its outfits.
		static void CharacterManager()
		{
			cCharacterManager manager = Make.Add<cCharacterManager>("CharacterManager");
			// Each row is one character. Its first name is the character's own type, and the whole
			// row is its outfit list, such as "DashJr" with three outfits.
			string[][] table =
			{
				new[] { "AgentDash", "AgentDash_Groovy", "AgentDash_Tuxedo", "AgentDash_Tacticalturtleneck", "AgentDash_Swimsuit", "AgentDash_blocky", "AgentDash_Gold" },
				new[] { "JoannaGoodtug", "JoannaGoodtug_flying", "JoannaGoodtug_catsuit", "JoannaGoodtug_groovy", "JoannaGoodtug_swimsuit", "JoannaGoodtug_gold" },
				new[] { "AgentRiley", "AgentRiley_camo", "AgentRiley_retro", "AgentRiley_blocky" },
				new[] { "DashJr", "DashJr_kungfu", "DashJr_future" },
				new[] { "Bobajob", "Bobajob_Formal" },
				new[] { "JawBone", "JawBone_Wrestler" },
				new[] { "DrQuantumFinger" },
				new[] { "ViscountVoodoo" },
				new[] { "TheQueen" },
				new[] { "Santa" },
			};
			manager.Characters = new cCharacterManager.cCharacter[table.Length];
			for (int i = 0; i < table.Length; i++)
			{
				cCharacterManager.cOutfit[] outfits = new cCharacterManager.cOutfit[table[i].Length];
				for (int j = 0; j < outfits.Length; j++)
					outfits[j] = new cCharacterManager.cOutfit { m_Runner = (cCharacterManager.eRunner)System.Enum.Parse(typeof(cCharacterManager.eRunner), table[i][j]) };
				manager.Characters[i] = new cCharacterManager.cCharacter { m_Type = outfits[0].m_Runner, m_Outfits = outfits };
			}
		}

		static void MainScene()
		{
			// The game manager is built before the rest of the run and then the menu, in line with
			// its note that its Start must come before the sections manager's.
			RunBuilder.Run(RunBuilder.GameManager());
			UiBuilder.Menu();
		}
	}
}
