// The mission panel on the "Mission_Objectives" page: the set and its score multiplier, the three active missions with their progress, and the skip offer.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class MissionBuilder
	{
		public static void Panel(cUIPage page)
		{
			GameObject go = page.gameObject;
			cMissionPanel panel = go.AddComponent<cMissionPanel>();
			panel.m_SetText = Make.Text("Set", go);
			for (int i = 0; i < panel.m_MissionTexts.Length; i++) panel.m_MissionTexts[i] = Make.Text("Mission_" + (i + 1), go);
			cOpenPopup skip = Make.Button("SkipMission", go).gameObject.AddComponent<cOpenPopup>();
			skip.GetComponent<Button>().onClick.AddListener(() => skip.OpenPopup("popup_Suggested_Purchase_Mission"));
			panel.m_SkipButton = skip.gameObject;
		}
	}
}
