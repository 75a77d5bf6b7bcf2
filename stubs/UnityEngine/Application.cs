// Stands in for the Unity engine: Application, Screen, SystemInfo and related enums, on a desktop player.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, Unknown = 42 }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Application
	{
		internal static bool s_QuitRequested;
		internal static string s_LoadedLevelName = "";
		internal static void Reset() { s_QuitRequested = false; s_LoadedLevelName = ""; targetFrameRate = -1; }

		public static string persistentDataPath { get { return EngineHost.DataDir; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static RuntimePlatform platform { get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static string version { get { return "1.0"; } }
		public static string bundleIdentifier { get { return "com.standin.game"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { AsyncOperation op = new AsyncOperation { m_Scene = name }; Engine.s_AsyncOps.Add(op); return op; }
		public static void Quit() { s_QuitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string m_Scene;
		internal bool m_Done;
		internal float m_Progress;
		public bool allowSceneActivation = true;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : m_Progress; } }
		internal void Tick()
		{
			if (m_Scene != null && m_Progress < 0.9f) { m_Progress = 0.9f; return; }
			if (m_Scene != null && !allowSceneActivation) return;
			if (m_Scene != null) Engine.LoadSceneNow(m_Scene);
			m_Done = true;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static float dpi { get { return 420f; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Desktop"; } }
		public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
		public static int systemMemorySize { get { return 8192; } }
		public static int graphicsMemorySize { get { return 2048; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}
}
