using UnityEngine;

public class cGenericPickup : MonoBehaviour
{
    /// <summary>
    /// Boost granted by this pickup.
    /// </summary>
    public cBoostsManager.eBoosts m_Type;	// REMINDER: Set appropriate type on the object
}
