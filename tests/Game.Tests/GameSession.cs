// The start's own session in a temporary data folder with a fixed seed; the engine stand-in is static, so tests run one at a time.
using System;
using System.IO;
using ElneRex.SaveData;
using ElneRex.Store;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class GameSession : IDisposable
	{
		readonly string m_DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		readonly int m_Seed;

		public Session Session { get; private set; }

		public GameSession(int seed = 1)
		{
			m_Seed = seed;
		}

		// Starts the game in this session's data folder and runs it until loading has finished.
		public void Start()
		{
			Session = new Session(m_DataDir, m_Seed);
			Assert.True(Session.Boot(), "the game did not finish loading");
		}

		// A new session started at the hub: the first start's tutorial is marked played and the game started again; then
		// the statics that the test sets over the boot's, and the gems and microfilms it is given.
		public static GameSession AtHub(int gems = 0, int microfilms = 0, Action tweak = null)
		{
			GameSession game = new GameSession();
			game.Start();
			cSaveDataComponent_Player.GetInstance().GetSaveData().SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_PLAYED_TUTORIAL, true);
			cSaveDataManager.GetInstance().SaveGame();
			game.Restart();
			Assert.True(cUIManager.GetInstance().IsPageVisible("HUB"));
			if (tweak != null) tweak();
			if (gems > 0) cFatStoreManager.GetInstance().GiveItemForFree("currency_gems", gems, "test");
			if (microfilms > 0) cFatStoreManager.GetInstance().GiveItemForFree("currency_microfilms", microfilms, "test");
			if (gems > 0 || microfilms > 0) game.Type("wait 0.5");
			return game;
		}

		// Quits the game and starts it again on the same data folder.
		public void Restart()
		{
			Session.Execute("quit");
			Start();
		}

		// Typed commands, each expected to be taken without complaint.
		public void Type(params string[] commands)
		{
			foreach (string command in commands)
				Assert.Equal("", Session.Execute(command));
		}

		public void Dispose()
		{
			if (Session != null && !Session.Quitting) Session.Execute("quit");
			try { Directory.Delete(m_DataDir, true); } catch (IOException) { }
		}
	}
}
