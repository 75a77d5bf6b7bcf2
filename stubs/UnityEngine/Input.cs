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
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		internal static readonly Queue<Touch> s_PendingTouches = new Queue<Touch>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];
		static bool s_MouseDown, s_MouseHeld, s_MouseUp;
		static Vector3 s_MousePos;

		public static bool multiTouchEnabled = true;

		internal static void Reset()
		{
			s_Pending.Clear(); s_PendingTouches.Clear(); s_Down.Clear(); s_Held.Clear(); s_Up.Clear();
			s_MouseDown = s_MouseHeld = s_MouseUp = false; s_MousePos = Vector3.zero; s_Touches = new Touch[0];
		}
		internal static void NextFrame()
		{
			s_Up = s_Held;
			s_Down = new HashSet<KeyCode>(s_Pending);
			s_Held = new HashSet<KeyCode>(s_Pending);
			s_Pending.Clear();
			s_MouseDown = s_MouseUp = false;
			s_Touches = new Touch[0];
			if (s_PendingTouches.Count > 0)
			{
				Touch t = s_PendingTouches.Dequeue();
				s_Touches = new[] { t };
				s_MousePos = t.position;
				s_MouseDown = t.phase == TouchPhase.Began;
				s_MouseUp = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
				s_MouseHeld = !s_MouseUp;
			}
		}

		static KeyCode Parse(string name)
		{
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "return": case "enter": return KeyCode.Return;
				case "backspace": return KeyCode.Backspace;
				case "tab": return KeyCode.Tab;
			}
			if (name.Length == 1 && char.IsDigit(name[0])) return (KeyCode)name[0];
			return Enum.TryParse(name, true, out KeyCode k) ? k : throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
		public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? s_MouseHeld : s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? s_MouseDown : s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 ? s_MouseUp : s_Up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }
		public static Vector3 mousePosition { get { return s_MousePos; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool anyKey { get { return s_Held.Count > 0 || s_MouseHeld; } }
		public static bool anyKeyDown { get { return s_Down.Count > 0 || s_MouseDown; } }
	}
}
