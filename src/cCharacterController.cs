/*
 * Moves the player object along the track each frame: forward at the game manager's speed along
 * one of four headings, and sideways toward the chosen lane, measured from the centre of the
 * current main section. During an airdrop it also lowers the height back down. Swipes reach
 * TryMove, which changes lane or, on a turn section, turns the heading; running too far past a
 * turn's centre kills the runner by a fall. The trigger box is rebuilt each frame from its saved
 * shape for jumps and slides, and OnTriggerEnter sorts what it touches into gems, pickups, mystery
 * boxes, crates, water and obstacles. The equipped runner model is loaded from Resources, and in
 * the hub it is replaced when the saved choice changes.
 */
using UnityEngine;

/// <summary>
/// On the Player object: loads the equipped runner model, moves the runner along the track in
/// three lanes at the game manager's speed, turns it at turn sections and reacts to what its
/// trigger collider touches.
/// </summary>
public class cCharacterController : MonoBehaviour
{
	/// <summary>
	/// A lane's value minus one is its sideways offset in lane widths: left -1, middle 0, right +1,
	/// as Run, Turn and ContinueGame compute it.
	/// </summary>
	public enum eLane
	{
		LANE_LEFT,
		LANE_MIDDLE,
		LANE_RIGHT,
	}

	// Stats for passing each cObstacle.eObstacleType, in that order; NOT_SET has none.
	private static readonly cStatsEnum.eIntStats[] OBSTACLE_STATS =
	{
		cStatsEnum.eIntStats.INTSTAT_COUNT,
		cStatsEnum.eIntStats.INTSTAT_JUMP_JUNGLE_BARRELS,
		cStatsEnum.eIntStats.INTSTAT_JUMP_JUNGLE_WOODEN_BARRIERS,
		cStatsEnum.eIntStats.INTSTAT_JUMP_BASE_LASERS,
		cStatsEnum.eIntStats.INTSTAT_JUMP_BASE_DANGER_BARRIERS,
		cStatsEnum.eIntStats.INTSTAT_JUMP_TOWN_ROADBLOCKS,
		cStatsEnum.eIntStats.INTSTAT_JUMP_TOWN_METAL_BARRIERS,
		cStatsEnum.eIntStats.INTSTAT_JUMP_SNOW_FENCES,
		cStatsEnum.eIntStats.INTSTAT_JUMP_SNOW_DANGER_BARRIERS,
		cStatsEnum.eIntStats.INTSTAT_SLIDE_JUNGLE_TREES,
		cStatsEnum.eIntStats.INTSTAT_SLIDE_JUNGLE_WOODEN_BARRIER,
		cStatsEnum.eIntStats.INTSTAT_SLIDE_BASE_DOORS,
		cStatsEnum.eIntStats.INTSTAT_SLIDE_BASE_DANGER_BARRIERS,
		cStatsEnum.eIntStats.INTSTAT_SLIDE_TOWN_TRUCKS,
		cStatsEnum.eIntStats.INTSTAT_SLIDE_TOWN_METAL_BARRIERS,
		cStatsEnum.eIntStats.INTSTAT_SLIDE_SNOW_CABLECAR,
		cStatsEnum.eIntStats.INTSTAT_SLIDE_SNOW_DANGER_BARRIERS,
		cStatsEnum.eIntStats.INTSTAT_DODGE_BASE_LAVA_PILLARS,
		cStatsEnum.eIntStats.INTSTAT_DODGE_BASE_FALLING_ROCKS,
	};

	/// <summary>
	/// SmashCrate indexes this by the main section's environment value, so the entries must follow
	/// the order of cSectionsManager.eEnvironment.
	/// </summary>
	private static readonly cStatsEnum.eIntStats[] CRATE_STATS =
	{
		cStatsEnum.eIntStats.INTSTAT_CRATES_SMASHED_JUNGLE,
		cStatsEnum.eIntStats.INTSTAT_CRATES_SMASHED_TOWN,
		cStatsEnum.eIntStats.INTSTAT_CRATES_SMASHED_SNOW,
		cStatsEnum.eIntStats.INTSTAT_CRATES_SMASHED_BASE,
	};

