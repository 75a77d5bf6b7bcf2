/*
 * Scene quality tiers, valued 0 for LOWER through 3 for HIGH.
 */
namespace Quality
{
	public enum eSceneQuality
	{
		LOWER,
		LOW,
		MEDIUM,
		HIGH,
	}
}
