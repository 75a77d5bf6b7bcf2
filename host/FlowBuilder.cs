// The wiring of the run's flows: the tutorial button leaves the hub, the continue offer waits while a popup is up, the video offer's label.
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

		static void ContinueTimeout(float speed)
		{
			Transform skip = cEasyMenu.GetInstance() != null ? cEasyMenu.GetInstance().transform.Find("UI/pause_ui/GameOver/NoThanks") : null;
			if (skip != null) skip.GetComponent<Animator>().speed = speed;
		}

		public static void Menu(GameObject ui)
		{
			Transform settings = ui.transform.Find("settings_ui/Settings");
			settings.Find("TUTORIAL").GetComponent<Button>().onClick.AddListener(() => cUIManager.GetInstance().ForceHidePageGroup("HUB"));
			Make.Text("Video", ui.transform.Find("pause_ui/GameOver/ContinueChoice/VideoContinue/WatchVideo").gameObject, "Watch a video to continue");
		}
	}
}
