// Jobs 8-11: continue after death, pause and resume, the tutorial run and the airdrop start, through the start's builders and typed commands.
using ElneRex.SaveData;
using ElneRex.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FlowTests
	{
		/// <summary>
		/// The manager is looked up through GetInstance on every use instead of being kept in a
		/// field, so each read sees whatever instance is current at that moment, including after
		/// game.Restart.
		/// </summary>
		static cGameManager Gm { get { return cGameManager.GetInstance(); } }

		static bool Visible(string page) { return cUIManager.GetInstance().IsPageVisible(page); }

		static int Balance(string id) { return cFatStoreManager.GetInstance().GetItemBalance(id); }

		static bool TutorialPlayed()
		{
			return cSaveDataComponent_Player.GetInstance().GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_PLAYED_TUTORIAL);
		}

		// Runs the game in short steps until the condition holds or the time is up.
		static void WaitUntil(GameSession game, System.Func<bool> condition, float seconds)
		{
			// The condition is checked before each 0.25 s step, so a condition that is already
			// true costs no step. With 15 s, at most 60 steps run (t = 0, 0.25 … 14.75).
			for (float t = 0f; t < seconds && !condition(); t += 0.25f) game.Type("wait 0.25");
			// The condition is checked once more after the loop, so a timeout fails the test, with
			// the game's screen dump in the message to show where it stood.
			Assert.True(condition(), "still waiting after " + seconds + " s " + game.Session.Screen());
		}

		// On seed 1 a runner who keeps to the left lane hits a barrel; the continue offer follows.
		static void PlayIntoTheBarrel(GameSession game)
		{
			game.Type("tap TAP_TO_PLAY", "wait 3", "left", "up");
			WaitUntil(game, () => Visible("GameOver"), 15f);
		}

		static void WaitForLesson(GameSession game, cTutorialManager.eInput input)
		{
			// The stage is waited for first and the asked input is checked after it, so a lesson
			// that asks for a different input fails at once instead of being waited through.
			WaitUntil(game, () => Gm.m_TutorialManager.m_Stage == cTutorialManager.eStage.WAIT_FOR_INPUT, 10f);
			Assert.Equal(input, Gm.m_TutorialManager.m_WaitForInput);
		}

		[Fact]
		public void WatchingTheVideoResurrectsTheRunnerWhoRunsOn()
		{
			using (GameSession game = GameSession.AtHub())
			{
				PlayIntoTheBarrel(game);
				// This is the distance at the moment of death, the baseline for proving below that
				// the revived runner covers more ground.
				float deathDistance = Gm.m_fDistancePerRun;
				Assert.Contains("GameOver/Video: Watch a video to continue", game.Session.Screen());

				// Pressed in the offer's last second: the full-screen ad pauses the app, so the offer does not run out under it.
				game.Type("wait 4.4");
				Assert.True(Visible("GameOver"));
				// Half a second after the tap, the ad must already be showing with the game paused
				// underneath it.
				game.Type("tap WatchVideo", "wait 0.5");
				Assert.True(Gm.IsAdShowing());
				Assert.True(Gm.IsGamePaused());
				game.Type("wait 0.4");
				Assert.False(Visible("Results_Results"));
				// MissionTests.Log returns what was logged during the 6 s wait, and that must hold
				// the analytics event for a watched continue.
				Assert.Contains("Analytics: Continue {Type=Watched, Watched=1, ", MissionTests.Log(() => game.Type("wait 6")));
				Assert.False(Visible("Results_Results"));

				Assert.True(Gm.m_bVideoContinueUsed);
				Assert.Equal(1, Gm.GetContinuesUsed());
				Assert.Equal(0, Gm.GetPaidContinuesUsed());
				Assert.True(Gm.IsRunnerAliveAndRunnerMode());
				// Being more than 20 m past the death point shows the runner ran on, not just that
				// it was revived in place.
				Assert.True(Gm.m_fDistancePerRun > deathDistance + 20f);

				WaitUntil(game, () => Visible("GameOver"), 20f);
				// With m_bVideoContinueUsed set, the second death no longer offers the video.
				Assert.DoesNotContain("Watch a video", game.Session.Screen());
			}
		}

		[Fact]
		public void PaidContinueCostsDoubleTheNextTimeAndIsRefusedWithoutTheGems()
		{
			// Going by the balances checked below, the run starts with 600 gems. The first
			// continue at 250 leaves 350, which is less than the 500 asked the second time.
			using (GameSession game = GameSession.AtHub(600))
			{
				PlayIntoTheBarrel(game);
				Assert.Contains("GameOver/Price: 250", game.Session.Screen());

				game.Type("tap Continue", "wait 4");
				Assert.Equal(1, cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INTSTAT_DEATHS, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME));
				Assert.Equal(350, Balance("currency_gems"));
				Assert.Equal(250, cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INTSTAT_GEMS_SPENT, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME));
				Assert.True(Gm.IsRunnerAliveAndRunnerMode());

				WaitUntil(game, () => Visible("GameOver"), 20f);
				// The second paid continue is priced at double the first: 2 × 250 = 500.
				Assert.Contains("GameOver/Price: 500", game.Session.Screen());
				game.Type("tap Continue", "wait 6");

				// With 350 gems against a 500 price the purchase is refused. The not-enough-gems
				// popup shows, the balance is untouched and the runner stays dead behind the
				// offer.
				Assert.True(cPopupManager.GetInstance().IsPopupActive("popup_not_enough_gems"));
				Assert.Equal(350, Balance("currency_gems"));
				Assert.False(Gm.IsRunnerAlive());
				Assert.True(Visible("GameOver"));
			}
		}

		[Fact]
		public void GoldAgentDashContinuesFreeOnceThenPaysTheBasePrice()
		{
			using (GameSession game = GameSession.AtHub())
			{
				cFatStoreManager.GetInstance().GiveItemForFreeIfNotOwned("AgentDash_Gold", "test", true);
				cSaveDataComponent_Player.GetInstance().GetSaveData().SetEquippedCharacter((int)cCharacterManager.eRunner.AgentDash_Gold);
				// The test waits until the controller reports the gold runner ready, so the run
				// below starts with that runner.
				WaitUntil(game, () => Gm.GetCharacterController().IsCharacterReady() && Gm.GetCharacterController().m_CharacterSelected == cCharacterManager.eRunner.AgentDash_Gold, 10f);

				PlayIntoTheBarrel(game);
				string screen = game.Session.Screen();
				Assert.Contains("GameOver/Perk: Free!", screen);
				Assert.DoesNotContain("GameOver/Price", screen);

				game.Type("tap Continue", "wait 4");
				Assert.True(Gm.IsRunnerAliveAndRunnerMode());
				Assert.Equal(0, Gm.GetPaidContinuesUsed());

				WaitUntil(game, () => Visible("GameOver"), 20f);
				screen = game.Session.Screen();
				// On the second death the perk is spent and 250 is asked, the same base price as a
				// first paid continue in the test above.
				Assert.Contains("GameOver/Price: 250", screen);
				Assert.DoesNotContain("GameOver/Perk", screen);
			}
		}

		[Fact]
		public void BackgroundFreezesTheRunAndForegroundCountsDownBeforePlayGoesOn()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// Four seconds into the run the app goes to the background. The distance is read a
				// second later and again after one more second, so equal readings show the run is
				// frozen.
				game.Type("tap TAP_TO_PLAY", "wait 4", "background", "wait 1");
				float distance = Gm.m_fDistancePerRun;
				game.Type("wait 1");
				Assert.True(Gm.IsGamePaused());
				Assert.Equal(distance, Gm.m_fDistancePerRun);
				// The switch to the background is counted once in the all-time stats.
				Assert.Equal(1, cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INTSTAT_TIMES_APPLICATION_PAUSED, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME));

				game.Type("foreground", "wait 1");
				Assert.True(Visible("ingame_321GO_Page"));
				Assert.True(Gm.IsGamePaused());
				Assert.Equal(distance, Gm.m_fDistancePerRun);

				game.Type("wait 3");
				Assert.False(Gm.IsGamePaused());
				Assert.True(Gm.m_fDistancePerRun > distance + 10f);
			}
		}

		[Fact]
		public void PauseButtonHoldsThroughTheAppSwitchResumeCountsDownAndQuitReturnsToTheHub()
		{
			using (GameSession game = GameSession.AtHub())
			{
				game.Type("tap TAP_TO_PLAY", "wait 4", "tap INGAME_PAUSE", "wait 1");
				float distance = Gm.m_fDistancePerRun;
				game.Type("background", "foreground", "wait 2");
				// Paused with the button, the pause page survives the app switch and no countdown
				// starts, unlike the plain background case above.
				Assert.True(Visible("pause_ui_page"));
				Assert.False(Visible("ingame_321GO_Page"));
				Assert.Equal(distance, Gm.m_fDistancePerRun);

				game.Type("tap Resume", "wait 1");
				Assert.True(Visible("ingame_321GO_Page"));
				game.Type("wait 3");
				Assert.True(Gm.m_fDistancePerRun > distance + 10f);

				game.Type("tap INGAME_PAUSE", "wait 1", "tap PAUSE_HOME", "wait 3");
				// Quitting from pause lands on the hub with no popups and the run reported as hub,
				// out of runner mode and not paused.
				Assert.StartsWith("pages: HUB, Top_Bar_Hub\npopups: -\nrun: hub", game.Session.Screen());
				Assert.False(Gm.IsRunnerMode());
				Assert.False(Gm.IsGamePaused());
			}
		}

		[Fact]
		public void ForegroundLeavesTheRunPausedWhileAPopupIsUp()
		{
			using (GameSession game = GameSession.AtHub(1000))
			{
				// The multiplier takes every gem, so the airdrop offered beside it can't be paid for.
				game.Type("tap TAP_TO_PLAY", "wait 0.5", "tap INGAME_PLUS_5_MULTIPLIER", "wait 0.5", "tap INGAME_AIRDROP", "wait 3");
				Assert.True(cPopupManager.GetInstance().IsPopupActive("popup_not_enough_gems"));
				Assert.True(Gm.IsRunnerAliveAndRunnerMode());

				game.Type("background", "foreground", "wait 2");
				// The distance is read two seconds after the app comes back and compared a second
				// later. With the popup still up, the run stays frozen and no countdown page
				// appears.
				float distance = Gm.m_fDistancePerRun;
				game.Type("wait 1");
				Assert.True(Gm.IsGamePaused());
				Assert.False(Visible("ingame_321GO_Page"));
				Assert.Equal(distance, Gm.m_fDistancePerRun);

				game.Type("tap Cancel", "wait 4");
				Assert.False(Gm.IsGamePaused());
				Assert.True(Gm.m_fDistancePerRun > distance + 10f);
			}
		}

		[Fact]
		public void FirstStartTutorialWaitsForEachAskedInputThenIsSavedAsPlayed()
		{
			// The session is created with new and Start instead of AtHub, so play begins at the
			// tutorial's first lesson.
			using (GameSession game = new GameSession())
			{
				game.Start();
				WaitForLesson(game, cTutorialManager.eInput.SWIPE_LEFT);
				float distance = Gm.m_fDistancePerRun;
				// Wrong inputs for the SWIPE_LEFT lesson leave it waiting, and the distance stays
				// frozen for the two seconds that follow.
				game.Type("right", "up", "wait 2");
				Assert.Equal(cTutorialManager.eStage.WAIT_FOR_INPUT, Gm.m_TutorialManager.m_Stage);
				Assert.Equal(distance, Gm.m_fDistancePerRun);

				// The right input is applied as well as accepted: the runner moves into the left
				// lane.
				game.Type("left");
				Assert.Equal(cCharacterController.eLane.LANE_LEFT, Gm.GetCharacterController().m_CurrentLane);
				WaitForLesson(game, cTutorialManager.eInput.SWIPE_RIGHT);
				game.Type("right");
				WaitForLesson(game, cTutorialManager.eInput.SWIPE_UP);
				game.Type("up");
				WaitForLesson(game, cTutorialManager.eInput.SWIPE_DOWN);
				game.Type("down");
				WaitForLesson(game, cTutorialManager.eInput.TAP_SLOMO);
				game.Type("tap INGAME_SLOMO");
				// The last lesson, a tap on INGAME_SLOMO, ends the tutorial back at the hub within
				// 20 s.
				WaitUntil(game, () => Visible("HUB"), 20f);

				Assert.True(Gm.IsRunnerAlive());
				Assert.True(TutorialPlayed());
				// After a restart the saved flag keeps the tutorial off, and the game opens at the
				// hub instead of in a run.
				game.Restart();
				Assert.True(Visible("HUB"));
				Assert.False(Gm.m_TutorialManager.m_bTutorialEnabled);
				Assert.False(Gm.IsRunnerMode());
			}
		}

		[Fact]
		public void TutorialQuitFromPauseCountsAsPlayedAndTheSettingsButtonRunsItAgain()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				WaitForLesson(game, cTutorialManager.eInput.SWIPE_LEFT);
				game.Type("tap INGAME_PAUSE", "wait 1", "tap PAUSE_HOME", "wait 3");
				Assert.True(TutorialPlayed());
				Assert.StartsWith("pages: HUB, Top_Bar_Hub", game.Session.Screen());
				PlayIntoTheBarrel(game);
				// Declining the continue, then pressing back until no popup is left, clears
				// whatever the run's end put up before Home is tapped.
				game.Type("tap NoThanks", "wait 1");
				while (cPopupManager.GetInstance().AreAnyPopupsActive()) game.Type("back", "wait 1");
				game.Type("tap Home", "wait 1");

				// Started again after a run, the tutorial scores from 0.
				game.Type("tap Settings", "wait 1", "tap TUTORIAL", "wait 1");
				// The first screen line lists only InGame, so the tutorial starts straight in a
				// run from the settings page.
				Assert.Equal("pages: InGame", game.Session.Screen().Split('\n')[0]);
				// The score must equal the whole metres run: 37.6 m gives 'distance 37m, score
				// 37,' because the cast drops the fraction from both.
				Assert.Contains("distance " + (int)Gm.m_fDistancePerRun + "m, score " + (int)Gm.m_fDistancePerRun + ",", game.Session.Screen());
				Assert.True(Gm.m_TutorialManager.m_bTutorialEnabled);
				WaitForLesson(game, cTutorialManager.eInput.SWIPE_LEFT);
			}
		}

		[Fact]
		public void AirdropBoughtAtTheRunStartDropsTheRunnerFromTheAirAndLandsFurtherOn()
		{
			using (GameSession game = GameSession.AtHub(1000))
			{
				game.Type("tap TAP_TO_PLAY", "wait 1", "tap INGAME_AIRDROP", "wait 1");

				// With no boost owned, the airdrop is paid in gems: 1000 less 750 leaves 250.
				Assert.Equal(250, Balance("currency_gems"));
				Assert.Equal(0, Balance("Boost_AirDrop"));
				Assert.True(Gm.m_bStartInAirDrop);
				Assert.True(Gm.GetCharacterController().selfTransform.position.y > 10f);
				cSaveDataComponent_Stats stats = cSaveDataComponent_Stats.GetInstance();
				Assert.Equal(1, stats.GetIntStat(cStatsEnum.eIntStats.INTSTAT_AIRDROPS_USED, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME));
				Assert.Equal(1, stats.GetIntStat(cStatsEnum.eIntStats.INTSTAT_AIRDROPS_JUNGLE, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME));

				WaitUntil(game, () => !Gm.m_bStartInAirDrop, 15f);
				// The runner is back on the ground, to two decimal places, once the flag clears.
				Assert.Equal(0f, Gm.GetCharacterController().selfTransform.position.y, 2);
				Assert.True(Gm.IsRunnerAliveAndRunnerMode());
				Assert.True(Gm.m_fDistancePerRun > 200f);
				// The offer slid out of view after its 5 s: a tap buys no second drop.
				Assert.Equal("nothing to tap named 'INGAME_AIRDROP'", game.Session.Execute("tap INGAME_AIRDROP"));
			}
		}

		[Fact]
		public void OwnedAirdropIsUsedBeforeAnyGems()
		{
			using (GameSession game = GameSession.AtHub(1000))
			{
				// One owned boost is given before the run, so the tap should spend it instead of
				// gems.
				cFatStoreManager.GetInstance().GiveItemForFree("Boost_AirDrop", 1, "test");
				game.Type("tap TAP_TO_PLAY", "wait 1", "tap INGAME_AIRDROP", "wait 1");

				Assert.Equal(0, Balance("Boost_AirDrop"));
				Assert.Equal(1000, Balance("currency_gems"));
				Assert.True(Gm.m_bStartInAirDrop);
				// Landed, so the runner's collisions are on again for the next test's start.
				WaitUntil(game, () => !Gm.m_bStartInAirDrop, 15f);
			}
		}
	}
}
