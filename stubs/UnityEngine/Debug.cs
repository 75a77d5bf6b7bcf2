// Stands in for the Unity engine: Debug (one console line each), UnityEngine.Assertions and the inspector attributes.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		internal static void Write(string kind, object message)
		{
			string s = message is Object o && !o ? "null" : (message?.ToString() ?? "Null");
			Console.WriteLine(kind + s.Replace("\n", " ").Replace("\r", ""));
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogFormat(Object context, string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
		public static void LogWarningFormat(Object context, string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
		public static void LogErrorFormat(Object context, string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			Write("Exception: ", exception.GetType().Name + ": " + exception.Message);
			int shown = 0;
			foreach (string line in (exception.StackTrace ?? "").Split('\n'))
				if (line.Trim().StartsWith("at ") && !line.Contains(" System.") && shown++ < 3) Console.WriteLine("  " + line.Trim());
		}
		public static void Assert(bool condition) { if (!condition) Write("Assertion failed", ""); }
		public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed: ", message); }
		public static void Assert(bool condition, object message, Object context) { Assert(condition, message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Assertions
{
	public class AssertionException : Exception { public AssertionException(string message, string userMessage) : base(message + " " + userMessage) { } }
	public static class Assert
	{
		public static bool raiseExceptions = false;
		static void Fail(string m, string user)
		{
			if (raiseExceptions) throw new AssertionException("Assertion failure. " + m, user);
			Debug.LogError("Assertion failure. " + m + " " + user);
		}
		public static void IsTrue(bool condition, string message = null) { if (!condition) Fail("Value was False", message); }
		public static void IsNotNull(object value, string message = null) { if (value == null || (value is Object o && !o)) Fail("Value was Null", message); }
		public static void AreEqual<T>(T expected, T actual, string message = null) { if (!Equals(expected, actual)) Fail("Values are not equal: " + expected + " / " + actual, message); }
	}
}
