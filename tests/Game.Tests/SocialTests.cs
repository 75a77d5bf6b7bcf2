// Jobs 21 "Leaderboards and friends", 22 "Share, sync, messages", 23 "Rate prompt", 24 "Ads and analytics", and their rules.
using System;
using System.IO;
using ElneRex.FFSocial;
using ElneRex.SaveData;
using ElneRex.Store;
using ElneRex.Sync;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SocialTests : IDisposable
	{
		/// <summary>
		/// xUnit disposes each test's instance, so the static server clock offset shifted by the
		/// weekly tests is set back to 0 before the next test.
		/// </summary>
		public void Dispose()
		{
			cFFDatabaseController.m_ServerClockOffsetSeconds = 0.0;
		}

		/// <summary>
		/// The period defaults to the current game.
		/// </summary>
		static int Stat(cStatsEnum.eIntStats stat, cStatsEnum.eStatPeriod period = cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME)
		{
			return cSaveDataComponent_Stats.GetInstance().GetIntStat(stat, period);
		}

		static bool Visible(string page)
		{
			return cUIManager.GetInstance().IsPageVisible(page);
		}

		// A run from the hub or the results ("tap TAP_TO_PLAY", "tap Retry") up to the continue offer, which is declined.
		static void Run(GameSession game, string start)
		{
			// After 3 s the loop polls once a second until GameOver is visible, then declines the
			// continue.
			game.Type(start, "wait 3");
			while (!Visible("GameOver")) game.Type("wait 1");
			game.Type("tap NoThanks", "wait 1");
		}

		// Closes the popups over the results page.
		static void ClosePopups(GameSession game)
		{
			while (cPopupManager.GetInstance().AreAnyPopupsActive()) game.Type("back", "wait 1");
		}

		static int Gems()
		{
			return cFatStoreManager.GetInstance().GetItemBalance("currency_gems");
		}

		[Fact]
		public void FriendsAreChasedInARunAndLastWeeksPlaceWinsItsPrizeOnce()
		{
			using (GameSession game = new GameSession())
			{
				// The friend to chase is left out in low scene quality.
				game.Start();
				// The tutorial is marked played and HIGH quality set before the restart, so the
				// restart goes to the hub and keeps the friend to chase.
				cSaveDataComponent_Player.GetInstance().GetSaveData().SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_PLAYED_TUTORIAL, true);
				cSaveDataComponent_Player.GetInstance().SceneQuality = (int)Quality.eSceneQuality.HIGH;
				game.Restart();
				// The signed-in player's friends, as the user wrote them for the Facebook stand-in.
				int week = cFFDatabaseController.GetWeekNumber();
				File.WriteAllText(Path.Combine(Application.persistentDataPath, "friends.json"),
					"{\"Ann\": {\"Main|all\": 50, \"Main|" + week + "\": 50}, \"Bob\": {\"Main|all\": 150, \"Main|" + week + "\": 150}}");
				// Before signing in only the player counts among the social players.
				Assert.Equal(1, cSocialPlayerManager.GetInstance().GetNumberOfSocialPlayersForSocialService(new[] { eSocialType.SOCIAL_SELF, eSocialType.SOCIAL_FACEBOOK }));
				game.Type("tap Settings", "wait 1", "tap Facebook", "tap Back", "wait 1", "tap TAP_TO_PLAY", "wait 3");
				// Ann, the lower of the two written scores, is shown first; after the move left
				// and 3 s it is Bob.
				Assert.Contains("InGame/FriendName: Ann", game.Session.Screen());
				game.Type("left", "wait 3");
				Assert.Contains("InGame/FriendName: Bob", game.Session.Screen());
				game.Type("wait 4", "tap NoThanks", "wait 1", "back", "wait 1", "back", "wait 1", "tap Home", "wait 1");
				int score = cSocialPlayerManager.GetInstance().GetMe().GetHighscore("Main");
				Assert.Contains("HUB/Highscore: " + score, game.Session.Screen());
				// The sign-in is kept: the next start has the friends again.
				game.Restart();
				// 3 is the player plus Ann and Bob.
				Assert.Equal(3, cSocialPlayerManager.GetInstance().GetNumberOfSocialPlayersForSocialService(new[] { eSocialType.SOCIAL_SELF, eSocialType.SOCIAL_FACEBOOK }));

				// The offset leaves 90 s of the week; after one more second the countdown reads 0
				// days, 0 hours, 1 minute.
				cFFDatabaseController.m_ServerClockOffsetSeconds = cFFDatabaseController.GetInstance().GetTimeLeftThisWeek() - 90;
				game.Type("wait 1");
				Assert.Contains("HUB/WeeklyCountdown: 00:00:01:", game.Session.Screen());

				int gems = Gems();
				// Another 100 s puts the clock 10 s into the next week, so 6 days 23 hours 59
				// minutes remain and last week's result popup opens.
				cFFDatabaseController.m_ServerClockOffsetSeconds += 100;
				game.Type("wait 1");
				string screen = game.Session.Screen();
				Assert.Contains("HUB/WeeklyCountdown: 06:23:59:", screen);
				Assert.Contains("popups: popup_weekly_leaderboard", screen);
				Assert.Contains("popup_weekly_leaderboard/Reward: You've won 500 Gems", screen);
				// With Bob's 150 above, the player is second of three, which wins 500 gems.
				Assert.Contains("popup_weekly_leaderboard/Position: 2\n  popup_weekly_leaderboard/Name: Me\n  popup_weekly_leaderboard/Score: " + score, screen);
				game.Type("tap Close", "wait 1");
				Assert.Equal(gems + 500, Gems());
				game.Type("tap Friends", "wait 1");
				Assert.Contains("Friends_Leaderboard/Name: Bob", game.Session.Screen());
				// Opening the friends leaderboard gives nothing again; the prize came once, on
				// Close.
				Assert.Equal(gems + 500, Gems());
			}
		}

		[Fact]
		public void TheWeeklyPrizeGoesByPlaceWithThreePlayersAtLeastAndIsGivenOnce()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				cWeeklyTournamentManager weekly = cWeeklyTournamentManager.GetInstance();
				string item;
				int amount;
				Assert.Equal(3, weekly.GetMinNumberOfPlayersNeededForReward());
				// The first argument is the place and the second the number of players: 2 players
				// are under the minimum of 3, and place 4 gets nothing even among 10.
				Assert.False(weekly.GiveAward(1, 2, out item, out amount));
				Assert.False(weekly.GiveAward(4, 10, out item, out amount));
				Assert.True(weekly.GiveAward(3, 3, out item, out amount));
				Assert.Equal("currency_gems 500", item + " " + amount);
				// First place among 3 players wins 2500 gems, third place 500.
				Assert.True(weekly.GiveAward(1, 3, out item, out amount));
				Assert.Equal("currency_gems 2500", item + " " + amount);

				int gems = Gems();
				// Called twice, yet the gems grow only once, by the 2500 of the last award.
				weekly.ActuallyGiveReward();
				weekly.ActuallyGiveReward();
				game.Type("wait 1");
				Assert.Equal(gems + 2500, Gems());
			}
		}

		[Fact]
		public void TheRunIsSharedAndTheUploadedProgressComesBackOnANewInstall()
		{
			using (GameSession game = GameSession.AtHub())
			{
				Run(game, "tap TAP_TO_PLAY");
				ClosePopups(game);
				int score = Stat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED);
				// The shared score is formatted "#,##0", so 12345 would read 12,345.
				Assert.Contains("Facebook share: story score with [score] = " + score.ToString("#,##0") + " (share_score)", MissionTests.Log(() => game.Type("tap Share", "wait 1")));

				game.Type("tap Home", "wait 1", "tap Settings", "wait 1", "tap MORE_SETTINGS", "wait 1");
				Assert.Contains("Database: uploaded", MissionTests.Log(() => game.Type("tap Sync")));
				int distance = cMissionManager.GetInstance().GetActiveMission(0).GetCurrentCount();
				int runs = Stat(cStatsEnum.eIntStats.INTSTAT_RUNS_STARTED, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME);
				string save = cSaveDataManager.GetInstance().GetSaveFilePath();
				// Quitting and then deleting the save file leaves only the uploaded progress for
				// the next start.
				game.Session.Execute("quit");
				File.Delete(save);

				game.Start();
				// The new install starts in the tutorial, yet the mission count and run total come
				// back from the upload.
				Assert.True(cGameManager.GetInstance().m_TutorialManager.m_bTutorialEnabled);
				Assert.Equal(distance, cMissionManager.GetInstance().GetActiveMission(0).GetCurrentCount());
				// The kept runs and the new install's tutorial run.
				Assert.Equal(runs + 1, Stat(cStatsEnum.eIntStats.INTSTAT_RUNS_STARTED, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME));
			}
		}

		[Fact]
		public void TheInHouseMessageShowsFromTheFifthSessionAfterThreeRunsOnceARun()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// The next start is the fifth on this version after the first.
				PlayerPrefs.SetInt("crc_ff_message_no_update_count", 4);
				// The restart counts this session on the current version.
				game.Restart();
				Run(game, "tap TAP_TO_PLAY");
				ClosePopups(game);
				Run(game, "tap Retry");
				ClosePopups(game);
				// After two runs nothing shows on returning home; after the third the message
				// shows once, and going to settings and back does not show it again.
				Assert.DoesNotContain("in-house message", MissionTests.Log(() => game.Type("tap Home", "wait 2")));
				Run(game, "tap TAP_TO_PLAY");
				ClosePopups(game);
				Assert.Contains("Ad network: showing in-house message at FF Message", MissionTests.Log(() => game.Type("tap Home", "wait 2")));
				Assert.DoesNotContain("in-house message", MissionTests.Log(() => game.Type("tap Settings", "wait 1", "tap Back", "wait 2")));

				// A newer version after an earlier update counts its sessions from 0 again.
				PlayerPrefs.SetInt("crc_ff_message_updated_count", 7);
				// Lowering the stored key by one makes the running version differ from it, and the
				// restart resets the updated count from 7 to 0.
				PlayerPrefs.SetInt("crc_ff_message_last_p4_key", PlayerPrefs.GetInt("crc_ff_message_last_p4_key") - 1);
				game.Restart();
				Assert.Equal(0, PlayerPrefs.GetInt("crc_ff_message_updated_count"));
			}
		}

		[Fact]
		public void AGoodThirdRunAsksForARatingOnceAndLaterDoesNotAskAgain()
		{
			using (GameSession game = GameSession.AtHub())
			{
				Run(game, "tap TAP_TO_PLAY");
				ClosePopups(game);
				Run(game, "tap Retry");
				ClosePopups(game);
				game.Type("tap Retry", "wait 3");
				while (!Visible("GameOver")) game.Type("wait 1");
				// Watching the video continues the third run, and declining the next continue
				// offer ends it.
				game.Type("tap WatchVideo", "wait 3");
				while (!Visible("GameOver")) game.Type("wait 1");
				game.Type("tap NoThanks", "wait 1");
				while (!cPopupManager.GetInstance().IsPopupActive("popup_rate_me") && cPopupManager.GetInstance().AreAnyPopupsActive()) game.Type("back", "wait 1");
				// The rate popup comes among those closed after the third run.
				Assert.Contains("popups: popup_rate_me", game.Session.Screen());
				game.Type("tap Later", "wait 1");
				Run(game, "tap Retry");
				// After Later, the fourth run's popups are closed one by one, and the rate popup
				// is never among them.
				for (; cPopupManager.GetInstance().AreAnyPopupsActive(); game.Type("back", "wait 1"))
					Assert.False(cPopupManager.GetInstance().IsPopupActive("popup_rate_me"));
				game.Type("tap Home", "wait 2");
				Assert.False(cPopupManager.GetInstance().AreAnyPopupsActive());
			}
		}

		[Fact]
		public void TheRateRulesWantThreeRunsAndAScoreWellAboveAverageOrSixRuns()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				cRateMeRules_Dash rules = UnityEngine.Object.FindObjectOfType<cRateMeRules_Dash>();
				int[] poor = { 100, 100, 130, 100, 100, 100 }, good = { 100, 100, 300 };
				for (int i = 0; i < poor.Length; i++)
				{
					rules.IncrementRuns();
					rules.AddNewScore(poor[i]);
					// Six poor runs, the best 130 against 100s, pass only at the sixth.
					Assert.Equal(i == 5, rules.PassRulesForFirstRequest());
				}
				// After the upgrade the run count starts again: the good runs pass only at the
				// third, with 300 against two runs of 100.
				rules.OnVersionUpgraded();
				for (int i = 0; i < good.Length; i++)
				{
					rules.IncrementRuns();
					rules.AddNewScore(good[i]);
					Assert.Equal(i == 2, rules.PassRulesForFirstRequest());
				}
				cPopupManager.GetInstance().OpenPopup("popup_rate_me");
				game.Type("wait 1");
				// Once the popup has been shown the rules no longer pass, and tapping Rate stops
				// the manager waiting to ask.
				Assert.False(rules.PassRulesForFirstRequest());
				game.Type("tap Rate", "wait 1");
				Assert.False(cRateMeManager.GetInstance().IsWaitingToBeAsked());
			}
		}

		[Fact]
		public void TheRetryShowsAnInterstitial()
		{
			using (GameSession game = GameSession.AtHub())
			{
				Run(game, "tap TAP_TO_PLAY");
				ClosePopups(game);
				string log = MissionTests.Log(() => game.Type("tap Retry", "wait 0.5"));
				Assert.Contains("Ad network: showing interstitial at Retry", log);
				// The interstitial is still showing 0.5 s after Retry and has ended 1 s later.
				Assert.True(cGameManager.GetInstance().IsAdShowing());
				game.Type("wait 1");
				Assert.False(cGameManager.GetInstance().IsAdShowing());
			}
		}

		[Fact]
		public void APayingPlayerSeesNoInterstitials()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// The flag needs the restart to take effect before the runs below.
				cSaveDataComponent_Player.GetInstance().PlayerHasSpentRealMoney = true;
				game.Restart();
				Run(game, "tap TAP_TO_PLAY");
				ClosePopups(game);
				string log = MissionTests.Log(() => game.Type("tap Retry", "wait 0.5"));
				Assert.DoesNotContain("showing interstitial", log);
				Assert.False(cGameManager.GetInstance().IsAdShowing());
			}
		}
	}
}
