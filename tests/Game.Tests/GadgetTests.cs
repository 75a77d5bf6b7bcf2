// Jobs 4, 5 and 6: collect gems, gadgets and pickups, shoot at an enemy base; then the rules they rest on.
using ElneRex.SaveData;
using ElneRex.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test opens its own session at the hub, and because the class derives from RunTestBase,
	/// xUnit disposes it after every test, which turns collisions back on and resets the time
	/// scale.
	/// </summary>
	public class GadgetTests : RunTestBase
	{
		/// <summary>
		/// Screen labels for the gadget bars, looked up by the gadget's enum value as in "Bar_" +
		/// Bars[(int)boost], so the entries must stay in the order of cBoostsManager.eBoosts.
		/// </summary>
		static readonly string[] Bars = { "JETPACK", "MAGNET", "MULTIPLIER_GADGET", "SLOMO", "CLOAK" };

		/// <summary>
		/// The boosts manager is looked up again through Gm on every use, so a session restarted by
		/// a test is always read through its current game manager.
		/// </summary>
		static cBoostsManager Boosts { get { return Gm.m_BoostsManager; } }

		/// <summary>
		/// The store balance of an item id; the tests read "currency_gems" and "Standard_Drone"
		/// through it.
		/// </summary>
		static int Balance(string id)
		{
			return cFatStoreManager.GetInstance().GetItemBalance(id);
		}

		// The pickup of that gadget put in the runner's way, as a section places it.
		static void PickUp(GameSession game, cBoostsManager.eBoosts boost)
		{
			// The pool of pickups is indexed by the gadget's enum value.
			GameObject pickup = Boosts.m_Pickups[(int)boost].gameObject;
			// Setting the pickup 3 units ahead along the runner's heading puts it in the runner's
			// lane, so running on reaches it.
			pickup.SetActive(true);
			pickup.transform.position = Runner.selfTransform.position + Runner.selfTransform.forward * 3f;
			game.Type("wait 0.5");
			// A collected pickup is switched off, so a pickup still active after half a second
			// means the runner did not collect it.
			Assert.False(pickup.activeSelf);
		}

		// In the hub the equipped runner is swapped in, with its perk.
		static void Equip(GameSession game, cCharacterManager.eRunner runner)
		{
			// The hub swaps in the runner from the saved equipped id; the 2-second wait gives it
			// time, and the check confirms the controller took that runner.
			cSaveDataComponent_Player.GetInstance().GetSaveData().SetEquippedCharacter((int)runner);
			game.Type("wait 2");
			Assert.Equal(runner, Runner.m_CharacterSelected);
		}

		[Fact]
		public void GemsRunOverCountByColourAndAreaAndGoToTheBalanceWhenTheRunEnds()
		{
			// The chained assignment sets both the blue and the red difficulty level to 1 after
			// the boot, so all three colours can be placed early enough for the 500-metre run
			// below.
			using (GameSession game = GameSession.AtHub(tweak: () => cTweakables.m_DifficultyLevelForBlueGems = cTweakables.m_DifficultyLevelForRedGems = 1))
			{
				game.Type("tap TAP_TO_PLAY", "wait 3");
				// Collisions are turned off only after the countdown, so the runner cannot die
				// before it reaches 500 metres.
				cTweakables.m_bRunnerCollisionsDisabled = true;
				RunUntil(game, () => Gm.m_fDistancePerRun > 500f, 40f);

				int white = Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_COLLECTED), blue = Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_COLLECTED);
				int red = Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_RED_COLLECTED), gems = Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_COLLECTED);
				Assert.True(white > 0 && blue > 0 && red > 0);
				// The gem total is the sum of each colour's count times its weight. For example, 3
				// white, 2 blue and 1 red gem give 3·m_GemsPerWhiteGem + 2·m_GemsPerBlueGem +
				// m_GemsPerRedGem.
				Assert.Equal(white * cTweakables.m_GemsPerWhiteGem + blue * cTweakables.m_GemsPerBlueGem + red * cTweakables.m_GemsPerRedGem, gems);
				// Every gem in this run is counted under the jungle totals, and the red ones also
				// get their own jungle count.
				Assert.Equal(white + blue + red, Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_JUNGLE_COLLECTED));
				Assert.Equal(red, Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_RED_JUNGLE_COLLECTED));
				// Each metre is worth a point and each gem 10, 25 or 50 by colour; the check is
				// "at least" because other points can come on top.
				Assert.True(Stat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED) >= (int)Gm.m_fDistancePerRun + white * 10 + blue * 25 + red * 50);
				Assert.Contains(", gems " + gems + ",", game.Session.Screen());
				// Gems collected in a run do not reach the store balance until the run ends.
				Assert.Equal(0, Balance("currency_gems"));

				// Pausing and going home ends the run, and the 2-second wait lets the hub come up.
				game.Type("tap INGAME_PAUSE", "wait 1", "tap PAUSE_HOME", "wait 2");
				Assert.Equal(gems, Balance("currency_gems"));
				// The hub's top bar groups thousands, so 1234 gems show as "1,234".
				Assert.Contains("Top_Bar_Hub/Gems: " + gems.ToString("#,##0"), game.Session.Screen());
			}
		}

		[Fact]
		public void GemMultiplierFractionsCarryOverAndTheGemClonerDoubles()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// The cloner is given before the run starts, so it counts for the whole run.
				cFatStoreManager.GetInstance().GiveItemForFree("Gem_Cloner", 1, "test");
				game.Type("tap TAP_TO_PLAY", "wait 3");
				cSaveDataComponent_Player.GetInstance().GetSaveData().SetTemporaryDiamondMultiplier(1.25f);
				// The temporary multiplier of 1.25 takes effect only once UpdateDiamondMultiplier
				// has read it again.
				Gm.UpdateDiamondMultiplier();
				int gems = Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_COLLECTED);

				Gm.UpdateGemsCollected(cTweakables.m_GemsPerRedGem, cGems.eGemType.RED);
				// The first red gem adds 12.
				Assert.Equal(gems + 12, Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_COLLECTED));
				Assert.Equal(2, Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_RED_COLLECTED));
				Gm.UpdateGemsCollected(cTweakables.m_GemsPerRedGem, cGems.eGemType.RED);
				// The second red gem adds 13, 25 in all. Because the two identical pickups added
				// different amounts, the part lost to rounding on the first is carried to the
				// second.
				Assert.Equal(gems + 25, Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_COLLECTED));
				Assert.Equal(5, Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_RED_COLLECTED));
				Assert.Equal(5, Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_RED_JUNGLE_COLLECTED));

				game.Type("tap INGAME_PAUSE", "wait 1", "tap PAUSE_HOME", "wait 2");
				// The whole 25 reaches the balance when the run ends.
				Assert.Equal(gems + 25, Balance("currency_gems"));
			}
		}

		[Fact]
		public void APickupOnTheTrackRunsItsGadgetWithItsBarForItsTime()
		{
			using (GameSession game = GameSession.AtHub())
			{
				game.Type("tap TAP_TO_PLAY", "wait 3");
				cTweakables.m_bRunnerCollisionsDisabled = true;
				// Passing BOOST_COUNT asks whether any gadget is active. The death test reads it
				// the same way.
				RunUntil(game, () => Boosts.IsBoostActive(cBoostsManager.eBoosts.BOOST_COUNT), 60f);
				cBoostsManager.eBoosts boost = 0;
				while (!Boosts.IsBoostActive(boost)) boost++;
				// A slow-motion pickup does not change the time scale by itself; only its button
				// does, which is why it is tapped here.
				if (boost == cBoostsManager.eBoosts.BOOST_SLOMO)
				{
					Assert.Equal(1f, Time.timeScale);
					game.Type("tap INGAME_SLOMO");
					Assert.Equal(Boosts.m_fSloMoTimeScale, Time.timeScale);
				}

				Assert.Contains("Bar_" + Bars[(int)boost] + ": ", game.Session.Screen());
				float scale = Time.timeScale;
				// RunUntil returns the time waited. Multiplying by the scale taken before the wait
				// gives the gadget's own running time: for example, 12 s waited at a scale of 0.5
				// is 6 s.
				float time = RunUntil(game, () => !Boosts.IsBoostActive(boost), 20f) * scale;
				// The precision of 0 compares whole seconds.
				Assert.Equal(Boosts.m_fBoostTime[(int)boost], time, 0);
				game.Type("wait 1.5");
				Assert.DoesNotContain("Bar_", game.Session.Screen());
				// The in-run buttons slid out of view at the death: not shown and not pressed.
				Assert.DoesNotContain("Count", game.Session.Screen());
				// The slow-motion button is gone, and tapping it is answered with this message.
				Assert.Equal("nothing to tap named 'INGAME_SLOMO'", game.Session.Execute("tap INGAME_SLOMO"));
				// The time scale is back to normal once slow motion has ended.
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void TheBriefcaseOnTheTrackIsCollectedForTheMysteryBox()
		{
			// Setting both distance bounds and the next-possible distance to zero lets a mystery
			// box be placed as soon as the sections allow.
			using (GameSession game = GameSession.AtHub(tweak: () => { cTweakables.m_MysteryBoxMinDist = cTweakables.m_MysteryBoxMaxDist = 0; Gm.m_fNextMysteryBoxPossibleIn = 0f; }))
			{
				game.Type("tap TAP_TO_PLAY", "wait 3");
				cTweakables.m_bRunnerCollisionsDisabled = true;
				RunUntil(game, () => Sections.m_MysteryBox.IsPlaced(), 30f);
				// Placing the box sets the run counter to the spawned-run wait.
				Assert.Equal(cTweakables.m_MysteryBoxSpawnedRunWait, Gm.m_iMysteryBoxRunCount);

				// Once the box is collected, the placed box reference is cleared.
				RunUntil(game, () => Sections.m_MysteryBox.m_PlacedBoxObject == null, 30f);
				Assert.False(Sections.m_MysteryBox.m_Box.activeSelf);
				// Collecting the box moves the run counter to the collected-run wait and adds one
				// box to the count.
				Assert.Equal(cTweakables.m_MysteryBoxCollectedRunWait, Gm.m_iMysteryBoxRunCount);
				Assert.Equal(1, cMysteryBoxManager.GetInstance().GetCurrentBoxCount());
			}
		}

		[Fact]
		public void AMagnetLastsItsUpgradedTimeWithThePerkAndPullsInGemsFromOtherLanes()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// Upgrading the magnet to level 2 adds 2 × m_fTimePerUpgrade to its time.
				cFatStoreManager.GetInstance().UpgradeVirtualGoodToLevel("Upgrade_Magnet", 2, true, "test");
				// The test expects this runner's perk to add 5 s more.
				Equip(game, cCharacterManager.eRunner.AgentRiley);
				game.Type("tap TAP_TO_PLAY", "wait 3");
				cTweakables.m_bRunnerCollisionsDisabled = true;

				PickUp(game, cBoostsManager.eBoosts.BOOST_MAGNET);
				Assert.Equal(1, Stat(cStatsEnum.eIntStats.INTSTAT_BOOST_MAGNET_USED));
				Assert.Contains("Bar_MAGNET: ", game.Session.Screen());
				// The gem is placed after the magnet is active, so it can only be taken by the
				// magnet's pull.
				cGems pulled = PlaceGemTwoLanesOver();
				game.Type("wait 1");
				// A gem pulled in and collected has its renderer turned off, and it counts toward
				// the magnet stat.
				Assert.False(pulled.m_Renderer.enabled);
				Assert.Equal(1, Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_WITH_MAGNET));

				// The extra 1.5 s is the 0.5 s waited inside PickUp plus the 1 s waited above,
				// both spent with the magnet already on. The total must match the base time plus
				// two upgrades plus the perk's 5 s.
				float time = 1.5f + RunUntil(game, () => !Boosts.IsBoostActive(cBoostsManager.eBoosts.BOOST_MAGNET), 25f);
				Assert.Equal(Boosts.m_fBoostTime[(int)cBoostsManager.eBoosts.BOOST_MAGNET] + 2 * Boosts.m_fTimePerUpgrade + 5f, time, 0);
				cGems left = PlaceGemTwoLanesOver();
				game.Type("wait 1");
				// Once the magnet has ended, a gem in another lane stays where it is.
				Assert.True(left.m_Renderer.enabled);
			}
		}

		/// <summary>
		/// Takes a white gem from the pool and puts it under the current section's sets. It is
		/// placed 8 units ahead and 1 unit up, 4 units to the right if the runner is in the left
		/// lane and 4 to the left otherwise. Lanes are 2 units apart, so that is two lanes over.
		/// </summary>
		static cGems PlaceGemTwoLanesOver()
		{
			GameObject gem = Sections.m_PoolManager.GetGem(cGems.eGemType.WHITE);
			gem.SetActive(true);
			gem.transform.parent = Sections.m_MainSection.m_SectionSets.transform;
			gem.transform.position = Runner.selfTransform.position + Runner.selfTransform.forward * 8f + Runner.selfTransform.right * (Runner.m_CurrentLane == cCharacterController.eLane.LANE_LEFT ? 4f : -4f) + Vector3.up;
			return gem.GetComponent<cGems>();
		}

		[Fact]
		public void DeathEndsEveryGadgetWithItsBarAndSlowMotion()
		{
			using (GameSession game = GameSession.AtHub())
			{
				game.Type("tap TAP_TO_PLAY", "wait 3");
				// Collisions stay on in this test, so the blocker placed below can kill the
				// runner.
				PickUp(game, cBoostsManager.eBoosts.BOOST_MAGNET);
				PickUp(game, cBoostsManager.eBoosts.BOOST_MULTIPLIER);
				int score = Stat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED), distance = (int)Gm.m_fDistancePerRun;
				game.Type("wait 1");
				// While the multiplier is on, each metre scores 2. For example, 18 metres run in
				// that second add 36 points.
				Assert.Equal(2 * ((int)Gm.m_fDistancePerRun - distance), Stat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED) - score);
				PickUp(game, cBoostsManager.eBoosts.BOOST_SLOMO);
				Assert.Equal(1f, Time.timeScale);
				game.Type("tap INGAME_SLOMO");
				Assert.Equal(Boosts.m_fSloMoTimeScale, Time.timeScale);
				Assert.Contains("Bar_SLOMO: ", game.Session.Screen());

				// A lane blocker 3 units ahead, with collisions on, kills the runner within the
				// half-second wait.
				PlaceAhead((pool, env) => pool.GetLaneBlocker(env), 3f);
				game.Type("wait 0.5");
				Assert.False(Gm.IsRunnerAlive());
				// No gadget may still be active after death.
				Assert.False(Boosts.IsBoostActive(cBoostsManager.eBoosts.BOOST_COUNT));
				Assert.Equal(1f, Time.timeScale);
				// Death also resets the time scale, the score multiplier and the magnet's trigger.
				Assert.Equal(1f, cSaveDataComponent_Player.GetInstance().GetSaveData().GetScoreMultiplier());
				Assert.False(Runner.m_cRunnerScript.m_GemMagnetTrigger.gameObject.activeSelf);
				game.Type("wait 1.5");
				Assert.DoesNotContain("Bar_", game.Session.Screen());
				// The in-run buttons slid out of view at the death: not shown and not pressed.
				Assert.DoesNotContain("Count", game.Session.Screen());
				Assert.Equal("nothing to tap named 'INGAME_SLOMO'", game.Session.Execute("tap INGAME_SLOMO"));
			}
		}

		[Theory]
		[InlineData(cCharacterManager.eRunner.AgentDash_blocky, true)]
		[InlineData(cCharacterManager.eRunner.JawBone_Wrestler, false)]
		public void ACrateSmashesForPointsWhereTheRunnersPerkSaysSo(cCharacterManager.eRunner runner, bool smashes)
		{
			using (GameSession game = GameSession.AtHub())
			{
				Equip(game, runner);
				game.Type("tap TAP_TO_PLAY", "wait 3");
				int score = Stat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED), distance = (int)Gm.m_fDistancePerRun;
				PlaceAhead((pool, env) => pool.GetDestructibleCrate(env), 3f);
				game.Type("wait 0.5");

				// Only the runner whose perk smashes crates survives the crate.
				Assert.Equal(smashes, Gm.IsRunnerAlive());
				Assert.Equal(smashes ? 1 : 0, Stat(cStatsEnum.eIntStats.INTSTAT_CRATES_SMASHED_JUNGLE));
				if (smashes)
				{
					// The distance points gained meanwhile are taken off, so the remaining gain is
					// the crate's 200. For example, a start of 300, 12 metres run and a score of
					// 512 give 512 − 12 = 500 = 300 + 200.
					Assert.Equal(score + 200, Stat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED) - ((int)Gm.m_fDistancePerRun - distance));
					Assert.Contains("CratePoints: +200", game.Session.Screen());
				}
			}
		}

		[Fact]
		public void ADroneBoughtInTheRunFliesOnItsButtonAndClearsAnObstacle()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// Exactly 500 gems are given, and the balance is 0 after the purchase, so the
				// in-run drone costs 500 here.
				cFatStoreManager.GetInstance().GiveItemForFree("currency_gems", 500, "test");
				// The drone is bought during the intro, 1 s after the tap and before the countdown
				// ends.
				game.Type("tap TAP_TO_PLAY", "wait 1", "tap INGAME_BUY_DRONE");
				Assert.Equal(0, Balance("currency_gems"));
				Assert.Equal(1, Gm.m_DroneUsesLeftForRun);
				// The drone is launched 6 s later, once the run is under way.
				game.Type("wait 6", "tap INGAME_USE_DRONE");

				Assert.True(Runner.IsDroneActivated());
				// Using the drone leaves no "Standard_Drone" in the store balance.
				Assert.Equal(0, Balance("Standard_Drone"));
				Assert.Contains("Bar_DRONE: ", game.Session.Screen());
				GameObject obstacle = PlaceAhead((pool, env) => pool.GetLaneBlocker(env), 5f);
				game.Type("wait 0.5");
				// The drone clears the blocker from the track, and the runner lives even though
				// collisions are still on.
				Assert.False(obstacle.activeSelf);
				Assert.True(Gm.IsRunnerAlive());

				// Collisions are turned off only now, after the cleared blocker has been checked
				// with them on.
				cTweakables.m_bRunnerCollisionsDisabled = true;
				// The 0.5 s already waited since launch is added so that the total can be compared
				// with the drone's whole duration.
				float time = 0.5f + RunUntil(game, () => !Runner.IsDroneActivated(), 20f);
				Assert.Equal(Runner.m_Drone.GetDuration(), time, 0);
				// After one drone in the run, the buy button is no longer offered.
				Assert.Equal("nothing to tap named 'INGAME_BUY_DRONE'", game.Session.Execute("tap INGAME_BUY_DRONE"));
			}
		}

		[Fact]
		public void ShotsAtTheBaseBringTheTanksDownAndDestroyItWithItsBonus()
		{
			using (GameSession game = GameSession.AtHub())
			{
				game.Type("tap TAP_TO_PLAY", "wait 3");
				cTweakables.m_bRunnerCollisionsDisabled = true;
				// The base can take up to 90 s of running to appear.
				RunUntil(game, () => Gm.m_pShootingManager.IsShootingAllowed(), 90f);
				Assert.True(InState("_run_with_gun"));
				// The list is copied because destroyed tanks leave it; the copy keeps every tank
				// for the checks after shooting.
				cShootingDestructible[] tanks = Gm.m_pShootingManager.m_DestructibleList.ToArray();
				Assert.True(tanks.Length > 1);
				// Points besides the shots': the metres run and the gems run over meanwhile.
				System.Func<int> others = () => (int)Gm.m_fDistancePerRun + Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_COLLECTED) * cTweakables.m_WhiteGemsScore
					+ Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_COLLECTED) * cTweakables.m_BlueGemsScore + Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_RED_COLLECTED) * cTweakables.m_RedGemsScore;
				// The starting score with the distance and gem points taken out, so the gain
				// measured later comes only from shots and the base.
				int score = Stat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED) - others();
				game.Type("up");
				// While shooting is allowed, "up" does not make the runner jump.
				Assert.Equal(0, Stat(cStatsEnum.eIntStats.INTSTAT_JUMP));

				// Each "space" fires one shot, and exactly m_NumberOfShots are fired.
				for (int i = 0; i < cTweakables.m_NumberOfShots; i++) game.Type("space");
				Assert.Equal(cTweakables.m_NumberOfShots, Stat(cStatsEnum.eIntStats.INTSTAT_SHOTS_FIRED));
				Assert.Equal(1, Stat(cStatsEnum.eIntStats.INTSTAT_BASES_DESTROYED));
				// Each shot scores 50 and destroying the base adds 2000. For example, 8 shots give
				// 400 + 2000 = 2400.
				Assert.Equal(score + cTweakables.m_NumberOfShots * 50 + 2000, Stat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED) - others());
				// Exactly two tanks show their destroyed model instead of the intact one, and the
				// live list shrinks by those two.
				int down = System.Array.FindAll(tanks, t => t.m_Destroyed.activeSelf && !t.m_Intact.activeSelf).Length;
				Assert.Equal(2, down);
				Assert.Equal(tanks.Length - down, Gm.m_pShootingManager.m_DestructibleList.Count);
				string screen = game.Session.Screen();
				Assert.Contains("ingame_BaseDestroyedPage/Text: Base destroyed!", screen);
				Assert.Contains("Bar_SHOOTING: 100%", screen);
			}
		}
	}
}
