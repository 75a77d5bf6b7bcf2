// Stands in for the Unity engine: Input (keys and touches fed by EngineHost; a touch also moves the mouse, as Unity simulates it), KeyCode, Touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Escape = 27, Space = 32,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		internal static readonly Queue<Touch> s_PendingTouches = new Queue<Touch>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static Touch[] s_Touches = Array.Empty<Touch>();
		static bool s_MouseDown, s_MouseHeld, s_MouseUp;
		static Vector3 s_MousePos;

		public static bool multiTouchEnabled = true;

		internal static void Reset()
		{
			s_Pending.Clear(); s_PendingTouches.Clear(); s_Down.Clear();
			s_MouseDown = s_MouseHeld = s_MouseUp = false; s_MousePos = Vector3.zero; s_Touches = Array.Empty<Touch>();
		}
		internal static void NextFrame()
		{
			s_Down = new HashSet<KeyCode>(s_Pending);
			s_Pending.Clear();
			s_MouseDown = s_MouseUp = false;
			s_Touches = Array.Empty<Touch>();
			if (s_PendingTouches.Count > 0)
			{
				// Only one queued touch is taken per frame and it is reported as the sole touch,
				// whereas Unity reports every finger in that frame.
				Touch t = s_PendingTouches.Dequeue();
				s_Touches = new[] { t };
				s_MousePos = t.position;
				s_MouseDown = t.phase == TouchPhase.Began;
				s_MouseUp = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
				s_MouseHeld = !s_MouseUp;
			}
		}

		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? s_MouseDown : s_Down.Contains(key); }
		/// <summary>
		/// Buttons other than 0 always read false here, unlike in Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }
		public static Vector3 mousePosition { get { return s_MousePos; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
	}
}
