using System.Collections.Generic;
using UnityEngine;

public class cShaderTimeMod : MonoBehaviour 
{
	public string m_MaterialPropertyName = "_FFmodtimer";
    public float m_CurrentTime;
	public float m_TimeMultiplier = 1.0f;
	public float m_TimeMax = 1.0f;
	public List<UnityEngine.Material> m_Material = new List<UnityEngine.Material>();

	private int m_nMaterialPropertyNameID;
	private int m_nMaterialsCount;

	public void SetTimers(float multiplier, float maxTime)
	{
		m_TimeMultiplier = multiplier;
		m_TimeMax = maxTime;
	}

	void Awake()
	{
		// The lookup and the material filter below both use m_MaterialPropertyName.
		m_nMaterialPropertyNameID = Shader.PropertyToID(m_MaterialPropertyName);

        Renderer rend = GetComponent<Renderer>();
		for(int i = 0; i < rend.sharedMaterials.Length; i++)
		{
			if(rend.sharedMaterials[i].HasProperty(m_MaterialPropertyName))
			{
                // Renderer.materials gives per-renderer copies, so the timer does not change the
                // shared asset.
                m_Material.Add(rend.materials[i]);
                rend.materials[i] = m_Material[m_Material.Count - 1];
			}
		}
		m_nMaterialsCount = m_Material.Count;

		// The scene's table gives the timers of the first animated material, by its name.
		cTimePerMaterialValue timers = FindObjectOfType<cTimePerMaterialValue>();
		if(timers != null && m_nMaterialsCount > 0)
		{
			float multiplier, maxTime;
			timers.GetTimers(m_Material[0].name.Replace(" (Instance)", string.Empty), out multiplier, out maxTime);
			SetTimers(multiplier, maxTime);
		}
	}

	void Update()
	{
		// Stops updating altogether if no list is set.
		if(m_Material == null)
		{
			enabled = false;
			return;
		}


        m_CurrentTime += Time.deltaTime * m_TimeMultiplier;
		// Scroll timer back by the appropriate amount to avoid floating point accuracy errors
		if(m_CurrentTime > m_TimeMax)
			m_CurrentTime -= m_TimeMax;

		for(int i =0; i < m_nMaterialsCount; i++)
		{
			m_Material[i].SetFloat(m_nMaterialPropertyNameID, m_CurrentTime);
		}
	}
}
