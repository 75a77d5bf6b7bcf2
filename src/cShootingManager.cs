/*
 * Runs a timed shooting event. While it is active, each tap calls TryMakeShot, which counts the
 * shot toward a base-destruction target, adds score and stats, plays gun sounds and wears down the
 * destructible closest to the character. Destructibles register and unregister through
 * AddDestructibleObject and RemoveDestructibleObject, which keep two parallel lists, one of
 * objects and one of hit tallies, at the same length and order. SetShootingActive(true) sets
 * m_ShotsRequired before shots are taken, and that target grows with each base through
 * m_BaseNumber until ResetGame sets the count back to zero. Update counts down the UI page timers
 * and allows shooting only while the character plays the gun-running animation state.
 */
using UnityEngine;
using System.Collections.Generic;

public class cShootingManager : MonoBehaviour 
{
    //========================================================================================================
    // VARIABLES
    //========================================================================================================
    private bool m_bShootingActive;
    /// <summary>
    /// Reset to false by every SetShootingActive call, so the next added destructible triggers the
    /// index 0 head start in AddDestructibleObject again.
    /// </summary>
    public bool m_bFirstTankMarked                  = false;
    public bool m_bShootingAllowed                  = false;
    public bool m_bAnimateTapToShoot                = false;
    public float m_fAnimateTapToShootTimer          = 0.0f;

    public bool m_bAnimateBaseDestroyed             = false;
    public float m_fAnimateBaseDestroyedTimer       = 0.0f;

    public bool m_bBaseDestroyedShown               = false;

    /// <summary>
    /// Shots fired in the current event; compared against m_ShotsRequired for the base and used as
    /// the progress bar fraction.
    /// </summary>
    public int m_NumberOfShots;
    /// <summary>
    /// Count of events started since ResetGame; each one raises m_ShotsRequired by a further 20%.
    /// </summary>
    public int m_BaseNumber;
    public int m_ShotsRequired;

    /// <summary>
    /// Guards OnBaseDestroyed so it fires once per activation, even though shots keep counting past
    /// m_ShotsRequired.
    /// </summary>
    private bool m_bBaseDestroyed;

    //========================================================================================================
    // MEMBERS
    //========================================================================================================
    //This means a tank will be destroyed every 5 shots.
    public List<cShootingDestructible> m_DestructibleList   = new List<cShootingDestructible>();
    /// <summary>
    /// Hit tally per destructible, index-matched to m_DestructibleList; a tally reaching 5 destroys
    /// the object.
    /// </summary>
    public List<int> m_DestructibleShotCount                = new List<int>();

    //Audio
    cAudioManager.eSound[] m_AdultShot = new cAudioManager.eSound[]
    {
        cAudioManager.eSound.ADULT_SHOT_1,
        cAudioManager.eSound.ADULT_SHOT_2,
        cAudioManager.eSound.ADULT_SHOT_3
    };
    /// <summary>
    /// Both arrays hold three entries, matched by the Random.Range(0, 3) index in TryMakeShot.
    /// </summary>
    cAudioManager.eSound[] m_KidShot = new cAudioManager.eSound[]
    {
        cAudioManager.eSound.KID_SHOT_1,
        cAudioManager.eSound.KID_SHOT_2,
        cAudioManager.eSound.KID_SHOT_3
    };

