// Job 14 "Progress kept" and the stat periods every run counts, through the save components the start builds.
using ElneRex.FFSocial;
using ElneRex.SaveData;
using ElneRex.Store;
using Xunit;
using Stat = cStatsEnum.eIntStats;
using Period = cStatsEnum.eStatPeriod;

namespace Game.Tests
{
	public class SaveTests
	{
		/// <summary>
		/// Calls GetInstance on every use, so after game.Restart each read goes to whichever stats
		/// component is current then, not one held from before.
		/// </summary>
		static cSaveDataComponent_Stats Stats { get { return cSaveDataComponent_Stats.GetInstance(); } }

		[Fact]
		public void StatsSettingsBalancesItemsAndMissionsComeBackFromTheSaveFile()
		{
			using (GameSession game = GameSession.AtHub())
			{
				Stats.IncrementStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_ALL_TIME, 40);
				Stats.HighScoreStat(Stat.INTSTAT_HIGH_TIME_SLIDING, Period.STATPERIOD_ALL_TIME, 7);
				cSaveDataComponent_Player.cSaveDataPlayer player = cSaveDataComponent_Player.GetInstance().GetSaveData();
				player.SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_SFX_DISABLED, true);
				player.SetScoreMultiplier(3f);
				cFatStoreManager.GetInstance().GiveItemForFree("currency_gems", 900, "test");
				// The 400 gems expected after the restart are the 900 given here less what this
				// purchase took, so a change to the drone's price or to the starting gems changes
				// that number.
				cFatStoreManager.GetInstance().StartPurchaseItem("Standard_Drone", false);
				cMissionManager.GetInstance().ForceCompleteMission(1);
				// The save is written before the restart because every value asserted afterwards
				// must come back from the save file.
				cSaveDataManager.GetInstance().SaveGame();

				game.Restart();

				Assert.Equal(40, Stats.GetIntStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_ALL_TIME));
				Assert.Equal(7, Stats.GetIntStat(Stat.INTSTAT_HIGH_TIME_SLIDING, Period.STATPERIOD_ALL_TIME));
				// Fetched again so the checks read what the restarted game loaded, not the object
				// held from before.
				player = cSaveDataComponent_Player.GetInstance().GetSaveData();
				Assert.True(player.GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_SFX_DISABLED));
				// The saved SFX_DISABLED setting alone turns the sound flag off after the restart;
				// nothing is tapped.
				Assert.False(cGameManager.GetInstance().m_bSoundEnabled);
				Assert.Equal(3f, player.GetScoreMultiplier(false));
				Assert.Equal(400, cFatStoreManager.GetInstance().GetItemBalance("currency_gems"));
				Assert.Equal(1, cFatStoreManager.GetInstance().GetItemBalance("Standard_Drone"));
				Assert.True(cMissionManager.GetInstance().GetMissionFromID(1).IsComplete());
				// Mission 2 stays incomplete, so only the mission forced complete comes back as
				// done.
				Assert.False(cMissionManager.GetInstance().GetMissionFromID(2).IsComplete());
			}
		}

		[Fact]
		public void IncrementsReachTheirPeriodsAndARunStartClearsTheRunPeriods()
		{
			using (GameSession game = GameSession.AtHub())
			{
				Stats.IncrementStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_CURRENT_GAME, 60);
				Stats.IncrementStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_ALL_TIME, 5);
				// Read first because the session may already hold runs; the check below only needs
				// the count to grow by exactly 2.
				int runs = Stats.GetIntStat(Stat.INTSTAT_RUNS_STARTED, Period.STATPERIOD_MISSION_STATS);
				Stats.IncrementStatAllPeriods(Stat.INTSTAT_RUNS_STARTED, 2);
				Assert.Equal(60, Stats.GetIntStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_CURRENT_GAME));
				// A current-game increment also reaches the mission period, while all time holds
				// only the 5 added to it directly.
				Assert.Equal(60, Stats.GetIntStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_MISSION_STATS));
				Assert.Equal(5, Stats.GetIntStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_ALL_TIME));
				Assert.Equal(runs + 2, Stats.GetIntStat(Stat.INTSTAT_RUNS_STARTED, Period.STATPERIOD_MISSION_STATS));
				// The COUNT member gives 0 here, not a sum of the other periods.
				Assert.Equal(0, Stats.GetIntStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_COUNT));

				// Mission 2 of the first set, 100 gems in one run, counts the current-game gems through the mission period.
				Stats.IncrementStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_CURRENT_GAME, 40);
				// UpdateMissions is what checks the counts: 60 + 40 = 100 current-game gems meets
				// mission 2.
				cMissionManager.GetInstance().UpdateMissions();
				Assert.True(cMissionManager.GetInstance().GetMissionFromID(2).IsComplete());

				// Starting a run resets the current-game and mission periods to 0, keeps the
				// all-time 5 and counts this run once.
				game.Type("tap TAP_TO_PLAY", "wait 0.1");
				Assert.Equal(0, Stats.GetIntStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_CURRENT_GAME));
				Assert.Equal(0, Stats.GetIntStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_MISSION_STATS));
				Assert.Equal(5, Stats.GetIntStat(Stat.INTSTAT_GEMS_COLLECTED, Period.STATPERIOD_ALL_TIME));
				Assert.Equal(1, Stats.GetIntStat(Stat.INTSTAT_RUNS_STARTED, Period.STATPERIOD_CURRENT_GAME));
				// The first start's tutorial, the two added and this run.
				Assert.Equal(4, Stats.GetIntStat(Stat.INTSTAT_RUNS_STARTED, Period.STATPERIOD_ALL_TIME));
			}
		}

		[Fact]
		public void HighAndLowScoresChangeOnlyOnAStrictImprovement()
		{
			using (GameSession game = GameSession.AtHub())
			{
				Stat slide = Stat.INTSTAT_HIGH_TIME_SLIDING;
				// True only on a strictly higher value: 9 over 0 sets it, a second 9 and then 4
				// leave it at 9.
				Assert.True(Stats.HighScoreStat(slide, Period.STATPERIOD_CURRENT_GAME, 9));
				Assert.False(Stats.HighScoreStat(slide, Period.STATPERIOD_CURRENT_GAME, 9));
				Assert.False(Stats.HighScoreStat(slide, Period.STATPERIOD_CURRENT_GAME, 4));
				Assert.Equal(9, Stats.GetIntStat(slide, Period.STATPERIOD_CURRENT_GAME));
				Assert.Equal(9, Stats.GetIntStat(slide, Period.STATPERIOD_MISSION_STATS));
				Assert.Equal(0, Stats.GetIntStat(slide, Period.STATPERIOD_ALL_TIME));

				// 12 beats the current-game 9 and the all-time 0, so it is written and true is
				// returned; the same 12 again returns false.
				Assert.True(Stats.HighScoreStatCheckAllPeriods(slide, 12));
				Assert.Equal(12, Stats.GetIntStat(slide, Period.STATPERIOD_ALL_TIME));
				Assert.False(Stats.HighScoreStatCheckAllPeriods(slide, 12));

				// A stored low score of 0 is only beaten by a negative one.
				Assert.False(Stats.LowScoreStatCheckAllPeriods(Stat.INTSTAT_BOOST_CLOAK_USED, 5));
				Assert.True(Stats.LowScoreStatCheckAllPeriods(Stat.INTSTAT_BOOST_CLOAK_USED, -5));
				Assert.Equal(-5, Stats.GetIntStat(Stat.INTSTAT_BOOST_CLOAK_USED, Period.STATPERIOD_ALL_TIME));
			}
		}
	}
}
