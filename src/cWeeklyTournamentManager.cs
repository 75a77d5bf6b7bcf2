using UnityEngine;
using Soomla.Levelup;
using ElneRex.FFSocial;
using UnityEngine.Events;
using ElneRex.Store;

/*
 * @class cWeeklyTournamentManager
 * @brief Class that handles being called to check the tournament results for a player
 */
public class cWeeklyTournamentManager : MonoBehaviour {

  

    [System.Serializable]
    public class cWeeklyTournamentRewards
    {
        [Tooltip("What is the proprity of this reward. The higher priority will always win (i.e. if there are multiple possible awards available, this one will win. This value should always be set")]
        public int      m_RewardPriority;
        [Tooltip("If there is a minimum number of players needed for the reward, what is it")]
        public int      m_MinPlayersNeeded = 3;
        [Tooltip("What position do I have to obtain to get this reward (not zero-based!)")]
        public int      m_MyPositionNeeded = 1;
        public string   m_SoomlaItemToGive = "currency_gems";
        [Tooltip("How many items to give? e.g. if you are giving gems, setting this to 500 will give 500 gems")]
        public int      m_NumItemsToGive = 1;

        public bool ShouldRewardBeGiven(int myPos, int numPlayers, int currentPriority)
        {
            // A reward needs enough players, a position at or above the one required, and a
            // priority higher than the best reward found so far.
            if (numPlayers >= m_MinPlayersNeeded && myPos <= m_MyPositionNeeded && currentPriority < m_RewardPriority)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// ref arguments keep the caller's best result and move the running priority up, so rewards
        /// with lower priority that come later fail the check above.
        /// </summary>
        public void GetRewardDetails(ref string itemToGive, ref int amountToGive, ref int currentPriority)
        {
            itemToGive = m_SoomlaItemToGive;
            amountToGive = m_NumItemsToGive;
            currentPriority = m_RewardPriority;

        }
    }

    private static cWeeklyTournamentManager     m_Instance = null;                          //!< The single instance of this class

    public string                               m_LeaderboardName = "Main";                 //!< What is the name of our leaderboard (just an identifier).

    public float                                m_CheckFrequency = 3.0f;                    //!< How often do we check if the tournament is fresh for us

    private float                               m_Timer;                                    //!< Variable used to check how many seconds have passed.

    private int                                 m_MinNumberOfPlayersNeeded = 1;             //!< At a bare minimum, how many players do we need...

    public cWeeklyTournamentRewards[]           m_WeeklyTournamentRewards;                  //!< Reward System

    /*
     * A valid connection to the Unity Event System. Link your script here to show the tournament popup
     */
    public UnityEvent                           m_ShowPopup;

    [Tooltip("Enable this to show the popup all the time")]
    public bool                                 m_TestShow;

    private string                              m_CurrentRewardSoomlaID;
    private int                                 m_CurrentRewardAmount;


    /*
    * @brief Function called on boot or when an object is instantiated at runtime.
    */
    void Awake()
    {
        // Only the first instance lives on across scene loads; later copies remove themselves at
        // once.
        if (m_Instance == null)
        {
            m_Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // DestroyImmediate runs during Awake, so the duplicate's Start and Update never run.
            DestroyImmediate(this.gameObject);
        }
    }
    /*
        * @brief Function called when Unity is enabled and features like timing will be initialised. Before the first frame update.
        */
         void Start () {

		// Starting at the frequency means the first check can pass on the first frame that has
		// positive deltaTime.
		m_Timer = m_CheckFrequency;         // ensure first check is immediate

        // Throws if the rewards array is not assigned in the inspector.
        int numRewards = m_WeeklyTournamentRewards.Length;
        for (int i = 0; i < numRewards; ++i)
        {

            // Keeps the smallest m_MinPlayersNeeded over all rewards; with no rewards it stays at
            // 1.
            if (i == 0)
            {
                m_MinNumberOfPlayersNeeded = m_WeeklyTournamentRewards[i].m_MinPlayersNeeded;
            } else if ( m_WeeklyTournamentRewards[i].m_MinPlayersNeeded < m_MinNumberOfPlayersNeeded )
            {
                m_MinNumberOfPlayersNeeded = m_WeeklyTournamentRewards[i].m_MinPlayersNeeded;
            }
        }


        // The key is cleared on every boot, so the popup can appear once per app session, not once
        // per tournament.
        if (PlayerPrefs.HasKey("WeeklyTournamentShown"))
        {
            PlayerPrefs.DeleteKey("WeeklyTournamentShown");
        }

	}


    /*
     * @brief Function accessible from anywhere in the codebase to get a copy of the class.
     */
    public static cWeeklyTournamentManager GetInstance()
    {
        return m_Instance;
    }


