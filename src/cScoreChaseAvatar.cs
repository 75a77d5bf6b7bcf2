/*
 * Shows one leaderboard avatar during a run as the next score to chase. Each frame Update reads
 * the current game's score stat. Once that score reaches m_NextHighScore, GetNextPlayer walks the
 * social player list from its last index toward index 0, skips players already beaten, shows the
 * first one still ahead and stores their highscore as the new target. Show and Hide only toggle
 * the required Canvas, and the Canvas's enabled flag also decides whether Update refreshes the
 * displayed number. On low-quality settings the object deactivates itself instead.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ElneRex.FFSocial;

/// <summary>
/// Unity adds both components alongside this one, and the lookups in Awake rely on that.
/// </summary>
[RequireComponent(typeof(cAvatarDisplay))]
[RequireComponent(typeof(Canvas))]
public class cScoreChaseAvatar : MonoBehaviour
{
    /// <summary>
    /// Only SHOW_DIFFERENCE changes the avatar's number in Update; SHOW_HIGHSCORE leaves it as it
    /// is.
    /// </summary>
    public enum eDisplayType
    {
        SHOW_HIGHSCORE,
        SHOW_DIFFERENCE
    }

    /// <summary>
    /// It is zero after OnEnable, so the first Update with any non-negative score starts a lookup.
    /// </summary>
    int m_NextHighScore;
    cAvatarDisplay m_Avatar;

    public string m_LeaderboardName = "Main";
    public cLeaderboardDisplay.eLeaderboardDisplayType m_LeaderboardType;

    public eSocialType[]    m_SocialTypes;
    public GameObject       m_DisplayObject;

    [Tooltip("Do you want to show your own avatar if it's in the highscore table")]
    public bool             m_ShowMe;

    [Tooltip("If you've beaten everyone else, do you want to see your score just counting up at the end?")]
    public bool             m_ShowMyHighscore = false;

    public eDisplayType     m_DisplayType;

    /// <summary>
    /// This is true once a lookup ends on index 0, which the code treats as the top of the list.
    /// While it is true, Update starts no further lookups.
    /// </summary>
    bool m_bNoHigherPlayers = false;

    Canvas m_Canvas;

    // Use this for initialization
    void Awake()
    {
        m_Avatar = GetComponent<cAvatarDisplay>();
        m_Canvas = GetComponent<Canvas>();
    }

    void OnEnable()
    {
        // Low quality deactivates the whole GameObject, so Update never runs. Enabling the object
        // again repeats this check.
        if (cGameManager.GetInstance() != null)
        {
            // If low quality we want to hide all the avatars
            if (cGameManager.GetInstance().m_bLowQuality)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        // The state is reset on each enable, so a new run does a fresh lookup on its first Update
        // and stays hidden until a player is found.
        m_bNoHigherPlayers = false;
        m_NextHighScore = 0;
        Hide();
    }

    // Update is called once per frame
    void Update()
    {
        if (cGameManager.GetInstance() != null)
        {
            if (cGameManager.GetInstance().m_bLowQuality)
            {
                return;
            }

            int myScore = cSaveDataComponent_Stats.GetInstance().GetIntStat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);

            // Reaching the target exactly counts as passing it. For example, a chased score of
            // 1200 starts a new lookup when the run reaches 1200.
            if (myScore >= m_NextHighScore)
            {
                if (m_bNoHigherPlayers == false)
                {
                    // We need to get the next highest score
                    GetNextPlayer(myScore);
                }
            }

            if (m_Canvas.enabled)
            {
                switch (m_DisplayType)
                {
                    case eDisplayType.SHOW_DIFFERENCE:
                        {
                            if (m_Avatar != null)
                            {
                                if (m_bNoHigherPlayers)
                                {
                                    if (m_ShowMyHighscore)
                                    {
                                        m_Avatar.UpdateScore(myScore);
                                    }
                                    else
                                    {
                                        Hide();
                                    }
                                }
                                else
                                {
                                    // This shows the remaining gap. For example, a target of 1200
                                    // and a run score of 950 show 250.
                                    m_Avatar.UpdateScore(m_NextHighScore - myScore);
                                }
                            }
                        }
                        break;
                    case eDisplayType.SHOW_HIGHSCORE:
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// For all-time scores the list is re-sorted, with ties placing me first. The weekly case keeps
    /// whatever order the list already has.
    /// </summary>
    void GetNextPlayer(int myScore)
    {
        if (cSocialPlayerManager.GetInstance() != null)
        {
            switch (m_LeaderboardType)
            {
                case cLeaderboardDisplay.eLeaderboardDisplayType.ALL_TIME_HIGHSCORES:
                    {
                        cSocialPlayerManager.GetInstance().SortListByAllTimeHighScore(m_LeaderboardName, cSocialPlayerManager.eEqualResult.ME_FIRST);
                    }
                    break;
                case cLeaderboardDisplay.eLeaderboardDisplayType.WEEKLY_SCORES:
                    {
                    }
                    break;
            }



            // Get next player from socialPlayerManager
            int numPlayers = cSocialPlayerManager.GetInstance().GetNumberOfSocialPlayersForSocialService(m_SocialTypes);
            int numPlayersPassed = 0;

            // Walking up from the last index makes the first unbeaten player the closest one
            // ahead. For example, highscores 5000, 1200 and 800 at indices 0 to 2 with a run score
            // of 1000 skip 800 and show 1200.
            for (int count = numPlayers - 1; count >= 0; count--)
            {
                cSocialPlayer player = cSocialPlayerManager.GetInstance().GetPlayerAtIndexForSocialService(count, m_SocialTypes);

                if (player != null)
                {
                    int playerScore = player.GetHighscore(m_LeaderboardName);

                    // Check to see if it's me.
                    bool isMe = false;
                    if (player == cSocialPlayerManager.GetInstance().GetMe())
                    {
                        isMe = true;
                    }


                    // Each visited player overwrites this flag, so it is true only when the last
                    // player handled sits at index 0.
                    if (count == 0)
                    {
                        m_bNoHigherPlayers = true;
                    }
                    else
                    {
                        m_bNoHigherPlayers = false;
                    }

                    bool passedMyHighScore = false;
                    // Beaten players are counted and skipped; beating the player at index 0 is
                    // counted too and shows my own score or hides the avatar.
                    if ((!isMe) && (playerScore <= myScore))
                    {
                        // I've beaten this player
                        if (count == 0)
                        {
                            numPlayersPassed++;
                            // I've topped the leaderboard!
                            // If m_ShowMyHighscore is set we will display that score
                            // if not we hide ourselves and return
                            if (m_ShowMyHighscore)
                            {
                                // The beaten top player is swapped for me with my current run
                                // score. The target then becomes my own score, and Update keeps
                                // showing it as it rises.
                                player = cSocialPlayerManager.GetInstance().GetMe();
                                playerScore = myScore;
                                isMe = true;
                                // we re using my highscore
                                passedMyHighScore = true;
                            }
                            else
                            {
                                // Topping the list without m_ShowMyHighscore still raises the
                                // event. The lookup then hides the avatar and ends with
                                // m_bNoHigherPlayers set, so no later lookups happen this run.
                                OnFriendPassed();
                                Hide();
                                return;
                            }
                        }
                        else
                        {
                            numPlayersPassed++;
                            continue;
                        }
                    }

                    // If this is not allowed avoid showing it
                    if (isMe)
                    {
                        // My own stored entry is skipped unless m_ShowMe is set. The exception is
                        // when it was substituted for the beaten top player above.
                        if (!m_ShowMe)
                        {
                            if (!passedMyHighScore)
                            {
                                continue;
                            }
                        }
                    }

                    // Update avatar
                    eSocialType service = GetChosenSocialService(ref player);
                    m_Avatar.ChangeSocialPlayer(player, service, 0, m_LeaderboardType, m_LeaderboardName, 0);
                    // The shown player's stored highscore becomes the target, so the next lookup
                    // waits until the run reaches it.
                    m_NextHighScore = playerScore;
                    Show();

                    // This fires once per lookup however many players were skipped. In the example
                    // above, passing 800 raises a single event.
                    if (numPlayersPassed > 0)
                    {
                        OnFriendPassed();
                    }
                    break;
                }
            }
        }
    }

    public void OnFriendPassed()
    {
        cMissionManager.GetInstance().OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_BEAT_A_FRIEND);
    }

    void Show()
    {
        if (m_Avatar != null)
        {
            if (!cGameManager.GetInstance().m_bLowQuality)
            {
                m_Canvas.enabled = true;
            }
        }
    }

    void Hide()
    {
        if (m_Avatar != null)
        {
            m_Canvas.enabled = false;
        }
    }

    /// <summary>
    /// The first configured service is the fallback, so m_SocialTypes needs at least one entry.
    /// Otherwise the first listed service the player is connected to, other than SOCIAL_SELF, wins;
    /// player is only read.
    /// </summary>
    eSocialType GetChosenSocialService(ref cSocialPlayer player)
    {
        eSocialType chosenService = m_SocialTypes[0];

        // Go through our enumerators. If the opponent is connected to one we might want to display his avatar
        for (int count = 0; count < m_SocialTypes.Length; ++count)
        {
            if (player.IsConnectedToSocialService(m_SocialTypes[count]) && m_SocialTypes[count] != eSocialType.SOCIAL_SELF)
            {
                chosenService = m_SocialTypes[count];
                break;
            }
        }

        return chosenService;
    }
}
