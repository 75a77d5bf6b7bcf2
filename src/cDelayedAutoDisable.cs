/*
 * Deactivates its game object once m_fLifeTime seconds have passed, restarting the countdown on
 * every enable.
 */
using UnityEngine;

public class cDelayedAutoDisable : MonoBehaviour 
{
    public float m_fLifeTime = 0.5f;
    
    private float m_fTimer;

	private void OnEnable()
	{
        m_fTimer = m_fLifeTime;
	}

    void Update()
    {
        m_fTimer -= Time.deltaTime; 
        if(m_fTimer < 0.0f)
        {
            gameObject.SetActive(false);
        }
    }
}
