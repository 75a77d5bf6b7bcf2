/*
 * Finds the cLightAdjustment on the object tagged "Main_Directional_Light" and caches it, then
 * forwards entering or leaving the menu to SwitchLightForMenu. If the light is missing, each call
 * does nothing.
 */
using UnityEngine;

public class cStoreLightChange : MonoBehaviour
{
    private cLightAdjustment m_LightingAdjustment;

    private void FindLightAdjustmentComponent()
    {
        if (m_LightingAdjustment == null)
        {
            // While the cache is still null, the tag search runs again on every call.
            GameObject lightObject = GameObject.FindGameObjectWithTag("Main_Directional_Light");

            if (lightObject != null)
            {
                m_LightingAdjustment = lightObject.GetComponent<cLightAdjustment>();
            }
        }
    }

    public void ChangeLightToMenu(bool goingIntoMenu)
    {
        FindLightAdjustmentComponent();

        if (m_LightingAdjustment != null)
        {
            m_LightingAdjustment.SwitchLightForMenu(goingIntoMenu);
        }
    }
}
