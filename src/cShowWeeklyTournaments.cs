using UnityEngine;
using ElneRex.FFSocial;

/*
 * @brief Class that handles showing a leaderboard popup box when the relevant server side check has happened
 */
public class cShowWeeklyTournaments : MonoBehaviour {

    public string                               m_PopupToShow = string.Empty;               //!< Which popup should we show.

    public string                               m_LeaderboardName = "Main";                 //!< What is the name of our leaderboard (just an identifier).

    /*
     * @brief Function called every frame.
     */
    void Update ()
    {

        // Show popup here
        if (cSocialPlayerManager.GetInstance() != null && cSocialPlayerManager.GetInstance().ShouldShowWeeklyResults(m_LeaderboardName))
        {

            // Blocks opening while the popup is already queued or showing, since this check
            // repeats every frame for as long as the results are due.
            if (cPopupManager.GetInstance().IsPopupInQueue(m_PopupToShow) ==true || cPopupManager.GetInstance().IsPopupActive(m_PopupToShow) == true || cPopupManager.GetInstance().m_PopupsInitialised == false)
            {
                return;
            }

            cPopupManager.GetInstance().OpenPopup(m_PopupToShow);

        }

    }

}
