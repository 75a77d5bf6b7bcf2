// Job 1 "Boot to the hub", through the start's own scene builders and typed commands.
using ElneRex.SaveData;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartGoesIntoTheTutorialRun()
		{
			using (GameSession game = new GameSession())
			{
				// A new session with no save goes straight into the tutorial run in runner mode,
				// not to the hub.
				game.Start();

				cGameManager gm = cGameManager.GetInstance();
				Assert.True(gm.m_TutorialManager.m_bTutorialEnabled);
				Assert.True(gm.IsRunnerMode());
				Assert.True(cUIManager.GetInstance().IsPageVisible("InGame"));
				Assert.False(cUIManager.GetInstance().IsPageVisible("HUB"));
			}
		}

		[Fact]
		public void StartAfterTheTutorialShowsTheHubWithTheLoadingBarFull()
		{
			using (GameSession game = new GameSession())
			{
				game.Start();
				cSaveDataComponent_Player.GetInstance().GetSaveData().SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_PLAYED_TUTORIAL, true);
				// Saved before the restart, so the next start reads the tutorial as played and
				// opens the hub.
				cSaveDataManager.GetInstance().SaveGame();

				game.Restart();

				// By the time the hub shows, the loading text is full and the loading screen's
				// canvas is off.
				Assert.Equal("100% Complete", cGameInit.m_Instance.m_Text.text);
				Assert.False(UnityEngine.Object.FindObjectOfType<cLoadingScreen>().GetComponent<UnityEngine.Canvas>().enabled);
				Assert.True(cUIManager.GetInstance().IsPageVisible("HUB"));
				Assert.False(cGameManager.GetInstance().IsRunnerMode());
				string screen = game.Session.Screen();
				Assert.StartsWith("pages: HUB, Top_Bar_Hub", screen);
				// This start holds no gems.
				Assert.Contains("Top_Bar_Hub/Gems: 0", screen);
			}
		}
	}
}
