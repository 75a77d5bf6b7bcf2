/*
 * Turns the runner's animation events into sounds: a footstep, a drowning, or a landing. A landing
 * plays a second sound chosen by the environment of the main section.
 */
using UnityEngine;

/// <summary>
/// Receives the animation events of the runner's clips.
/// </summary>
public class cCharacterAnimationEvents : MonoBehaviour
{
	void Footstep()
	{
		cAudioManager.instance.PlayFootstepSound();
	}

	void Land()
	{
		cAudioManager.instance.PlayCharacterLandSound();

		switch (cGameManager.GetInstance().GetSectionsManager().m_MainSection.m_EnvironmentType)
		{
		case cSectionsManager.eEnvironment.TOWN:
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.TOWN_LAND);
			break;
		case cSectionsManager.eEnvironment.BASE:
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.BASE_LAND);
			break;
		// Any environment other than town and base gets the default landing sound.
		default:
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.DEFUALT_LAND);
			break;
		}
	}

	void Drowning()
	{
		cAudioManager.instance.PlayCharacterDrowningSound();
	}
}
