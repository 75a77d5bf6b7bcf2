/*
 * Hides its game object in low-quality mode; otherwise it removes only this component and leaves
 * the object active.
 */
using UnityEngine;

public class cDisableObjectForLowEndDevices : MonoBehaviour 
{
	void Awake () 
    {
        if(cGameManager.GetInstance().m_bLowQuality)
        {
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(this);
        }
	}
}
