/*
 * Loads m_CopiesPerSection instances of each prefab in m_SectionPaths into a pool, places the
 * start section once every pooled section reports its pre-game load complete, then follows the
 * runner: once the runner passes 25 units beyond the main section's centre, the link in its
 * heading becomes the main section. A section holds its slot in m_SectionOnScene, and a slot ID of
 * -1 marks it free for FindFreeSection. Each change of main section recycles the section before
 * the old one and any untaken branch, then updates curve, fog, lights, stats, difficulty and the
 * base shooting state. GetRandomSection, GetSectionFromPool and CreateSectionInstance are the
 * steps for choosing, taking and linking the next section.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places the track sections ahead of the runner, links and recycles them, and keeps
/// m_MainSection as the one the runner is on. The section prefabs are loaded from the Resources
/// paths in m_SectionPaths, m_CopiesPerSection instances each, when the scene starts.
/// </summary>
public class cSectionsManager : MonoBehaviour
{
	/// <summary>
	/// JUNGLE to BASE (0 to 3) index AREA_COMPLETED and the pool manager's environment pools;
	/// NOT_SET is 4 and indexes neither.
	/// </summary>
	public enum eEnvironment
	{
		JUNGLE	= 0,
		TOWN	= 1,
		SNOW	= 2,
		BASE	= 3,
		NOT_SET,
		// The section defaults and the tutorial say forest; it is the jungle.
		FOREST	= JUNGLE,
	}

	// Section numbers (cSection.m_SectionNumberFromName) with a fixed meaning.
	public enum eSectionType
	{
		SECTION_START		= 0,
		SECTION_AFTER_TURN	= 17,
		LAVA_RISE			= 18,
		LAVA_GO				= 19,
	}

	// World directions by index: a right turn adds one, a left turn adds three.
	public static readonly Vector3[] DIRECTIONS = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };
	// Turn added to the previous section's direction for each cSection.eSectionLink slot.
	private static readonly int[] LINK_TURN = { 0, 1, 3 };
	/// <summary>
	/// One entry per eEnvironment from JUNGLE to BASE, in that order.
	/// </summary>
	private static readonly cStatsEnum.eIntStats[] AREA_COMPLETED =
	{
		cStatsEnum.eIntStats.INTSTAT_AREA_COMPLETED_JUNGLE,
		cStatsEnum.eIntStats.INTSTAT_AREA_COMPLETED_TOWN,
		cStatsEnum.eIntStats.INTSTAT_AREA_COMPLETED_SNOW,
		cStatsEnum.eIntStats.INTSTAT_AREA_COMPLETED_BASE,
	};

	public string[]					m_SectionPaths				= new string[0];
	/// <summary>
	/// With 2 copies, at most two sections of the same number and environment can be placed at
	/// once.
	/// </summary>
	public int						m_CopiesPerSection			= 2;
	/// <summary>
	/// Compared with m_PlacedOnEnvironment, which is 0 for the first section of an environment, so
	/// with 12 the change is decided at the first turn placed once 12 sections precede it there.
	/// </summary>
	public int						m_SectionsPerEnvironment	= 12;
	public int						m_SectionsInBase			= 6;
	/// <summary>
	/// Random.Range with ints excludes its upper bound, hence the + 1 where it is used: the
	/// defaults give 3 to 6 sections.
	/// </summary>
	public int						m_MinSectionsBetweenTurns	= 3;
	public int						m_MaxSectionsBetweenTurns	= 6;
	/// <summary>
	/// When false, environments cycle JUNGLE, TOWN, SNOW and back to JUNGLE, and BASE is never
	/// entered.
	/// </summary>
	public bool						m_bTransitionToBaseAllowed	= true;

	public cSectionPoolManager		m_PoolManager;
	public cSectionSetManager		m_SectionSetManager;
	public cAsyncAssetsManager		m_MeshesManager;
	public cCurvedWorldManager		m_CurvedWorldManager;
	public cMysteryBoxPickup		m_MysteryBox;
	public cDailyPlayLetters		m_DailyPlayLetters;

	// Straight section numbers found among the prefabs, except the start and after-turn ones.
	public List<int>				m_SectionsAllowedList		= new List<int>();
	public bool						m_bInitialLoading			= true;
	/// <summary>
	/// Sized in Start; a null entry is a free slot.
	/// </summary>
	public cSection[]				m_SectionOnScene			= new cSection[0];
	public cSection					m_MainSection;
	public eEnvironment				m_LastPlacedEnvironment		= eEnvironment.NOT_SET;
	public int						m_GemsPlaced;
	public bool						m_bTurnAnimaitonBlend;

	/// <summary>
	/// Every pooled instance, whether placed or free.
	/// </summary>
	private List<cSection>			m_Sections					= new List<cSection>();
	private List<cLightAdjustment>	m_LightAdjustments			= new List<cLightAdjustment>();
	/// <summary>
	/// The section the runner left last; it stays placed until the next change of main section
	/// recycles it.
	/// </summary>
	private cSection				m_PreviousMainSection;
	private int						m_SectionsPlaced;
	/// <summary>
	/// Remembered on entering the base so the environment after the base follows the one before it.
	/// </summary>
	private eEnvironment			m_EnvironmentBeforeBase		= eEnvironment.JUNGLE;
	/// <summary>
	/// The shooting state last sent, so the shooting manager and animator are told only on a
	/// change.
	/// </summary>
	private bool					m_bShootingSection;
	private bool					m_bFirstLoad				= true;

	void Start()
	{
		m_SectionOnScene = new cSection[cGameManager.GetInstance().MAX_NUMBER_OF_SECTIONS_ON_SCENE];

		for (int i = 0; i < m_SectionPaths.Length; i++)
		{
			Object prefab = Resources.Load(m_SectionPaths[i]);

			for (int j = 0; j < m_CopiesPerSection; j++)
			{
				cSection section = (Instantiate(prefab) as GameObject).GetComponent<cSection>();
				section.transform.parent = transform;
				section.m_SectionManager = this;
				m_Sections.Add(section);

				int number = section.m_SectionNumberFromName;
				// Each prefab is instantiated m_CopiesPerSection times, so the Contains check
				// keeps each number listed once.
				if (section.m_Type == cSection.eSectionType.TYPE_STRAIGHT && number != (int)eSectionType.SECTION_START
					&& number != (int)eSectionType.SECTION_AFTER_TURN && !m_SectionsAllowedList.Contains(number))
				{
					m_SectionsAllowedList.Add(number);
				}
			}
		}

		m_bInitialLoading = false;
		if (cGameInit.m_Instance) cGameInit.m_Instance.UpdateLoadingProgress();
	}

	void Update()
	{
		// The first run's start waits until every section has had its first load (meshes, lights, effects).
		if (m_bFirstLoad && m_Sections.TrueForAll(s => s.m_LoadingProgress == cSection.eProgress.PRE_GAME_COMPLETE))
		{
			// PlaceStartSection clears m_bFirstLoad, so this runs once; later runs must call
			// PrepareGameStart or PrepareTutorialStartSections themselves.
			PrepareGameStart();
		}

		cCharacterController character = cGameManager.GetInstance().GetCharacterController();
		if (m_MainSection == null || character == null)
		{
			return;
		}

		// The runner leaves the main section 25 units past its centre, along the way it now runs.
		Vector3 heading = character.selfTransform.forward;
		// Example: main section centred at (0, 0, 100), runner at (0, 0, 126) heading forward
		// gives 26, which is past 25, so the runner moves on. After a turn the distance is
		// measured along the new heading.
		if (Vector3.Dot(character.selfTransform.position - m_MainSection.transform.position, heading) <= 25.0f)
		{
			return;
		}

		// Turn 1 (right) is link slot 1 and turn 3 (left) is slot 2, as cSection.ResetSection opens them.
		int turn = (GetDirectionIndex(heading) - GetDirectionIndex(m_MainSection.m_PlacementOffset) + 4) % 4;
		cSection next = m_MainSection.m_NextSectionLink[turn == 3 ? 2 : turn];
		// A link not yet placed keeps the runner on the current main section until a later frame.
		if (next != null)
		{
			SetMainSection(next);
		}
	}

	/// <summary>
	/// The larger horizontal component wins, ties go to z, and y is ignored: (0.6, 0, 0.8) gives 0,
	/// (−0.9, 0, 0.1) gives 3, (0.5, 0, 0.5) gives 0.
	/// </summary>
	public static int GetDirectionIndex(Vector3 direction)
	{
		if (Mathf.Abs(direction.x) > Mathf.Abs(direction.z))
		{
			return direction.x > 0.0f ? 1 : 3;
		}
		return direction.z > 0.0f ? 0 : 2;
	}

	public bool IsEnvironmentLoaded()
	{
		return !m_bInitialLoading && m_MainSection != null && m_MainSection.m_LoadingProgress == cSection.eProgress.ALL_COMPLETE;
	}

	public cSectionSetManager GetSectionSetManager()
	{
		return m_SectionSetManager;
	}

	public void RegisterLightAdjustment(cLightAdjustment lightAdjustment)
	{
		// A light registered before any main section exists is switched later, when
		// OnMainSectionChanged switches every registered light.
		m_LightAdjustments.Add(lightAdjustment);

		if (m_MainSection != null)
		{
			lightAdjustment.SwitchLight(m_MainSection.m_EnvironmentType, true, true);
		}
	}

	public bool CanSectionBePlaced()
	{
		return System.Array.IndexOf(m_SectionOnScene, null) >= 0;
	}

	// True while the runner is on a turn section and has not turned yet.
	public bool IsTurning()
	{
		if (m_MainSection == null || m_MainSection.m_Type == cSection.eSectionType.TYPE_STRAIGHT)
		{
			return false;
		}
		// The runner's heading still matches the section's placement direction until it turns,
		// after which they differ.
		return GetDirectionIndex(cGameManager.GetInstance().GetCharacterController().selfTransform.forward) == GetDirectionIndex(m_MainSection.m_PlacementOffset);
	}

	public void GetRandomSection(cSection from, ref int sectionNumber, ref cSection.eSectionType type, ref bool transition)
	{
		eEnvironment environment = from.m_NextSectionEnvironmentType;
		// The environment comes from the one chosen for from in PlaceSection; transition is true
		// when it differs from from's own.
		transition = environment != from.m_EnvironmentType;

		if (from.m_Type == cSection.eSectionType.TYPE_STRAIGHT && from.m_NextTurnIn <= 0)
		{
			List<cSection> turns = new List<cSection>();
			// Each turn type adds at most one candidate, the first free instance, so every free
			// and allowed type has the same chance.
			AddFreeTurn(turns, environment, cSection.eSectionType.TYPE_TURN_LEFT, from.m_bNextTurnAllowed[(int)cSection.eTurn.LEFT]);
			AddFreeTurn(turns, environment, cSection.eSectionType.TYPE_TURN_RIGHT, from.m_bNextTurnAllowed[(int)cSection.eTurn.RIGHT]);
			AddFreeTurn(turns, environment, cSection.eSectionType.TYPE_TURN_BOTH, from.m_bNextTurnAllowed[(int)cSection.eTurn.BOTH]);

			if (turns.Count > 0)
			{
				cSection turn = turns[Random.Range(0, turns.Count)];
				type = turn.m_Type;
				sectionNumber = turn.m_SectionNumberFromName;
				return;
			}
		}

		// Also reached when a turn is due but none is free; m_NextTurnIn then keeps dropping below
		// zero, so the turn is tried again at the next placement.
		type = cSection.eSectionType.TYPE_STRAIGHT;
		try
		{
			from.GetRandomAllowedSection(out sectionNumber);
		}
		catch (System.Exception)
		{
			// Nothing can follow until a section leaves the scene; the section asks again.
			sectionNumber = -1;
		}
	}

	private void AddFreeTurn(List<cSection> turns, eEnvironment environment, cSection.eSectionType type, bool bAllowed)
	{
		// With -1 the section number is ignored, since only straight sections are matched by
		// number.
		cSection turn = FindFreeSection(environment, type, -1);
		if (bAllowed && turn != null)
		{
			turns.Add(turn);
		}
	}

	public cSection GetSectionFromPool(eEnvironment environment, cSection.eSectionType type, int sectionNumber, bool transition)
	{
		// Null when no free instance matches, which callers must handle.
		cSection section = FindFreeSection(environment, type, sectionNumber);
		if (section != null)
		{
			section.ResetSection();
		}
		return section;
	}

	private cSection FindFreeSection(eEnvironment environment, cSection.eSectionType type, int sectionNumber)
	{
		for (int i = 0; i < m_Sections.Count; i++)
		{
			cSection section = m_Sections[i];
			// Free means a slot ID of -1. Turn sections match any number; straight sections must
			// match sectionNumber.
			if (section.m_SectionOnSceneID == -1 && section.m_EnvironmentType == environment && section.m_Type == type
				&& (type != cSection.eSectionType.TYPE_STRAIGHT || section.m_SectionNumberFromName == sectionNumber))
			{
				return section;
			}
		}
		return null;
	}

	public cSection CreateSectionInstance(GameObject sectionObject, cSection previous, bool bNoObstacles, bool bTransition)
	{
		cSection section = sectionObject.GetComponent<cSection>();

		// The link filled is the first open one, as cSection.SetNextSectionLink fills it next.
		int link = 0;
		while (!previous.m_bNextSection[link])
		{
			link++;
		}
		// Example: previous placed back (2) and link 2, a left turn adding 3, gives (2 + 3) % 4 =
		// 1, so the section faces right and is rotated 90 degrees.
		int direction = (GetDirectionIndex(previous.m_PlacementOffset) + LINK_TURN[link]) % 4;

		section.m_DirectionOffset = (cSection.eSectionDirection)link;
		section.m_PlacementOffset = DIRECTIONS[direction];
		section.transform.rotation = Quaternion.Euler(0.0f, direction * 90.0f, 0.0f);
		section.m_PreviousSectionTransform = previous.transform;
		section.m_bTransitionToBase = bTransition;
		// Counts up within one environment and restarts at 0 on the first section of a new one;
		// GetNextEnvironment reads it in PlaceSection.
		section.m_PlacedOnEnvironment = section.m_EnvironmentType == previous.m_EnvironmentType ? previous.m_PlacedOnEnvironment + 1 : 0;
		// Straight predecessors count down by one; after a turn a fresh count from
		// m_MinSectionsBetweenTurns to m_MaxSectionsBetweenTurns is drawn.
		section.m_NextTurnIn = previous.m_Type == cSection.eSectionType.TYPE_STRAIGHT ? previous.m_NextTurnIn - 1 : Random.Range(m_MinSectionsBetweenTurns, m_MaxSectionsBetweenTurns + 1);

		// Entering the base: its first section carries the runner in, the next three hold the
		// shooting event.
		if (section.m_EnvironmentType == eEnvironment.BASE)
		{
			// Stages run in order: the entry section gets TO_BASE_17, the one after it
			// FROM_BASE_SHOOT_1, and each later base section takes the next stage up to
			// FROM_BASE_SHOOT_3.
			if (previous.m_EnvironmentType != eEnvironment.BASE)
			{
				m_EnvironmentBeforeBase = previous.m_EnvironmentType;
				section.m_TransitionToBaseStage = cSection.eTransitionToBase.TO_BASE_17;
			}
			else if (previous.m_TransitionToBaseStage == cSection.eTransitionToBase.TO_BASE_17)
			{
				section.m_TransitionFromBaseStage = cSection.eTransitionFromBase.FROM_BASE_SHOOT_1;
			}
			else if (previous.m_TransitionFromBaseStage >= cSection.eTransitionFromBase.FROM_BASE_SHOOT_1 && previous.m_TransitionFromBaseStage < cSection.eTransitionFromBase.FROM_BASE_SHOOT_3)
			{
				section.m_TransitionFromBaseStage = previous.m_TransitionFromBaseStage + 1;
			}
			// The runner can neither jump nor slide while shooting, so these sections hold no obstacles.
			bNoObstacles |= section.m_TransitionFromBaseStage != cSection.eTransitionFromBase.FROM_BASE_NONE;
		}

		PlaceSection(section, bNoObstacles);
		section.UpdatePosition();
		return section;
	}

	private void PlaceSection(cSection section, bool bNoObstacles)
	{
		// IndexOf gives -1 when every slot is taken, so placement is only valid while
		// CanSectionBePlaced is true.
		int slot = System.Array.IndexOf(m_SectionOnScene, null);
		m_SectionOnScene[slot] = section;
		section.m_SectionOnSceneID = slot;

		// Counts from 0 at the start section of each run, so it orders the sections placed in a
		// run.
		section.m_UniqueID = m_SectionsPlaced;
		section.m_SectionsPlacedBefore = m_SectionsPlaced;
		m_SectionsPlaced++;

		section.m_bNoObstacles = bNoObstacles;
		section.m_SectionAfterTurn = section.m_Type == cSection.eSectionType.TYPE_STRAIGHT ? 0 : 1;
		// Needs m_PlacedOnEnvironment already set, which CreateSectionInstance and
		// PlaceStartSection do before calling here.
		section.m_NextSectionEnvironmentType = GetNextEnvironment(section);
		section.m_bPlaceCollectionSets = true;
		section.m_bSectionPlaced = true;
		section.m_bBorderSection = true;
		section.gameObject.SetActive(true);

		m_LastPlacedEnvironment = section.m_EnvironmentType;
	}

	// The environment changes only after a turn, once enough sections were placed in it.
	private eEnvironment GetNextEnvironment(cSection section)
	{
		eEnvironment environment = section.m_EnvironmentType;

		if (section.m_Type == cSection.eSectionType.TYPE_STRAIGHT || cGameManager.GetInstance().m_TutorialManager.m_bTutorialEnabled)
		{
			return environment;
		}
		if (environment != eEnvironment.BASE && section.m_PlacedOnEnvironment >= m_SectionsPerEnvironment)
		{
			// Example: a JUNGLE turn section at 12 placed gives BASE; with the base disallowed, (0
			// + 1) % 3 gives TOWN, and SNOW (2) gives JUNGLE.
			return m_bTransitionToBaseAllowed ? eEnvironment.BASE : (eEnvironment)(((int)environment + 1) % 3);
		}
		if (environment == eEnvironment.BASE && section.m_PlacedOnEnvironment >= m_SectionsInBase)
		{
			// Example: after 6 base sections, entered from TOWN, (1 + 1) % 3 gives SNOW.
			return (eEnvironment)(((int)m_EnvironmentBeforeBase + 1) % 3);
		}
		return environment;
	}

	private void SetMainSection(cSection next)
	{
		cSection previous = m_MainSection;

		if (m_PreviousMainSection != null)
		{
			// Its onward link is the old main section, still in use, so it is recycled without
			// links.
			RecycleSection(m_PreviousMainSection, false);
		}

		// The branch of a two-way turn that the runner did not take goes back to the pool.
		for (int i = 0; i < previous.m_NextSectionLink.Length; i++)
		{
			if (previous.m_NextSectionLink[i] != null && previous.m_NextSectionLink[i] != next)
			{
				RecycleSection(previous.m_NextSectionLink[i], true);
			}
		}

		m_PreviousMainSection = previous;
		m_MainSection = next;
		OnMainSectionChanged(previous);
	}

	private void RecycleSection(cSection section, bool bWithLinks)
	{
		// Recycles the whole chain placed after this section before the section itself.
		for (int i = 0; bWithLinks && i < section.m_NextSectionLink.Length; i++)
		{
			if (section.m_NextSectionLink[i] != null)
			{
				RecycleSection(section.m_NextSectionLink[i], true);
			}
		}

		// Frees the slot and marks the section free for FindFreeSection.
		m_SectionOnScene[section.m_SectionOnSceneID] = null;
		section.m_SectionOnSceneID = -1;
		section.ResetSection();
	}

	private void ShowSection(cSection section)
	{
		section.ActivateSectionEffects();

		// At low quality the section lights stay off.
		if (!cGameManager.GetInstance().m_bLowQuality)
		{
			section.EnableLights();
		}
	}

	private void OnMainSectionChanged(cSection previous)
	{
		cGameManager gameManager = cGameManager.GetInstance();
		bool bFirst = previous == null;

		// The main section and every placed next link are shown: the sections the runner can enter
		// next.
		ShowSection(m_MainSection);
		for (int i = 0; i < m_MainSection.m_NextSectionLink.Length; i++)
		{
			if (m_MainSection.m_NextSectionLink[i] != null)
			{
				ShowSection(m_MainSection.m_NextSectionLink[i]);
			}
		}

		if (m_MainSection.m_EnvironmentType == eEnvironment.BASE)
		{
			m_CurvedWorldManager.ResetForBase(bFirst);
		}
		else
		{
			m_CurvedWorldManager.GenerateNewCurve(m_MainSection.m_DirectionOffset, bFirst);
		}

		// On the first call, or on an environment change, fog and lights follow the new
		// environment, with bFirst passed to both.
		if (bFirst || previous.m_EnvironmentType != m_MainSection.m_EnvironmentType)
		{
			m_CurvedWorldManager.ChangeFogSettings(m_MainSection.m_EnvironmentType, bFirst);

			for (int i = 0; i < m_LightAdjustments.Count; i++)
			{
				m_LightAdjustments[i].SwitchLight(m_MainSection.m_EnvironmentType, bFirst, bFirst);
			}

			// Example: a change from JUNGLE to BASE adds 1 to INTSTAT_AREA_COMPLETED_JUNGLE and
			// raises m_DifficultyLevel by one, which cSectionSetManager compares with each set's
			// m_SetDifficulty.
			if (!bFirst)
			{
				cAudioManager.instance.ChangeAmbient(m_MainSection.m_EnvironmentType);
				cCharacterPerkManager.GetInstance().SetPerkScoreMultiplier();
				cCharacterPerkManager.GetInstance().SetPerkDiamondMultiplier();
				cSaveDataComponent_Stats.GetInstance().IncrementStat(AREA_COMPLETED[(int)previous.m_EnvironmentType], cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);
				gameManager.m_DifficultyLevel++;
				gameManager.m_EnvironmentPerRun++;
			}
		}

		// The base entry animation starts on the TO_BASE_17 section and is reset once the runner
		// leaves it.
		if (m_MainSection.m_TransitionToBaseStage == cSection.eTransitionToBase.TO_BASE_17)
		{
			gameManager.GetAnimationController().TriggerAnimation(cAnimationController.eType.TYPE_TRANSITION_TO_BASE);
		}
		else if (!bFirst && previous.m_TransitionToBaseStage == cSection.eTransitionToBase.TO_BASE_17)
		{
			gameManager.GetAnimationController().ResetTransitionToBaseAnimation();
		}

		// True for the three shooting stages only; the flags and animator are updated just on a
		// change.
		bool bShooting = m_MainSection.m_TransitionFromBaseStage >= cSection.eTransitionFromBase.FROM_BASE_SHOOT_1
			&& m_MainSection.m_TransitionFromBaseStage <= cSection.eTransitionFromBase.FROM_BASE_SHOOT_3;
		if (bShooting != m_bShootingSection)
		{
			m_bShootingSection = bShooting;
			gameManager.m_pShootingManager.SetShootingActive(bShooting);
			gameManager.GetAnimationController().SetShooting(bShooting);
		}
	}

	public void PrepareGameStart()
	{
		PlaceStartSection(cTweakables.m_StartInEnvironment);
	}

	public void PrepareTutorialStartSections()
	{
		PlaceStartSection(eEnvironment.FOREST);
	}

	private void PlaceStartSection(eEnvironment environment)
	{
		m_bFirstLoad = false;
		// Per-run counters restart, so unique IDs begin at 0 again.
		m_SectionsPlaced = 0;
		m_GemsPlaced = 0;

		cSection section = GetSectionFromPool(environment, cSection.eSectionType.TYPE_STRAIGHT, (int)eSectionType.SECTION_START, false);
		section.transform.position = Vector3.zero;
		section.transform.rotation = Quaternion.identity;
		section.m_PlacementOffset = Vector3.forward;
		section.m_PlacedOnEnvironment = 0;
		section.m_NextTurnIn = Random.Range(m_MinSectionsBetweenTurns, m_MaxSectionsBetweenTurns + 1);
		// The start section holds no obstacles.
		PlaceSection(section, true);

		m_MainSection = section;
		// A null previous marks the first call: no stats, ambient change or difficulty increase.
		OnMainSectionChanged(null);
	}

	public void ResetGame()
	{
		for (int i = 0; i < m_SectionOnScene.Length; i++)
		{
			if (m_SectionOnScene[i] != null)
			{
				// Linked sections hold their own slots, so recycling each one without links covers
				// them all.
				RecycleSection(m_SectionOnScene[i], false);
			}
		}

		// m_bFirstLoad is not set back, so the next run starts only through PrepareGameStart or
		// PrepareTutorialStartSections.
		m_MainSection = null;
		m_PreviousMainSection = null;
		m_bTurnAnimaitonBlend = false;
		m_bShootingSection = false;
	}

	// Moves every placed section back by the offset; the game manager moves the runner.
	public void ResetWorldPosition(Vector3 offset)
	{
		// Only placed sections move; free pooled ones keep their positions.
		for (int i = 0; i < m_SectionOnScene.Length; i++)
		{
			if (m_SectionOnScene[i] != null)
			{
				m_SectionOnScene[i].transform.position -= offset;
			}
		}
	}
}
