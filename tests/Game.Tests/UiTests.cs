// Pages, tabs and popups through the start's own menu and popups: showing, queueing, closing and the back key.
using System.Collections.Generic;
using ElneRex.SaveData;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// These tests call the popup and UI managers directly, step time with "wait", and read the
	/// "popups:" and "run:" lines of the screen dump.
	/// </summary>
	public class UiTests
	{
		static cPopupManager Popups { get { return cPopupManager.GetInstance(); } }

		[Fact]
		public void TwoPopupsShowOneAfterTheOtherAndClose()
		{
			using (GameSession game = GameSession.AtHub())
			{
				Popups.OpenPopup("popup_rate_me");
				// A popup opened while another is active goes into the queue and is not shown.
				Popups.OpenPopup("popup_Daily_Play");
				game.Type("wait 0.5");

				Assert.True(Popups.IsPopupActive("popup_rate_me"));
				Assert.False(Popups.IsPopupActive("popup_Daily_Play"));
				Assert.True(Popups.IsPopupInQueue("popup_Daily_Play"));
				// The popups line lists only active popups; a queued one does not appear.
				Assert.Contains("popups: popup_rate_me\n", game.Session.Screen());
				// The popup lies over the hub and takes the tap: the run does not start.
				game.Type("tap TAP_TO_PLAY", "wait 0.5");
				Assert.True(Popups.IsPopupActive("popup_rate_me"));
				Assert.Contains("run: hub", game.Session.Screen());

				// Closing the active popup brings the queued one up by itself after the wait.
				game.Type("tap Later", "wait 0.5");
				Assert.False(Popups.IsPopupActive("popup_rate_me"));
				Assert.True(Popups.IsPopupActive("popup_Daily_Play"));
				Assert.Contains("popup_Daily_Play/Body: Come back tomorrow for your next letter.", game.Session.Screen());

				game.Type("tap OK", "wait 0.5");
				Assert.False(Popups.AreAnyPopupsActive());
				Assert.False(Popups.AreAnyPopupsInQueue());
				// The line shows "-" when no popup is active.
				Assert.Contains("popups: -", game.Session.Screen());
			}
		}

		[Fact]
		public void PagesShowAndHideWithTheirEvents()
		{
			using (GameSession game = GameSession.AtHub())
			{
				List<string> events = new List<string>();
				System.Action<string> shown = name => events.Add("show " + name), hidden = name => events.Add("hide " + name);
				System.Action back = () => events.Add("back"), tab = () => events.Add("tab");
				// The handlers go on static events and come off in finally, so they don't pile up
				// across tests.
				cUIPage.OnPageShow += shown;
				cUIPage.OnPageHide += hidden;
				cUIPage.OnPageClosedViaBackButton += back;
				cUITab.OnTabPressed += tab;
				try
				{
					cUIManager ui = cUIManager.GetInstance();
					ui.ShowPage("Credits");
					// ShowPage only starts a transition: the page is becoming visible, and the
					// manager keeps waiting until the 0.5 s step.
					Assert.True(ui.IsPageBecomingVisible("Credits"));
					Assert.True(ui.IsWaitingForPages());
					game.Type("wait 0.5");
					Assert.True(ui.IsPageVisible("Credits"));
					Assert.False(ui.IsWaitingForPages());

					// Credits and MoreSettings share an overlay group: one page at a time.
					ui.TryShowPage("MoreSettings");
					game.Type("wait 0.5");
					Assert.False(ui.IsPageVisible("Credits"));
					Assert.True(ui.IsPageVisible("MoreSettings"));
					Assert.Same(ui.GetPageGroupByName("Overlays"), ui.GetTopMostPageGroupOfType(cUIPageGroup.eGroupType.GROUP_TYPE_OVERLAY));

					ui.HidePage("MoreSettings");
					Assert.True(ui.IsPageBecomingHidden("MoreSettings"));
					game.Type("wait 0.5");
					Assert.False(ui.IsPageVisibleOrBecomingVisible("MoreSettings"));
					Assert.Null(ui.GetTopMostPageGroupOfType(cUIPageGroup.eGroupType.GROUP_TYPE_OVERLAY));

					// The Deals tab raises the tab event. Back then hides deals before the back
					// event fires, as the expected order shows.
					game.Type("tap Deals", "wait 0.5", "tap Back", "wait 0.5");
					Assert.False(ui.IsPageVisible("deals"));
					Assert.True(ui.IsPageVisible("HUB"));
					Assert.Equal(new[] { "show Credits", "hide Credits", "show MoreSettings", "hide MoreSettings", "show deals", "tab", "hide deals", "back" }, events);
				}
				finally
				{
					cUIPage.OnPageShow -= shown;
					cUIPage.OnPageHide -= hidden;
					cUIPage.OnPageClosedViaBackButton -= back;
					cUITab.OnTabPressed -= tab;
				}
			}
		}

		[Fact]
		public void TheQueueTakesAPopupOnceAndDropsUnknownNames()
		{
			using (GameSession game = GameSession.AtHub())
			{
				Popups.OpenPopup("popup_rate_me");
				Popups.OpenPopup("popup_rate_me");
				Popups.OpenPopup("popup_no_such_popup");
				Popups.OpenPopup("popup_Daily_Play");
				Popups.OpenPopup("popup_Daily_Play");
				game.Type("wait 0.5");
				// Reopening the active popup does not queue it again. Duplicates and the unknown
				// name are dropped, so only one Daily_Play waits in the queue.
				Popups.OpenPopup("popup_rate_me");

				Assert.Equal(1, Popups.GetNumberOfActivePopups());
				// RemovePopupFromQueue returns true when it finds the name in the queue.
				Assert.True(Popups.RemovePopupFromQueue("popup_Daily_Play"));
				Assert.False(Popups.AreAnyPopupsInQueue());

				// Removing an open popup from the active list is refused; closing it removes it.
				Popups.RemovePopupFromActiveList("popup_rate_me");
				Assert.True(Popups.IsPopupActive("popup_rate_me"));
				// CloseTopMostPopup returns true when there was a popup to close, and the popup's
				// object is deactivated after the wait.
				Assert.True(Popups.CloseTopMostPopup());
				game.Type("wait 0.5");
				Assert.False(Popups.AreAnyPopupsActive());
				Assert.False(Popups.GetPopup("popup_rate_me").gameObject.activeSelf);
			}
		}

		[Fact]
		public void APopupThatShowsOverOthersIsNotQueuedBehindThem()
		{
			using (GameSession game = GameSession.AtHub())
			{
				Popups.OpenPopup("popup_Daily_Play");
				game.Type("wait 0.5");
				// Rate me and then wait go into the queue behind the open Daily_Play.
				Popups.OpenPopup("popup_rate_me");
				Popups.OpenPopup("popup_wait");
				game.Type("wait 0.5");

				// Only the head of the queue is looked at: the rate popup holds the wait popup back.
				Assert.False(Popups.IsPopupActive("popup_wait"));
				Popups.RemovePopupFromQueue("popup_rate_me");
				game.Type("wait 0.5");
				Assert.True(Popups.IsPopupActive("popup_wait"));
				// The wait popup opens over Daily_Play, so two popups are active.
				Assert.Equal(2, Popups.GetNumberOfActivePopups());
				// A tap reaches the popup on top only.
				game.Type("tap OK", "wait 0.5");
				Assert.True(Popups.IsPopupActive("popup_Daily_Play"));

				// The back key goes to the top popup only, and the wait popup does not close on it.
				Popups.OpenPopup("popup_rate_me");
				game.Type("back", "wait 0.5");
				// Rate me is queued, and back does not close the wait popup, so the count stays at
				// two.
				Assert.Equal(2, Popups.GetNumberOfActivePopups());
				Popups.ClosePopup("popup_wait");
				// With the wait popup closed, back closes Daily_Play and the queued rate popup
				// comes up.
				game.Type("wait 0.5", "back", "wait 0.5");
				Assert.False(Popups.IsPopupActive("popup_Daily_Play"));
				Assert.True(Popups.IsPopupActive("popup_rate_me"));
			}
		}

		[Fact]
		public void TheBackKeyClosesThePopupBeforeThePageAndThenThePage()
		{
			using (GameSession game = GameSession.AtHub())
			{
				cUIManager ui = cUIManager.GetInstance();
				// The counter counts page closes only; closing a popup with back leaves it at 0.
				int backs = 0;
				System.Action back = () => backs++;
				cUIPage.OnPageClosedViaBackButton += back;
				try
				{
					game.Type("tap Settings", "wait 0.5", "tap Quality", "wait 0.5");
					Assert.True(Popups.IsPopupActive("popup_quality_settings"));

					game.Type("back", "wait 0.5");
					Assert.False(Popups.AreAnyPopupsActive());
					Assert.True(ui.IsPageVisible("Settings"));
					Assert.Equal(0, backs);

					game.Type("back", "wait 0.5");
					Assert.False(ui.IsPageVisibleOrBecomingVisible("Settings"));
					Assert.True(ui.IsPageVisible("HUB"));
					Assert.Equal(1, backs);

					// The hub does not close on the back key.
					game.Type("back", "wait 0.5");
					Assert.True(ui.IsPageVisible("HUB"));
					Assert.Equal(1, backs);
				}
				finally
				{
					cUIPage.OnPageClosedViaBackButton -= back;
				}
			}
		}
	}
}
