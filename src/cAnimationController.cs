/*
 * Drives a runner's Unity Animator from gameplay input and events, and passes each action on to
 * the camera, audio, stats and an optional drone. AssignAnimationController must run first: it
 * stores the animator and hashes each parameter name into the integer IDs the other methods use.
 * The input methods and TriggerAnimation set animator parameters. Update then polls animator state
 * each frame to time slides, hand off from the intro run, finish a resurrection in continue mode
 * and blend the turn value. The jump and slide flags are cached and refreshed only by SetJumping
 * and SetSliding. ResetGame and ContinueGame clear the shared state between runs.
 */
using UnityEngine;

public class cAnimationController : MonoBehaviour
{
	// Animator who is running the animations
	public Animator		m_CharacterAnimator						= null;
	// The character this animator belongs to
	public cCharacterController	m_CharacterController				= null;

	// IDs for our animator's triggers, values, etc.
	// these speed up transitions from the animator as we don't need to
	// do string comparisons, just simple number comparisons
	private int 		m_ID_bSlide 							= 0;
	/// <summary>
	/// Each ID stays 0 until AssignAnimationController hashes its name, so no parameter call made
	/// before that points at a real parameter.
	/// </summary>
	private int 		m_ID_TriggerJump						= 0;
	private int 		m_ID_TriggerTouchWallRight				= 0;
	private int 		m_ID_TriggerTouchWallLeft				= 0;
	private int 		m_ID_TriggerDeathStumble 				= 0;
	private int 		m_ID_TriggerDeathSlide 					= 0;
	private int 		m_ID_TriggerDeathFall 					= 0;
    public int          m_ID_TriggerDeathHit                    = 0;
	public	int			m_ID_bIntroRun							= 0;
	public	int			m_ID_fLaneSwitch						= 0;
	public	int			m_TurnLeft								= 0;
	public	int			m_TurnRight								= 0;
    public  int         m_ID_TriggerChangeRunner                = 0;
	public int 			m_ID_TriggerGameStarted         		= 0;
	public int 			m_ID_TriggerGameStartedInstant  		= 0;
	public int 			m_ID_bBoostJetpack              		= 0;
	public int 			m_ID_TriggerBoostPickup         		= 0;
	public int 			m_ID_TriggerAirdrop             		= 0;
	public int 			m_ID_fTurnDirection             		= 0;
	public int 			m_ID_bShooting							= 0;
	public	int			m_ID_bInstantChangeRunner				= 0;
	public	int			m_ID_fDeathVariationHit					= 0;
	public	int			m_ID_fDeathVariationStumble				= 0;
    public  int         m_ID_TriggerDeathWater                  = 0;
    public  int         m_ID_fJumpVariation                     = 0;
	public	int			m_ID_fBaseTransitionVariation			= 0;
    public  int         m_ID_TriggerTransitionToBase            = 0;
	// For how long the animator has been sliding
	public float		m_fSlideTimer							= 0.0f;
	/// <summary>
	/// Counts up the elapsed slide seconds for the stats, while m_fSlideTimer counts down the time
	/// left. It is cut to whole seconds when reported and then zeroed.
	/// </summary>
	public float		m_fSlideTimerStat						= 0.0f;
	// Camera this character owns
	private cCameraManager m_CameraManager						= null;
	// Parachute animator
	public Animator		m_ParachuteAnimator						= null;
	/// <summary>
	/// Hashed with the other IDs but only ever set on m_ParachuteAnimator, never on the character's
	/// animator.
	/// </summary>
	private int 		m_ID_TriggerParachuteAnimation			= 0;

	// Timer for touchng wall
	private float 		m_fTouchWallTimer						= -1.0f;

	// Animation layers we work with
	public enum eAnimationLayer
	{
		/// <summary>
		/// Cast to int and used as the layer index for every GetCurrentAnimatorStateInfo and Play
		/// call here.
		/// </summary>
		BASE_LAYER					= 0,
	};

	// Types of animations clips we work with
	public enum eType
	{
		/// <summary>
		/// Requested through TriggerAnimation. TYPE_PARACHUTE and TYPE_TRANSITION_TO_BASE never
		/// mark the runner dead, and the IGNORE_SLIDE and CRATE hit types can also end without a
		/// death.
		/// </summary>
		DEATH_HIT,
		DEATH_STUMBLE,
		TYPE_DEATH_HIT_IGNORE_SLIDE,
		TYPE_DEATH_FALL,
		TYPE_DEATH_WATER,
		TYPE_DEATH_LASER,
		TYPE_PARACHUTE,
		TYPE_DEATH_HIT_CRATE,
		TYPE_TRANSITION_TO_BASE,
	};

	/// <summary>
	/// Set by SetLeftTurn and SetRightTurn. While one is set, Update pushes m_fTurnDirection toward
	/// -1 or +1, and if both are set the left check wins.
	/// </summary>
	private bool 		m_bTurnLeft								= false;
	private bool 		m_bTurnRight							= false;
	/// <summary>
	/// Latches once the animator is seen in _resurrection during continue mode, so Update can tell
	/// when the state has been left. ResetAnimationTriggers clears it.
	/// </summary>
	private bool		m_bResurrectionPlayed					= false;

	/// <summary>
	/// Smoothed turn blend value kept in [-1, 1] and copied into the animator's fTurnDirection and
	/// the drone's turn float.
	/// </summary>
	private float 		m_fTurnDirection						= 0.0f;
	/// <summary>
	/// Cached flags refreshed only by SetJumping and SetSliding. TryJump, IsJumping, IsSliding and
	/// the wall-touch checks read these rather than the animator.
	/// </summary>
	private bool		m_bJumping								= false;
	private bool		m_bSliding								= false;

