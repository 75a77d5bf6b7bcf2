// Stands in for the Unity engine: Debug (one console line each), UnityEngine.Assertions and the inspector attributes.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		internal static void Write(string kind, object message)
		{
			string s = message is Object o && !o ? "null" : (message?.ToString() ?? "Null");
			// Newlines become spaces so each message takes one console line, whereas Unity keeps a
			// multi-line message as it is.
			Console.WriteLine(kind + s.Replace("\n", " ").Replace("\r", ""));
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		/// <summary>
		/// The context object is ignored here, whereas Unity uses it to highlight that object in
		/// the editor when the entry is selected.
		/// </summary>
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			Write("Exception: ", exception.GetType().Name + ": " + exception.Message);
			int shown = 0;
			foreach (string line in (exception.StackTrace ?? "").Split('\n'))
				if (line.Trim().StartsWith("at ") && !line.Contains(" System.") && shown++ < 3) Console.WriteLine("  " + line.Trim());
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Assertions
{
	// A namespace without a type is not in the built assembly, and the game has `using UnityEngine.Assertions;`.
	internal static class Assert { }
}