	public eLane						m_CurrentLane				= eLane.LANE_MIDDLE;
	public cCharacterManager.eRunner	m_CharacterSelected;
	public cRunner						m_cRunnerScript;
	public bool							m_bIsRunnerKid;
	public GameObject					m_RunnerObject;
	public cDrone						m_Drone;
	public Transform					selfTransform;
	public Transform					m_PlayerCollider;
	public Transform					m_MagnetCollider;
	public cCharacterShadowFollow		m_ShadowFollow;
	public Shader						m_DefaultCharacterShader;

	/// <summary>
	/// Distance between lane centres; with 2, the right lane sits 2 units from the section's centre
	/// line.
	/// </summary>
	public float						m_fLaneWidth				= 2.0f;
	/// <summary>
	/// Sets the sideways speed in Run as width divided by time: 2 / 0.2 = 10 units per second, so
	/// one lane change takes 0.2 s.
	/// </summary>
	public float						m_fLaneSwitchTime			= 0.2f;
	/// <summary>
	/// How long the turn animation flags stay set after Turn before Run clears them.
	/// </summary>
	public float						m_fTurnBlendTime			= 0.5f;
	// How far past a turn's centre the runner can still turn before running off the road.
	public float						m_fTurnLimit				= 4.0f;
	public float						m_fJumpColliderRaise		= 1.5f;
	/// <summary>
	/// Box height while sliding; UpdateCollider lowers the centre so the bottom stays put.
	/// </summary>
	public float						m_fSlideColliderHeight		= 0.8f;
	/// <summary>
	/// Height an airdrop starts from; at the fall speed below, 30 / 6 gives 5 seconds before
	/// landing.
	/// </summary>
	public float						m_fAirDropHeight			= 30.0f;
	public float						m_fAirDropFallSpeed			= 6.0f;
	/// <summary>
	/// Seconds between ContinueGame and the resurrect stage, counted down in Update.
	/// </summary>
	public float						m_fContinueDelay			= 0.5f;
	public float						m_fDroneCooldown			= 1.0f;
	public float						m_fCloakAlpha				= 0.3f;

	private cGameManager				m_GameManager;
	private cAnimationController		m_AnimationController;
	private BoxCollider					m_Collider;
	/// <summary>
	/// Shape of the box as built in the scene, saved in Awake; UpdateCollider and ResetGame always
	/// start from it.
	/// </summary>
	private Vector3						m_ColliderCenter;
	private Vector3						m_ColliderSize;
	// Index into cSectionsManager.DIRECTIONS.
	private int							m_Heading;
	// Metres run and not yet reported, so AddDistance gets whole metres.
	private float						m_fDistance;
	/// <summary>
	/// Height above the main section; only an airdrop sets it above zero.
	/// </summary>
	private float						m_fHeight;
	private float						m_fTurnTimer;
	private float						m_fContinueTimer;
	private float						m_fDroneCooldownTimer;
	private bool						m_bRunnerEnabled			= true;
	private bool						m_bInvincible;
	/// <summary>
	/// Kept so LoadRunner gives a newly loaded model the same magnet state.
	/// </summary>
	private bool						m_bMagnet;
	/// <summary>
	/// Set once a runner change has been triggered in the hub, so it is triggered only once until
	/// LoadRunner clears it.
	/// </summary>
	private bool						m_bChangeRequested;

	void Awake()
	{
		selfTransform = transform;
		m_PlayerCollider = transform;
		m_Collider = GetComponent<BoxCollider>();
		m_ColliderCenter = m_Collider.center;
		m_ColliderSize = m_Collider.size;
		m_AnimationController = GetComponent<cAnimationController>();
	}

	/// <summary>
	/// LoadRunner hands the new model's Animator to the animation controller, which has just been
	/// given this controller.
	/// </summary>
	void Start()
	{
		m_GameManager = cGameManager.GetInstance();
		m_AnimationController.AssignCharacterController(this);
		LoadRunner();
	}

