// Stand-in for the game's Android bridge, as on a desktop: Java calls go to the engine's bridge, which has no Java VM here, and native alerts are printed.
using UnityEngine;

namespace ElneRex
{
	public static class FatApp_AndroidJava
	{
		public static AndroidJavaClass NewAndroidJavaClass(string className)
		{
			return new AndroidJavaClass(className);
		}

		public static AndroidJavaClass GetUnityPlayerClass()
		{
			return NewAndroidJavaClass("com.unity3d.player.UnityPlayer");
		}

		public static AndroidJavaObject GetCurrentActivity()
		{
			return GetUnityPlayerClass().GetStatic<AndroidJavaObject>("currentActivity");
		}

		public static AndroidJavaObject CallNullableMethod(AndroidJavaObject obj, string methodName, object[] args)
		{
			return obj.Call<AndroidJavaObject>(methodName, args);
		}

		// A null otherButton means an alert with one button; nobody is there to press one.
		public static void ShowNativeAlert(string title, string message, string cancelButton, string otherButton)
		{
			Debug.Log("Native alert: " + title + ": " + message + " [" + cancelButton + "]" + (otherButton != null ? " [" + otherButton + "]" : string.Empty));
		}
	}
}
