using UnityEngine;

//! Script to control display of the silhouette + shine overlays of locked cGadgets in the shop.
public class cGadgetLockIcon : MonoBehaviour
{
    // Start is called just before any of the Update methods is called the first time.
    void Start() 
    {
    }
    
    // Update is called once per frame.
    void Update() 
    {
    }
}
