namespace Quality
{
	// The value is the Unity quality level index applied through QualitySettings.
	public enum eUnityPlayerQuality
	{
		ANDROID_LOW,
		ANDROID_MEDIUM,
		ANDROID_HIGH,
	}
}
