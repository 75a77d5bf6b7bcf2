/*
 * Places this object every frame at the pelvis's x and z. During a run it sits at height 2.0 while
 * the runner is alive and at 1.35 otherwise. Outside runner mode it sits one unit above the pelvis
 * but never below 2.0. It disables itself in Awake when the game manager is in low quality.
 */
using UnityEngine;

public class cCharacterShadowFollow : MonoBehaviour
{
	//public variable(s)
	public Transform m_Pelvis;
	
	//private variable(s)
	private cGameManager						m_GameManager					= null;
	private Vector3								m_DefaultPosition				= new Vector3(0.0f, 2.0f, 0.0f);
	private Vector3								m_NewPosition					= Vector3.zero;
	private Transform							selfTransform					= null;
	
	
	//awake
	void Awake()
	{
		m_GameManager				= cGameManager.GetInstance();
		
		if(m_GameManager.m_bLowQuality == true)
			gameObject.SetActive(false);
		
		selfTransform				= transform;
	}

	
	//update
	void Update()
	{
		m_NewPosition				= m_Pelvis.position;
		
		if(m_GameManager.IsRunnerMode())
		{
			if(m_GameManager.IsRunnerAlive())
				m_NewPosition.y			= m_DefaultPosition.y;
			else
				m_NewPosition.y			= 1.35f;
		}
		else
		{
			// For example, a pelvis at y 0.5 gives max(2.0, 1.5) = 2.0, and a pelvis at y 3.0
			// gives 4.0.
			m_NewPosition.y				= Mathf.Max(m_DefaultPosition.y, m_NewPosition.y + 1.0f);

			selfTransform.position		= m_NewPosition;
		}	
		
		selfTransform.position		= m_NewPosition;	
	}
}