    //========================================================================================================
    // FUNCTIONS
    //========================================================================================================
    void Start ()
    {
        // Drops any destructibles registered before Start so both lists begin empty.
        if (m_DestructibleList.Count > 0)
            m_DestructibleList.Clear();
        m_DestructibleShotCount.Clear();
    }
    public void AddDestructibleObject(cShootingDestructible destructible)
    {
        //quick check so we don't add it twice
        for (int i = 0; i < m_DestructibleList.Count; i++)
        {
            // Identity is the GameObject instance ID, so a second registration of the same object
            // is ignored and its tally is kept.
            if (destructible.gameObject.GetInstanceID() == m_DestructibleList[i].gameObject.GetInstanceID())
            {
                return;
            }
        }

        m_DestructibleList.Add(destructible);
        m_DestructibleShotCount.Add(0);                 //Make sure to keep the list tallies the same size as the destructible list
        if (!m_bFirstTankMarked)
        {
            // Index 0, the earliest registered entry, starts at 4, so the first shot that picks it
            // reaches 5 and destroys it.
            m_DestructibleShotCount[0] = 4;
            m_bFirstTankMarked = true;
        }
    }
    public void RemoveDestructibleObject(cShootingDestructible destructible)
    {
        for (int i = 0; i < m_DestructibleList.Count; i++)
        {
            if (destructible.gameObject.GetInstanceID() == m_DestructibleList[i].gameObject.GetInstanceID())
            {
                // Both lists are cut at the same index to keep tallies aligned; break stops after
                // the first match, and adds never store duplicates.
                m_DestructibleList.RemoveAt(i);
                m_DestructibleShotCount.RemoveAt(i);
                break;
            }
        }
    }
    public void TryDestroyShootingTargets()
    {
        if (m_DestructibleList.Count > 0)
        {
            //The closest tank to the player is picked for destruction.
            int closestIndex = -1;
            // -1 marks that no distance has been taken yet, because real squared distances are
            // never negative; the first target is always taken, and on a tie the lower index stays
            // because the test is strict.
            float minDistance = -1.0f;
            float distSqr = -1.0f;
            //Find the closest target.
            for (int i = 0; i < m_DestructibleList.Count; i++)
            {
                Vector3 toTarget = m_DestructibleList[i].transform.position - cGameManager.GetInstance().GetCharacterController().transform.position;
                // Squared length ranks targets the same way as true distance without needing a
                // square root.
                distSqr = toTarget.sqrMagnitude;
                if (distSqr < minDistance || minDistance == -1.0f)
                {
                    minDistance = distSqr;
                    closestIndex = i;
                }
            }

            //Increment the shot count and destroy it:
            if (closestIndex != -1)
            {
                // Example: a tally of 3 becomes 4 and the target survives; the next pick makes it
                // 5, so it is destroyed and dropped from both lists.
                m_DestructibleShotCount[closestIndex]++;
                //Destroy the tank after this many shots:
                if (m_DestructibleShotCount[closestIndex] >= 5)
                {
                    m_DestructibleList[closestIndex].DestroyObject();
                    //Remove from both lists.
                    m_DestructibleList.RemoveAt(closestIndex);
                    m_DestructibleShotCount.RemoveAt(closestIndex);
                }
            }
        }
    }
    public void TryMakeShot()
    {
        // Runs before the shot counters, so targets wear down on every shot whether or not the
        // base is already destroyed.
        TryDestroyShootingTargets();
        float scoreAmount = cTweakables.m_ScorePerShotPistolDefault;

        m_NumberOfShots++;
        cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_SHOTS_FIRED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
        cGameManager.GetInstance().AddScore(scoreAmount, true);

        cGameManager.GetInstance().GetCharacterController().m_cRunnerScript.PlayGunAnimation();

        // Example: with m_ShotsRequired at 12, the twelfth shot calls OnBaseDestroyed; later shots
        // in the event skip it because m_bBaseDestroyed is then set.
        if (!m_bBaseDestroyed && m_NumberOfShots >= m_ShotsRequired)
        {
            OnBaseDestroyed();
            m_bBaseDestroyed = true;
        }

        //Play sound
        int soundNumber = UnityEngine.Random.Range(0, 3);
        // Random.Range with ints excludes the upper bound, so soundNumber is 0 to 2, which stays
        // inside the three-entry shot arrays.
        if (cGameManager.GetInstance().GetCharacterController().m_bIsRunnerKid)
        {
            cAudioManager.instance.TryPlaySound(m_KidShot[soundNumber]);
            //50/50 chance to play kid taunt.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                // Picks one of four enum values counted from KID_TAUNT_HUMILIATING, so it depends
                // on those taunts being consecutive in eSound.
                cAudioManager.instance.TryPlaySound((cAudioManager.eSound)((int)cAudioManager.eSound.KID_TAUNT_HUMILIATING + UnityEngine.Random.Range(0, 4)), 0.1f);
            }
        }
        else
        {
            // Adult runners always get a voice line after the shot: either adult banter or a kid
            // taunt, each with half the chance.
            cAudioManager.instance.TryPlaySound(m_AdultShot[soundNumber]);
            //50/50 chance to play adult taunt or kid taunt
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                cAudioManager.instance.TryPlaySound((cAudioManager.eSound)((int)cAudioManager.eSound.ADULT_BANTER_SURRENDERED + UnityEngine.Random.Range(0, 4)), 0.1f);
            }
            else
            {
                cAudioManager.instance.TryPlaySound((cAudioManager.eSound)((int)cAudioManager.eSound.KID_TAUNT_HUMILIATING + UnityEngine.Random.Range(0, 4)), 0.1f);
            }
        }  
    }
    public void OnBaseDestroyed()
    {
        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.EXPLOSION_LARGE);
        cUIManager.GetInstance().TryShowPage("ingame_BaseDestroyedPage", false);
        m_bAnimateBaseDestroyed = true;
        // Update counts this down and hides the base destroyed page after about one second of
        // unpaused time.
        m_fAnimateBaseDestroyedTimer = 1.0f;
        cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_BASES_DESTROYED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
        // Bonus on top of the per-shot score that TryMakeShot already added.
        cGameManager.GetInstance().AddScore(2000.0f, true);
    }
    public void SetShootingActive(bool bActive)
    {
        if (bActive)
        {
            cAudioManager.instance.TryPlaySound(cAudioManager.eSound.BASE_KLAXON_ALARM);
        }
        m_bFirstTankMarked = false;
        m_bShootingActive = bActive;
        if (!bActive)
            m_bShootingAllowed = false;

        // The shot count restarts on every change, so the progress bar and the base target count
        // only this event.
        m_NumberOfShots = 0;
        m_bBaseDestroyedShown = false;

        //Setup shooting event visuals
        if (bActive)
        {
            m_ShotsRequired = cTweakables.m_NumberOfShots;
            //20% increment per base
            for (int i = 0; i < m_BaseNumber; i++)
            {
                // The int cast truncates each step. Example: a base value of 10 at base 2 becomes
                // 12, then 12 + 2 = 14; with fewer than 5 shots a step adds nothing.
                m_ShotsRequired += (int)(0.2f * m_ShotsRequired);
            }
            // Incremented after the loop, so the first event uses the base value unchanged.
            m_BaseNumber++;

            m_bAnimateTapToShoot        = true;
            m_fAnimateTapToShootTimer   = 1.5f;
            cUIManager.GetInstance().ShowPage("ingame_TapToShootPage");

            cAudioManager.instance.TryPlaySound(cAudioManager.eSound.COUNTER_TICK);

            cGameManager.GetInstance().m_CameraManager.ToggleCameraShake(true);

            // Cleared so this new event can destroy its base once.
            m_bBaseDestroyed = false;
        }
        if (!bActive)
        {
            // Hides the progress bar that Update shows while shooting is allowed.
            cEasyMenu.GetInstance().HideBar(cIngameProgressBar.eProgressBar.SHOOTING);
        }
    }
    public void ResetGame()
    {
        // Sets difficulty scaling back to the first base; the destructible lists,
        // m_bShootingAllowed and m_bFirstTankMarked are left as they are.
        m_BaseNumber                    = 0;
        m_bShootingActive               = false;
        m_bAnimateTapToShoot            = false;
        m_fAnimateTapToShootTimer       = 0.0f;
        m_NumberOfShots                 = 0;
        m_bAnimateBaseDestroyed         = false;
        m_fAnimateBaseDestroyedTimer    = 0.0f;
        m_bBaseDestroyedShown           = false;
        m_bBaseDestroyed                = false;
    }
    void Update () 
    {
        // Timers and the shooting check freeze while paused, so the UI pages stay up.
        if (cGameManager.GetInstance().IsGamePaused())
            return;

        if (m_bAnimateTapToShoot)
        {
            // Clamping to zero lets the exact equality test below hit zero rather than step past
            // it.
            m_fAnimateTapToShootTimer = Mathf.Max(0.0f, m_fAnimateTapToShootTimer - Time.deltaTime);
            if (m_fAnimateTapToShootTimer == 0.0f)
            {
                cUIManager.GetInstance().HidePage("ingame_TapToShootPage", true);
                m_bAnimateTapToShoot = false;
            }
        }
        if (m_bAnimateBaseDestroyed)
        {
            m_fAnimateBaseDestroyedTimer = Mathf.Max(0.0f, m_fAnimateBaseDestroyedTimer - Time.deltaTime);
            if (m_fAnimateBaseDestroyedTimer == 0.0f)
            {
                cUIManager.GetInstance().HidePage("ingame_BaseDestroyedPage", true);
                m_bAnimateBaseDestroyed = false;
            }
        }
        if (m_bShootingActive)
        {
            bool bPrevious = m_bShootingAllowed;
            // Shooting is allowed only while layer 0 of the character animator is in the
            // _run_with_gun state, checked every frame.
            m_bShootingAllowed = cGameManager.GetInstance().GetAnimationController().m_CharacterAnimator.GetCurrentAnimatorStateInfo(0).IsName("_run_with_gun");

            // Shows the bar only on the change from false to true, not on every frame.
            if (m_bShootingAllowed && m_bShootingAllowed != bPrevious)
                cEasyMenu.GetInstance().ShowBar(cIngameProgressBar.eProgressBar.SHOOTING);

            if (m_bShootingAllowed)
            {
                // Fraction of the base target reached. For example, 6 of 12 shots gives 0.5, and
                // shots past the target push it above 1.
                cEasyMenu.GetInstance().UpdateBar(cIngameProgressBar.eProgressBar.SHOOTING, (float)m_NumberOfShots / (float)m_ShotsRequired);
            }
        }
    }


    public bool IsShootingAllowed()
    {
        return m_bShootingAllowed;
    }
    public bool IsShootingActive()
    {
        return m_bShootingActive;
    }
}
