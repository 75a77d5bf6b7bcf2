using UnityEngine;

/// <summary>
/// Trigger around the runner that turns on magnet pull for gems it touches.
/// </summary>
public class cMagnetCollision : MonoBehaviour 
{
    private cGameManager m_GameManager;

    void Start()
    {
        if(transform.root.GetComponent<cCharacterController>() != null)
        {
            // Registers this transform with the character controller so it can reach the collider.
            transform.root.GetComponent<cCharacterController>().m_MagnetCollider = gameObject.transform;
        }
        m_GameManager = cGameManager.GetInstance();
    }
    
    void OnTriggerEnter(Collider other)
    {
	    // When the run starts in an airdrop, gems are pulled without any boost and these checks
	    // are skipped.
	    if(m_GameManager.m_bStartInAirDrop == false)
	    {
		    //If the player isn't running, there isn't a magnet sprite over their head
		    //If the jetpack or magnet powerup isnt active, gems shouldn't magnetise
		    if(m_GameManager.IsRunnerAlive() == false ||
			    m_GameManager.IsRunnerMode() == false || 
				   (m_GameManager.m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_MAGNET) == false &&
				    m_GameManager.m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_JETPACK) == false))
		    {
	            return;
	        }
	    }
	
	    if(other.CompareTag("Collision_Gems"))
	    {
		    // Assumes every object tagged Collision_Gems has a cGems component.
		    other.GetComponent<cGems>().EnableMagnet();
	    }
    }
    
}
