// The store core: goods bought with gems through cFatStoreManager, short balances refused, real money answered unpaid.
using ElneRex.Store;
using Xunit;

namespace Game.Tests
{
	public class StoreTests
	{
		static cFatStoreManager Store { get { return cFatStoreManager.GetInstance(); } }

		static string Buy(string itemId)
		{
			string result = "";
			Store.StartPurchaseItem(itemId, false, () => result += "start ", () => result += "success", () => result += "failed");
			return result;
		}

		[Fact]
		public void AGoodBoughtWithGemsTakesThePriceAndGivesTheGood()
		{
			using (GameSession game = Hub.Start())
			{
				Store.GiveItemForFree("currency_gems", 2000, "test");
				Assert.Equal("start success", Buy("Standard_Drone"));
				Assert.Equal(1500, Store.GetItemBalance("currency_gems"));
				Assert.Equal(1, Store.GetItemBalance("Standard_Drone"));
				game.Type("wait 0.5");
				Assert.Contains("Top_Bar_Hub/Gems: 1,500", game.Session.Screen());

				// An upgrade is tracked by its base good, and the purchase is reported under that id.
				Assert.Equal("start success", Buy("Upgrade_Jetpack_1"));
				Assert.Equal(1, Store.GetVirtualGoodUpgradeLevel("Upgrade_Jetpack"));
				Assert.Equal(1250, Store.GetItemBalance("currency_gems"));
				Assert.False(Store.WaitingForPurchase());
			}
		}

		[Fact]
		public void AShortBalanceIsRefusedAndTheNotEnoughPopupOpens()
		{
			using (GameSession game = Hub.Start())
			{
				Store.GiveItemForFree("currency_gems", 1000, "test");
				game.Type("tap SHOP", "wait 0.5", "tap BuyMysteryBox", "wait 0.5");
				Assert.Equal(1000, Store.GetItemBalance("currency_gems"));
				Assert.Equal(0, Store.GetItemBalance("Mystery_Box"));
				Assert.True(cPopupManager.GetInstance().IsPopupActive("popup_not_enough_gems"));
				Assert.False(cPopupManager.GetInstance().IsPopupActive("popup_mystery_box"));
				Assert.Contains("popup_not_enough_gems/Title: Not enough gems", game.Session.Screen());
				game.Type("tap Cancel", "wait 0.5");

				Assert.False(Store.CanAffordItem(Soomla.Store.StoreInfo.GetItemByItemId("Wallpaper_Jungle")));
				Assert.True(Store.CanAffordItem(Soomla.Store.StoreInfo.GetItemByItemId("5X_Multiplier")));
				Assert.True(Store.CanAffordItem(Soomla.Store.StoreInfo.GetItemByItemId("Gem_Cloner")));

				// A price in microfilms opens the microfilm popup instead.
				Assert.Equal("start failed", Buy("Starting_Area_Town_Unlock"));
				game.Type("wait 0.5");
				Assert.True(cPopupManager.GetInstance().IsPopupActive("popup_not_enough_microfilms"));
				Assert.Equal(0, Store.GetItemBalance("Starting_Area_Town_Unlock"));
				Assert.False(Store.WaitingForPurchase());
			}
		}

		[Fact]
		public void ARealMoneyPurchaseIsAnsweredUnpaidAndGivesNothing()
		{
			using (GameSession game = Hub.Start())
			{
				game.Type("tap Deals", "wait 0.5", "tap Starter_Pack", "wait 0.5", "tap Buy", "wait 0.2");
				Assert.True(cPopupManager.GetInstance().IsPopupActive("popup_wait"));
				Assert.True(cPopupManager.GetInstance().IsPopupActive("popup_Deals_Purchase"));

				game.Type("wait 1");
				Assert.False(cPopupManager.GetInstance().IsPopupActive("popup_wait"));
				Assert.Equal(0, Store.GetItemBalance("Starter_Pack"));
				Assert.Equal(0, Store.GetItemBalance("currency_gems"));
				Assert.Equal(0, Store.GetItemBalance("Boost_AirDrop"));
				Assert.False(cSaveDataComponent_Player.GetInstance().PlayerHasSpentRealMoney);
				Assert.False(Store.WaitingForPurchase());
			}
		}
	}
}
