using UnityEngine;

/*
 * @brief Very lightweight class that allows the activating of an effect by animator
 */
public class cActivateEffect : MonoBehaviour {

    public cSectionEffect                       m_EffectToActivate;                 //!< The Effect to Activate

    /*
     * @brief Function to add effect to our reference.
     * @param effect The effect to activate
     */
	public void AddEffect(cSectionEffect effect) {

		m_EffectToActivate = effect;

	}

    /*
     * @brief Function called by animator to activate the effect
     */
    public void ActivateEffect()
    {
        // Unity's bool conversion also treats a destroyed effect as missing.
        if (m_EffectToActivate)
        {
            // Only switches the effect on; nothing in this class switches it off again.
            m_EffectToActivate.gameObject.SetActive(true);
        }
    }

}