    /*
        * @brief Function called every frame. While the player is not running, every m_CheckFrequency seconds we check whether
        * the weekly leaderboard results are ready and, if the player has facebook connected and no other popup is active,
        * ask for the popup to be shown once.
        */
         void Update () {

        if (cGameManager.GetInstance() == null)
        {
            return;
        }

        // Checks run only when the game is not in runner mode or the runner is dead, so gameplay
        // is never interrupted.
        if ((cGameManager.GetInstance().IsRunnerMode() == false) || (cGameManager.GetInstance().IsRunnerAlive() == false))
        {

            m_Timer += Time.deltaTime;

            if (m_Timer > m_CheckFrequency)
            {

                  /// A bit awkward but it stops the checks flooding the popup manager when its not ready to check.
                if (cSocialPlayerManager.GetInstance() != null && cPopupManager.GetInstance() != null && string.IsNullOrEmpty(m_LeaderboardName) == false)
                {
                    if (cSocialPlayerManager.GetInstance().IsConnectedToFacebook() == true || m_TestShow == true)
                    {

                        // Returns before resetting the timer, so the check tries again each frame
                        // until the popups are ready and free.
                        if (cPopupManager.GetInstance().AreAnyPopupsActive() == true || cPopupManager.GetInstance().m_PopupsInitialised == false)
                        {
                            return;
                        }

                        if (cSocialPlayerManager.GetInstance().GetLeaderboardMode(m_LeaderboardName).ShowWeeklyLeaderboardIndex >=0 || m_TestShow == true)
                        {
                            // Setting the key after invoking keeps the event from firing again
                            // until the next boot deletes it.
                            if (PlayerPrefs.HasKey("WeeklyTournamentShown") == false)
                            {
                                m_ShowPopup.Invoke(); // tell whomever is listening that we are ready to show the popup

                            // Crude way to stop the popup looping for same tournament.
                                PlayerPrefs.SetInt("WeeklyTournamentShown", 1);
                            }
                           
                        }
                    }
                }
                m_Timer = 0;

                // The flag is cleared once the checks above have read it, so it forces one check.
                if (m_TestShow == true)
                {
                    m_TestShow = false;
                }
            }

        }
    }

    /*
     * @brief Function to obtain the minimum number of players required for ANY reward
     * @return The Minimum number of players required for any reward
     */
    public int GetMinNumberOfPlayersNeededForReward()
    {
        return m_MinNumberOfPlayersNeeded;
    }

    /*
     * @brief Function to calculate if the player should be given an award and to calculate what. If the award scores are same for multiple cases (e.g. 20 for first and 20 for second players)
     * then the award will be given by position's priority, with the higher scoring position taking priority (i.e. we will take 20 for the first position and not second). This is decided by priority system in each reward structure
     * @param myPosition My position in the tournament
     * @param numPlayers How many players were in the tournament
     * @param soomlaItemId What award to give (if any)
     * @param amountToGive How many units to issue (if any e.g. 20 gems).
     * @return True if the player should be awarded something.
     */
    public bool GiveAward(int myPosition, int numPlayers, out string soomlaItemId, out int amountToGive)
    {
        int numRewards = m_WeeklyTournamentRewards.Length;
        // Starting at -1 lets any reward with priority 0 or more qualify; among matches, the one
        // with the highest priority wins whatever its array order.
        int priority = -1;
        soomlaItemId = string.Empty;
        amountToGive = 0;

        for (int i = 0; i < numRewards; ++i)
        {
            if (m_WeeklyTournamentRewards[i].ShouldRewardBeGiven(myPosition, numPlayers, priority))
            {
                m_WeeklyTournamentRewards[i].GetRewardDetails(ref soomlaItemId, ref amountToGive, ref priority);
            }
        }

        // Stored so that ActuallyGiveReward hands out this result later; calling GiveAward again
        // overwrites it.
        m_CurrentRewardAmount = amountToGive;
        m_CurrentRewardSoomlaID = soomlaItemId;

        // A match with an empty item or a zero amount still counts as no award.
        if (string.IsNullOrEmpty(soomlaItemId) == false && amountToGive > 0)
        {
            return true;
        }

        return false;

    }


    /*
     * @brief Function called to actually give the reward  - this is broken out from the other function in case we want to tease the player with the results page. 
     */
    public void ActuallyGiveReward()
    {
        // The stored reward is cleared once given, so a later close gives nothing again.
        if (string.IsNullOrEmpty(m_CurrentRewardSoomlaID) == false && m_CurrentRewardAmount >0)
        {
            cFatStoreManager.GetInstance().GiveItemForFree(m_CurrentRewardSoomlaID, m_CurrentRewardAmount, "Weekly Reward Prize", false);
            m_CurrentRewardSoomlaID = string.Empty;
        }
    }

}
