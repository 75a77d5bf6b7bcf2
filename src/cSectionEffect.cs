using UnityEngine;

/// <summary>
/// Marks a section effect. The section switches automatic effects on when it comes into view;
/// manual ones are switched on by a cActivateEffect animation event.
/// </summary>
public class cSectionEffect : MonoBehaviour
{
	public enum eEffectType
	{
		TYPE_AUTOMATIC,
		TYPE_MANUAL,
	}

	public eEffectType m_EffectType = eEffectType.TYPE_AUTOMATIC;
}
