using UnityEngine;
using ElneRex.Sync;
using TMPro;

/*
 * @class cWeeklyTournamentCountdown
 * @brief Class to calculate time left by using the database server time. For displaying as text object using TMPro. 
 */
public class cWeeklyTournamentCountdown : MonoBehaviour {

    public TextMeshProUGUI      m_TimerText;                //!< The TMPro Text object to display the countdown.

    private int                 m_SecondsLeft;              //!< Currently displayed seconds left this tournament

    /*
     * Time format to put in the string. The order is D, H, M, S
     */
    public string               m_TimeFormat = "{0:D2}:{1:D2}:{2:D2}:{3:D2}";

    /*
     * If set to false, we count down days as hours. Note that hours can extend to three or more numbers.
     */
    public bool                 m_ShowDays = true;


    private string              m_TimeLeft = string.Empty;                    // What to display on-screen.

    /*
     * @brief Function called every frame. Here we update our GUI with the most recent time left before reset.
     */
    private void Update()
    {
        if (m_TimerText != null)
        {
            int seconds = cFFDatabaseController.GetInstance().GetTimeLeftThisWeek();
            // The text is only rebuilt when the second count changes, not every frame.
            if (m_SecondsLeft != seconds)
            {

                m_SecondsLeft = seconds;

                // Builds a TimeSpan from the seconds so they can be split into days, hours,
                // minutes and seconds; e.g. 90061 gives 1:01:01:01.
                System.TimeSpan remaining = System.TimeSpan.FromSeconds(m_SecondsLeft);

                if (m_ShowDays)
                {
                    m_TimeLeft = string.Format(m_TimeFormat, remaining.Days, remaining.Hours, remaining.Minutes, remaining.Seconds);
                }
                else
                {
                    // Days are folded into hours; the default format has four slots, so with three
                    // arguments it needs a three-slot format or string.Format throws.
                    int newHours = remaining.Hours + (24 * remaining.Days);
                    m_TimeLeft = string.Format(m_TimeFormat, newHours, remaining.Minutes, remaining.Seconds);
                }
             
                m_TimerText.text = m_TimeLeft;

            }

        }
    }

}
