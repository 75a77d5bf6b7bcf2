/*
 * Pulls the parent transform toward a point half a unit above the player's collider, only while
 * the game is unpaused and the runner is alive. The step grows as the magnet keeps moving. Once
 * close, it locks the parent half a unit in front of the runner. OnEnable clears the speed-up and
 * the lock, and the component disables itself when the airdrop ends.
 */
using UnityEngine;

public class cMagnet : MonoBehaviour 
{
	private float				m_Acceleration;
	private bool				m_bSnap;

	private cGameManager 		m_GameManager;

	private Transform			selfTransform;
	private Transform			selfParent;
	private Vector3				m_Distance = Vector3.zero;
	
	void OnEnable()
	{
		m_Acceleration 	= 0.0f;
		m_bSnap			= false;
	}
	
	void Start()
	{
		m_GameManager = cGameManager.GetInstance();

		selfTransform = 	transform;
		selfParent =  		transform.parent;
	}
	
	void Update()
	{	
		if (m_GameManager.IsGamePaused() || !m_GameManager.IsRunnerAlive() ) 
		{
			//only move magnet collider during active gameplay
			return;
		}

		if(m_GameManager.m_bEndAirDrop)
		{
			enabled = false;
			return;
		}
		
		m_Distance = m_GameManager.GetCharacterController().m_PlayerCollider.position + Vector3.up * 0.5f - selfTransform.position;
		
		// sqrMagnitude below 2 means a distance under about 1.41 units. Once set, the lock holds
		// until the component is re-enabled.
		if(m_bSnap || m_Distance.sqrMagnitude < 2.0f)
		{
			m_bSnap = true;
			selfParent.position = m_GameManager.GetCharacterController().m_PlayerCollider.position + Vector3.up * 0.5f + m_GameManager.GetCharacterController().m_RunnerObject.transform.forward * 0.5f;
		}
		else
		{
			m_Acceleration += Time.deltaTime * 0.5f;
			// The step is per frame, scaled by Time.timeScale rather than deltaTime. The
			// acceleration term grows by 0.5 per second. Example: a runner at half maximum speed
			// after 1 s moves 0.5 + 0.5 = 1.0 units per frame at a timeScale of 1.
			selfParent.position += m_Distance.normalized * ((m_GameManager.m_fCurrentRunnerSpeed / cTweakables.GetMaximumSpeed()) + m_Acceleration) * Time.timeScale;
		}
	
	}
}