	void Update()
	{
		if (m_GameManager.IsGamePaused())
		{
			return;
		}

		// The drone cooldown runs in the hub as well as on the track, but not while paused.
		if (m_fDroneCooldownTimer > 0.0f)
		{
			m_fDroneCooldownTimer -= Time.deltaTime;
		}

		if (!m_GameManager.IsRunnerMode() && !m_GameManager.IsIntroRunStarted())
		{
			// In the hub a newly equipped runner is swapped in through the animator's
			// "Unload Runner" state.
			if (!m_bChangeRequested && (int)m_CharacterSelected != cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedCharacter())
			{
				m_AnimationController.TriggerCharacterChange(false);
				m_bChangeRequested = true;
			}
			return;
		}

		// While the continue delay runs the runner does not move; when it reaches zero, the game
		// manager starts the resurrect animation.
		if (m_fContinueTimer > 0.0f)
		{
			m_fContinueTimer -= Time.deltaTime;
			if (m_fContinueTimer <= 0.0f)
			{
				m_GameManager.ContinueGame(cGameManager.eContinueStage.PLAY_RESURRECT_ANIMATION);
			}
			return;
		}

		if (m_GameManager.IsRunnerAliveAndRunnerMode() && m_bRunnerEnabled && !m_GameManager.m_bContinueMode)
		{
			Run(Time.deltaTime);
		}
	}

	private void Run(float fDeltaTime)
	{
		cSectionsManager sections = m_GameManager.GetSectionsManager();
		cSection main = sections.m_MainSection;
		Vector3 heading = cSectionsManager.DIRECTIONS[m_Heading];
		// The next entry of DIRECTIONS, wrapping after the fourth, is the sideways axis that lane
		// offsets are measured along.
		Vector3 right = cSectionsManager.DIRECTIONS[(m_Heading + 1) % 4];

		float fDistance = m_GameManager.GetRunnerSpeed() * fDeltaTime;
		Vector3 position = selfTransform.position + heading * fDistance;

		// The lane is kept relative to the centre line of the section the runner is on.
		float fLateral = Vector3.Dot(position - main.transform.position, right);
		// Target offset of the lane, e.g. LANE_RIGHT gives (2 - 1) * 2 = 2.
		float fLane = ((int)m_CurrentLane - 1) * m_fLaneWidth;
		// Only the capped difference is added, so forward movement is untouched. At 60 fps with
		// default values the step is about 0.17, so going from 0 to 2 takes about 12 frames.
		position += right * (Mathf.MoveTowards(fLateral, fLane, m_fLaneWidth / m_fLaneSwitchTime * fDeltaTime) - fLateral);

		if (m_fHeight > 0.0f)
		{
			// The height is clamped at zero, so the landing below runs once and the branch is
			// skipped afterwards.
			m_fHeight = Mathf.Max(0.0f, m_fHeight - m_fAirDropFallSpeed * fDeltaTime);
			if (m_fHeight == 0.0f)
			{
				m_GameManager.EndAirDrop();
				cAudioManager.instance.PlayCharacterLandSound();
			}
		}
		// The height follows the main section instead of gravity; jumps do not move this object,
		// and UpdateCollider raises only the trigger box.
		position.y = main.transform.position.y + m_fHeight;
		selfTransform.position = position;

		// The box is reshaped after the move, from the animation state of this frame.
		UpdateCollider();

		if (m_fTurnTimer > 0.0f)
		{
			m_fTurnTimer -= fDeltaTime;
			if (m_fTurnTimer <= 0.0f)
			{
				sections.m_bTurnAnimaitonBlend = false;
				m_AnimationController.SetLeftTurn(false);
				m_AnimationController.SetRightTurn(false);
			}
		}

		if (sections.IsTurning())
		{
			// Signed distance along the heading from the turn section's centre; it is negative
			// before the centre.
			float fPastCentre = Vector3.Dot(position - main.transform.position, heading);

			// Input is closed during the airdrop and the jetpack, so the runner follows the road.
			if (fPastCentre >= 0.0f && (m_GameManager.m_bStartInAirDrop || m_GameManager.m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_JETPACK)))
			{
				// While input is closed, the runner turns itself toward the section's side as soon
				// as it reaches the centre.
				Turn(main.m_Type == cSection.eSectionType.TYPE_TURN_LEFT ? -1 : 1);
			}
			else if (fPastCentre > m_fTurnLimit)
			{
				// Because the automatic turn takes every case past the centre during an airdrop or
				// jetpack, only an unaided runner can fall here: with default values, 4 units past
				// the centre.
				Die(cAnimationController.eType.TYPE_DEATH_FALL);
			}
		}

