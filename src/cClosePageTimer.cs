using UnityEngine;

public class cClosePageTimer : MonoBehaviour
{
    // control ui page or gameobject containing one
    public  cUIPage     m_Page;

    //! time in seconds until close
    public  float       m_TimeTillClose = 5.0f;
    
    //! private timer
    private float       m_Timer;
    //! bool to check if action thas already taken
    private bool        m_ActionTaken = false;

    //! OnEnable is called when the object becomes enabled and active.
    void OnEnable() 
    {
	    // Enabling again restarts the countdown, so each show gets the full delay.
	    m_Timer = 0.0f;
	    m_ActionTaken = false;
    }

    //! Update is called once per frame.
    void Update() 
    {
	    if ( !m_ActionTaken )
	    {
		    // increment timer
		    m_Timer += Time.deltaTime;
	    
		    // The timer keeps counting during a pause, but the page closes only once the game is
		    // unpaused, so it can close right after a resume.
		    if ( m_Timer >= m_TimeTillClose && !cGameManager.GetInstance().IsGamePaused() )
		    {
		        // close group 
		        if ( m_Page != null)
		        {
			        cUIManager.GetInstance().HideGroup( m_Page.GetPageGroup() );
		        }
		    
		        // mark action done
		        m_ActionTaken = true;
		    }
	    }
    }
}
