using UnityEngine;

public class cMysteryBoxPickup : MonoBehaviour 
{
    // Accessors
    private bool m_bPlaced;

    // External References
    public GameObject m_Box;
    /// <summary>
    /// Holds whichever object TryPositionMysteryBox placed; null means nothing is out in the world
    /// to turn off.
    /// </summary>
    public GameObject m_PlacedBoxObject;
    public GameObject m_PickupEffect;

    private void Awake()
    {
        // Each pickup owns one box instance, created once here and reused every time the pickup is
        // placed again.
        m_Box = GameObject.Instantiate(Resources.Load("Pickups/pickup_mystery_briefcase")) as GameObject;
        m_Box.transform.parent = gameObject.transform;

        //instantiate pickup effect
        Object effect = Resources.Load("Effects/PFX_pickup_collect");
        if(effect)
        {
            // The effect is optional; every later use checks it for null, so a missing resource
            // only skips the effect.
            m_PickupEffect = Instantiate(effect, Vector3.zero, Quaternion.Euler(Vector3.zero)) as GameObject;
        }

        // The box stays hidden until TryPositionMysteryBox places it.
        m_Box.SetActive(false);
    }
    // Use this for initialization
    void Start () 
    {
        if(m_PickupEffect)
        {
            // Parented in Start so the effect sits at the pickup origin with no offset, rotation
            // or scale.
            m_PickupEffect.transform.parent = gameObject.transform;
            m_PickupEffect.transform.localEulerAngles = Vector3.zero;
            m_PickupEffect.transform.localPosition = Vector3.zero;
            m_PickupEffect.transform.localScale = Vector3.one;
            m_PickupEffect.SetActive(false);
        }
	}
	
    public void Collect()
    {
        //for pick up manager to interface with
       
        //hook up effect if any
        if(m_PickupEffect)
        {
            m_PickupEffect.SetActive(true);
            // Re-parented to the runner's first gadget attach point so the effect follows the
            // character after the box vanishes.
            m_PickupEffect.transform.parent = cGameManager.GetInstance().GetCharacterController().m_cRunnerScript.m_GadgetAttachPoint[0].transform;
            m_PickupEffect.transform.localPosition = Vector3.zero;
        }
        //play sound effect
        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.PICK_UP_COLLECTED);

        // Partial deactivation hides the box but leaves the effect playing on the character.
        Deactivate(false);
    }

    /// <summary>
    /// With bFullDeactivation true the effect is pulled back under this object and the placed flag
    /// clears, ready for reuse.
    /// </summary>
    public void Deactivate(bool bFullDeactivation = true)
    {
        //turn off the placed box
        //remove effect from attached tr as pickup dissipates
        if(m_PlacedBoxObject != null)
        {
            // Re-parenting first returns the box from the track piece it was placed on, so it
            // stays with this pickup.
            m_PlacedBoxObject.transform.parent = gameObject.transform;
            m_PlacedBoxObject.SetActive(false);
            m_PlacedBoxObject = null;
        }

        //if requesting full deactivation , ie for recycling the object in a pool
        if(bFullDeactivation)
        {
            if(m_PickupEffect)
            {
                m_PickupEffect.transform.parent = gameObject.transform;
                m_PickupEffect.SetActive(false);
            }
            m_bPlaced = false;
        }
    }

    //this should be the activator
    public bool TryPositionMysteryBox(Vector3 localPosition, Transform parent)
    {
        // Returns false only when the box failed to load.
        if(m_Box)
        {
            m_Box.SetActive(true);
            m_Box.transform.parent = parent;
            m_Box.transform.localPosition = localPosition;
            m_Box.transform.localEulerAngles = Vector3.zero;

            m_PlacedBoxObject = m_Box;
            m_bPlaced = true;
            return true;
        }
        return false;
    }

    public bool IsPlaced()
    {
        return m_bPlaced;
    }
}
