// One game session: the engine stand-in with the start's scenes, driven by typed commands (the program and the tests use it alike).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Host
{
	public class Session
	{
		static readonly Dictionary<string, KeyCode> s_Keys = new Dictionary<string, KeyCode>
		{
			{ "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "up", KeyCode.UpArrow },
			{ "down", KeyCode.DownArrow }, { "space", KeyCode.Space }, { "back", KeyCode.Escape },
		};

		public bool Quitting { get; private set; }

		public Session(string dataDir, int seed)
		{
			// Statics outlive a session; a new session is a new start of the app, whose loading bar starts empty.
			cGameInit.m_fLoadingProgress = 0f;
			cTweakables.m_bRunnerCollisionsDisabled = false;
			EngineHost.Reset(dataDir, seed);
			Scenes.Register();
		}

		// Builds the boot scene and runs frames until loading has finished (hub or tutorial run) and the popups are
		// ready, or the time limit passes.
		public bool Boot(float timeLimit = 60f)
		{
			EngineHost.LoadScene("Boot");
			for (float t = 0f; t < timeLimit; t += EngineHost.FrameStep)
			{
				EngineHost.Frame(EngineHost.FrameStep);
				cGameManager gm = cGameManager.GetInstance();
				if (gm != null && gm.GetLoadingScreen() != null && gm.GetLoadingScreen().IsIdle() && cPopupManager.GetInstance().m_PopupsInitialised) return true;
			}
			return false;
		}

		public string Execute(string line)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || Quitting) return "";
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			string output = "";
			switch (parts[0])
			{
				case "tap":
					if (!Tap(arg)) output = "nothing to tap named '" + arg + "'";
					break;
				case "wait":
					float seconds;
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait needs seconds";
					EngineHost.RunFor(seconds);
					return "";
				case "background": EngineHost.ApplicationPause(true); break;
				case "foreground": EngineHost.ApplicationPause(false); break;
				case "screen": return Screen();
				case "quit":
					Quitting = true;
					EngineHost.Quit();
					return "";
				default:
					KeyCode key;
					if (!s_Keys.TryGetValue(parts[0], out key)) return "unknown command '" + parts[0] + "'";
					EngineHost.PressKey(key);
					break;
			}
			EngineHost.Frame(EngineHost.FrameStep);
			return output;
		}

		// A click on an active object of that name; the first that takes it. While a popup shows, only the objects of the
		// popup on top can take it. Where none takes it, the screen is touched there, as the popups that wait for a touch
		// read it.
		static bool Tap(string name)
		{
			Transform top = TopPopup();
			bool shown = false;
			foreach (GameObject go in EngineHost.SceneObjects())
				if (go.name == name && go.activeInHierarchy && Shown(go.transform))
				{
					if ((top == null || go.transform.IsChildOf(top)) && EngineHost.Click(go)) return true;
					shown = true;
				}
			if (!shown) return false;
			EngineHost.Touch(new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f), TouchPhase.Began);
			EngineHost.Touch(new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f), TouchPhase.Ended);
			return true;
		}

		public string Screen()
		{
			List<string> pages = new List<string>(), popups = new List<string>();
			StringBuilder texts = new StringBuilder();
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go.GetComponent<cUIPage>() != null && go.GetComponent<cUIPage>().IsVisibleOrBecomingVisible()) pages.Add(go.name);
				if (go.GetComponent<cPopupBase>() != null) popups.Add(go.name);
				string text = null;
				if (go.GetComponent<TMP_Text>() != null && go.GetComponent<TMP_Text>().enabled) text = go.GetComponent<TMP_Text>().text;
				else if (go.GetComponent<Text>() != null && go.GetComponent<Text>().enabled) text = go.GetComponent<Text>().text;
				else if (go.GetComponent<Slider>() != null) text = go.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture);
				else if (go.GetComponent<cIngameProgressBar>() != null) text = Mathf.RoundToInt(go.GetComponent<cIngameProgressBar>().m_Slider.fillAmount * 100f) + "%";
				if (!string.IsNullOrEmpty(text) && Shown(go.transform)) texts.Append("  ").Append(Owner(go.transform)).Append(go.name).Append(": ").Append(text.Replace('\n', ' ')).Append('\n');
			}
			StringBuilder sb = new StringBuilder();
			sb.Append("pages: ").Append(pages.Count > 0 ? string.Join(", ", pages) : "-").Append('\n');
			sb.Append("popups: ").Append(popups.Count > 0 ? string.Join(", ", popups) : "-").Append('\n');
			sb.Append(RunLine()).Append('\n');
			// The settings in force, while a page with the settings buttons shows.
			cGameManager gm = cGameManager.GetInstance();
			if (gm != null && (cUIManager.GetInstance().IsPageVisible("Settings") || cUIManager.GetInstance().IsPageVisible("pause_ui_page")))
				sb.Append("settings: music ").Append(gm.m_bMusicEnabled ? "on" : "off").Append(", sound ").Append(gm.m_bSoundEnabled ? "on" : "off")
					.Append(", quality level ").Append(QualitySettings.GetQualityLevel()).Append(", ").Append(gm.MAX_NUMBER_OF_SECTIONS_ON_SCENE)
					.Append(" sections on scene, low quality ").Append(gm.m_bLowQuality ? "on" : "off").Append('\n');
			sb.Append(texts);
			return sb.ToString().TrimEnd('\n');
		}

		// The popup drawn over the others: one that shows over other popups, else the one that shows.
		static Transform TopPopup()
		{
			Transform top = null;
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				cPopupBase popup = go.GetComponent<cPopupBase>();
				if (popup != null && go.activeInHierarchy && Shown(go.transform) && (top == null || popup.ShowOverOtherPopups())) top = go.transform;
			}
			return top;
		}

		static bool Shown(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				Canvas c = t.GetComponent<Canvas>();
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				cUIPage page = t.GetComponent<cUIPage>();
				if ((c != null && !c.enabled) || (g != null && g.enabled && g.alpha <= 0f) || (page != null && !page.IsVisibleOrBecomingVisible())) return false;
			}
			return true;
		}

		// "Page/" or "popup/" of the page or popup that holds the object.
		static string Owner(Transform t)
		{
			for (Transform p = t.parent; p != null; p = p.parent)
				if (p.GetComponent<cUIPage>() != null || p.GetComponent<cPopupBase>() != null) return p.name + "/";
			return "";
		}

		static string RunLine()
		{
			cGameManager gm = cGameManager.GetInstance();
			if (gm == null || gm.GetCharacterController() == null) return "run: loading";
			cSaveDataComponent_Stats stats = cSaveDataComponent_Stats.GetInstance();
			string state = gm.IsRunnerMode() ? (gm.IsRunnerAlive() ? "running" : "dead") : !gm.IsRunnerAlive() ? "over" : gm.IsIntroRunStarted() ? "intro" : "hub";
			if (state == "hub") return "run: hub";
			if (gm.IsGamePaused()) state += " (paused)";
			return "run: " + state
				+ ", distance " + ((int)gm.m_fDistancePerRun) + "m"
				+ ", score " + stats.GetIntStat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME)
				+ ", gems " + stats.GetIntStat(cStatsEnum.eIntStats.INTSTAT_GEMS_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME)
				+ ", lane " + gm.GetCharacterController().m_CurrentLane;
		}
	}
}