	public cGameManager m_GameManager							= null; // used globally

	/////////////////////////////////////////////
	// Awake
	//
	/////////////////////////////////////////////
	void Awake()
	{
		// Cached once here; Update and most other methods use it without a null check.
		m_GameManager = cGameManager.GetInstance();
	}

	/////////////////////////////////////////////
	// AssignCharacterController
	//
	/////////////////////////////////////////////
	public void AssignCharacterController(cCharacterController controller)
	{
		m_CharacterController = controller;
	}

	/////////////////////////////////////////////
	// AssignAnimationController
	//
	/////////////////////////////////////////////
	public void AssignAnimationController(Animator animator)
	{
		// Must run before any other method relies on the parameter IDs. Animator.StringToHash is
		// deterministic, so calling this again with a new animator yields the same ID values.
		m_CharacterAnimator = animator;

		m_ID_bSlide 							= Animator.StringToHash("bSlide");
		m_ID_TriggerJump						= Animator.StringToHash("TriggerJump");
		m_ID_TriggerTouchWallLeft				= Animator.StringToHash("TouchWallLeft"); 
		m_ID_TriggerTouchWallRight				= Animator.StringToHash("TouchWallRight");  
		m_ID_TriggerDeathHit					= Animator.StringToHash("DeathHit");  
		m_ID_TriggerDeathStumble 				= Animator.StringToHash("DeathStumble");
		m_ID_TriggerDeathSlide 					= Animator.StringToHash("DeathSlide");
		m_ID_TriggerDeathFall 					= Animator.StringToHash("DeathFall");
		m_ID_bIntroRun							= Animator.StringToHash("bIntroRun");
		m_TurnLeft								= Animator.StringToHash("bTurnLeft");
		m_TurnRight								= Animator.StringToHash("bTurnRight");
		m_ID_TriggerChangeRunner				= Animator.StringToHash("TriggerChangeRunner");
		m_ID_TriggerGameStarted					= Animator.StringToHash("TriggerGameStarted");
		m_ID_TriggerGameStartedInstant			= Animator.StringToHash("TriggerGameStartedInstant");
		m_ID_TriggerBoostPickup					= Animator.StringToHash("TriggerBoostPickup");
		m_ID_bBoostJetpack						= Animator.StringToHash("bBoostJetpack");
		m_ID_TriggerAirdrop	                    = Animator.StringToHash("TriggerAirdrop");
		m_ID_TriggerParachuteAnimation			= Animator.StringToHash("TriggerParachuteAnimation");
		m_ID_fTurnDirection						= Animator.StringToHash("fTurnDirection");
		m_ID_bShooting							= Animator.StringToHash("bShooting");
		m_ID_bInstantChangeRunner				= Animator.StringToHash("bInstantChangeRunner");
		m_ID_fLaneSwitch						= Animator.StringToHash("fLaneSwitch");
		m_ID_fDeathVariationHit					= Animator.StringToHash("fDeathHitVariation");
		m_ID_fDeathVariationStumble				= Animator.StringToHash("fDeathStumbleVariation");
        m_ID_TriggerDeathWater                  = Animator.StringToHash("TriggerDeathWater");
		m_ID_fJumpVariation                     = Animator.StringToHash("fJumpVariation");
		m_ID_fBaseTransitionVariation			= Animator.StringToHash("fBaseTransitionVariation");
		m_ID_TriggerTransitionToBase			= Animator.StringToHash("TriggerTransitionToBase");

		// Starts the parachute hidden. TriggerAnimation(TYPE_PARACHUTE) shows it again and
		// DisableParachute hides it.
		if(m_ParachuteAnimator != null)
			m_ParachuteAnimator.gameObject.SetActive(false);
	}

