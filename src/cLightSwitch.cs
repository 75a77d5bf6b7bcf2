/*
 * Each time the component is enabled, fades the attached Light from zero up to the intensity it
 * had at that moment, over about a third of a second (timer rate 3 per second).
 */
using UnityEngine;

public class cLightSwitch : MonoBehaviour 
{
	private Light 	m_Light;
	private float	m_fTargetIntensity;
	private float	m_fTimer;
	
	void OnEnable()
	{
		m_Light = GetComponent<Light>();
		
		if(m_Light == null)
		{
			Debug.LogError("There is no Light component attached to ligth! GameObject: " + transform.parent.name + "/" + transform.name);
			// Removes this component at once when no Light is present, so Update never runs with a
			// null light.
			DestroyImmediate(this);
			return;
		}
		
		m_fTargetIntensity = m_Light.intensity;
		m_Light.intensity = 0.0f;
		m_fTimer = 0.0f;
	}
	
	void Update()
	{
		if(m_fTimer < 1.0f)
		{
			m_fTimer = Mathf.Min(1.0f, m_fTimer + Time.deltaTime * 3.0f);
			m_Light.intensity = m_fTimer / 1.0f * m_fTargetIntensity;
		}
	}
}
