// Jobs 12 "Missions" and 13 "Achievements", and the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElneRex.SaveData;
using ElneRex.Store;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// This class does not derive from RunTestBase, so nothing resets changed statics after a test.
	/// Every test makes its own session.
	/// </summary>
	public class MissionTests
	{
		// What the game printed while this ran.
		internal static string Log(Action action)
		{
			// Console output is sent to a StringWriter while the action runs and is restored in
			// the finally block, even if the action throws. The text caught is returned.
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try { action(); }
			finally { Console.SetOut(console); }
			return log.ToString();
		}

		static int Gems()
		{
			return cFatStoreManager.GetInstance().GetItemBalance("currency_gems");
		}

		static int Stat(cStatsEnum.eIntStats stat)
		{
			// Counts for the run in progress only.
			return cSaveDataComponent_Stats.GetInstance().GetIntStat(stat, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);
		}

		static cMissionManager.cSaveDataMissions Missions()
		{
			return cMissionManager.GetInstance().GetSaveData();
		}

		static float Multiplier()
		{
			return cSaveDataComponent_Player.GetInstance().GetSaveData().GetScoreMultiplier(false);
		}

		[Fact]
		public void JumpsInARunCompleteAMissionAndSkippingTheOthersWithGemsCompletesTheSet()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// The 5000 gems pay for the continues bought in the jump loop and for the two
				// skips below.
				cFatStoreManager.GetInstance().GiveItemForFree("currency_gems", 5000, "test");
				game.Type("wait 1", "tap TAP_TO_PLAY", "wait 3");
				// Jumps until ten are counted, buying a continue after each death.
				while (Stat(cStatsEnum.eIntStats.INTSTAT_JUMP) < 10)
					game.Type(cUIManager.GetInstance().IsPageVisible("GameOver") ? "tap Continue" : "up", "wait 0.8");
				// The run is ended from the pause menu so the missions page can be opened from the
				// hub.
				game.Type("tap INGAME_PAUSE", "wait 1", "tap PAUSE_HOME", "wait 2", "tap SHOW_MISSIONS", "wait 1");
				string screen = game.Session.Screen();
				int gems = Gems();
				Assert.Contains("Mission_Objectives/Set: Set 1, score multiplier x1", screen);
				Assert.Contains("Mission_Objectives/Mission_3: Hop To It: Jump 10 times in one run (10/10) - done", screen);
				Assert.Contains("Mission_Objectives/Mission_1: First Steps: Run 500m in one run (", screen);

				// Each skip is confirmed with Buy. Two skips cost 1000 gems in all, so 500 each.
				game.Type("tap SkipMission", "wait 1", "tap Buy", "wait 1", "tap SkipMission", "wait 1", "tap Buy", "wait 1");
				// All three missions are complete, but the set does not advance while the page is
				// still open.
				Assert.Equal(3, cMissionManager.GetInstance().GetActiveMissionsComplete());
				Assert.Equal(1, Missions().m_CurrentSet);
				Assert.Equal(gems - 1000, Gems());
				// With every mission complete, no skip button is left.
				Assert.Equal("nothing to tap named 'SkipMission'", game.Session.Execute("tap SkipMission"));

				// Leaving the page moves to set 2 with three new active missions. The score
				// multiplier becomes 2 and the set's reward of 150 gems is paid.
				game.Type("back", "wait 1");
				Assert.Equal(2, Missions().m_CurrentSet);
				Assert.Equal(3, Missions().m_MissionsData.Count(m => m != null && m.m_bActive));
				Assert.Equal(2f, Multiplier());
				Assert.Equal(gems - 1000 + 150, Gems());
				screen = game.Session.Screen();
				Assert.Contains("  Title: Mission Set 1", screen);
				Assert.Contains("  Value: x2", screen);

				// The new set, the multiplier and the gems are still there after a restart.
				game.Restart();
				Assert.Equal(2, Missions().m_CurrentSet);
				Assert.Equal(2f, Multiplier());
				Assert.Equal(gems - 1000 + 150, Gems());
				game.Type("tap SHOW_MISSIONS", "wait 1");
				Assert.Contains("Mission_Objectives/Mission_1: Low Profile: Slide 10 times in one run (0/10)", game.Session.Screen());
			}
		}

		[Fact]
		public void AMissionCountsItsBestRunOfItsOwnEventAndTheSetWaitsForAllThree()
		{
			using (GameSession game = GameSession.AtHub())
			{
				cMissionManager manager = cMissionManager.GetInstance();
				// In set 1 the active slots are distance, gems and jumps, in that order.
				cMission distance = manager.GetActiveMission(0), gems = manager.GetActiveMission(1), jumps = manager.GetActiveMission(2);
				cSaveDataComponent_Stats stats = cSaveDataComponent_Stats.GetInstance();
				stats.SetStat(cStatsEnum.eIntStats.INTSTAT_JUMP, cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, 6);
				manager.UpdateMissions();
				// A later run with fewer jumps does not lower the count: the mission keeps its
				// best run, 6.
				stats.SetStat(cStatsEnum.eIntStats.INTSTAT_JUMP, cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, 4);
				manager.UpdateMissions();
				Assert.Equal(6, jumps.GetCurrentCount());
				// 6 jumps fall short of the goal of 10.
				Assert.False(jumps.IsComplete());
				int distanceCount = distance.GetCurrentCount();

				// Looking at friends' scores and sliding are no goals of set 1.
				game.Type("tap Friends", "wait 1", "back", "wait 1");
				// A slide event does not change any of set 1's missions.
				manager.OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE);
				Assert.Equal(6, jumps.GetCurrentCount());
				Assert.Equal(0, gems.GetCurrentCount());
				Assert.Equal(distanceCount, distance.GetCurrentCount());

				stats.SetStat(cStatsEnum.eIntStats.INTSTAT_JUMP, cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, 25);
				manager.UpdateMissions();
				manager.ForceCompleteMission(gems.GetID());
				game.Type("wait 1");
				Assert.True(jumps.IsComplete() && gems.IsComplete());
				// Raising the count to 25 completes the mission, and the count is capped at the
				// goal, so 10 done and 0 remaining.
				Assert.Equal("10 0", jumps.GetCurrentCount() + " " + jumps.GetRemainingCount());
				Assert.Equal(1, Missions().m_CurrentSet);
				// With two of three missions complete, the set and the multiplier stay as they
				// were.
				Assert.Equal(1f, Multiplier());

				game.Restart();
				// The restart makes a new manager, so it is fetched again.
				manager = cMissionManager.GetInstance();
				// The two completions and the distance count are kept across the restart.
				Assert.Equal(2, manager.GetActiveMissionsComplete());
				Assert.Equal(distanceCount, manager.GetActiveMission(0).GetCurrentCount());
				Assert.Equal(1, Missions().m_CurrentSet);
			}
		}

		// Cloud data as the server hands it back: this device's missions changed by "change".
		static void Download(GameSession game, Action<cMissionManager.cSaveDataMissions> change)
		{
			cMissionManager manager = cMissionManager.GetInstance();
			// Serialising and deserialising the live data gives a separate copy, so "change" edits
			// only what is downloaded.
			cMissionManager.cSaveDataMissions data = (cMissionManager.cSaveDataMissions)cSaveDataManager.FromBytes(cSaveDataManager.ToBytes(manager.GetSaveData()));
			change(data);
			// The copy is handed over as base64 under the manager's sync key, in the same form the
			// download handler reads.
			manager.OnDBSyncDownload(new Dictionary<string, object> { { manager.m_DBSyncKey, Convert.ToBase64String(cSaveDataManager.ToBytes(data)) } });
			// The short wait gives the game a frame to apply the download.
			game.Type("wait 0.1");
		}

		[Fact]
		public void CloudMissionsAreTakenOnlyWhenTheyAreFurtherOn()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// "local" is the live save data itself, so writing a count here changes the
				// device's mission directly.
				cMissionManager.cSaveDataMissions local = Missions();
				int distance = local.m_pActiveMissionIndexs[0], gems = local.m_pActiveMissionIndexs[1];
				local.m_MissionsData[distance].m_iCount = 100;

				Download(game, d => d.m_MissionsData[distance].m_iCount = 50);
				// A lower cloud count (50) is ignored.
				Assert.Equal(100, Missions().m_MissionsData[distance].m_iCount);
				Download(game, d => d.m_MissionsData[distance].m_iCount = 200);
				// A higher cloud count (200) replaces the local one and reaches the active
				// mission.
				Assert.Equal(200, Missions().m_MissionsData[distance].m_iCount);
				Assert.Equal(200, cMissionManager.GetInstance().GetActiveMission(0).GetCurrentCount());

				// A completion (a skipped mission, whatever its count) is taken from the download and kept against it.
				Download(game, d => d.m_MissionsData[gems].m_bComplete = true);
				Assert.True(cMissionManager.GetInstance().GetActiveMission(1).IsComplete());
				Download(game, d => d.m_MissionsData[gems].m_bComplete = false);
				Assert.True(cMissionManager.GetInstance().GetActiveMission(1).IsComplete());

				// A later set wins whatever its counts; the score multiplier rises to the set.
				Download(game, d => { d.m_CurrentSet = 3; for (int i = 0; i < 3; i++) d.SetActiveMissionID(i, 7 + i); });
				Assert.Equal(3, Missions().m_CurrentSet);
				Assert.Equal("Gem Collector", cMissionManager.GetInstance().GetActiveMission(0).GetName());
				Assert.Equal(3f, Multiplier());
				// A download at an earlier set is ignored.
				Download(game, d => d.m_CurrentSet = 2);
				Assert.Equal(3, Missions().m_CurrentSet);
			}
		}

		[Fact]
		public void UpgradingAGadgetReportsItsAchievementToThePlatformAndKeepsIt()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// The 1000 gems pay for the jetpack upgrade bought in the shop.
				cFatStoreManager.GetInstance().GiveItemForFree("currency_gems", 1000, "test");
				game.Type("wait 1", "tap SHOP", "wait 1", "tap Buy_Upgrade_Jetpack", "wait 1", "tap Back", "wait 1", "tap Settings", "wait 1", "tap MORE_SETTINGS", "wait 1");
				// Opening the platform's achievements prints each reported achievement as "[id,
				// progress]". The console is caught to find the upgrade's entry at 100.
				string log = Log(() => game.Type("tap VIEW_NATIVE_SOCIAL_ACHIEVEMENTS"));
				Assert.Contains("[" + cAchievements.achievementIDs[(int)cAchievements.eAchievements.ACHIEVEMENT_TECH_ENHANCEMENT] + ", 100]", log);

				game.Restart();
				float[] progress = cAchievementManager.GetInstance().GetSaveData().m_AchievementProgressData;
				Assert.Equal(100f, progress[(int)cAchievements.eAchievements.ACHIEVEMENT_TECH_ENHANCEMENT]);
				// The full-kit achievement stays at 0 after the one upgrade.
				Assert.Equal(0f, progress[(int)cAchievements.eAchievements.ACHIEVEMENT_FULLY_EQUIPPED]);
			}
		}

		[Fact]
		public void CloudAchievementProgressOnlyEverRaisesItAndIsReported()
		{
			// A plain start, not AtHub, is enough here because only the achievement manager is
			// used.
			using (GameSession game = new GameSession())
			{
				game.Start();
				cAchievementManager achievements = cAchievementManager.GetInstance();
				// This value is read back as 50 below, which is higher than the server's 30, so it
				// is kept.
				achievements.SetAchievementProgress(cAchievements.eAchievements.ACHIEVEMENT_KUDOS, 0.5f);
				List<object> server = new List<object>();
				// The server list mixes boxed longs and doubles, and both types are read as
				// progress.
				for (int i = 0; i < (int)cAchievements.eAchievements.ACHIEVEMENT_COUNT; i++) server.Add(0L);
				server[(int)cAchievements.eAchievements.ACHIEVEMENT_OH_BURN] = 80.0;
				server[(int)cAchievements.eAchievements.ACHIEVEMENT_KUDOS] = 30L;
				// A newer build's list has more achievements than this one knows.
				server.Add(90.0);
				// The list goes under the manager's sync key without base64 encoding.
				achievements.OnDBSyncDownload(new Dictionary<string, object> { { achievements.m_DBSyncKey, server } });

				float[] progress = achievements.GetSaveData().m_AchievementProgressData;
				// The server's higher 80 raises the local 0.
				Assert.Equal(80f, progress[(int)cAchievements.eAchievements.ACHIEVEMENT_OH_BURN]);
				Assert.Equal(50f, progress[(int)cAchievements.eAchievements.ACHIEVEMENT_KUDOS]);
				// ShowAchievements is called directly, and its printed report must include the
				// raised progress.
				string log = Log(ElneRex.FFSocial.cNativeSocial.Agent.ShowAchievements);
				Assert.Contains("[" + cAchievements.achievementIDs[(int)cAchievements.eAchievements.ACHIEVEMENT_OH_BURN] + ", 80]", log);
			}
		}
	}
}
