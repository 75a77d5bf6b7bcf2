// Stands in for the Unity engine: the Android Java bridge, which has no Java VM on a desktop player (every call throws AndroidJavaException).
using System;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly string m_Class;
		public AndroidJavaObject(string className, params object[] args) { m_Class = className; }
		Exception NoVm(string member) { return new AndroidJavaException("No Java VM on this platform: " + m_Class + "." + member); }
		public void Call(string methodName, params object[] args) { throw NoVm(methodName); }
		public T Call<T>(string methodName, params object[] args) { throw NoVm(methodName); }
		public void CallStatic(string methodName, params object[] args) { throw NoVm(methodName); }
		public T GetStatic<T>(string fieldName) { throw NoVm(fieldName); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
