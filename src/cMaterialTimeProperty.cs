using UnityEngine;
using UnityEngine.UI;


public class cMaterialTimeProperty : MonoBehaviour
{
	///name of the shader property to change
	public string m_MaterialPropertyName = "_MaterialTime";
	///Image to affect. 
	public Image m_Image;

	///The time to change the shader parameter by
	public float m_TimeMultiplier = 1f;
	public float m_TimeMax = 1f;
	public float m_CurrentTime;
	private Material m_MaterialInstance;

	// Use this for initialization
	void Start ()
	{
		if(!m_Image)
		{
			return;
		}

		if(m_MaterialInstance == null)
		{
			// A material copy keeps the time parameter from changing other Images that share the
			// material.
			m_MaterialInstance = Instantiate<Material>(m_Image.material);
		}

		m_Image.material = m_MaterialInstance;
	}

	void OnDestroy()
	{
		if(m_MaterialInstance != null)
		{
			Destroy(m_MaterialInstance);
		}
	}

	void Update ()
	{
		if(m_MaterialInstance == null)
		{
			return;
		}

		m_CurrentTime += Time.deltaTime*m_TimeMultiplier;

		// The time wraps into the range 0 to m_TimeMax, e.g. with max 1 a value of 1.2 becomes
		// 0.2.
		if(m_CurrentTime>m_TimeMax)
		{
			m_CurrentTime -= m_TimeMax;
		}

		m_MaterialInstance.SetFloat(m_MaterialPropertyName, m_CurrentTime);
	}
}
