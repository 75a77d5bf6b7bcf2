// Stands in for the Unity engine: Time, advanced by the frame loop of EngineHost.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Delta, s_Unscaled, s_Time, s_Real;
		internal static int s_Frame;
		static float s_Scale = 1f;

		internal static void Reset() { s_Delta = s_Unscaled = s_Time = s_Real = 0f; s_Frame = 0; s_Scale = 1f; fixedDeltaTime = 0.02f; maximumDeltaTime = 0.3333333f; }
		internal static void Advance(float dt)
		{
			s_Unscaled = dt;
			s_Delta = Mathf.Min(dt, maximumDeltaTime) * s_Scale;
			s_Time += s_Delta;
			s_Real += dt;
			s_Frame++;
		}

		public static float deltaTime { get { return s_Delta; } }
		public static float unscaledDeltaTime { get { return s_Unscaled; } }
		public static float time { get { return s_Time; } }
		public static float realtimeSinceStartup { get { return s_Real; } }
		/// <summary>
		/// This is the same as time in this stub, unlike Unity, where it is the time of the latest
		/// fixed step.
		/// </summary>
		public static float fixedTime { get { return s_Time; } }
		public static int frameCount { get { return s_Frame; } }
		public static float timeScale { get { return s_Scale; } set { s_Scale = Mathf.Max(0f, value); } }
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;
	}
}
