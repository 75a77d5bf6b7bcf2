using UnityEngine;

//! Set up CanvasGroup properties OnEnable()
[RequireComponent( typeof( CanvasGroup ) )]
public class cCanvasGroupSetup : MonoBehaviour
{
    //! interactable or not
    public bool m_Interactable;
    //! blocks raycasts from mouse or touch
    public bool m_BlocksRaycasts;
    
    //! Reference to CanvasGroup component
    private CanvasGroup m_CanvasGroup;

    //! OnEnable is called when the object becomes enabled and active.
    private void OnEnable() 
    {
        // The component is cached lazily because OnEnable can run before any other setup;
        // RequireComponent guarantees a CanvasGroup exists.
        GetCanvasGroup();
        
        // setup status
        m_CanvasGroup.interactable      = m_Interactable;
        m_CanvasGroup.blocksRaycasts    = m_BlocksRaycasts;
    }
    
    // cache the canvas group component
    private void GetCanvasGroup()
    {
        if ( m_CanvasGroup == null )
        {
            m_CanvasGroup =  GetComponent<CanvasGroup>();
        }
    }
}