	/////////////////////////////////////////////
	// Update, per frame updates
	//
	/////////////////////////////////////////////
	void 		Update()
	{
		// Nothing advances while paused, so the slide and wall-touch timers freeze along with the
		// game.
		if(!m_CharacterAnimator || m_GameManager.IsGamePaused())
			return;

		// In continue mode only the resurrection hand-off runs; slide timing, the intro run and
		// turn blending are all skipped for that frame.
		if(m_GameManager.m_bContinueMode)
		{
			bool bIsInResurrectAnim = m_CharacterAnimator.GetCurrentAnimatorStateInfo((int)eAnimationLayer.BASE_LAYER).IsName("_resurrection");

			// The first frame spent in _resurrection latches the flag. A later frame outside that
			// state, while the stage is still PLAY_RESURRECT_ANIMATION, means the clip has ended,
			// and the game is resumed.
			if(!m_bResurrectionPlayed && bIsInResurrectAnim)
				m_bResurrectionPlayed = true;
			else if(m_bResurrectionPlayed && !bIsInResurrectAnim && m_GameManager.m_ContinueStage == cGameManager.eContinueStage.PLAY_RESURRECT_ANIMATION)
			{
				m_GameManager.ContinueGame(cGameManager.eContinueStage.CONTINUE_GAME);
			}
			return;
		}
		
		// These three branches exclude each other: an active slide comes first, then the intro
		// run, then the unload state.
		if(m_CharacterAnimator.GetBool(m_ID_bSlide))
		{
			// Example: with 0.5 seconds left at 60 fps, about 30 frames pass before the slide
			// ends. m_fSlideTimerStat then holds about 0.5, which the int cast records as 0.
			m_fSlideTimer -= Time.deltaTime;
			m_fSlideTimerStat += Time.deltaTime;
			if(m_fSlideTimer <= 0.0f)
			{
				// Both stats receive whole seconds only, so the fraction left over from this slide
				// is dropped and not carried into the next one.
				cSaveDataComponent_Stats.GetInstance().HighScoreStat(cStatsEnum.eIntStats.INTSTAT_HIGH_TIME_SLIDING, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fSlideTimerStat);
				cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_TIME_SLIDING, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fSlideTimerStat);
				m_fSlideTimerStat = 0;
				m_fSlideTimer = 0;
				// Clearing bSlide is what ends the slide animation. The drone is told to stop
				// sliding, and both slide loops are stopped because either environment's sound may
				// be playing.
				m_CharacterAnimator.SetBool(m_ID_bSlide, false);
				if(m_CharacterController.IsDroneActivated())
					m_CharacterController.m_Drone.Slide(false); 
				cAudioManager.instance.StopSound(cAudioManager.eSound.BASE_SLIDE, true);
				cAudioManager.instance.StopSound(cAudioManager.eSound.JUNGLE_SLIDE, true);
			}
		}
		else if(m_CharacterAnimator.GetBool(m_ID_bIntroRun))
		{
			// The intro run hands over to gameplay only once the animator has actually reached
			// _run, so StartRun waits until the transition is done.
			if(m_CharacterAnimator.GetCurrentAnimatorStateInfo((int)eAnimationLayer.BASE_LAYER).IsName("_run"))
			{
				m_CharacterAnimator.SetBool(m_ID_bIntroRun, false);
				m_GameManager.StartRun();
			}
		}
		else if(m_CharacterAnimator.GetCurrentAnimatorStateInfo((int)eAnimationLayer.BASE_LAYER).IsName("Unload Runner") && m_CharacterController != null)
		{
			// Runs on every frame the animator stays in Unload Runner, not just once when the
			// state is entered.
			m_CharacterController.SwapCharacter();
		}

		// apply turning smoothing
		if(m_GameManager.GetSectionsManager().m_bTurnAnimaitonBlend)
		{
			if(m_bTurnLeft)
			{
				// Mathf.Max clamps at -1, so a long turn never overshoots the blend range.
				m_fTurnDirection = Mathf.Max(-1.0f, m_fTurnDirection - Time.deltaTime * cTweakables.m_TurnAnimationBlendSpeed);
			}
			else if (m_bTurnRight)
			{
				m_fTurnDirection = Mathf.Min(1.0f, m_fTurnDirection + Time.deltaTime * cTweakables.m_TurnAnimationBlendSpeed);
			}

			m_CharacterAnimator.SetFloat(m_ID_fTurnDirection, m_fTurnDirection);

			// Set the drone to match
			if (m_CharacterController.IsDroneActivated())
			{
				m_CharacterController.m_Drone.m_Animations.SetTurnFloat(m_fTurnDirection);
			}
		}
		else if(m_fTurnDirection != 0.0f)
		{
			// Each side is clamped at 0, so the value settles exactly on zero and this branch
			// stops running once it does.
			if(m_fTurnDirection < 0.0f)
			{
				m_fTurnDirection = Mathf.Min(0.0f, m_fTurnDirection + Time.deltaTime * cTweakables.m_TurnAnimationBlendSpeed);
			}
			else if (m_fTurnDirection > 0.0f)
			{
				m_fTurnDirection = Mathf.Max(0.0f, m_fTurnDirection - Time.deltaTime * cTweakables.m_TurnAnimationBlendSpeed);
			}

			m_CharacterAnimator.SetFloat(m_ID_fTurnDirection, m_fTurnDirection);

			// Set the drone to match
			if (m_CharacterController.IsDroneActivated())
			{
				m_CharacterController.m_Drone.m_Animations.SetTurnFloat(m_fTurnDirection);
			}
		}

