// The wiring of the run's flows: the tutorial button leaves the hub, the continue offer waits while a popup is up and ends with its page, the video offer's label.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class FlowBuilder
	{
		public static void Popups(cPopupManager pm)
		{
			pm.m_OnPopupShow.AddListener(() => ContinueTimeout(0f));
			pm.m_OnPopupHide.AddListener(() => ContinueTimeout(1f));
		}

		static Animator ContinueOffer()
		{
			Transform skip = cEasyMenu.GetInstance() != null ? cEasyMenu.GetInstance().transform.Find("UI/pause_ui/GameOver/NoThanks") : null;
			return skip != null ? skip.GetComponent<Animator>() : null;
		}

		static void ContinueTimeout(float speed)
		{
			Animator offer = ContinueOffer();
			if (offer != null) offer.speed = speed;
		}

		// The offer ends as its page goes: what is left of it no longer brings up the results.
		static void OfferEnds(string page)
		{
			Animator offer = page == "GameOver" ? ContinueOffer() : null;
			if (offer != null) offer.Play("Done");
		}

		public static void Menu(GameObject ui)
		{
			cUIPage.OnPageHide -= OfferEnds;
			cUIPage.OnPageHide += OfferEnds;
			Transform settings = ui.transform.Find("settings_ui/Settings");
			settings.Find("TUTORIAL").GetComponent<Button>().onClick.AddListener(() => cUIManager.GetInstance().ForceHidePageGroup("HUB"));
			Make.Text("Video", ui.transform.Find("pause_ui/GameOver/ContinueChoice/VideoContinue/WatchVideo").gameObject, "Watch a video to continue");
		}
	}
}