		m_fDistance += fDistance;
		if (m_fDistance >= 1.0f)
		{
			// Whole metres are reported and the fraction is kept, e.g. 0.7 + 0.6 = 1.3 reports 1
			// and keeps 0.3.
			int metres = (int)m_fDistance;
			m_fDistance -= metres;
			m_GameManager.AddDistance(metres);
		}
	}

	// The trigger box rises during a jump and flattens during a slide, clearing what it passes.
	private void UpdateCollider()
	{
		// Starting from the saved shape each frame keeps the jump and slide changes from adding
		// up.
		Vector3 center = m_ColliderCenter;
		Vector3 size = m_ColliderSize;

		if (m_AnimationController.IsJumping())
		{
			center.y += m_fJumpColliderRaise;
		}
		else if (m_AnimationController.IsSliding())
		{
			size.y = m_fSlideColliderHeight;
			// Example: a saved height of 2 becomes 0.8 and the centre drops by (2 - 0.8) / 2 =
			// 0.6, so the bottom face does not move.
			center.y -= (m_ColliderSize.y - size.y) * 0.5f;
		}

		m_Collider.center = center;
		m_Collider.size = size;
	}

	/// <summary>
	/// direction is -1 for left and +1 for right; adding 4 keeps the index non-negative, e.g.
	/// heading 0 turning left gives 3.
	/// </summary>
	private void Turn(int direction)
	{
		cSectionsManager sections = m_GameManager.GetSectionsManager();

		// The runner is put on the new road's lane at the turn's centre.
		m_Heading = (m_Heading + direction + 4) % 4;
		selfTransform.rotation = Quaternion.Euler(0.0f, m_Heading * 90.0f, 0.0f);
		// The lane is kept through the turn and placed along the new sideways axis, and an airdrop
		// height is kept as well.
		selfTransform.position = sections.m_MainSection.transform.position + Vector3.up * m_fHeight
			+ cSectionsManager.DIRECTIONS[(m_Heading + 1) % 4] * (((int)m_CurrentLane - 1) * m_fLaneWidth);

		// Run counts m_fTurnTimer down and then clears this flag and both turn flags.
		sections.m_bTurnAnimaitonBlend = true;
		m_fTurnTimer = m_fTurnBlendTime;
		if (direction < 0)
		{
			m_AnimationController.SetLeftTurn(true);
		}
		else
		{
			m_AnimationController.SetRightTurn(true);
		}
	}

	/// <summary>
	/// Returns false when the runner is already in the leftmost lane.
	/// </summary>
	public bool TryMoveLeft(bool bAnimate)
	{
		return TryMove(-1, bAnimate);
	}

	public bool TryMoveRight(bool bAnimate)
	{
		return TryMove(1, bAnimate);
	}

	// On a turn section the move is the turn; elsewhere a lane change, refused at the edge.
	private bool TryMove(int direction, bool bAnimate)
	{
		// On a turn section, a swipe turns at once from wherever the runner is, in the swiped
		// direction.
		if (m_GameManager.GetSectionsManager().IsTurning())
		{
			Turn(direction);
			return true;
		}

		// Example: from LANE_LEFT (0), moving left gives -1, which is refused, so the lane stays
		// and false is returned.
		int lane = (int)m_CurrentLane + direction;
		if (lane < (int)eLane.LANE_LEFT || lane > (int)eLane.LANE_RIGHT)
		{
			return false;
		}

		m_CurrentLane = (eLane)lane;

		// Without bAnimate, only the lane changes and Run slides the runner across.
		if (bAnimate)
		{
			m_AnimationController.SetLaneSwitchTime(m_fLaneSwitchTime);

			if (m_AnimationController.IsJumping())
			{
				cAudioManager.instance.TryPlaySound(cAudioManager.eSound.SWIPE_IN_AIR);
			}
			else if (m_AnimationController.IsSliding())
			{
				cAudioManager.instance.TryPlaySound(cAudioManager.eSound.SWIPE_IN_SLIDE);
			}
		}
		return true;
	}

	void OnTriggerEnter(Collider other)
	{
		GameObject touched = other.gameObject;
		// Helper triggers are counted on exit in OnTriggerExit instead.
		if (!m_GameManager.IsRunnerAliveAndRunnerMode() || touched.layer == (int)cGameManager.eLayer.MISSION_HELPERS)
		{
			return;
		}

		if (other.CompareTag("Collision_Gems"))
		{
			cGems gem = touched.GetComponent<cGems>();
			// Only a gem with its renderer on is collected; either way the touch ends here.
			if (gem.m_Renderer.enabled)
			{
				gem.CollectGem();
				cAudioManager.instance.PlayGemSound();
			}
			return;
		}

		cGenericPickup pickup = touched.GetComponent<cGenericPickup>();
		if (pickup != null)
		{
			touched.SetActive(false);
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.PICK_UP_COLLECTED);
			m_GameManager.m_BoostsManager.EnableBoost(pickup.m_Type);
			return;
		}

		cMysteryBoxPickup mysteryBox = m_GameManager.GetSectionsManager().m_MysteryBox;
		// Only the box the sections manager has placed counts.
		if (touched == mysteryBox.m_PlacedBoxObject)
		{
			mysteryBox.Collect();
			m_GameManager.MysteryBoxCollected();
			cMysteryBoxManager.GetInstance().CollectMysteryBox();
			return;
		}

		// The crate's points object is found even while inactive, and an obstacle component may
		// sit on a parent of the touched collider.
		cCratePoints crate = touched.GetComponentInChildren<cCratePoints>(true);
		cObstacle obstacle = touched.GetComponentInParent<cObstacle>();
		bool bProtected = m_bInvincible || cTweakables.m_bRunnerCollisionsDisabled || m_GameManager.m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_JETPACK);

		// The order decides the outcome. A crate smashes when the runner is protected or the perk
		// says so. Anything else is ignored while protected. An unprotected crate gives only the
		// crate death animation, with no sound from Die. Water comes before obstacles, and any
		// other object is ignored.
		if (crate != null && (bProtected || cCharacterPerkManager.GetInstance().ShouldCrateSmash()))
		{
			SmashCrate(touched, crate);
		}
		else if (bProtected)
		{
			return;
		}
		else if (crate != null)
		{
			m_AnimationController.TriggerAnimation(cAnimationController.eType.TYPE_DEATH_HIT_CRATE);
		}
		else if (touched.layer == (int)cGameManager.eLayer.WATER_COLLISION)
		{
			Die(cAnimationController.eType.TYPE_DEATH_WATER);
		}
		else if (obstacle != null)
		{
			Die(GetDeathType(obstacle.m_Type));
		}
	}

	// A tall helper trigger on each obstacle counts it as passed when the runner leaves it alive.
	void OnTriggerExit(Collider other)
	{
		// Only a living runner in runner mode counts an obstacle, so an obstacle that kills it is
		// not counted as passed.
		if (other.gameObject.layer != (int)cGameManager.eLayer.MISSION_HELPERS || !m_GameManager.IsRunnerAliveAndRunnerMode())
		{
			return;
		}

		cObstacle obstacle = other.GetComponentInParent<cObstacle>();
		if (obstacle != null && obstacle.m_Type != cObstacle.eObstacleType.NOT_SET)
		{
			cSaveDataComponent_Stats.GetInstance().IncrementStat(OBSTACLE_STATS[(int)obstacle.m_Type], cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
		}
	}

	/// <summary>
	/// The middle check depends on the eObstacleType order: every type from JUMP_JUNGLE_BARREL to
	/// JUMP_SNOW_DANGER_BARRIER gives a stumble, and slide obstacles give DEATH_HIT.
	/// </summary>
	private cAnimationController.eType GetDeathType(cObstacle.eObstacleType type)
	{
		if (type == cObstacle.eObstacleType.JUMP_BASE_LASER || type == cObstacle.eObstacleType.PASS_LAVA)
		{
			return cAnimationController.eType.TYPE_DEATH_LASER;
		}
		if (type >= cObstacle.eObstacleType.JUMP_JUNGLE_BARREL && type <= cObstacle.eObstacleType.JUMP_SNOW_DANGER_BARRIER)
		{
			return cAnimationController.eType.DEATH_STUMBLE;
		}
		return cAnimationController.eType.DEATH_HIT;
	}

	/// <summary>
	/// Only laser and water deaths add a sound; other deaths play just the animation.
	/// </summary>
	private void Die(cAnimationController.eType type)
	{
		m_AnimationController.TriggerAnimation(type);

		if (type == cAnimationController.eType.TYPE_DEATH_LASER)
		{
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.LASER_DEATH);
		}
		else if (type == cAnimationController.eType.TYPE_DEATH_WATER)
		{
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.WATER_SPLASH);
		}
	}

	private void SmashCrate(GameObject crate, cCratePoints points)
	{
		// All colliders under the crate are turned off, so it cannot trigger again.
		foreach (Collider collider in crate.GetComponentsInChildren<Collider>())
		{
			collider.enabled = false;
		}
		points.gameObject.SetActive(true);

		// A smashed crate scores 200, or 400 with the perk.
		m_GameManager.AddScore(cCharacterPerkManager.GetInstance().ShouldCrateScoreBeDoubled() ? 400.0f : 200.0f);

		cSaveDataComponent_Stats stats = cSaveDataComponent_Stats.GetInstance();
		stats.IncrementStat(cStatsEnum.eIntStats.INTSTAT_CRATES_SMASHED, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
		stats.IncrementStat(CRATE_STATS[(int)m_GameManager.GetSectionsManager().m_MainSection.m_EnvironmentType], cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
		// Random.Range with integers excludes 3, giving 0 to 2, so the three destruction sounds
		// must follow each other in eSound.
		cAudioManager.instance.TryPlaySound(cAudioManager.eSound.CRATE_DESTRUCTION_1 + Random.Range(0, 3));
	}

	// Loads the equipped runner from "Characters/" + its eRunner name under this object.
	private void LoadRunner()
	{
		// Destroy takes effect at the end of the frame; the field is pointed at the new model
		// right after.
		if (m_RunnerObject)
		{
			Destroy(m_RunnerObject);
		}

		m_CharacterSelected = (cCharacterManager.eRunner)cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedCharacter();
		// The prefab is found by the eRunner name, e.g. "Characters/AgentDash".
		m_RunnerObject = Instantiate(Resources.Load("Characters/" + m_CharacterSelected), selfTransform.position, selfTransform.rotation) as GameObject;
		m_RunnerObject.transform.parent = selfTransform;
		m_cRunnerScript = m_RunnerObject.GetComponent<cRunner>();
		m_bIsRunnerKid = m_cRunnerScript.m_bKid;
		// Clearing the request lets Update ask for the next hub change.
		m_bChangeRequested = false;

		cAudioManager.instance.ReloadCharacterSounds(m_cRunnerScript.m_bKid, m_cRunnerScript.m_bMale, m_CharacterSelected);
		cCharacterPerkManager.GetInstance().SetPerk(m_CharacterSelected);

		m_AnimationController.AssignAnimationController(m_RunnerObject.GetComponent<Animator>());
		m_AnimationController.TriggerGameStarted(true);

		// Magnet and enabled state are reapplied so a swap during a run keeps them.
		m_cRunnerScript.m_GemMagnetTrigger.gameObject.SetActive(m_bMagnet);
		m_RunnerObject.SetActive(m_bRunnerEnabled);
		SetMainCharacterShader();

		if (m_ShadowFollow)
		{
			// Falls back to the model root; if several bones contain the pelvis name, the last one
			// found wins.
			m_ShadowFollow.m_Pelvis = m_RunnerObject.transform;
			foreach (Transform bone in m_RunnerObject.GetComponentsInChildren<Transform>())
			{
				if (bone.name.Contains("Bip01 Pelvis"))
				{
					m_ShadowFollow.m_Pelvis = bone;
				}
			}
		}
	}

	public void SwapCharacter()
	{
		LoadRunner();
	}

	/// <summary>
	/// Ready only when a model exists, the animator is not unloading, and the loaded runner matches
	/// the saved choice.
	/// </summary>
	public bool IsCharacterReady()
	{
		return m_RunnerObject != null && !m_AnimationController.IsUnloadRunner()
			&& (int)m_CharacterSelected == cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedCharacter();
	}

	public Shader GetDefaultCharacterShader(cCharacterManager.eRunner runner)
	{
		return m_DefaultCharacterShader;
	}

	/// <summary>
	/// Restores the default shader and opaque white, which also undoes the cloak.
	/// </summary>
	public void SetMainCharacterShader()
	{
		for (int i = 0; i < m_cRunnerScript.m_CharacterMaterials.Length; i++)
		{
			m_cRunnerScript.m_CharacterMaterials[i].shader = GetDefaultCharacterShader(m_CharacterSelected);
			m_cRunnerScript.m_CharacterMaterials[i].color = Color.white;
		}
	}

	/// <summary>
	/// Only alpha changes: 0.3 while cloaked with default values, 1 otherwise.
	/// </summary>
	public void SwitchCloakEffect(bool bEnable)
	{
		for (int i = 0; i < m_cRunnerScript.m_CharacterMaterials.Length; i++)
		{
			m_cRunnerScript.m_CharacterMaterials[i].color = new Color(1.0f, 1.0f, 1.0f, bEnable ? m_fCloakAlpha : 1.0f);
		}
	}

	public void TriggerGemCollectEffect()
	{
		if (m_cRunnerScript.m_GemCollectEffect)
		{
			// Switching it off and on again restarts the effect even while it is still playing.
			m_cRunnerScript.m_GemCollectEffect.SetActive(false);
			m_cRunnerScript.m_GemCollectEffect.SetActive(true);
		}
	}

	// The magnet trigger of the runner pulls gems in only while it is switched on.
	public void SwitchMagnet(bool bEnable)
	{
		m_bMagnet = bEnable;
		m_cRunnerScript.m_GemMagnetTrigger.gameObject.SetActive(bEnable);
	}

	public void SetInvincible(bool bInvincible)
	{
		m_bInvincible = bInvincible;
	}

	public void SetRunnerEnabled(bool bEnabled)
	{
		// Besides hiding the model and turning off the trigger box, Update stops calling Run until
		// it is enabled again.
		m_bRunnerEnabled = bEnabled;
		m_Collider.enabled = bEnabled;
		m_RunnerObject.SetActive(bEnabled);
	}

	// The runner drops from the air with a magnet and no collisions, and lands further on.
	public void StartAirDrop()
	{
		m_fHeight = m_fAirDropHeight;
		// Run then lowers the runner by m_fAirDropFallSpeed each second and ends the airdrop on
		// landing.
		selfTransform.position += Vector3.up * m_fHeight;
		cTweakables.m_bRunnerCollisionsDisabled = true;
		SwitchMagnet(true);
		m_AnimationController.m_CharacterAnimator.Play("_airdrop", 0, 0.0f);
	}

	// Clears the obstacles in front, steps back from a missed turn, and resurrects the runner a
	// moment later.
	public void ContinueGame()
	{
		cSectionsManager sections = m_GameManager.GetSectionsManager();
		cSection main = sections.m_MainSection;

		// Every pooled object except gems is turned off on the current section and each linked
		// next section.
		ClearObstacles(main);
		for (int i = 0; i < main.m_NextSectionLink.Length; i++)
		{
			if (main.m_NextSectionLink[i] != null)
			{
				ClearObstacles(main.m_NextSectionLink[i]);
			}
		}

		if (sections.IsTurning())
		{
			selfTransform.position = main.transform.position - cSectionsManager.DIRECTIONS[m_Heading] * m_fTurnLimit;
		}
		m_fHeight = 0.0f;
		// Update counts this down and then asks for the resurrect stage.
		m_fContinueTimer = m_fContinueDelay;
	}

	private void ClearObstacles(cSection section)
	{
		for (int i = 0; i < section.m_ObjectsPooled.Count; i++)
		{
			if (section.m_ObjectsPooled[i].GetComponent<cGems>() == null)
			{
				section.m_ObjectsPooled[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Back to heading 0 in the middle lane at the origin, with all timers cleared, the box
	/// restored and the magnet off.
	/// </summary>
	public void ResetGame()
	{
		m_Heading = 0;
		m_CurrentLane = eLane.LANE_MIDDLE;
		m_fHeight = 0.0f;
		m_fDistance = 0.0f;
		m_fTurnTimer = 0.0f;
		m_fContinueTimer = 0.0f;
		m_fDroneCooldownTimer = 0.0f;

		selfTransform.position = Vector3.zero;
		selfTransform.rotation = Quaternion.identity;
		m_Collider.center = m_ColliderCenter;
		m_Collider.size = m_ColliderSize;
		SwitchMagnet(false);
	}

	public bool IsDroneActivated()
	{
		// A drone counts only when one is assigned and its object is active.
		return m_Drone && m_Drone.gameObject.activeSelf;
	}

	public cDrone GetDrone()
	{
		return IsDroneActivated() ? m_Drone : null;
	}

	/// <summary>
	/// Unlike GetDrone, returns the drone even while it is inactive.
	/// </summary>
	public cDrone ForceGetDrone()
	{
		return m_Drone;
	}

	public void SetDroneCooldown()
	{
		// Update counts this down while the game is not paused.
		m_fDroneCooldownTimer = m_fDroneCooldown;
	}

	public bool IsDroneOnCooldown()
	{
		return m_fDroneCooldownTimer > 0.0f;
	}
}