		// Counts down after a wall touch. TryMoveLeft and TryMoveRight allow a new touch only once
		// it has dropped below zero.
		if (m_fTouchWallTimer > 0.0f)
		{
			m_fTouchWallTimer -= Time.deltaTime;
		}
	}

	public void 	SetLaneSwitchTime(float fTimer)
	{
		// The value goes straight to the fLaneSwitch float; ResetAnimationTriggers sets it back to
		// 0.
		m_CharacterAnimator.SetFloat(m_ID_fLaneSwitch, fTimer);
	}

	/////////////////////////////////////////////
	// TryJump
	//
	/////////////////////////////////////////////
	public void 	TryJump()
	{
		if(!m_CharacterAnimator)
			return;

		// Jumps, slides and wall touches are all ignored while shooting is active. A jump is also
		// refused while the cached jump flag is set.
		if(m_GameManager.m_pShootingManager.IsShootingActive())
			return;

		// if already jumping
		if (m_bJumping)
			return;

		// if we are sliding, stop it
		if(m_CharacterAnimator.GetBool(m_ID_bSlide))
		{
			// A jump cancels a running slide and flushes its time into the stats, just as Update
			// does when a slide runs out, so the slide still counts toward the totals.
			cAudioManager.instance.StopSound(cAudioManager.eSound.BASE_SLIDE, true);
			cAudioManager.instance.StopSound(cAudioManager.eSound.JUNGLE_SLIDE, true);
			m_CharacterAnimator.SetBool(m_ID_bSlide, false);
			m_fSlideTimer = 0.0f;
			cSaveDataComponent_Stats.GetInstance().HighScoreStat(cStatsEnum.eIntStats.INTSTAT_HIGH_TIME_SLIDING, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fSlideTimerStat);
			cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_TIME_SLIDING, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, (int)m_fSlideTimerStat);
			m_fSlideTimerStat = 0.0f;
		}
		// track stats
		cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_JUMP, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
		// Per-lane jump counters. A lane outside these three cases only gets the overall count
		// above.
		switch(m_CharacterController.m_CurrentLane)
		{
		case cCharacterController.eLane.LANE_LEFT:
			cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_JUMP_LEFT_LANE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
			break;
		case cCharacterController.eLane.LANE_MIDDLE:
			cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_JUMP_MIDDLE_LANE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
			break;
		case cCharacterController.eLane.LANE_RIGHT:
			cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_JUMP_RIGHT_LANE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
			break;
		}

		// increment global stat tracker
		m_GameManager.JumpedStats();

		// set animator triggers
		m_CharacterAnimator.SetFloat(m_ID_fJumpVariation, Random.Range(0, 2) * 2);
		// Random.Range with ints leaves out the maximum, so the jump variation set just before is
		// 0 or 1 doubled: the animator sees 0 or 2 when this trigger fires.
		m_CharacterAnimator.SetTrigger(m_ID_TriggerJump);

		if (m_CharacterController.IsDroneActivated())
		{
			m_CharacterController.m_Drone.Jump();
		}

		m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_JUMP);

		// Environments other than jungle and base get no surface sound, but the character's jump
		// sound below still plays.
		switch(m_GameManager.GetSectionsManager().m_MainSection.m_EnvironmentType)
		{
		case cSectionsManager.eEnvironment.JUNGLE:
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.DIRT_JUMP);
			break;
		case cSectionsManager.eEnvironment.BASE:
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.METAL_JUMP);
			break;
		}
		cAudioManager.instance.PlayCharacterJumpSound();

		// One runner adds an extra sound on top of the normal jump sounds.
		if(m_CharacterController.m_CharacterSelected == cCharacterManager.eRunner.DrQuantumFinger)
		{
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.WHEELCHAIR_JUMP);
		}
	}

	/////////////////////////////////////////////
	// TrySlide
	//
	/////////////////////////////////////////////
	public void 	TrySlide()
	{
		if(!m_CharacterAnimator)
			return;
		
		// Shooting blocks slides. A repeat slide request only adds half a slide to the timer,
		// capped at a full slide: with a slide time of 1.0 and 0.3 left the timer becomes 0.8, and
		// with 0.7 left it caps at 1.0. A repeat request sends no new stats, sounds or camera
		// change.
		if(m_GameManager.m_pShootingManager.IsShootingActive())
			return;

		// if already sliding, don't allow to slide again, or jump
		if(m_CharacterAnimator.GetBool(m_ID_bSlide))
			m_fSlideTimer = Mathf.Min(cTweakables.m_fSlideTime, m_fSlideTimer + cTweakables.m_fSlideTime * 0.5f);
		else
		{
			// Tell the drone to slide
			if (m_CharacterController.IsDroneActivated())
			{
				m_CharacterController.m_Drone.Slide(true);
			}

			// set animator triggers
			m_CharacterAnimator.SetBool(m_ID_bSlide, true);
			// track slide statsv
			cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_SLIDE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
			// Per-lane slide counters, kept in the same way as the jump counters.
			switch(m_CharacterController.m_CurrentLane)
			{
			case cCharacterController.eLane.LANE_LEFT:
				cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_SLIDE_LEFT_LANE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterController.eLane.LANE_MIDDLE:
				cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_SLIDE_MIDDLE_LANE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			case cCharacterController.eLane.LANE_RIGHT:
				cSaveDataComponent_Stats.GetInstance().IncrementStat(cStatsEnum.eIntStats.INTSTAT_SLIDE_RIGHT_LANE, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				break;
			}
			// set timer
			m_fSlideTimer = cTweakables.m_fSlideTime;

			// The timer has just been set to a full slide; Update counts it down and ends the
			// slide when it reaches zero.
			m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_SLIDE_START);

			m_GameManager.SlidStats();
			// Any environment other than base falls back to the jungle slide sound, unlike
			// TryJump, which plays no surface sound for other environments.
			if(m_GameManager.m_SectionsManager.m_MainSection.m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
			{
				cAudioManager.instance.TryPlaySound(cAudioManager.eSound.BASE_SLIDE);
			}
			else
			{
				cAudioManager.instance.TryPlaySound(cAudioManager.eSound.JUNGLE_SLIDE);
			}
			if(m_CharacterController.m_CharacterSelected == cCharacterManager.eRunner.DrQuantumFinger)
			{
				cAudioManager.instance.TryPlaySound(cAudioManager.eSound.WHEELCHAIR_SLIDE);
			}
		}
	}

	/////////////////////////////////////////////
	// TryMoveLeft
	//
	/////////////////////////////////////////////
	public bool	TryMoveLeft()
	{
		if(!m_CharacterAnimator)
			return false;
		// During a turn section a swipe is accepted only when it fits the turn: a turn-both
		// section taken from the middle lane, or a left-turn section. Any other swipe is refused
		// with no wall touch.
		if(m_GameManager.GetSectionsManager().IsTurning())
		{
			bool bTurnable = false;
			if(m_GameManager.GetSectionsManager().m_MainSection.m_Type == cSection.eSectionType.TYPE_TURN_BOTH && m_CharacterController.m_CurrentLane == cCharacterController.eLane.LANE_MIDDLE)
				bTurnable = true;
			else if(m_GameManager.GetSectionsManager().m_MainSection.m_Type == cSection.eSectionType.TYPE_TURN_LEFT)
				bTurnable = true;

			if(!bTurnable)
				return false;
		}
		// The character controller makes the actual lane change. A false result means there is no
		// lane to move into, and the code below treats it as bumping a wall.
		if(m_CharacterController != null && !m_CharacterController.TryMoveLeft(true))
		{
			if(m_GameManager.m_pShootingManager.IsShootingActive())
				return false;

			// make sure we can only try to trigger it every so often
			if (m_fTouchWallTimer < 0.0f && !m_bJumping && !m_bSliding)
			{
				// Wall touches are limited to one per 0.6 seconds and skipped while the cached
				// jump or slide flag is set. The method returns false whether or not a touch
				// plays.
				if (m_CharacterController.m_Drone && m_CharacterController.IsDroneActivated())
					m_CharacterController.m_Drone.MakeMove(cDrone.eMoveType.TOUCH_WALL_LEFT);

				m_CharacterAnimator.SetTrigger(m_ID_TriggerTouchWallLeft);
				m_fTouchWallTimer = 0.6f;
			}
			return false;
		}
		// The swipe sound plays only after a successful lane move.
		cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_MENU_SWIPE);

		return true;
	}

	/////////////////////////////////////////////
	// TryMoveRight
	//
	/////////////////////////////////////////////
	public bool TryMoveRight()
	{
		if(!m_CharacterAnimator)
			return false;
		// Mirrors TryMoveLeft, using the right-turn section type, the right wall trigger and the
		// drone's right wall move.
		if(m_GameManager.GetSectionsManager().IsTurning())
		{
			bool bTurnable = false;
			if(m_GameManager.GetSectionsManager().m_MainSection.m_Type == cSection.eSectionType.TYPE_TURN_BOTH && m_CharacterController.m_CurrentLane == cCharacterController.eLane.LANE_MIDDLE)
				bTurnable = true;
			else if(m_GameManager.GetSectionsManager().m_MainSection.m_Type == cSection.eSectionType.TYPE_TURN_RIGHT)
				bTurnable = true;

			if(!bTurnable)
				return false;
		}
		if(m_CharacterController != null && !m_CharacterController.TryMoveRight(true))
		{
			if(m_GameManager.m_pShootingManager.IsShootingActive())
				return false;

			// make sure we can only try to trigger it every so often
			if (m_fTouchWallTimer < 0.0f && !m_bJumping && !m_bSliding)
			{
				if (m_CharacterController.m_Drone && m_CharacterController.IsDroneActivated())
					m_CharacterController.m_Drone.MakeMove(cDrone.eMoveType.TOUCH_WALL_RIGHT);

				m_CharacterAnimator.SetTrigger(m_ID_TriggerTouchWallRight);
				m_fTouchWallTimer = 0.6f;
			}

			return false;
		}
		cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_MENU_SWIPE);
		return true;
	}

	/////////////////////////////////////////////
	// TriggerAnimation
	//
	/////////////////////////////////////////////
	public void TriggerAnimation(eType type)
	{
		if(!m_CharacterAnimator)
			return;
		// Uses the cached slide flag, so which death plays depends on the last SetSliding call and
		// not on the animator's current state.
		bool bSlide = IsSliding();
		switch(type)
		{
		// The parachute object is hidden in AssignAnimationController, so it must be activated
		// before its trigger can play.
		case eType.TYPE_PARACHUTE:
			m_CharacterAnimator.SetTrigger(m_ID_TriggerAirdrop);
			if(m_ParachuteAnimator != null)
			{
				m_ParachuteAnimator.gameObject.SetActive(true);
				m_ParachuteAnimator.SetTrigger(m_ID_TriggerParachuteAnimation);
			}
			break;
		// A normal hit while sliding plays the slide death instead. Otherwise one of two hit
		// variations, 0 or 2, is picked before the trigger.
		case eType.DEATH_HIT:
			if(bSlide)
			{
				m_CharacterAnimator.SetTrigger(m_ID_TriggerDeathSlide);
				m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_DEATH_SLIDE);
				m_GameManager.SetRunnerDead(true, cRunner.eAnimationTime.DEATH_SLIDE);
			}
			else
			{
				// randomly set a variation
				m_CharacterAnimator.SetFloat(m_ID_fDeathVariationHit, Random.Range(0, 2) * 2);
				m_CharacterAnimator.SetTrigger(m_ID_TriggerDeathHit);
				m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_DEATH_HIT);
				m_GameManager.SetRunnerDead(true, cRunner.eAnimationTime.DEATH_HIT);
			}
			cAudioManager.instance.PlayCharacterImpactSound();
			break;
		// A laser death sets no animator trigger here; only the camera and the runner's dead state
		// change.
		case eType.TYPE_DEATH_LASER:
			m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_DEATH_HIT);
			m_GameManager.SetRunnerDead(true, cRunner.eAnimationTime.DEATH_LASER);
			break;
		case eType.DEATH_STUMBLE:
			if(bSlide)
			{
				m_CharacterAnimator.SetTrigger(m_ID_TriggerDeathSlide);
				m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_DEATH_SLIDE);
				m_GameManager.SetRunnerDead(true, cRunner.eAnimationTime.DEATH_SLIDE);
			}
			else
			{
				m_CharacterAnimator.SetFloat(m_ID_fDeathVariationStumble, Random.Range(0, 2) * 2);
				m_CharacterAnimator.SetTrigger(m_ID_TriggerDeathStumble);
				m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_DEATH_STUMBLE);
				m_GameManager.SetRunnerDead(true, cRunner.eAnimationTime.DEATH_STUMBLE);
			}
			cAudioManager.instance.PlayCharacterImpactSound();
			break;
		// Fall deaths are counted in the stats. Water deaths share the fall camera and fall sound
		// but are not counted.
		case eType.TYPE_DEATH_FALL:
			cSaveDataComponent_Stats.GetInstance().IncrementStat( cStatsEnum.eIntStats.INTSTAT_DEATHS_BY_FALL, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
			m_CharacterAnimator.SetTrigger(m_ID_TriggerDeathFall);
			m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_DEATH_FALL);
			m_GameManager.SetRunnerDead(true, cRunner.eAnimationTime.DEATH_FALL);
			cAudioManager.instance.PlayCharacterFallSound();
			break;
		case eType.TYPE_DEATH_WATER:
			m_CharacterAnimator.SetTrigger(m_ID_TriggerDeathWater);
			m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_DEATH_FALL);
			m_GameManager.SetRunnerDead(true, cRunner.eAnimationTime.DEATH_WATER);
			cAudioManager.instance.PlayCharacterFallSound();
			break;
		case eType.TYPE_DEATH_HIT_IGNORE_SLIDE:
		case eType.TYPE_DEATH_HIT_CRATE:
			// With the crate-smash perk a crate hit does nothing at all. The IGNORE_SLIDE type is
			// never affected by the perk.
			if(cCharacterPerkManager.GetInstance().ShouldCrateSmash() && type == eType.TYPE_DEATH_HIT_CRATE)
				break;
			// When not sliding, a hit during a jump becomes a stumble death, and a hit on the
			// ground becomes a hit death.
			if(!bSlide)
			{
				if(IsJumping())
				{
					m_CharacterAnimator.SetFloat(m_ID_fDeathVariationStumble, Random.Range(0, 2) * 2);
					m_CharacterAnimator.SetTrigger(m_ID_TriggerDeathStumble);
					m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_DEATH_STUMBLE);
					m_GameManager.SetRunnerDead(true, cRunner.eAnimationTime.DEATH_STUMBLE);
				}
				else
				{
					m_CharacterAnimator.SetFloat(m_ID_fDeathVariationHit, Random.Range(0, 2) * 2);
					m_CharacterAnimator.SetTrigger(m_ID_TriggerDeathHit);
					m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_DEATH_HIT);
					m_GameManager.SetRunnerDead(true, cRunner.eAnimationTime.DEATH_HIT);
				}
				cAudioManager.instance.PlayCharacterImpactSound();
			}
			else
			{
				// A slide passes the obstacle with no death. Random.Range(0,3) yields 0, 1 or 2,
				// so one time in three the drone plays a slide variation, if it is active.
				if(Random.Range(0,3) == 0)
				{
					if(m_GameManager.GetCharacterController().IsDroneActivated())
					{
						m_GameManager.GetCharacterController().GetDrone().TriggerSlideVariation();
					}
				}
			}
			break;
		case eType.TYPE_TRANSITION_TO_BASE:
			// The variation is an int from 0 up to but not including the runner's count: a count
			// of 3 gives 0, 1 or 2, and a count of 1 always gives 0.
			m_CharacterAnimator.SetFloat(m_ID_fBaseTransitionVariation, Random.Range(0, GetBaseTransitionAnimationVariations()));
			m_CharacterAnimator.SetTrigger(m_ID_TriggerTransitionToBase);
			break;
		}
	}

	/////////////////////////////////////////////
	// TriggerGameStarted
	//
	/////////////////////////////////////////////
	public void TriggerGameStarted(bool instant)
	{
		if(m_CharacterAnimator == null)
			return;
		// The instant flag picks a separate trigger, so the animator can skip the normal start
		// transition.
		if(instant)
			m_CharacterAnimator.SetTrigger(m_ID_TriggerGameStartedInstant);
		else
			m_CharacterAnimator.SetTrigger(m_ID_TriggerGameStarted);
	}

	/////////////////////////////////////////////
	// TriggerCharacterChange
	//
	/////////////////////////////////////////////
	public void TriggerCharacterChange(bool instant)
    {
		// Assumes AssignAnimationController has already run, since the animator is used here
		// without a check.
		if(instant)
			m_CharacterAnimator.SetTrigger(m_ID_bInstantChangeRunner);
		else
        	m_CharacterAnimator.SetTrigger(m_ID_TriggerChangeRunner);
    }

	/////////////////////////////////////////////
	// SwitchJetpack
	//
    /////////////////////////////////////////////
    public void SwitchJetpack(bool enable)
    {
        // When switching off, the loop is stopped before the end sound starts, so only the end
        // sound is heard.
        m_CharacterAnimator.SetBool(m_ID_bBoostJetpack, enable);
		if(enable)
		{
			m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_JETPACK_ON);
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.JETPACK_LOOP);
		}
		else
		{
			m_GameManager.m_CameraManager.SetCamera(cCameraManager.eCamera.CAMERA_JETPACK_OFF);
			cAudioManager.instance.StopSound(cAudioManager.eSound.JETPACK_LOOP, true);
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.JETPACK_END);
		}
    }

	/////////////////////////////////////////////
	// SetJumping / IsJumping
	//
	/////////////////////////////////////////////
	public void SetJumping()
	{
			// Counts as jumping while in _jump or while moving into it. This is the only place the
			// flag is refreshed, so TryJump and IsJumping see a change only after this is called.
			m_bJumping = m_CharacterAnimator.GetCurrentAnimatorStateInfo((int)eAnimationLayer.BASE_LAYER).IsName("_jump") || m_CharacterAnimator.GetNextAnimatorStateInfo((int)eAnimationLayer.BASE_LAYER).IsName("_jump");
	}
	
	/// <summary>
	/// Returns the value cached by SetJumping, or false if no animator is assigned.
	/// </summary>
	public bool IsJumping()
	{
		if(!m_CharacterAnimator)
			return false;

		return m_bJumping;
	}

	/////////////////////////////////////////////
	// SetSliding / IsSliding
	//
	/////////////////////////////////////////////
	public void SetSliding()
	{
			// A positive slide timer counts as sliding even before the animator enters a slide
			// state. The three slide states keep the flag true while _slide_end plays after the
			// timer has run out.
			m_bSliding = m_fSlideTimer > 0.0f || m_CharacterAnimator.GetCurrentAnimatorStateInfo((int)eAnimationLayer.BASE_LAYER).IsName("_slide_start") || m_CharacterAnimator.GetCurrentAnimatorStateInfo((int)eAnimationLayer.BASE_LAYER).IsName("_slide_end") || m_CharacterAnimator.GetCurrentAnimatorStateInfo((int)eAnimationLayer.BASE_LAYER).IsName("_slide_loop");
	}
	
	public bool IsSliding()
	{
		if(!m_CharacterAnimator)
			return false;

		return m_bSliding;
	}

	/////////////////////////////////////////////
	// IsRunnerIdleOnStart
	//
	/////////////////////////////////////////////
	public bool IsRunnerIdleOnStart()
	{
		if(!m_CharacterAnimator)
			return false;
		// True only while the base layer is in _idle; a transition that is underway is not taken
		// into account.
		return m_CharacterAnimator.GetCurrentAnimatorStateInfo((int)eAnimationLayer.BASE_LAYER).IsName("_idle");
	}

	/////////////////////////////////////////////
	// StartIntroRun
	//
	/////////////////////////////////////////////
	public void StartIntroRun()
	{
		if(!m_CharacterAnimator)
			return;
		// Update clears this bool and calls StartRun once the animator reaches _run.
		m_CharacterAnimator.SetBool(m_ID_bIntroRun, true);
	}

	/////////////////////////////////////////////
	// SetLeftTurn
	//
	/////////////////////////////////////////////
	public void SetLeftTurn(bool bTurn)
	{
		if(!m_CharacterAnimator)
			return;
		// The camera switches only when the turn state changes, so repeat calls with the same
		// value just reassign the flag.
		if(m_bTurnLeft != bTurn)
		{
			if(bTurn)
			{
				GetCameraManager().SetCamera(cCameraManager.eCamera.CAMERA_TURN_LEFT_IN);
			}
			else
			{
				GetCameraManager().SetCamera(cCameraManager.eCamera.CAMERA_TURN_LEFT_OUT);
			}
		}
		m_bTurnLeft = bTurn;
	}

	/////////////////////////////////////////////
	// SetRightTurn
	//
	/////////////////////////////////////////////
	public void SetRightTurn(bool bTurn)
	{
		if(!m_CharacterAnimator)
			return;
		if(m_bTurnRight != bTurn)
		{
			if(bTurn)
			{
				GetCameraManager().SetCamera(cCameraManager.eCamera.CAMERA_TURN_RIGHT_IN);
			}
			else
			{
				GetCameraManager().SetCamera(cCameraManager.eCamera.CAMERA_TURN_RIGHT_OUT);
			}
		}
		m_bTurnRight = bTurn;
	}

	/////////////////////////////////////////////
	// GetCameraManager
	//
	/////////////////////////////////////////////
	public cCameraManager GetCameraManager()
	{
		// Fetched from the game manager on first use and cached after that.
		if(m_CameraManager == null)
			m_CameraManager = m_GameManager.m_CameraManager;

		return m_CameraManager;
	}

	/////////////////////////////////////////////
	// DisableParachute
	//
	/////////////////////////////////////////////
	public void DisableParachute()
	{
		// Checks activeSelf so a parachute that is already hidden is left alone.
		if(m_ParachuteAnimator != null && m_ParachuteAnimator.gameObject.activeSelf)
			m_ParachuteAnimator.gameObject.SetActive(false);
	}

	public void SetShooting(bool active)
	{
		m_CharacterAnimator.SetBool(m_ID_bShooting, active);
	}

	//---------------------------------------------------------------------------------
	// Reset the animator to the running state as if just loaded
	//
	//---------------------------------------------------------------------------------
	public void 	ResetGame()
	{
		// if tutorial enabled play run animation, otherwise start from the initial state
		if(m_GameManager.m_TutorialManager.m_bTutorialEnabled)
			m_CharacterAnimator.Play("_run", (int)eAnimationLayer.BASE_LAYER, 0.0f);
		else
			m_CharacterAnimator.Play("Initial Empty State", (int)eAnimationLayer.BASE_LAYER, 0.0f);
		// Clearing the cached flags lets the jump, wall-touch and death logic act as on a fresh
		// run until SetJumping and SetSliding run again.
		m_bJumping = false;
		m_bSliding = false;		
		m_bTurnLeft = false;
		m_bTurnRight = false;
		m_CharacterAnimator.SetBool(m_ID_bShooting, false);
		// Also clears the resurrection latch and puts the animator speed back to 1.
		ResetAnimationTriggers();
	}

	public void		ContinueGame()
	{
		// Triggers are cleared before jumping straight to _resurrection. That also resets
		// m_bResurrectionPlayed, so Update's continue-mode check starts fresh. The jump and slide
		// flags are left as they were.
		ResetAnimationTriggers();
		m_CharacterAnimator.Play("_resurrection", (int)eAnimationLayer.BASE_LAYER, 0.0f);
		m_bTurnLeft = false;
		m_bTurnRight = false;
	}

	/////////////////////////////////////////////
	// IsUnloadRunner
	//
	/////////////////////////////////////////////
	public bool IsUnloadRunner()
	{
		if(m_CharacterAnimator == null)
			return false;
		// The same state name that makes Update call SwapCharacter.
		return m_CharacterAnimator.GetCurrentAnimatorStateInfo((int)eAnimationLayer.BASE_LAYER).IsName("Unload Runner");
	}

	/////////////////////////////////////////////
	// ResetTransitionToBaseAnimation
	//
	/////////////////////////////////////////////
	public void ResetTransitionToBaseAnimation()
    {
		// Clears a pending transition-to-base trigger and leaves every other parameter as it was.
		m_CharacterAnimator.ResetTrigger(m_ID_TriggerTransitionToBase);
	}

	/////////////////////////////////////////////
	// ResetAnimationTriggers
	//
	/////////////////////////////////////////////
	private void ResetAnimationTriggers()
	{
		// The bools and floats are zeroed, along with m_fTurnDirection, so Update's return-to-zero
		// branch has nothing left to blend.
		m_CharacterAnimator.SetBool(m_ID_bSlide, false);
		m_CharacterAnimator.SetBool(m_ID_bIntroRun, false);
		m_CharacterAnimator.SetBool(m_ID_bBoostJetpack, false);
		m_CharacterAnimator.SetFloat(m_ID_fTurnDirection, 0);
		m_CharacterAnimator.SetFloat(m_ID_fLaneSwitch, 0);
		m_fTurnDirection = 0.0f;

		m_bResurrectionPlayed = false;

		m_CharacterAnimator.ResetTrigger(m_ID_TriggerJump);
		m_CharacterAnimator.ResetTrigger(m_ID_TriggerTouchWallLeft);
		m_CharacterAnimator.ResetTrigger(m_ID_TriggerTouchWallRight);
		m_CharacterAnimator.ResetTrigger(m_ID_TriggerDeathHit);
		m_CharacterAnimator.ResetTrigger(m_ID_TriggerDeathStumble);
		m_CharacterAnimator.ResetTrigger(m_ID_TriggerDeathSlide);
		m_CharacterAnimator.ResetTrigger(m_ID_TriggerDeathFall);
		m_CharacterAnimator.ResetTrigger(m_ID_TriggerAirdrop);
		m_CharacterAnimator.ResetTrigger(m_ID_TriggerTransitionToBase);

		// restore speed incase of any cheaty cheatfaces
		m_CharacterAnimator.speed = 1;


		// The parachute animator's speed is restored too, when one is assigned.
		if(m_ParachuteAnimator != null)
			m_ParachuteAnimator.speed = 1;
	}

	/////////////////////////////////////////////
	// GetBaseTransitionAnimationVariations
	//
	/////////////////////////////////////////////
	private int GetBaseTransitionAnimationVariations()
    {
		// Runners not listed keep the default of one variation, so TYPE_TRANSITION_TO_BASE always
		// sets the float to 0 for them.
		int iVariations = 1;
		switch(m_CharacterController.m_CharacterSelected)
		{
			case cCharacterManager.eRunner.AgentDash:
			case cCharacterManager.eRunner.AgentDash_Groovy:
			case cCharacterManager.eRunner.AgentDash_Tuxedo:
			case cCharacterManager.eRunner.AgentDash_Tacticalturtleneck:
			case cCharacterManager.eRunner.AgentDash_Gold:
			case cCharacterManager.eRunner.AgentDash_blocky:
			case cCharacterManager.eRunner.AgentDash_Swimsuit:
				iVariations = 3;
			break;
			case cCharacterManager.eRunner.JoannaGoodtug:
			case cCharacterManager.eRunner.JoannaGoodtug_flying:
			case cCharacterManager.eRunner.JoannaGoodtug_catsuit:
			case cCharacterManager.eRunner.JoannaGoodtug_groovy:
			case cCharacterManager.eRunner.JoannaGoodtug_swimsuit:
			case cCharacterManager.eRunner.JoannaGoodtug_gold:
				iVariations = 2;
			break;
			case cCharacterManager.eRunner.DrQuantumFinger:
				iVariations = 3;
			break;
			case cCharacterManager.eRunner.ViscountVoodoo:
				iVariations = 3;
			break;
			case cCharacterManager.eRunner.Bobajob:
			case cCharacterManager.eRunner.Bobajob_Formal:
				iVariations = 3;
			break;
			case cCharacterManager.eRunner.JawBone:
			case cCharacterManager.eRunner.JawBone_Wrestler:
				iVariations = 3;
			break;
			case cCharacterManager.eRunner.TheQueen:
				iVariations = 3;
			break;
			case cCharacterManager.eRunner.DashJr:
			case cCharacterManager.eRunner.DashJr_kungfu:
			case cCharacterManager.eRunner.DashJr_future:
				iVariations = 1;
			break;
			case cCharacterManager.eRunner.AgentRiley:
			case cCharacterManager.eRunner.AgentRiley_camo:
			case cCharacterManager.eRunner.AgentRiley_retro:
			case cCharacterManager.eRunner.AgentRiley_blocky:
				iVariations = 1;
			break;
		}
		return iVariations;
    }
}
