// Stands in for the Unity engine: Application, Screen, SystemInfo and related enums, on a desktop player.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static void Reset() { targetFrameRate = -1; }

		public static string persistentDataPath { get { return EngineHost.DataDir; } }
		public static RuntimePlatform platform { get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate = -1;
		public static string bundleIdentifier { get { return "com.standin.game"; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { AsyncOperation op = new AsyncOperation { m_Scene = name }; Engine.s_AsyncOps.Add(op); return op; }
		/// <summary>
		/// This only logs the address; Unity hands it to the system to open.
		/// </summary>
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

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed here, whatever the window; Unity reports the real size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}
}
