// Jobs 15-20: the store pages, the character screen, the mystery box, real-money offers and suggested purchases,
// through the start's builders and typed commands; then the rules they rest on.
using ElneRex.SaveData;
using ElneRex.Store;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test opens a hub session with GameSession.AtHub and drives it with typed commands
	/// (taps, waits, lane moves, back). It checks the store's balances and levels and also the text
	/// that Screen renders, so a purchase that succeeds without the page refreshing still fails. As
	/// the balances after each purchase show, the first AtHub argument is the starting gem balance
	/// and the second the microfilms.
	/// </summary>
	public class StoreScreenTests
	{
		/// <summary>
		/// These properties call GetInstance on every access, so no test keeps a reference of its
		/// own between tests.
		/// </summary>
		static cFatStoreManager Store { get { return cFatStoreManager.GetInstance(); } }
		static cPopupManager Popups { get { return cPopupManager.GetInstance(); } }
		static cGameManager Gm { get { return cGameManager.GetInstance(); } }

		/// <summary>
		/// The balance is read in the store's own units: an amount for currencies such as
		/// currency_gems, and an owned count for goods such as Standard_Drone.
		/// </summary>
		static int Balance(string id) { return Store.GetItemBalance(id); }

		/// <summary>
		/// The dump is matched by substring, in the form "page/Label: text", so asserts look for
		/// exact rendered labels such as "gadget/Price: 1,000".
		/// </summary>
		static string Screen(GameSession game) { return game.Session.Screen(); }

		/// <summary>
		/// WaitUntil advances game time in 0.25 s steps until the condition holds or the allowance
		/// runs out. For example, 15 s allows at most 60 waits. The time counted is game time typed
		/// into the session, not wall-clock time.
		/// </summary>
		static void WaitUntil(GameSession game, System.Func<bool> condition, float seconds)
		{
			// The condition is checked before each step, so a condition that already holds costs
			// no waiting.
			for (float t = 0f; t < seconds && !condition(); t += 0.25f) game.Type("wait 0.25");
			// This check covers both ways out of the loop. On a timeout the message carries the
			// screen dump, which shows which page or popup got in the way.
			Assert.True(condition(), "still waiting after " + seconds + " s\n" + Screen(game));
		}

		// On seed 1 a runner who keeps to the left lane hits a barrel; the continue offer gives way to the results.
		static void RunToTheResults(GameSession game)
		{
			// All four commands go in one call, in order: three seconds into the run, the runner
			// moves left and then gets the "up" input.
			game.Type("tap TAP_TO_PLAY", "wait 3", "left", "up");
			// The GameOver page is the continue offer. Fifteen seconds is the allowance for the
			// runner to reach the barrel.
			WaitUntil(game, () => cUIManager.GetInstance().IsPageVisible("GameOver"), 15f);
			// Declining the continue is what leads on to the Results_Results page.
			game.Type("tap NoThanks");
			WaitUntil(game, () => cUIManager.GetInstance().IsPageVisible("Results_Results"), 5f);
		}

		[Fact]
		public void UpgradeTakesGemsRaisesTheLevelBarAndTheGadgetLastsLonger()
		{
			// The gem prices add up as follows: 1000 gems minus 250 for level 1 and 500 for level
			// 2 leaves the 250 checked below. The tile then names level 3 at 1,000.
			using (GameSession game = GameSession.AtHub(1000))
			{
				game.Type("tap SHOP", "wait 1");
				Assert.Contains("gadget/Name: Jetpack Level 1", Screen(game));

				// Each tap buys one level. The name label always shows the next level to buy,
				// which is why it reads "Level 3" after two buys.
				game.Type("tap Buy_Upgrade_Jetpack", "wait 0.5", "tap Buy_Upgrade_Jetpack", "wait 1");

				Assert.Equal(250, Balance("currency_gems"));
				Assert.Equal(2, Store.GetVirtualGoodUpgradeLevel("Upgrade_Jetpack"));
				string screen = Screen(game);
				Assert.Contains("gadget/Jetpack_Level: 2", screen);
				Assert.Contains("gadget/Name: Jetpack Level 3", screen);
				Assert.Contains("gadget/Price: 1,000", screen);
				Assert.Contains("Top_Bar_Hub/Gems: 250", screen);

				// Two levels add 2 x 2 s to the jetpack's 10 s.
				game.Type("tap Back", "wait 1", "tap TAP_TO_PLAY", "wait 4");
				// The boost is switched on directly rather than through a pickup. It is checked at
				// 11 s, past the base 10 s, and again at 14.5 s, just past the 14 s that two
				// levels give.
				Gm.m_BoostsManager.EnableBoost(cBoostsManager.eBoosts.BOOST_JETPACK);
				game.Type("wait 11");
				Assert.True(Gm.m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_JETPACK));
				game.Type("wait 3.5");
				Assert.False(Gm.m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_JETPACK));
			}
		}

		[Fact]
		public void CharacterScreenScrollsPicksAnOutfitBuysAndEquipsWithItsPerk()
		{
			// The starting 5000 gems and 15 microfilms are exactly the prices of the character and
			// the outfit, so both balances end at 0.
			using (GameSession game = GameSession.AtHub(5000, 15))
			{
				game.Type("tap Characters", "wait 1");
				// The preview is fetched once, and its runner object's name changes with each
				// selection; the StartsWith checks read that name.
				c3DMenuCharacter preview = Object.FindObjectOfType<cCharacterChangeController>().m_3DMenuCharacter;
				Assert.Contains("Character_Select/Name: Dash", Screen(game));

				game.Type("tap JoannaGoodtug", "wait 1");
				Assert.StartsWith("JoannaGoodtug(", preview.m_RunnerObject.name);
				Assert.Contains("Character_Select/Price: 5,000", Screen(game));

				// Buying the character also equips it, which is checked straight after without any
				// separate equip tap.
				game.Type("tap Buy", "wait 0.5");
				Assert.Equal(0, Balance("currency_gems"));
				Assert.Equal((int)cCharacterManager.eRunner.JoannaGoodtug, cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedCharacter());
				Assert.Contains("Character_Select/Equipped: Equipped", Screen(game));

				// Outfits are priced in microfilms, not gems, as the 15 microfilms spent below
				// show.
				game.Type("tap Outfit_2", "wait 1");
				Assert.StartsWith("JoannaGoodtug_flying(", preview.m_RunnerObject.name);
				string screen = Screen(game);
				Assert.Contains("Character_Select/Name: Flying Goodtug", screen);
				Assert.Contains("Character_Select/Price: 15", screen);

				game.Type("tap Buy", "wait 0.5");
				Assert.Equal(0, Balance("currency_microfilms"));
				Assert.Equal(1, Balance("JoannaGoodtug_flying"));

				// The outfit's perk adds 5 to the score multiplier in the jungle, where runs start.
				game.Type("tap Back", "wait 2", "tap TAP_TO_PLAY", "wait 4");
				// The selected runner is the outfit's own runner value, not the base
				// JoannaGoodtug.
				Assert.Equal(cCharacterManager.eRunner.JoannaGoodtug_flying, Gm.GetCharacterController().m_CharacterSelected);
				Assert.Equal(5f, cSaveDataComponent_Player.GetInstance().GetSaveData().GetPerkScoreMultiplier());
			}
		}

		[Fact]
		public void GoodsAreBoughtAsTheirTilesSayAndTheAreaBoughtIsWhereRunsStart()
		{
			// With 5000 gems and 20 microfilms, the drone, multiplier, air drop and wallpaper
			// together cost 4250 gems, leaving 750. The area takes all 20 microfilms.
			using (GameSession game = GameSession.AtHub(5000, 20))
			{
				game.Type("tap SHOP", "wait 1", "tap Buy_Standard_Drone", "wait 0.5", "tap Buy_5X_Multiplier", "wait 0.5", "tap Buy_Boost_AirDrop", "wait 0.5");
				Assert.Equal(1, Balance("Standard_Drone"));
				Assert.Equal(1, Balance("5X_Multiplier"));
				Assert.Equal(1, Balance("Boost_AirDrop"));
				// A drone purchase is also counted in the all-time drones-purchased stat.
				Assert.Equal(1, cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INTSTAT_DRONES_PURCHASED, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME));
				Assert.Contains("gadget/Owned: Items Owned: 1", Screen(game));

				game.Type("tap Goodies", "wait 1", "tap Preview_Wallpaper_Town");
				// The preview shows the wallpaper's texture before it is bought. CloseWallpaper is
				// tapped first, so the buy tap reaches the page.
				Assert.Equal("Town", cWallpaperPreview.GetInstance().m_RawImageObject.texture.name);
				Assert.Contains("Title: Wallpaper preview", Screen(game));
				game.Type("tap CloseWallpaper", "tap Buy_Wallpaper_Town", "wait 0.5");
				Assert.Equal(1, Balance("Wallpaper_Town"));
				Assert.Equal(750, Balance("currency_gems"));
				Assert.Contains("goodies/Price: Purchased", Screen(game));

				// Buying an area equips it and sets the start section at once. The run below
				// confirms that the first section really is TOWN.
				game.Type("tap Areas", "wait 1", "tap Buy_Starting_Area_Town", "wait 1");
				Assert.Equal(0, Balance("currency_microfilms"));
				Assert.True(Store.IsEquipped("Starting_Area_Town"));
				Assert.Equal(cSectionsManager.eEnvironment.TOWN, Gm.GetCurrentStartSection());

				game.Type("tap Back", "wait 1", "tap TAP_TO_PLAY", "wait 4");
				Assert.Equal(cSectionsManager.eEnvironment.TOWN, Gm.GetSectionsManager().m_MainSection.m_EnvironmentType);
			}
		}

		[Fact]
		public void MysteryBoxBoughtOpensOnTapsAndGivesItsPrize()
		{
			// The 1500 gems are spent on the box, and the box opens in its popup straight after
			// the purchase.
			using (GameSession game = GameSession.AtHub(1500))
			{
				game.Type("tap SHOP", "wait 1", "tap BuyMysteryBox", "wait 1");
				Assert.True(Popups.IsPopupActive("popup_mystery_box"));
				Assert.Contains("popup_mystery_box/TapToContinue: Tap to open!", Screen(game));

				cMysteryBoxManager boxes = cMysteryBoxManager.GetInstance();
				// The prize is already drawn before the first tap. The test compares the balance
				// change against the stored amount, so it passes whichever prize comes up.
				string prize = boxes.m_CurrentPrizeSoomlaID;
				int before = Balance(prize);
				game.Type("tap Briefcase", "wait 1.5");

				Assert.Equal(before + boxes.m_CurrentPrizeAmount, Balance(prize));
				// Opening the box uses it up, so no Mystery_Box stays in the inventory.
				Assert.Equal(0, Balance("Mystery_Box"));
				// The message begins with the prize amount followed by a space.
				Assert.Contains("popup_mystery_box/Message: " + boxes.m_CurrentPrizeAmount + " ", Screen(game));
				Assert.Contains("Tap to continue!", Screen(game));

				// The second tap on the briefcase closes the popup, and the box counts once in the
				// opened stat.
				game.Type("tap Briefcase", "wait 1");
				Assert.False(Popups.IsPopupActive("popup_mystery_box"));
				Assert.Equal(1, cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INSTAT_MYSTERYBOXES_OPENED, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME));
			}
		}

		[Fact]
		public void RealMoneyOffersGoToTheBillingWhichAnswersUnpaid()
		{
			// With no arguments the hub starts with no gems, so any grant from the gem pack would
			// show in the balance.
			using (GameSession game = GameSession.AtHub())
			{
				game.Type("tap SHOW_IAP_GEMS", "wait 1", "tap Buy_Gems_Pack");
				// The wait popup covers the billing request, and it is gone once the unpaid answer
				// arrives.
				Assert.True(Popups.IsPopupActive("popup_wait"));
				game.Type("wait 1.5");
				Assert.False(Popups.IsPopupActive("popup_wait"));
				Assert.Equal(0, Balance("currency_gems"));

				// Restore purchases grants nothing and leaves no popup open.
				game.Type("back", "wait 1", "tap Settings", "wait 1", "tap RestorePurchases", "wait 1");
				Assert.False(Popups.AreAnyPopupsActive());
				Assert.Equal(0, Balance("Starter_Pack"));
			}
		}

		[Fact]
		public void DealBoughtWhenTheBillingAnswersPaidGivesItsContents()
		{
			using (GameSession game = GameSession.AtHub())
			{
				try
				{
					// The static flag is reset in finally, so it stays off for later tests even if
					// a typed command throws.
					SoomlaStore.TestAnswerMarketPaid = true;
					game.Type("tap OPEN_STARTERPACK", "wait 1", "tap Buy", "wait 1.5");
				}
				finally
				{
					SoomlaStore.TestAnswerMarketPaid = false;
				}
				// The starter pack adds 5000 gems and 2 air drops, and after one purchase the deal
				// is no longer valid.
				Assert.Equal(1, Balance("Starter_Pack"));
				Assert.Equal(5000, Balance("currency_gems"));
				Assert.Equal(2, Balance("Boost_AirDrop"));
				Assert.False(cDealPacks.GetInstance().GetDealItem("Starter_Pack").IsDealValid());
			}
		}

		[Fact]
		public void SuggestedUpgradeFollowsTheMissionOfferTwoRunsLaterCanBeBoughtAndIsNotRepeatedInTheRun()
		{
			// The 250 gems are exactly the price of jetpack level 1, so buying from the offer
			// leaves 0.
			using (GameSession game = GameSession.AtHub(250))
			{
				RunToTheResults(game);
				game.Type("wait 2");
				// After the first results no purchase is suggested, and an unlocked message shows
				// instead.
				Assert.Equal("NONE", cSuggestedPurchaseManager.GetInstance().GetSuggestedPurchaseAsString());
				Assert.True(Popups.IsPopupActive("popup_unlocked_message"));

				// The tutorial and two runs since a mission was completed: the mission's offer comes first, the upgrade's
				// after the next two runs.
				for (int run = 2; run <= 4; run++)
				{
					while (Popups.AreAnyPopupsActive()) game.Type("back", "wait 1");
					// Retry is tapped only once the while loop has closed every popup with back,
					// since an open popup takes the tap.
					game.Type("tap Retry", "wait 3", "left", "up");
					WaitUntil(game, () => cUIManager.GetInstance().IsPageVisible("GameOver"), 15f);
					game.Type("tap NoThanks");
					WaitUntil(game, () => cUIManager.GetInstance().IsPageVisible("Results_Results"), 5f);
					game.Type("wait 1");
					// The mission offer is awaited on run 2 only. It is left open here and closed
					// by the while loop on the next pass.
					if (run == 2) WaitUntil(game, () => Popups.IsPopupActive("popup_Suggested_Purchase_Mission"), 8f);
				}
				// After run 4 the upgrade offer must appear, naming the next jetpack level, which
				// is level 1.
				WaitUntil(game, () => Popups.IsPopupActive("popup_Suggested_Purchase_Upgrade"), 8f);
				Assert.Equal("UPGRADE", cSuggestedPurchaseManager.GetInstance().GetSuggestedPurchaseAsString());
				Assert.Contains("popup_Suggested_Purchase_Upgrade/Name: Jetpack Level 1", Screen(game));

				game.Type("tap Buy", "wait 0.5");
				Assert.Equal(1, Store.GetVirtualGoodUpgradeLevel("Upgrade_Jetpack"));
				Assert.Equal(0, Balance("currency_gems"));

				// NoThanks leaves the results page showing, and no other offer follows within the
				// 3 s.
				game.Type("tap NoThanks", "wait 3");
				Assert.False(Popups.AreAnyPopupsActive());
				Assert.True(cUIManager.GetInstance().IsPageVisible("Results_Results"));
			}
		}

		[Fact]
		public void UpgradeChainIsRefusedShortOfGemsAndStopsAtItsMaxLevel()
		{
			// From 600 gems, magnet level 1 costs 250, leaving 350. The second tap is refused
			// because the next level costs more than 350.
			using (GameSession game = GameSession.AtHub(600))
			{
				game.Type("tap SHOP", "wait 1", "tap Buy_Upgrade_Magnet", "wait 0.5", "tap Buy_Upgrade_Magnet", "wait 1");
				Assert.Equal(1, Store.GetVirtualGoodUpgradeLevel("Upgrade_Magnet"));
				Assert.Equal(350, Balance("currency_gems"));
				Assert.True(Popups.IsPopupActive("popup_not_enough_gems"));
				// What can be afforded goes by the balance; real money is always asked for.
				Assert.False(Store.CanAffordItem(StoreInfo.GetItemByItemId("Standard_Drone")));
				Assert.True(Store.CanAffordItem(StoreInfo.GetItemByItemId("Continue_Run")));
				Assert.True(Store.CanAffordItem(StoreInfo.GetItemByItemId("Gem_Cloner")));
				game.Type("tap Cancel", "wait 1");

				// The gift bypasses the UI: 350 plus 7150 gives 7500, which buys levels 2 to 5
				// exactly, leaving 0.
				Store.GiveItemForFree("currency_gems", 7150, "test");
				// Five taps are made although only four levels remain. The fifth shows that a
				// fully upgraded item neither charges nor opens a popup.
				for (int i = 0; i < 5; i++) game.Type("tap Buy_Upgrade_Magnet", "wait 0.5");
				game.Type("wait 2");

				Assert.Equal(5, Store.GetVirtualGoodUpgradeLevel("Upgrade_Magnet"));
				Assert.True(Store.IsVirtualGoodFullyUpgraded("Upgrade_Magnet"));
				Assert.Equal(0, Balance("currency_gems"));
				string screen = Screen(game);
				Assert.Contains("gadget/Magnet_Level: 5", screen);
				Assert.Contains("gadget/Price: Fully Upgraded", screen);
				Assert.False(Popups.AreAnyPopupsActive());
			}
		}

		[Fact]
		public void StartingAreaIsLockedUntilItsMultiplierThenFreeToEquip()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// With no microfilms and no multiplier, the Town area can't be bought, and the
				// tile reads Unlock.
				game.Type("tap SHOP", "wait 1", "tap Areas", "wait 1", "tap Buy_Starting_Area_Town", "wait 1");
				Assert.True(Popups.IsPopupActive("popup_not_enough_microfilms"));
				Assert.False(Store.IsEquipped("Starting_Area_Town"));
				Assert.Contains("starting_areas/Unlock: Unlock", Screen(game));
				game.Type("tap Cancel", "wait 1", "tap Gadgets", "wait 1");

				// A score multiplier of 4 unlocks Town for free and equips it. Snow is still
				// refused, so its threshold lies above 4.
				cSaveDataComponent_Player.GetInstance().GetSaveData().SetScoreMultiplier(4f);
				game.Type("tap Areas", "wait 1", "tap Buy_Starting_Area_Town", "wait 1", "tap Buy_Starting_Area_Snow", "wait 1");

				Assert.True(Store.IsEquipped("Starting_Area_Town"));
				Assert.Equal(cSectionsManager.eEnvironment.TOWN, Gm.GetCurrentStartSection());
				Assert.False(Store.IsEquipped("Starting_Area_Snow"));
				Assert.True(Popups.IsPopupActive("popup_not_enough_microfilms"));
			}
		}

		[Fact]
		public void ABoxDrawsItsPrizeFromTheWeightedTable()
		{
			using (GameSession game = GameSession.AtHub())
			{
				cMysteryBoxManager boxes = cMysteryBoxManager.GetInstance();
				// The entry with 0 as its last argument is never drawn, so the only possible prize
				// is 3 microfilms.
				boxes.m_Prizes = new[]
				{
					new cMysteryBoxManager.cMysteryPrize(cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER7_GEMS_CURRENCY, "currency_gems", 25000, 0),
					new cMysteryBoxManager.cMysteryPrize(cMysteryBoxManager.eMysteryPrizes.PRIZE_MEDIUM_MICROFILMS_CURRENCY, "currency_microfilms", 3, 1),
				};
				// CollectMysteryBox opens the box popup without a purchase, and the drawn prize is
				// kept in the manager's fields.
				boxes.CollectMysteryBox();
				WaitUntil(game, () => Popups.IsPopupActive("popup_mystery_box"), 3f);
				// The id and amount are joined into one string, so a failure shows both.
				Assert.Equal("currency_microfilms 3", boxes.m_CurrentPrizeSoomlaID + " " + boxes.m_CurrentPrizeAmount);
			}
		}
	}
}
