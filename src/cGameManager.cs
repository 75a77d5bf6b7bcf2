/*
 * Runs one player run of an endless runner and coordinates the other managers that take part in
 * it. Awake makes this the single instance and applies scene quality; Start finds the character,
 * animation, section, camera, loading-screen and start-counter components, which other scripts
 * then reach through the getters. A run usually goes StartIntroRun, which calls PrepareStartRun to
 * reset and count stats, then StartAirDrop or StartRun; outside callers feed AddDistance and
 * UpdateGemsCollected, SetRunnerDead ends the run, and RestartGame returns every manager to its
 * start state. Continues step through ContinueGame with BEGIN, PLAY_RESURRECT_ANIMATION and
 * CONTINUE_GAME. Shared state includes pause and ad flags, runner dead and runner-mode flags,
 * per-run and per-mission-set distance totals that are copied into stats on each AddDistance call,
 * and fixed-point diamond remainders kept between gem pickups.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ElneRex;
using ElneRex.SaveData;
using ElneRex.Store;
using cRenrarexMissionManager = cMissionManager;
using Soomla.Store;

// Manages the player's run
// Responsible for coordinating various other managers which also affect the player's experience

// Duties:
// - Hand out managers to helper scripts
// - Manage start conditions
//		- Mission - ensure it is active
//		- Animations - make sure we have the correct starting runner pose
// - Manage Runner Speed
// - Manage Pause/Unpause
//		- Stopping animations
// - Manage Runner Alive/Dead
//		- Setting the relevant variables in cAnimationController, cRunner and cCharacterController
// - Manage scene unload preperations
//		- Clean up distance variables
//		- Clean up mission manager

public class cGameManager : MonoBehaviour
{
	/// <summary>
	/// Stage of the continue sequence. ContinueGame stores the stage it is handling, and both
	/// CONTINUE_GAME and RestartGame set it back to NONE.
	/// </summary>
	public enum eContinueStage
	{
		NONE = 0,

		BEGIN,
		PLAY_RESURRECT_ANIMATION,
		CONTINUE_GAME,
	}

	/// <summary>
	/// The values are explicit and lie inside Unity's 0 to 31 layer range. 5 is the index Unity
	/// reserves for its built-in UI layer, and MYSTERY_BOX uses 31, the highest index available.
	/// </summary>
	public enum eLayer
	{
		UI					= 5,
		LAYER_PLAYER		= 8,
		WATER_FX_COLLISION	= 10,

		WATER_COLLISION		= 22,
		MOVEMENT_COLLISION	= 23,
		OBSTACLE_COLLISION	= 24,
		PICKUP_COLLISION	= 25,
		GEMS				= 26,

		TRIGGER_ANIMATION	= 27,
		MISSION_HELPERS		= 28,
		DAILY_PLAY_LETTERS  = 29,
        ENVIRONMENT_LIGHT_SWTICH = 30,
        MYSTERY_BOX = 31,
    }

    /// <summary>
    /// ContinueGame writes this field; RestartGame and the CONTINUE_GAME stage set it back to NONE.
    /// </summary>
    public eContinueStage m_ContinueStage = eContinueStage.NONE;

    /// <summary>
    /// setupSceneQuality overwrites this from Awake with 3, 5 or 7, depending on the scene quality
    /// option, so the inspector value only survives until then.
    /// </summary>
    public int MAX_NUMBER_OF_SECTIONS_ON_SCENE = 7; // default 7

	/// <summary>
	/// When true, Update returns early, which stops the dead timer, the stat timers and the
	/// per-frame animation flags. SetPause sets it; RestartGame clears it directly.
	/// </summary>
	private bool m_bGamePaused = false;

	cCharacterController  m_CharacterController;
	cLightmapManager	  m_LightmapManager;
	public cAnimationController m_AnimationController;
	public cSectionsManager	  m_SectionsManager;
	public cCameraManager	  m_CameraManager;
	public cInputManager	  m_InputManager;
	/// <summary>
	/// SetRunnerDead and the PLAY_RESURRECT_ANIMATION stage of ContinueGame write this flag. While
	/// it is true, GetRunnerSpeed returns 0 unless called with force.
	/// </summary>
	private bool m_bRunnerDead = false;	// Mainly for statistics now as we can adversly affect logic/backgrounsd scrolling too much for logic

	/// <summary>
	/// True from StartRun, or from the BEGIN continue stage, until the dead timer in Update runs
	/// out or RestartGame clears it. Several checks here read it as "a run is in progress".
	/// </summary>
	private bool m_bRunnerMode = false;

	// Set to true if the player paused the game via the pause menu and not by application pause
	private bool m_bExitedViaPause = false;

	/// <summary>
	/// Counts down in Update while the runner is dead in runner mode. SetRunnerDead loads it with
	/// the length of the death animation.
	/// </summary>
	private float m_fDeadTimer;
	/// <summary>
	/// Holds fractions of a second between whole-second stat ticks in UpdateStatsTimers.
	/// </summary>
	private float   m_TotalTimer = 0.0f;

	/// <summary>
	/// AddScore multiplies by this value. UpdateScoreMultiplier refreshes it from save data, and
	/// PrepareStartRun calls that refresh on every run.
	/// </summary>
	private float m_ScoreMultiplier = 1.0f;

	/// <summary>
	/// Together with the next field, this splits the diamond multiplier into a whole part and a
	/// 16-bit fixed-point fraction. For example, 2.5 becomes 2 and 32768 (0.5 × 65536).
	/// </summary>
	private int   m_DiamondIntegerMultiplier	= 1;
	private int   m_DiamondFractionalMultiplier = 0;
	/// <summary>
	/// 16 bits means 65536 stands for one whole gem in the fraction fields.
	/// </summary>
	private const int DIAMOND_FRACTION_BITS		= 16;
	/// <summary>
	/// These remainders carry sub-gem amounts from one pickup to the next, so fractional
	/// multipliers add whole gems over several pickups. UpdateDiamondMultiplier clears them when
	/// the fraction becomes 0.
	/// </summary>
	private int   m_DiamondIncreaseFraction		= 0;
	private int   m_DiamondAmountFraction		= 0;

	/// <summary>
	/// Set by the first Awake. A second manager is destroyed before it can overwrite this.
	/// </summary>
	private static cGameManager m_Instance = null;

	/// <summary>
	/// While this flag or the tutorial flag is set, OnApplicationPause leaves the pause state
	/// alone. StartIntroRun and RestartGame clear both flags.
	/// </summary>
	public bool m_bGamePausedByPlayer;

    public bool m_bGamePausedByTutorial;

	/// <summary>
	/// Per-run distances, in the same units AddDistance receives. RestartGame zeroes them, and the
	/// matching Stats methods reset the "No" streaks during a run.
	/// </summary>
	public float m_fDistancePerRun;
	public float m_fDistancePerRunNoJump;
	public float m_fDistancePerRunNoSlide;
	public float m_fDistancePerRunNoGems;
	public float m_fDistancePerRunNoGadgets;

	public float m_fDistanceJunglePerRun;
	public float m_fDistanceBasePerRun;
	public float m_fDistanceTownPerRun;
	public float m_fDistanceSnowPerRun;

	/// <summary>
	/// Per-mission-set distances. They are cleared only by ResetMissionDistances, which RestartGame
	/// calls.
	/// </summary>
	public float m_fDistancePerMissionSet;
	public float m_fDistanceJunglePerMissionSet;
	public float m_fDistanceBasePerMissionSet;
	public float m_fDistanceTownPerMissionSet;
	public float m_fDistanceSnowPerMissionSet;

	/// <summary>
	/// Grows in AddDistance. Past 1000, the world and the runner are shifted back toward the origin
	/// and 1000 is taken off.
	/// </summary>
	public float m_fDistanceAfterWorldPositionReset;

	/// <summary>
	/// Speed gained since the run began. GetRunnerSpeed adds acceleration to it and clamps it;
	/// EndAirDrop and RestartGame set it directly.
	/// </summary>
	public float m_fSpeedIncreased;
	/// <summary>
	/// These countdowns shrink by each distance passed to AddDistance. RestartGame reloads them
	/// from tweakables or with a new random mystery box distance.
	/// </summary>
	public float m_fNextGadgetPossibleIn;
	public float m_fNextDCLetterPossibleIn;
	public float m_fNextMysteryBoxPossibleIn;
	/// <summary>
	/// Number of intro runs to wait. MysteryBoxCollected or MysteryBoxSpawned sets it, and
	/// StartIntroRun lowers it by one per run, stopping at 0.
	/// </summary>
	public int m_iMysteryBoxRunCount = 0;

	private cLoadingScreen	m_FullScreenUI;
	public cBoostsManager m_BoostsManager;
	public cCameraFollow  m_CameraFollow;

	/// <summary>
	/// True from EndAirDrop until FinishAirDrop or RestartGame.
	/// </summary>
	public bool m_bEndAirDrop;// Hack for drone

	/// <summary>
	/// Counts continue BEGIN stages. StartIntroRun and StartTutorial reset it, but RestartGame does
	/// not.
	/// </summary>
	public int m_ContinueUsed;
	public int m_PaidContinuesUsed;
	public bool m_bVideoContinueUsed;
	/// <summary>
	/// Set in StartAirDrop before StartRun. While it is true and no jetpack is active,
	/// GetRunnerSpeed uses the airdrop speed formula.
	/// </summary>
	public bool m_bStartInAirDrop;
	public cShootingManager m_pShootingManager;
	/// <summary>
	/// True between the BEGIN and CONTINUE_GAME stages. RestartGame reads it to re-enable the
	/// runner, then clears it.
	/// </summary>
	public bool m_bContinueMode = false;

    /// <summary>
    /// Latched to true by CheckForGemCloner once the store balance is positive; no code in this
    /// class sets it back to false. While true, UpdateGemsCollected doubles each pickup.
    /// </summary>
    private bool m_OwnGemCloner = false;
	
	public cStartCounter m_StartCounter;

	/// <summary>
	/// Awake instantiates this object once, before reading save data.
	/// </summary>
	public UnityEngine.Object m_Tweakables;
	// stop multiple popup appearing
	public int m_nPopupShownForRun = -1;

	/// <summary>
	/// Loaded in Awake from the saved disabled settings, which store the inverse. ToggleMusic and
	/// ToggleSound flip these flags and save them again.
	/// </summary>
	public bool m_bMusicEnabled = true;
	public bool m_bSoundEnabled = true;

	/// <summary>
	/// Inverse of the saved played-tutorial setting, read in Awake when the player save component
	/// exists.
	/// </summary>
	public bool m_bShowTutorialOnGameStart = false;

	/// <summary>
	/// setupSceneQuality sets both flags from the scene quality option.
	/// </summary>
	public bool m_bLowQuality = false;
	public bool m_bIPhone4Quality = false;

	/// <summary>
	/// The fields below are written at runtime and shown in the inspector. RestartGame sets the
	/// difficulty level back to 1.
	/// </summary>
	[HeaderAttribute("RUNTIME DISPLAY ONLY")]
	public int	m_DifficultyLevel = 1;
	/// <summary>
	/// GetRunnerSpeed refreshes both fields on every call that does not return early.
	/// </summary>
	public float m_fCurrentRunnerSpeed;
	public float m_fMaximumRunnerSpeed;
	/// <summary>
	/// While true, Update does nothing but poll the ad framework until the ad is no longer active.
	/// </summary>
	private bool m_bAdShowing = false;
	/// <summary>
	/// StartIntroRun loads this from the store balance of the drone item. The CONTINUE_GAME stage
	/// shows the drone button with this count when it is above 0.
	/// </summary>
	public int  m_DroneUsesLeftForRun;
    public cTutorialManager m_TutorialManager;

    /// <summary>
    /// StartRun and RestartGame reset this to 0.
    /// </summary>
    public int m_EnvironmentPerRun = 0;

    /// <summary>
    /// True from StartIntroRun until StartRun or RestartGame. TryUnpauseGameDuringRun treats this
    /// phase as part of a run.
    /// </summary>
    private bool m_bIntroRunStarted = false;

    /// <summary>
    /// Page names that play the UI transition sound on show and hide. Only the keys are looked up,
    /// through ContainsKey, so the int values have no effect.
    /// </summary>
    private Dictionary<string, int> m_PagesToDoSoundEffectOn = new Dictionary<string, int>()
    {
        { "Mission_Objectives", 0 },
        { "Gradient_BG_Microfilms", 0 },
        { "Gradient_BG_Gems", 0 },
        { "Store_White_Background_Bottom", 0 },
        { "Leaderboard_White_Background", 0 },
        { "Settings", 0 },
        { "pause_ui_page", 0 },
        { "Results_Results", 0 },
    };

	//-----------------------------------------------------------------
	public static cGameManager GetInstance()
	{
		// Returns null until some cGameManager has run Awake.
		return m_Instance;
	}
	//-----------------------------------------------------------------
	void Awake()
	{
		// Each scene load zeroes the per-session run count, and StartRun then adds one per run.
		PlayerPrefs.SetInt("prefs_key_runs_per_session",0);

		// The first manager claims the singleton. A later one logs an error and destroys itself at
		// once, then returns so none of the setup below runs on it.
		if (m_Instance == null)
			m_Instance = this;
		else
		{
			Debug.LogError("Two game managers in the scene!", gameObject);
			DestroyImmediate(gameObject);
			return;
		}

        // Quality is applied before the components are added, so MAX_NUMBER_OF_SECTIONS_ON_SCENE
        // and the quality flags are set by the time other scripts read them in their own Start.
        setupSceneQuality();

		m_DroneUsesLeftForRun = 0;
		// Restores normal time flow in case a previous scene left Time.timeScale changed;
		// SetRunnerDead does the same.
		Time.timeScale = 1.0f;
		m_Instance = this;
		m_bRunnerMode = false;
		m_LightmapManager = gameObject.GetComponent<cLightmapManager>();
		// The shooting and tutorial managers are created here at runtime instead of being found in
		// the scene.
		m_pShootingManager = gameObject.AddComponent<cShootingManager>();
        m_TutorialManager = gameObject.AddComponent<cTutorialManager>();

		Instantiate(m_Tweakables);

        // Without the player save component, the field defaults stay: music and sound on, no
        // tutorial on start.
        if (cSaveDataComponent_Player.GetInstance())
        {
            m_bShowTutorialOnGameStart = !cSaveDataComponent_Player.GetInstance().GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_PLAYED_TUTORIAL);
            m_bMusicEnabled = !cSaveDataComponent_Player.GetInstance().GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_MUSIC_DISABLED);
            m_bSoundEnabled = !cSaveDataComponent_Player.GetInstance().GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_SFX_DISABLED);
        }

	}
	//-----------------------------------------------------------------
    void OnDestroy()
    {
        // The UI events are static, so this manager must remove its handlers when it is destroyed
        // or the events would keep calling into it. These removals match the subscriptions made in
        // Start.
        cUIPage.OnPageHide -= OnPageHide;
        cUIPage.OnPageShow -= OnPageShow;
        cUITab.OnTabPressed -= PlayTabSound;
        cUIPage.OnPageClosedViaBackButton -= PlayUIBackSound;
    }
    //-----------------------------------------------------------------
	// Use this for initialization
	void Start ()
	{
        // These four subscriptions are undone one for one in OnDestroy.
        cUIPage.OnPageHide += OnPageHide;
        cUIPage.OnPageShow += OnPageShow;
        cUITab.OnTabPressed += PlayTabSound;
        cUIPage.OnPageClosedViaBackButton += PlayUIBackSound;

        m_fDeadTimer	= 5.0f; // Dead timer can only increment when we are in runner mode, and while we are dead

		// Each lookup logs an error when the component is missing and carries on, so Start still
		// finishes the remaining setup.
		m_CharacterController  = GameObject.FindGameObjectWithTag("Player").GetComponent<cCharacterController>();	//Use tags as a simpler fall back, type can give us an instance outside the current applications children
		if (!m_CharacterController)
		{
			Debug.LogError(gameObject + ": cCharacterController not found!");
		}
		m_AnimationController  = GameObject.FindObjectOfType(typeof(cAnimationController))as cAnimationController;
		if (!m_AnimationController)
		{
			Debug.LogError(gameObject + ": cAnimationController not found!");
		}
		m_SectionsManager	   = GameObject.FindObjectOfType(typeof(cSectionsManager))	as cSectionsManager;
		if (!m_SectionsManager)
		{
			Debug.LogError(gameObject + ": cSectionsManager not found!");
		}

		// Fetch the current camera
		m_CameraManager	= Camera.main.GetComponent(typeof(cCameraManager))						as cCameraManager;
		// The camera manager is read from Camera.main, the camera tagged MainCamera.
		if (!m_CameraManager)
		{
			Debug.LogError(gameObject + ": cCameraManager not found!");
		}

		m_FullScreenUI = GameObject.FindGameObjectWithTag("FullscreenUI").GetComponent<cLoadingScreen>();
		if (!m_FullScreenUI)
		{
			Debug.LogError(gameObject + ": cLoadingScreen not found!");
		}

		m_StartCounter = GameObject.FindObjectOfType(typeof(cStartCounter)) as cStartCounter;
		if (!m_StartCounter)
		{
			Debug.LogError(gameObject + ": cStartCounter not found!");
		}

		// The first pickup and letter can only spawn after these distances have been covered.
		// RestartGame reloads the same values on every restart.
		m_fNextGadgetPossibleIn   = cTweakables.m_PickupSpawnDistance;
		m_fNextDCLetterPossibleIn = cTweakables.m_DailyLetterSpawnDistance;

        RandomiseMysteryBoxDistance();

        // With multi-touch off, Unity reports only one touch at a time to the input code.
        Input.multiTouchEnabled = false;
	}
    public void PlayUIBackSound()
    {
        // Subscribed in Start to pages closed by the back button. PlayTabSound below handles tab
        // presses the same way.
        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_BACK, null, true);
    }

    public void PlayTabSound()
    {
        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_BUTTON_PRESS, null, true);
    }

	public cLoadingScreen GetLoadingScreen()
	{
		return m_FullScreenUI;
	}
	//-----------------------------------------------------------------
	public cCharacterController GetCharacterController()
	{
		return m_CharacterController;
	}
	//-----------------------------------------------------------------
	public cLightmapManager GetLightmapManager()
	{
		return m_LightmapManager;
	}
	//-----------------------------------------------------------------
	public cAnimationController GetAnimationController()
	{
		return m_AnimationController;
	}
	//-----------------------------------------------------------------
	public cSectionsManager GetSectionsManager()
	{
		return m_SectionsManager;
	}
	//-----------------------------------------------------------------
	public float GetRunnerSpeed(bool force = false)
	{
		// Returns 0 while the runner is dead. It also returns before adding acceleration, so speed
		// gained does not build up during death; force skips this check.
		if (m_bRunnerDead && !force)
			return 0.0f;

		// Do nothing if we are in units per second, otherwise apply it here per frame to get units per frame
		m_fSpeedIncreased += cTweakables.m_fRunnerAcceleration  * Time.deltaTime;
		// Each call adds acceleration times deltaTime, so every call moves speed on. With a start
		// speed of 10, acceleration 0.5 and 20 seconds of one call per frame, fSpeed reaches 10 +
		// 10 = 20.
		float   fSpeed = cTweakables.m_fRunnerStartSpeed + m_fSpeedIncreased;

		float maxSpeed = cTweakables.GetMaximumSpeed();
		// If the maximum were 18, the 20 from that example becomes 18 and m_fSpeedIncreased is set
		// back to 8. Later frames then start from the cap instead of above it.
		if (fSpeed > maxSpeed)
		{
			fSpeed = maxSpeed;
			m_fSpeedIncreased = fSpeed - cTweakables.m_fRunnerStartSpeed; // We want to stop incrementing the acceleration, so artificially clamp it
		}

		// An active jetpack sets a fixed speed that ignores the cap. Otherwise, during an airdrop
		// the speed is airdrop speed × (1 − timer / 2): a timer of 0 gives the full speed, 1 gives
		// half, and 2 or more gives 0 or less, which Mathf.Max raises to the start speed.
		if (m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_JETPACK))
			fSpeed = cTweakables.m_fJetpackSpeed;
		// Player control 
		else if (m_bStartInAirDrop)
			fSpeed = Mathf.Max(cTweakables.m_fRunnerStartSpeed, cTweakables.m_fAirDropSpeed * (1.0f - m_CameraFollow.m_fAirDropEndTimer / 2.0f));

		// These two fields are refreshed on every call; other per-frame readers use them, since each call adds acceleration.
		m_fMaximumRunnerSpeed = maxSpeed;
		m_fCurrentRunnerSpeed = fSpeed;

		return fSpeed;
	}
	//-----------------------------------------------------------------
	void OnApplicationPause(bool pauseStatus)
	{
		// Unity calls this with true when the app is suspended and false when it resumes. The
		// pause stat counts only suspensions.
		if (cSaveDataComponent_Stats.GetInstance() && pauseStatus)
		{
			cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_TIMES_APPLICATION_PAUSED, 1);
        }

        // This runs on both suspend and resume. ToggleMusic and ToggleSound also save the new
        // state, so music and sound stay off in later sessions until the player turns them back
        // on.
        if (FatApp.GetInstance().IsOtherAudioPlaying())
        {
            if (m_bMusicEnabled)
            {
                ToggleMusic();
            }
            if (m_bSoundEnabled)
            {
                ToggleSound();
            }
        }

        // Do not directly un/pause if this was trigered, the game was paused via the HUB menu
        if (m_bGamePausedByPlayer||m_bGamePausedByTutorial)
        {
            return;
        }

		// On suspend the game is always paused, unless the player or tutorial flag caused an early
		// return above.
		if (pauseStatus)	// App paused
		{
			SetPause(true);
		}		
		else			// App un-paused
		{
			// If the runner is alive and we are sideways running show 3,2,1,Go!
			if (m_bRunnerMode || m_bStartInAirDrop || m_bContinueMode)
			{
				// On resume during a live run, the game stays paused and the start counter is
				// started instead. If any popup is showing or queued, nothing happens, and the
				// game stays paused as well.
				if (IsRunnerAlive())
				{
					if (cPopupManager.GetInstance() && (cPopupManager.GetInstance().AreAnyPopupsActive() || cPopupManager.GetInstance().AreAnyPopupsInQueue()))
						return;

					m_StartCounter.StartCounter(true, false);
					return;
				}
			}
			// Reached when no run is in progress or the runner is dead, so the game is unpaused at
			// once.
			SetPause(false);
		}
	}
    //-----------------------------------------------------------------
    public void TryUnpauseGameDuringRun()
    {
        // Unlike OnApplicationPause, this also covers the intro run. It does nothing when no run
        // is in progress or the runner is dead, so callers in those states stay paused.
        if (m_bIntroRunStarted || m_bRunnerMode || m_bStartInAirDrop || m_bContinueMode)
        {
            if (IsRunnerAlive())
            {
                m_StartCounter.StartCounter(true, false);
            }
        }
    }

	//-----------------------------------------------------------------
	public void ShowRetryAd()
	{
		// The game pauses only when the framework reports that the interstitial started. Update
		// polls until the ad ends, then unpauses.
		if (AdFrameworkManager.GetInstance().CanShowInterstitial("Retry"))
		{
			m_bAdShowing = AdFrameworkManager.GetInstance().ShowInterstitial("Retry");

			if (m_bAdShowing)
			{
				SetPause(true);
			}
		}
	}

	//-----------------------------------------------------------------
	public bool IsAdShowing()
	{
		return m_bAdShowing;
	}

	//-----------------------------------------------------------------
	public void ShowContinueVideoAd()
	{
		// Same flow as ShowRetryAd, but for a rewarded video. The reward is read back in Update,
		// which grants the continue when the reward type is "Continue".
		if (AdFrameworkManager.GetInstance().CanShowRewardedVideo("Continue"))
		{
			m_bAdShowing = AdFrameworkManager.GetInstance().ShowRewardedVideo("Continue", "Continue");

			if (m_bAdShowing)
			{
				SetPause(true);
			}
		}
	}

	//-----------------------------------------------------------------
	public void SetPause(bool bPaused)
	{
		// Pausing works by setting animator speeds to 0, not through Time.timeScale; other logic
		// pauses by checking IsGamePaused. Unpausing always sets speed 1.0, so any other speed an
		// animator had before is not restored.
		if (bPaused)
		{
			m_bGamePaused = true;
			if (GetAnimationController())
			{
				if (GetAnimationController().m_CharacterAnimator)
					GetAnimationController().m_CharacterAnimator.speed = 0.0f;
				if (GetAnimationController().m_ParachuteAnimator)
					GetAnimationController().m_ParachuteAnimator.speed = 0.0f;
			}

			// stop camera shake

			if (m_CameraManager)
			{
				m_CameraManager.m_Animator.speed = 0.0f;
			}
		}
		else
		{
			m_bGamePaused = false;
			if (GetAnimationController())
			{
				if (GetAnimationController().m_CharacterAnimator)
					GetAnimationController().m_CharacterAnimator.speed = 1.0f;
				if (GetAnimationController().m_ParachuteAnimator)
					GetAnimationController().m_ParachuteAnimator.speed = 1.0f;
			}

			// resume camera shake
			if (m_CameraManager)
			{
				m_CameraManager.m_Animator.speed = 1.0f;
			}
		}
	}
	//-----------------------------------------------------------------
	public bool IsGamePaused()
	{
		return m_bGamePaused;
	}
	//-----------------------------------------------------------------
	public void SetRunnerDead(bool bDead, cRunner.eAnimationTime deathType)
	{
        // Death stats, drone shutdown and hiding the drone button happen only on the change from
        // alive to dead. Repeated true calls, and calls while the runner is already dead, skip
        // this block.
        if (bDead && !m_bRunnerDead)
        {
            if (m_CharacterController.m_CharacterSelected == cCharacterManager.eRunner.DrQuantumFinger)
            {
                cAudioManager.instance.StopSound(cAudioManager.eSound.WHEELCHAIR_LOOP, true);
            }

			cSaveDataComponent_Stats stats = cSaveDataComponent_Stats.GetInstance();
			cSection section = m_SectionsManager.m_MainSection;

			stats.IncrementStat(cStatsEnum.eIntStats.INTSTAT_DEATHS, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);

			// A death in a section whose type is TYPE_TURN_BOTH is also counted as a T-junction
			// death.
			if (section.m_Type == cSection.eSectionType.TYPE_TURN_BOTH)
				stats.IncrementStat(cStatsEnum.eIntStats.INTSTAT_DEATHS_BY_T_JUNCTION, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);

			if (deathType == cRunner.eAnimationTime.DEATH_LASER)
			{
				int sectionNumber = section.m_SectionNumberFromName;
				// If a laser death was registered, but the section type would cause lava to load, then it must have been a lava death
				if (sectionNumber == (int)cSectionsManager.eSectionType.LAVA_RISE || sectionNumber == (int)cSectionsManager.eSectionType.LAVA_GO)
				{
					// Only in the BASE environment is a laser death in a lava section counted as a
					// lava death. In other environments it stays a laser death.
					if (section.m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
						stats.IncrementStat(cStatsEnum.eIntStats.INTSTAT_DEATHS_BY_LAVA, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
					else
						stats.IncrementStat(cStatsEnum.eIntStats.INTSTAT_DEATHS_BY_LASER, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				}
				else
					stats.IncrementStat(cStatsEnum.eIntStats.INTSTAT_DEATHS_BY_LASER, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
			}

			// Fall and water deaths shut the drone down with the fall type; every other death type
			// uses the hit type.
			if (m_CharacterController.IsDroneActivated())
			{
				if (deathType == cRunner.eAnimationTime.DEATH_FALL || deathType == cRunner.eAnimationTime.DEATH_WATER)
					m_CharacterController.m_Drone.Deactivate(cDrone.eDeactivationType.PLAYER_DEATH_FALL);
				else
					m_CharacterController.m_Drone.Deactivate(cDrone.eDeactivationType.PLAYER_DEATH_HIT);
			}

			// We must always hide this button
			cEasyMenu.GetInstance().HideButton(cButton.eButton.INGAME_USE_DRONE);
		}

		// The flag is assigned after the block above, so that block's guard still sees the old
		// state.
		m_bRunnerDead = bDead;

		// This runs for revive calls too, with bDead false. ContinueGame passes
		// eAnimationTime.COUNT, so the timer is reloaded from whatever time that value yields.
		m_fDeadTimer = m_CharacterController.m_cRunnerScript.GetDeathAnimationTime(deathType); // Clear so we don't transition too early

		// Time scale is set back to 1 on every call, alive or dead, together with the boost reset
		// that follows.
		Time.timeScale = 1.0f;

		// Temp disable jetpack
		m_BoostsManager.OnRunnerDeath();
	}
	//-----------------------------------------------------------------
	// Update is called once per frame
	void Update ()
	{
		// Checks run in a fixed order: ad wait, pause, death handling, stat timers, then the
		// animation flags. An earlier return skips all later steps.
		if (m_bAdShowing)	// Showing Retry Ad or Video ad, wait for end or at least any delegates to run
		{
			// Once the framework is no longer active, the reward is read, the ad flag is cleared
			// and the game unpaused, all in the same frame, so this branch runs once per ad.
			if (!AdFrameworkManager.GetInstance().IsActive())
			{
				string rewardType = string.Empty;

				// CheckRewardAmount fills rewardType by reference. Only "Continue" is acted on;
				// any other reward type just ends the ad wait.
				if (AdFrameworkManager.GetInstance().CheckRewardAmount(ref rewardType) > 0)
				{
					if (rewardType == "Continue")
					{
						cEasyMenu.GetInstance().ButtonContinuePressed();

						GetInstance().m_bVideoContinueUsed = true;
						cAnalyticsManager.GetInstance().LogEvent("Continue", "Type", "Watched", "Watched", GetInstance().GetContinuesUsed().ToString(), "Distance", cSaveDataComponent_Stats.GetInstance().GetDistanceRunCategory());
					}
				}

				m_bAdShowing = false;
				SetPause(false);
				return;
			}
			else
			{
				return; // Do nothing inc time elapsed
			}
		}

		// While paused, the stat timers and animation flags below are frozen too.
		if (m_bGamePaused)
			return;

		// We have died in sidescroller mode
		if (m_bRunnerDead && m_bRunnerMode)
		{
			// For example, a death animation time of 2.0 seconds at 60 frames per second ends
			// after about 120 frames. Leaving runner mode then stops this branch, and the branch
			// below takes over.
			m_fDeadTimer -= Time.deltaTime;
			if (m_fDeadTimer < 0.0f)
			{
				m_bRunnerMode = false;
				cAudioManager.instance.PlayMusic(cAudioManager.eMusic.GAME_OVER);
			}
		}
		else if (m_bRunnerDead && cUIManager.GetInstance().IsPageVisible("Results_Results")) // We are in HUB mode, and waiting on the results screen to pop up
		{
			// RestartGame clears m_bRunnerDead, so this block runs only on the first frame the
			// results page is visible.
			RestartGame();
			GetAnimationController().TriggerGameStarted(false); // Re-equip our currently slected character back into the hub model
			cAudioManager.instance.PlayMusic(cAudioManager.eMusic.RESULTS);
		}

		// Unlike the branches above, this runs on every unpaused frame, whether the runner is
		// alive or dead.
		UpdateStatsTimers();
		
		if (m_bRunnerMode)
		{
			// The jump and slide animation states are refreshed each frame, but only during a run.
			m_AnimationController.SetJumping();
			m_AnimationController.SetSliding();
		}
	}
	//-----------------------------------------------------------------
	public void UpdateGemsCollected(int increase, cGems.eGemType gemType)
	{
		// increase goes to the total gem stat and the store score; amount goes to the
		// per-environment and per-colour stats. Both start from the same base but keep separate
		// fraction remainders.
		int amount = 1;

		int integer = 0;
		int fractional = 0;
        if (m_OwnGemCloner)
        {
			increase *= 2;
			amount *= 2;
        }

		// Worked example, multiplier 2.5 (whole part 2, fraction 32768): the first gem adds 32768
		// to the remainder, with no carry, giving 2 gems; the second brings it to 65536, which
		// carries 1 and leaves 0, giving 3. That is 5 gems for 2 pickups.
		if (m_DiamondFractionalMultiplier > 0)
		{
			m_DiamondIncreaseFraction += increase * m_DiamondFractionalMultiplier;
			m_DiamondAmountFraction   += amount   * m_DiamondFractionalMultiplier;

			if (m_DiamondIncreaseFraction >= (1 << DIAMOND_FRACTION_BITS))
			{
				// The shift takes every whole gem at once and the mask keeps the low 16 bits. A
				// remainder of 70000, for example, carries 1 and keeps 4464.
				integer += m_DiamondIncreaseFraction >> DIAMOND_FRACTION_BITS;
				m_DiamondIncreaseFraction &= (1 << DIAMOND_FRACTION_BITS) - 1;
			}

			if (m_DiamondAmountFraction >= (1 << DIAMOND_FRACTION_BITS))
			{
				// fractional is the whole-gem carry from the amount remainder. It is added to
				// amount just as integer is added to increase.
				fractional += m_DiamondAmountFraction >> DIAMOND_FRACTION_BITS;
				m_DiamondAmountFraction &= (1 << DIAMOND_FRACTION_BITS) - 1;
			}
		}

		// A whole part of 0 or 1 leaves the base count unmultiplied; only the fraction carry is
		// then added on top.
		if (m_DiamondIntegerMultiplier > 1)
		{
			increase *= m_DiamondIntegerMultiplier;
			amount   *= m_DiamondIntegerMultiplier;
		}

		increase += integer;
		amount   += fractional;

		// The no-gems streak is banked and reset before this pickup is counted.
		GemCollectedStats();

		cSaveDataComponent_Stats statsComponent = cSaveDataComponent_Stats.GetInstance();

		statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, increase);
		cFatStoreManager.GetInstance().LevelUpIncScore("mainLevel", "gemsScore", increase);

		if (GetInstance().m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_MAGNET))
			statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_WITH_MAGNET, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, increase);

		// The main section's environment picks the per-environment counter; an environment without
		// a case here adds nothing.
		switch (m_SectionsManager.m_MainSection.m_EnvironmentType)
		{
			case cSectionsManager.eEnvironment.JUNGLE:
				statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_JUNGLE_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
				break;
			case cSectionsManager.eEnvironment.BASE:
				statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_BASE_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
				break;
			case cSectionsManager.eEnvironment.SNOW:
				statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_SNOW_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
				break;
			case cSectionsManager.eEnvironment.TOWN:
				statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_TOWN_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
				break;
		}

		// Each colour adds to its own total and to its colour-and-environment counter. Gem types
		// not listed record no colour stats.
		switch (gemType)
		{
			case cGems.eGemType.WHITE:
				statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);

				switch (m_SectionsManager.m_MainSection.m_EnvironmentType)
				{
					case cSectionsManager.eEnvironment.JUNGLE:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_JUNGLE_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
					case cSectionsManager.eEnvironment.BASE:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_BASE_COLLECTED,   cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
					case cSectionsManager.eEnvironment.SNOW:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_SNOW_COLLECTED,   cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
					case cSectionsManager.eEnvironment.TOWN:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_TOWN_COLLECTED,   cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
				}

				break;
			case cGems.eGemType.BLUE:
				statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);

				switch (m_SectionsManager.m_MainSection.m_EnvironmentType)
				{
					case cSectionsManager.eEnvironment.JUNGLE:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_JUNGLE_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
					case cSectionsManager.eEnvironment.BASE:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_BASE_COLLECTED,   cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
					case cSectionsManager.eEnvironment.SNOW:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_SNOW_COLLECTED,   cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
					case cSectionsManager.eEnvironment.TOWN:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_TOWN_COLLECTED,   cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
				}

				break;
			case cGems.eGemType.RED:
				statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_RED_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);

				switch (m_SectionsManager.m_MainSection.m_EnvironmentType)
				{
					case cSectionsManager.eEnvironment.JUNGLE:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_RED_JUNGLE_COLLECTED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
					case cSectionsManager.eEnvironment.BASE:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_RED_BASE_COLLECTED,   cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
					case cSectionsManager.eEnvironment.SNOW:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_RED_SNOW_COLLECTED,   cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
					case cSectionsManager.eEnvironment.TOWN:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_GEMS_RED_TOWN_COLLECTED,   cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, amount);
						break;
				}

				break;
		}
	}
	//-----------------------------------------------------------------
	public bool IsRunnerAlive()
	{
		return !m_bRunnerDead;
	}
	//-----------------------------------------------------------------
	public bool IsRunnerMode()
	{
		return m_bRunnerMode;
	}
	//-----------------------------------------------------------------
	public bool IsRunnerAliveAndRunnerMode()
	{
		return !m_bRunnerDead && m_bRunnerMode;
	}
    //-----------------------------------------------------------------
	public void SetExitedViaPause(bool value)
	{

        // Leaving through the pause menu marks the tutorial complete if it is running; passing
        // false only stores the flag.
        if (value)
        {
            if (m_TutorialManager.m_bTutorialEnabled) m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.COMPLETE);
        }
		m_bExitedViaPause = value;
	}
	//-----------------------------------------------------------------
	public bool GetExitedViaPause()
	{
		return m_bExitedViaPause;
	}
	//-----------------------------------------------------------------
    public bool IsIntroRunStarted()
    {
        return m_bIntroRunStarted;
    }
    //-----------------------------------------------------------------
    // This is run upon hitting the intro search button in the hub, not after the airdrop
    public void StartIntroRun()
    {
        // The flag set here lets TryUnpauseGameDuringRun treat the intro as part of the run.
        // StartRun clears it.
        m_bIntroRunStarted = true;

        cAudioManager.instance.ToggleInGameSounds(m_bSoundEnabled);
        cAudioManager.instance.ChangeAmbient(GetSectionsManager().m_LastPlacedEnvironment);

        m_bGamePausedByPlayer = false;
        m_bGamePausedByTutorial = false;

        // The counter starts before PrepareStartRun resets the stats, and the continue counters
        // are reset here because RestartGame leaves them alone.
        m_StartCounter.StartCounter(false, true);
        m_AnimationController.StartIntroRun();
        m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_HQ_START_RUN);
        m_ContinueUsed = 0;
        m_PaidContinuesUsed = 0;
        m_bVideoContinueUsed = false;

		PrepareStartRun();
        cAudioManager.instance.PlayMusic(cAudioManager.eMusic.RUN_1);

        if (m_CharacterController.m_CharacterSelected == cCharacterManager.eRunner.DrQuantumFinger)
        {
            cAudioManager.instance.TryPlaySound(cAudioManager.eSound.WHEELCHAIR_LOOP, null, true);
        }
        m_BoostsManager.OnRunStart();

        // The mystery box wait counts down once per intro run and stops at 0.
        if (m_iMysteryBoxRunCount > 0)
        {
            m_iMysteryBoxRunCount -= 1;
        }

        // The drone count comes from the store balance at the start of each run. The CONTINUE_GAME
        // stage shows the drone button with this count.
        m_DroneUsesLeftForRun = cFatStoreManager.GetInstance().GetItemBalance("Standard_Drone");
    }
    //-----------------------------------------------------------------

    // Called both from the tutorial starting, and from the player pressing the search buttin in the HUB
    public void PrepareStartRun()
    {
        cUIManager.GetInstance().EnableGraphicsRaycasting(true);
		cSaveDataComponent_Stats statsRun = cSaveDataComponent_Stats.GetInstance();
		// Both stat periods are reset before the run counters below are added, so the counters
		// reach the new game's stats. The mission-set distance fields are cleared separately by
		// ResetMissionDistances.
		statsRun.ResetToDefault(cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);
		statsRun.ResetToDefault(cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS);

		statsRun.IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_BOOT, 1);
		statsRun.IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_RUNS_STARTED, 1);
		statsRun.IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_CHARACTER_BOUGHT, 1);
		statsRun.IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_CHARACTER_CHANGED, 1);
		statsRun.IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_MISSION_COMPLETED, 1);
		statsRun.IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_STARTING_AREA_CHANGED, 1);

        cSaveDataComponent_Player.GetInstance().GetSaveData().IncrementSocialButtonRunCounter();

		// Only the three environments listed record a starting-area stat; others add nothing.
		switch (m_SectionsManager.m_MainSection.m_EnvironmentType)
		{
			case cSectionsManager.eEnvironment.JUNGLE:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_STARTING_AREA_JUNGLE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cSectionsManager.eEnvironment.TOWN:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_STARTING_AREA_TOWN, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cSectionsManager.eEnvironment.SNOW:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_STARTING_AREA_SNOW, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
		}

		// For SOV-371 Character running stats track character ran as well, like distance run stats
		cCharacterManager.eRunner cCharacterRunning = (cCharacterManager.eRunner)cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedCharacter();

		// The equipped character from save data is cast to the runner enum, and each listed value
		// increments its own usage counter. Values not listed record nothing.
		switch (cCharacterRunning)
		{
			case cCharacterManager.eRunner.AgentDash:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_AGENT_DASH, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.AgentDash_Groovy:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GROOVY_DASH, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.AgentDash_Tuxedo:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_TUXEDO_DASH, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.AgentDash_Tacticalturtleneck:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_TACTICALTURTLENECK_DASH, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.JoannaGoodtug:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GOODTUG, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.JoannaGoodtug_flying:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GOODTUG_FLYING, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.JoannaGoodtug_catsuit:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GOODTUG_CATSUIT, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.JoannaGoodtug_groovy:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GOODTUG_GROOVY, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.JoannaGoodtug_swimsuit:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GOODTUG_SWIMSUIT, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.DrQuantumFinger:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_DR_QUANTUM_FINGER, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.ViscountVoodoo:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_VISCOUNT_VOODOO, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.Bobajob:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USE_BOBAJOB, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.JawBone:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USE_JAWBONE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.TheQueen:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USE_THE_QUEEN, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.DashJr:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USE_DASH_JR, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.AgentDash_blocky:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_AGENT_DASH_BLOCKY, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.AgentRiley_blocky:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_RILEY_BLOCKY, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.DashJr_future:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_DASH_JR_FUTURE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.DashJr_kungfu:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_DASH_JR_KUNGFU, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.AgentRiley_camo:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_RILEY_CAMO, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.AgentRiley_retro:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_RILEY_RETRO, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.AgentDash_Swimsuit:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_AGENT_DASH_SWIMSUIT, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.AgentDash_Gold:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_AGENT_DASH_GOLD, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.JoannaGoodtug_gold:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GOODTUG_GOLD, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.JawBone_Wrestler:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_JAWBONE_WRESTLER, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterManager.eRunner.Bobajob_Formal:
				statsRun.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_BOBAJOB_FORMAL, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
		}

		// Now the perks
		cCharacterPerkManager.GetInstance().SetPerkScoreMultiplier();

		// Added to solve the case of a store reset, character re-unlock (which sets temp multiplier) then a return to store where character is supposed to be removed
		// PanelStore sets the temp multiplier upon store close, but if there is a reset after that it never gets recovered fixes SOV-2364
		cSaveDataComponent_Player.GetInstance().GetSaveData().SetTemporaryScoreMultiplier(0.0f);

		// Rotating scores can also beef/downgrade the multiplier the player has ATM
		GetInstance().UpdateScoreMultiplier();

		// Runs after the score multiplier has been set up and the temporary multiplier cleared, on
		// every run start.
		cCharacterPerkManager.GetInstance().SetPerkDiamondMultiplier();
		if (cFatStoreManager.GetInstance().HasSoomlaBeenInitialised()) // For some reason this is being called in some circumstances inc store and store item restore
        {
			// This will be called per run, as it is run on the hub search button. Check only in this function, minimal save lookup checks
			// This can be called after the airdrop
			CheckForGemCloner();
        }

    }
    //-----------------------------------------------------------------
	public void UpdateScoreMultiplier()
	{
		// Caches the save data's multiplier so AddScore reads a field on each call. The argument
		// passed is true.
		m_ScoreMultiplier = cSaveDataComponent_Player.GetInstance().GetSaveData().GetScoreMultiplier(true);
	}
	//-----------------------------------------------------------------
	public void UpdateDiamondMultiplier()
	{
		// Worked example: 2.4f gives a whole part of 2 and a fraction of (int)(65536 × 0.39999998)
		// = 26214. A whole value such as 3.0 gives a fraction of 0, so only the whole-part path in
		// UpdateGemsCollected runs.
		float diamondMultiplier = cSaveDataComponent_Player.GetInstance().GetSaveData().GetTemporaryDiamondMultiplier();

		m_DiamondIntegerMultiplier		= (int)diamondMultiplier;
		m_DiamondFractionalMultiplier	= (int)((1 << DIAMOND_FRACTION_BITS) * (diamondMultiplier - m_DiamondIntegerMultiplier));
		if (m_DiamondFractionalMultiplier == 0)
		{
			// With no fraction, any remainder left from an earlier multiplier is cleared here;
			// otherwise it could add a gem on a later pickup.
			m_DiamondIncreaseFraction	= 0;	// Reset here to avoid edge case of (20 x 2.4f) = 48f + 0.9599xxx
			m_DiamondAmountFraction		= 0;
		}
	}
	//-----------------------------------------------------------------
	public void StartAirDrop()
	{
        // Airdrop stats are counted in all periods; BASE has no per-environment case here.
        cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_AIRDROPS_USED,1);
        
        switch (GetSectionsManager().m_MainSection.m_EnvironmentType)
            {
            case cSectionsManager.eEnvironment.JUNGLE:
                cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_AIRDROPS_JUNGLE, 1);
                break;

            case cSectionsManager.eEnvironment.TOWN:
                cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_AIRDROPS_TOWN, 1);
                break;

            case cSectionsManager.eEnvironment.SNOW:
                cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_AIRDROPS_SNOW, 1);
                break;
            }

		// The start counter is cancelled before the character, the camera and the camera follow
		// switch to airdrop, and the wind loop starts.
		m_StartCounter.CancelCounter();
		m_CharacterController.StartAirDrop();
		m_CameraManager.StartAirDrop();
		m_CameraFollow.UpdatePosition();
        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.AIRDROP_WIND_LOOP, null, true);

		// Special case
		m_bStartInAirDrop = true;

		// The airdrop flag is set before StartRun, so runner mode and the airdrop speed formula
		// take effect together.
		StartRun();
	}
	//-----------------------------------------------------------------
	public void StartRun()
	{
        // StartRun begins runner mode, shows the pause button and opens mission checking, which
        // RestartGame closes with EndMissionCheck.
        m_bIntroRunStarted = false;

        cEasyMenu.GetInstance().ShowButton(cButton.eButton.INGAME_PAUSE);
		m_bRunnerMode = true;
		cFatStoreManager.GetInstance().LevelUpStartLevel("mainLevel");
		cRenrarexMissionManager.GetInstance().BeginMissionCheck();

        // The PlayerPrefs run count is zeroed in Awake, so the first run after a scene load stores
        // 1.
        int currentRunCount = PlayerPrefs.GetInt("prefs_key_runs_per_session") + 1;

        PlayerPrefs.SetInt("prefs_key_runs_per_session", currentRunCount);       

        m_EnvironmentPerRun = 0;
	}
	//-----------------------------------------------------------------
	public void EndAirDrop()
	{
		// Speed gained is set from the section's m_PlacedOnEnvironment × 3.2 × acceleration. For
		// example, 10 and 0.5 give 16, which GetRunnerSpeed then adds to the start speed and
		// clamps.
		m_fSpeedIncreased	= m_SectionsManager.m_MainSection.m_PlacedOnEnvironment * 3.2f * cTweakables.m_fRunnerAcceleration;

		cAudioManager.instance.StopSound(cAudioManager.eSound.AIRDROP_WIND_LOOP);
        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.AIRDROP, null, true);

		// Hack for drone
		m_bEndAirDrop = true; // Drone must be turned off when it lands on the ground, not when the next airdrop section is reached

		// Request a landing pose when we enter walking mode
		GetAnimationController().TriggerAnimation(cAnimationController.eType.TYPE_PARACHUTE);
	}
	//-----------------------------------------------------------------
	public bool IsGameLoaded()
	{
		// Returns false if any of these references is missing; otherwise all four ready flags must
		// be true.
		if (m_SectionsManager && m_SectionsManager.m_PoolManager && m_CharacterController && cUIManager.GetInstance())
			return (m_SectionsManager.IsEnvironmentLoaded() && m_CharacterController.IsCharacterReady() && m_SectionsManager.m_PoolManager.m_bPoolLoaded && cUIManager.GetInstance().m_bLoaded);

		return false;
	}
	//-----------------------------------------------------------------
	public void StartFullScreenTransitionToWhiteForAirdrop()
	{
		// Each transition activates the white screen before the loading screen starts the matching
		// transition.
		m_FullScreenUI.m_WhiteScreen.SetActive(true);
		m_FullScreenUI.StartFullScreenTransitionToWhiteForAirdrop();
	}
    //-----------------------------------------------------------------
    public void StartFullScreenTransitionOnGameQuit()
    {
        m_FullScreenUI.m_WhiteScreen.SetActive(true);
        m_FullScreenUI.StartFullScreenTransitionOnQuit();
        // Quitting also turns off the tutorial stage.
        GetInstance().m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.NOT_ACTIVE);
    }
    //-----------------------------------------------------------------
    public void StartFullScreenTransitionOnTutorialStart()
    {
        m_FullScreenUI.m_WhiteScreen.SetActive(true);
        m_FullScreenUI.StartFullScreenTransitionOnTutorialStart();
    }
    //-----------------------------------------------------------------
    public void StartFullScreenTransitionOnDroneCollision()
    {
        m_FullScreenUI.m_WhiteScreen.SetActive(true);
        m_FullScreenUI.StartFullScreenTransitionDrone();
    }
    //-----------------------------------------------------------------
    public void StartReset()
    {
        m_FullScreenUI.StartReset();
    }
    //-----------------------------------------------------------------
    public void FinishAirDrop()
	{
		// FinishAirDrop clears both airdrop flags, turns runner collisions back on through the
		// static tweakable, removes the parachute and drops the magnet.
		m_bEndAirDrop = false;
		m_bStartInAirDrop = false;
		cTweakables.m_bRunnerCollisionsDisabled = false;
		GetAnimationController().DisableParachute();
		m_CharacterController.SwitchMagnet(false); // In game start you get a magnet for the first environment
	}
    //-----------------------------------------------------------------
    public void ResetMissionDistances()
    {
        // Only the mission-set floats are cleared here. The mission stat period in save data is
        // reset in PrepareStartRun.
        m_fDistancePerMissionSet = 0.0f;

        m_fDistanceJunglePerMissionSet = 0.0f;
        m_fDistanceBasePerMissionSet = 0.0f;
        m_fDistanceTownPerMissionSet = 0.0f;
        m_fDistanceSnowPerMissionSet = 0.0f;
    }
    //-----------------------------------------------------------------
	public void RestartGame()
	{
        // RestartGame resets this manager's run state, then calls ResetGame on each other manager.
        // The continue counters and the mystery box run wait are left as they are.
        m_bIntroRunStarted = false;

        m_bGamePausedByPlayer = false;
        m_bGamePausedByTutorial = false;

        m_EnvironmentPerRun = 0;
		m_fDistancePerRun					= 0.0f;
		
		m_fDistanceJunglePerRun				= 0.0f;
		m_fDistanceBasePerRun				= 0.0f;
		m_fDistanceTownPerRun				= 0.0f;
		m_fDistanceSnowPerRun				= 0.0f;
		
		m_fDistancePerRunNoGadgets			= 0.0f;
		m_fDistancePerRunNoGems				= 0.0f;
		m_fDistancePerRunNoSlide			= 0.0f;
		m_fDistancePerRunNoJump				= 0.0f;

        ResetMissionDistances();
		// Ends the store level that StartRun opened with LevelUpStartLevel.
		cFatStoreManager.GetInstance().LevelUpEndLevel("mainLevel", false);

		// Re-apply the score multiplier in case our distance per run or gemsPerRun we collected during a run, or even per auto refresh
		cCharacterPerkManager.GetInstance().SetPerkScoreMultiplier();
		cCharacterPerkManager.GetInstance().SetPerkDiamondMultiplier();

		cEasyMenu.GetInstance().HideBar(cIngameProgressBar.eProgressBar.SHOOTING);
		// Back to 0, so the first recentre of the next run happens after a full 1000 units.
		m_fDistanceAfterWorldPositionReset = 0.0f;

		m_fSpeedIncreased					= 0.0f;
		m_fNextGadgetPossibleIn				= cTweakables.m_PickupSpawnDistance;
		m_fNextDCLetterPossibleIn			= cTweakables.m_DailyLetterSpawnDistance;
        RandomiseMysteryBoxDistance();
        m_DifficultyLevel = 1;

		// The continue flag is read before it is cleared two lines down, so a restart during a
		// continue re-enables the runner.
		if (m_bContinueMode)
			GetCharacterController().SetRunnerEnabled(true);

		m_ContinueStage						= eContinueStage.NONE;
		m_bContinueMode						= false;
		m_BoostsManager.ResetGame();
		m_CharacterController.ResetGame();
		m_SectionsManager.ResetGame();
		m_AnimationController.ResetGame();
		m_CameraManager.ResetGame();
		m_CameraFollow.ResetGame();
		cEasyMenu.GetInstance().ResetGame();
		cAudioManager.instance.ResetGame();
		m_bStartInAirDrop					= false;
		m_bEndAirDrop						= false;
		// Clearing the dead flag stops Update's results branch from restarting again on the next
		// frame.
		m_bRunnerDead						= false;
		m_bRunnerMode						= false;
		m_pShootingManager.ResetGame();
		GetCharacterController().SetInvincible(false);
		GetCharacterController().SwitchCloakEffect(false);

		// If this is the first run after bootup show the tutorial too
		if (!m_TutorialManager.m_bTutorialEnabled)
		{
			// Normal start sections are prepared, or tutorial sections when the tutorial manager
			// is enabled.
			GetSectionsManager().PrepareGameStart();
		}
        else
        {
            GetSectionsManager().PrepareTutorialStartSections();
        }
		m_bGamePaused = false;
		// Closes the mission check that StartRun began.
		cRenrarexMissionManager.GetInstance().EndMissionCheck();

        cAudioManager.instance.ChangeAmbient(m_SectionsManager.m_LastPlacedEnvironment);
	}

    /// <summary>
    /// The start environment is held in a static tweakable, not on this instance.
    /// </summary>
    public cSectionsManager.eEnvironment GetCurrentStartSection()
    {
        return cTweakables.m_StartInEnvironment;
    }

    public void ChangeStartSection(cSectionsManager.eEnvironment area)
    {
        // Choosing the current environment does nothing. A new one is stored first, so RestartGame
        // prepares sections with it, and then the hub character is set up again.
        if (cTweakables.m_StartInEnvironment != area)
        {
            cTweakables.m_StartInEnvironment = area;
            RestartGame();
            if(GetInstance().GetAnimationController() != null)
            {
                GetInstance().GetAnimationController().TriggerGameStarted(false); // Re-equip our currently slected character back into the hub model
            }
        }
    }
    //-----------------------------------------------------------------
    // Dispatchers
    public void AddScore(float fScore, bool scoreMultiplier = true)
	{
		// AddScore multiplies by the cached multiplier unless told not to, then truncates each
		// call to int. For example, 3.7 × 2 = 7.4 adds 7, and any call worth less than 1 adds
		// nothing.
		float scoreIncrease = fScore;

		if (scoreMultiplier)
		{
			scoreIncrease *= m_ScoreMultiplier;
		}

		cSaveDataComponent_Stats stats = cSaveDataComponent_Stats.GetInstance();
		stats.IncrementStat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)scoreIncrease);
	}
	//-----------------------------------------------------------------
	public void AddDistance(float fDistance)
	{
		// Distance earns score at the tweakable rate per meter, with the score multiplier applied.
		AddScore(fDistance * cTweakables.m_ScorePerMeter);

		m_fNextGadgetPossibleIn			-= fDistance;
		m_fNextDCLetterPossibleIn		-= fDistance;
        m_fNextMysteryBoxPossibleIn     -= fDistance;
		m_fDistanceAfterWorldPositionReset	+= fDistance;

		m_fDistancePerRun += fDistance;
		m_fDistancePerMissionSet += fDistance;

		// Distance counts toward the no-slide and no-jump totals only while the animation
		// controller reports the runner is not sliding or jumping. SlidStats and JumpedStats reset
		// the matching totals.
		if (!GetAnimationController().IsSliding())
		{
			m_fDistancePerRunNoSlide += fDistance;
		}

		if (!GetAnimationController().IsJumping())
		{
			m_fDistancePerRunNoJump += fDistance;
		}

		// The no-gems total always grows here; GemCollectedStats resets it on each pickup.
		m_fDistancePerRunNoGems	+= fDistance;

		// The no-gadgets total grows only while IsBoostActive(BOOST_COUNT) returns false.
		// GadgetUsedStats resets it.
		if (!GetInstance().m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_COUNT))
		{
			m_fDistancePerRunNoGadgets += fDistance;
		}

		switch (m_SectionsManager.m_MainSection.m_EnvironmentType)
		{
			case cSectionsManager.eEnvironment.JUNGLE:
				m_fDistanceJunglePerRun				+= fDistance;
				m_fDistanceJunglePerMissionSet		+= fDistance;
				break;
			case cSectionsManager.eEnvironment.BASE:
				m_fDistanceBasePerRun				+= fDistance;
				m_fDistanceBasePerMissionSet		+= fDistance;
				break;
			case cSectionsManager.eEnvironment.SNOW:
				m_fDistanceSnowPerRun				+= fDistance;
				m_fDistanceSnowPerMissionSet		+= fDistance;
				break;
			case cSectionsManager.eEnvironment.TOWN:
				m_fDistanceTownPerRun				+= fDistance;
				m_fDistanceTownPerMissionSet		+= fDistance;
				break;
		}

		cSaveDataComponent_Stats savedata = cSaveDataComponent_Stats.GetInstance();
		// Stats are overwritten with the truncated float totals on every call, so each stat always
		// matches its field. The mission period for the "No" totals takes the same per-run values.
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN,						  cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fDistancePerRun);

		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_JUNGLE,				  cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fDistanceJunglePerRun);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_BASE,					  cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fDistanceBasePerRun);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_TOWN,					  cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fDistanceTownPerRun);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_SNOW,					  cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fDistanceSnowPerRun);

		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_JUMPING,			  cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fDistancePerRunNoJump);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_SLIDING,			  cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fDistancePerRunNoSlide);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GEMS,				  cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fDistancePerRunNoGems);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GADGETS,			  cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fDistancePerRunNoGadgets);

		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN,					      cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, (int)m_fDistancePerMissionSet);

		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_JUNGLE,				  cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, (int)m_fDistanceJunglePerMissionSet);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_BASE,				  cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, (int)m_fDistanceBasePerMissionSet);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_TOWN,				  cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, (int)m_fDistanceTownPerMissionSet);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_SNOW,				  cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, (int)m_fDistanceSnowPerMissionSet);

		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_JUMPING,			  cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, (int)m_fDistancePerRunNoJump);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_SLIDING,			  cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, (int)m_fDistancePerRunNoSlide);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GEMS,				  cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, (int)m_fDistancePerRunNoGems);
		savedata.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GADGETS,			  cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, (int)m_fDistancePerRunNoGadgets);

		// Past 1000 units, the runner's x and z are truncated to whole numbers and taken off both
		// the sections and the runner, with y left alone. For example, a runner at (12.7, 3,
		// 1040.2) shifts by (12, 0, 1040) and ends at (0.7, 3, 0.2).
		if (m_fDistanceAfterWorldPositionReset > 1000.0f)
		{
			Vector3	worldPosition = m_CharacterController.selfTransform.position;

			worldPosition.x = (int)worldPosition.x;
			worldPosition.y = 0.0f;
			worldPosition.z = (int)worldPosition.z;

			m_SectionsManager.ResetWorldPosition(worldPosition);
			m_CharacterController.selfTransform.position	-= worldPosition;

			// Taking off 1000 instead of zeroing keeps the overshoot: 1003.5 becomes 3.5.
			m_fDistanceAfterWorldPositionReset				-= 1000.0f;
		}
	}
	//-----------------------------------------------------------------
	public bool   GetContinueState()
	{
		return m_bContinueMode;
	}
	//-----------------------------------------------------------------
	public void	ContinueGame(eContinueStage stage)
	{
        // The gem cloner is checked at each stage. The stages are expected in order BEGIN,
        // PLAY_RESURRECT_ANIMATION, CONTINUE_GAME, though this method does not enforce the order.
        CheckForGemCloner();

		if (stage == eContinueStage.BEGIN)
		{
			// BEGIN shuts down any drone, counts the continue, hides the runner, revives it
			// through SetRunnerDead without death stats, and returns to runner mode with run
			// music.
			if (m_CharacterController.m_Drone)
				m_CharacterController.m_Drone.Deactivate(cDrone.eDeactivationType.GAME_RESET);

			m_ContinueUsed++;
			m_bContinueMode = true;
			GetCharacterController().SetRunnerEnabled(false);
			m_CameraManager.ContinueGame();
			// Passing false skips the death block, but the dead timer is still reloaded for the
			// COUNT animation time.
			SetRunnerDead(false, cRunner.eAnimationTime.COUNT);
			m_bRunnerMode = true;
			m_ContinueStage = stage;
            cAudioManager.instance.PlayMusic(cAudioManager.eMusic.RUN_1);
			m_CharacterController.ContinueGame();

			cSaveDataComponent_Stats stats = cSaveDataComponent_Stats.GetInstance();
			stats.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CONTINUES_USED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
		}
		else if (stage == eContinueStage.PLAY_RESURRECT_ANIMATION)
		{
			// The runner is shown again and the animation controller starts its continue
			// animation.
			GetCharacterController().SetRunnerEnabled(true);
			GetAnimationController().ContinueGame();
			// Marked dead again during the resurrect animation, so GetRunnerSpeed returns zero and
			// the runner stays still. It is flagged dead first, so the death stats do not run again.
			m_bRunnerDead = true;
			// With the flag already true, this call only reloads the dead timer, resets the time
			// scale and notifies the boosts manager.
			SetRunnerDead(true, cRunner.eAnimationTime.COUNT);
			m_ContinueStage = stage;
		}
		else if (stage == eContinueStage.CONTINUE_GAME)
		{
			// CONTINUE_GAME makes the runner alive, leaves continue mode and restores the pause
			// button, the wheelchair loop and the drone button if uses remain.
			SetRunnerDead(false, cRunner.eAnimationTime.COUNT);
			m_bContinueMode = false;
			m_ContinueStage = eContinueStage.NONE;
			m_BoostsManager.ContinueGame();
			cEasyMenu.GetInstance().ShowButton(cButton.eButton.INGAME_PAUSE);

            if (m_CharacterController.m_CharacterSelected == cCharacterManager.eRunner.DrQuantumFinger)
            {
                cAudioManager.instance.TryPlaySound(cAudioManager.eSound.WHEELCHAIR_LOOP, null, true);
            }

			if (m_DroneUsesLeftForRun > 0)
				cEasyMenu.GetInstance().ShowButton(cButton.eButton.INGAME_USE_DRONE, m_DroneUsesLeftForRun);
		}
	}

	//-----------------------------------------------------------------
	public int  GetContinuesUsed()
	{
		return m_ContinueUsed;
	}

	//-----------------------------------------------------------------
	public void IncreasePaidContinuesUses()
	{
		++m_PaidContinuesUsed;
	}

	//-----------------------------------------------------------------
	public int	GetPaidContinuesUsed()
	{
		return m_PaidContinuesUsed;
	}

	//-----------------------------------------------------------------
    private void CheckForGemCloner()
    {
        // Once latched, no further store lookups happen; a zero balance never clears the latch.
        if (!m_OwnGemCloner && cFatStoreManager.GetInstance().GetItemBalance("Gem_Cloner") > 0)
        {
            m_OwnGemCloner = true;
        }
    }

	//-----------------------------------------------------------------
	private void  UpdateStatsTimers()
	{
		// Nothing is counted until a main section exists.
		if (m_SectionsManager.m_MainSection == null)
			return;

		m_TotalTimer += Time.deltaTime;

		// Ticks at most once per frame. For example, three 0.4-second frames reach 1.2, which
		// ticks once and keeps 0.2; a 2.5-second frame ticks once and leaves 1.5, which ticks
		// again on the next frame.
		if (m_TotalTimer > 1.0f)
		{
			m_TotalTimer -= 1.0f;

			cSaveDataComponent_Stats statsComponent = cSaveDataComponent_Stats.GetInstance();

			// Without a stats component the second is still used up but not recorded.
			if (statsComponent == null)
				return;

			// Total play time counts all unpaused seconds, in or out of a run; run time and
			// per-environment time count only in runner mode.
			statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_TOTAL_TIME_PLAYED, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME, 1);

			if (m_bRunnerMode)
			{
				statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_TIME_RUN, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);

				switch (m_SectionsManager.m_MainSection.m_EnvironmentType)
				{
					case cSectionsManager.eEnvironment.JUNGLE:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_TIME_RUN_JUNGLE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
						break;
					case cSectionsManager.eEnvironment.TOWN:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_TIME_RUN_TOWN, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
						break;
					case cSectionsManager.eEnvironment.SNOW:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_TIME_RUN_SNOW, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
						break;
					case cSectionsManager.eEnvironment.BASE:
						statsComponent.IncrementStat(cStatsEnum.eIntStats.INTSTAT_TIME_RUN_BASE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
						break;
				}
			}
		}
	}
	//-----------------------------------------------------------------
	public void  JumpedStats()
	{
		cSaveDataComponent_Stats sd		= cSaveDataComponent_Stats.GetInstance();

		// The current no-jump streak is read before it is zeroed, then added to the all-time total
		// and checked as a high score.
		int	  nDistanceInRunSoFar		= sd.GetIntStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_JUMPING, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);

		sd.IncrementStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_JUMPING, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME,		 nDistanceInRunSoFar);

		sd.HighScoreStatCheckAllPeriods(cStatsEnum.eIntStats.INTSTAT_HIGH_DISTANCE_RUN_NO_JUMPING, nDistanceInRunSoFar);

		sd.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_JUMPING, cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, 0);
		sd.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_JUMPING, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME,	 0);

		cRenrarexMissionManager cMissionMan	= cRenrarexMissionManager.GetInstance();

		// The mission manager gets a no-jump event with value 0, and its progress for that event
		// is reset.
		cMissionMan.OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_JUMPING, 0, false);
		cMissionMan.ResetMissionProgress(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_JUMPING);

		// Zeroing the float matters: AddDistance rewrites the stat from this field, so without it
		// the old streak would come back on the next call.
		m_fDistancePerRunNoJump				= 0.0f;
	}
	//-----------------------------------------------------------------
	public void  SlidStats()
	{
		cSaveDataComponent_Stats sd			= cSaveDataComponent_Stats.GetInstance();

		// Same banking steps as JumpedStats, for the no-sliding streak.
		int	 nDistanceInRunSoFar			= sd.GetIntStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_SLIDING, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);

		sd.IncrementStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_SLIDING, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME,	 nDistanceInRunSoFar);

		sd.HighScoreStatCheckAllPeriods(cStatsEnum.eIntStats.INTSTAT_HIGH_DISTANCE_RUN_NO_SLIDING, nDistanceInRunSoFar);

		sd.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_SLIDING, cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, 0);
		sd.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_SLIDING, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME,	 0);

		cRenrarexMissionManager cMissionMan	= cRenrarexMissionManager.GetInstance();

		cMissionMan.OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_SLIDING, 0, false);
		cMissionMan.ResetMissionProgress(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_SLIDING);

		m_fDistancePerRunNoSlide			= 0.0f;
	}
	//-----------------------------------------------------------------
	public void  GemCollectedStats()
	{
		cSaveDataComponent_Stats sd			= cSaveDataComponent_Stats.GetInstance();

		// Runs on every gem pickup from UpdateGemsCollected. It banks the no-gems streak the same
		// way as JumpedStats.
		int	  nDistanceRun					= sd.GetIntStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GEMS, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);

		sd.IncrementStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GEMS, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME, nDistanceRun);

		sd.HighScoreStatCheckAllPeriods(cStatsEnum.eIntStats.INTSTAT_HIGH_DISTANCE_RUN_NO_GEMS, nDistanceRun);

		sd.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GEMS, cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, 0);
		sd.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GEMS, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME,	 0);

		cRenrarexMissionManager cMissionMan	= cRenrarexMissionManager.GetInstance();

		cMissionMan.OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_GEMS,				 0, false);
		cMissionMan.ResetMissionProgress(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_GEMS);

		m_fDistancePerRunNoGems				= 0.0f;
	}
	//-----------------------------------------------------------------
	public void  GadgetUsedStats()
	{
		cSaveDataComponent_Stats sd			= cSaveDataComponent_Stats.GetInstance();

		// Same banking steps, for the no-gadgets streak.
		int	  nDistanceRun					= sd.GetIntStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GADGETS, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);

		sd.IncrementStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GADGETS, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME, nDistanceRun);

		sd.HighScoreStatCheckAllPeriods(cStatsEnum.eIntStats.INTSTAT_HIGH_DISTANCE_RUN_NO_GADGETS, nDistanceRun);

		sd.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GADGETS, cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS, 0);
		sd.SetStat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GADGETS, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME,	 0);

		cRenrarexMissionManager cMissionMan	= cRenrarexMissionManager.GetInstance();

		cMissionMan.OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_GADGETS,				 0, false);
		cMissionMan.ResetMissionProgress(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_GADGETS);

		m_fDistancePerRunNoGadgets			= 0.0f;
	}
	//-----------------------------------------------------------------
	public void RegisterAudioManager(cAudioManager audioManager)
	{		
        // Sets the static audio instance that every sound call in this class goes through.
        cAudioManager.instance = audioManager;
	}
	//-----------------------------------------------------------------
	public void RegisterInputManager(cInputManager inputManager)
	{		
		this.m_InputManager = inputManager;
	}
	//-----------------------------------------------------------------
	public void ToggleMusic()
    {
        // ToggleMusic flips the flag, applies it to the audio manager, and saves it as the inverse
        // disabled setting when player save data exists. ToggleSound below does the same for
        // effects.
        m_bMusicEnabled = !m_bMusicEnabled;
        cAudioManager.instance.ToggleMusic(m_bMusicEnabled);

        if (cSaveDataComponent_Player.GetInstance())
        {
            cSaveDataComponent_Player.GetInstance().GetSaveData().SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_MUSIC_DISABLED, !m_bMusicEnabled);
            cSaveDataManager.GetInstance().SaveGame();
        }
    }
	//-----------------------------------------------------------------
	public void ToggleSound()
	{
		m_bSoundEnabled = !m_bSoundEnabled;
        cAudioManager.instance.ToggleSound(m_bSoundEnabled);

        if (cSaveDataComponent_Player.GetInstance())
        {
            cSaveDataComponent_Player.GetInstance().GetSaveData().SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_SFX_DISABLED, !m_bSoundEnabled);
            cSaveDataManager.GetInstance().SaveGame();
        }
    }
    //-----------------------------------------------------------------
    public void TryStartTutorial(bool bGameStart)
    {
        // The argument does not change the outcome; the tutorial always starts.
        StartTutorial();
        
    }
    //-----------------------------------------------------------------
    private void StartTutorial()
    {
        // The tutorial manager is enabled and prepared before RestartGame, so RestartGame's check
        // of m_bTutorialEnabled sees the state PrepareTutorial left.
        m_TutorialManager.enabled = true;

        m_TutorialManager.PrepareTutorial();

		RestartGame();

        cEasyMenu.GetInstance().ShowInGame();
        // hide pages we may load in
        cUIManager.GetInstance().GetPageGroupByName("settings_ui").GetPage("Settings").HidePage(true,true);
        // Pages that may already be loaded are hidden so they do not cover the in-game view.
        cUIManager.GetInstance().GetPageGroupByName("pause_ui").GetPage("pause_ui_page").HidePage(true,true);
		cUIManager.GetInstance().GetPageGroupByName("TopBarHolder").GetPage("Top_Bar_Hub").HidePage(true,true);

        m_ContinueUsed = 0;
        m_PaidContinuesUsed = 0;
        m_bVideoContinueUsed = false;
        // Unlike StartIntroRun, this resets the continue counters and starts the run at once,
        // without the start counter or an airdrop.
        PrepareStartRun();

        cCharacterPerkManager.GetInstance().SetPerkScoreMultiplier();
        cCharacterPerkManager.GetInstance().SetPerkDiamondMultiplier();

        CheckForGemCloner();
        cAudioManager.instance.PlayMusic(cAudioManager.eMusic.RUN_1);
        StartRun();

        if (m_CharacterController.m_CharacterSelected == cCharacterManager.eRunner.DrQuantumFinger)
        {
            cAudioManager.instance.TryPlaySound(cAudioManager.eSound.WHEELCHAIR_LOOP, null, true);
        }

        m_BoostsManager.OnRunStart();

        if (cHUBActions.GetInstance() != null)
        {
            // The hub actions are told that the player is no longer in the hub, if that component
            // exists.
            cHUBActions.GetInstance().ForceNotInHub();
        }


    }

    private bool CheckPagesForTransitionSound(string pageName)
    {
        // Matching uses the dictionary's default comparer, so the name must match a key exactly,
        // including case.
        if (m_PagesToDoSoundEffectOn.ContainsKey(pageName))
        {
           return true;
        }
        return false;
    }

    public void OnPageShow(string pageName)
    {
        if (CheckPagesForTransitionSound(pageName))
        {
            // Listed pages play the same transition sound on show and on hide.
            cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_TRANSITION, null, false);
        }
    }

    public void OnPageHide(string pageName)
    {
        if (CheckPagesForTransitionSound(pageName))
        {
            cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_TRANSITION, null, false);
        }
    }

    public void RandomiseMysteryBoxDistance()
    {
        int min = cTweakables.m_MysteryBoxMinDist;
        int max = cTweakables.m_MysteryBoxMaxDist;

        // Random.Range with int arguments excludes the maximum, so the distance is a whole number
        // from min to max − 1. Equal bounds give min.
        m_fNextMysteryBoxPossibleIn = UnityEngine.Random.Range(min, max);
    }

    public void MysteryBoxCollected()
    {
        // After a box is collected, StartIntroRun counts this many intro runs down to 0.
        m_iMysteryBoxRunCount = cTweakables.m_MysteryBoxCollectedRunWait;
    }

    public void MysteryBoxSpawned()
    {
        m_iMysteryBoxRunCount = cTweakables.m_MysteryBoxSpawnedRunWait;
    }

    //-----------------------------------------------------------------
    public void SetMainCharacterShader()
    {
        // The call is passed on only when a character controller has been found.
        if (GetCharacterController())
        {
            GetCharacterController().SetMainCharacterShader();
            
        }
    }
    //-----------------------------------------------------------------
    private void setupSceneQuality()
    {
        // get Quality level from the manager's options
        Quality.eSceneQuality myQuality = Quality.Options.SceneQuality;

        // MEDIUM still sets the low-quality flag. Only HIGH and any value not listed clear it;
        // LOWER is the only level that also sets the second flag.
        switch (myQuality)
        {
                // LOWER Quality is like LOW but iPhone 4/4s only
            case Quality.eSceneQuality.LOWER:
                
                // three sections active at any time
                MAX_NUMBER_OF_SECTIONS_ON_SCENE = 3;
                // iPhone 4 quality
                m_bIPhone4Quality = true;
                // Low quality settings
                m_bLowQuality = true;
                break;
                
            case Quality.eSceneQuality.LOW:
                // three sections active at any time
                MAX_NUMBER_OF_SECTIONS_ON_SCENE = 3;
                // iPhone 4 quality
                m_bIPhone4Quality = false;
                // Low quality settings
                m_bLowQuality = true;
                break;

            case Quality.eSceneQuality.MEDIUM:
                // five sections active at any time
                MAX_NUMBER_OF_SECTIONS_ON_SCENE = 5;
                // iPhone 4 quality
                m_bIPhone4Quality = false;
                // Low quality settings
                m_bLowQuality = true;
                break;
                
            case Quality.eSceneQuality.HIGH:
                // seven sections active at any time
                MAX_NUMBER_OF_SECTIONS_ON_SCENE = 7;
                // iPhone 4 quality
                m_bIPhone4Quality = false;
                // Low quality settings
                m_bLowQuality = false;
                break;

                
            default:
                // seven sections active at any time
                MAX_NUMBER_OF_SECTIONS_ON_SCENE = 7;
                // iPhone 4 quality
                m_bIPhone4Quality = false;
                // Low quality settings
                m_bLowQuality = false;
                break;
        }
        
        // The quality manager is told which level was applied after this manager's fields are set.
        cQualityManager.GetInstance().SceneQualityApplied(myQuality);
    }
}
