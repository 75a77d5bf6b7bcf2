/*
 * Holds the game's tuning values in one inspector object and turns them into static fields that
 * other code reads without a reference. Awake copies each value of m_Values to the static of the
 * same name. It then calls UpdateStartingAreas, which can move the start environment to the
 * starting area equipped in the store. The statics hold their type defaults until Awake runs, and
 * a later instance's Awake overwrites them. UpdateStartingAreas is public and static, so the store
 * state can be applied again after startup.
 */
using UnityEngine;
using ElneRex.Store;

/// <summary>
/// The game's tuning values. The game manager instantiates the prefab, whose inspector values
/// (m_Values) are copied into the static fields that the game reads.
/// </summary>
public class cTweakables : MonoBehaviour
{
	/// <summary>
	/// Serializable so the prefab stores these values; the initialisers here only give the defaults
	/// of a newly added component.
	/// </summary>
	[System.Serializable]
	public class cValues
	{
		public cSectionsManager.eEnvironment	m_StartInEnvironment						= cSectionsManager.eEnvironment.JUNGLE;

		public float							m_fRunnerStartSpeed							= 15.0f;
		public float							m_fRunnerAcceleration						= 0.1f;
		public float							m_fMaximumSpeed								= 30.0f;
		public float							m_fJetpackSpeed								= 35.0f;
		public float							m_fAirDropSpeed								= 45.0f;
		public float							m_fSlideTime								= 0.8f;
		public float							m_TurnAnimationBlendSpeed					= 4.0f;
		public float							m_MinimalSwipeLength						= 40.0f;

		public float							m_ScorePerMeter								= 1.0f;
		public int								m_WhiteGemsScore							= 10;
		public int								m_BlueGemsScore								= 25;
		public int								m_RedGemsScore								= 50;
		public int								m_GemsPerWhiteGem							= 1;
		public int								m_GemsPerBlueGem							= 2;
		public int								m_GemsPerRedGem								= 5;
		public int								m_DifficultyLevelForRedGems					= 2;
		public int								m_DifficultyLevelForBlueGems				= 3;

		public float							m_NoFallingTreesUntil						= 500.0f;
		public float							m_fGadgetYPosition							= 0.0f;
		public float							m_PickupSpawnDistance						= 400.0f;
		public float							m_DailyLetterSpawnDistance					= 800.0f;
		public int								m_MysteryBoxMinDist							= 1500;
		public int								m_MysteryBoxMaxDist							= 3000;
		public int								m_MysteryBoxCollectedRunWait				= 5;
		public int								m_MysteryBoxSpawnedRunWait					= 2;

		public float							m_ScorePerShotPistolDefault					= 50.0f;
		public int								m_NumberOfShots								= 10;

		public float							m_fAirDropButtonTime						= 5.0f;
		public float							m_fAirdropScreenFlashTime					= 0.5f;

		public int								m_NumberOfRunsBeforeFFMessage				= 3;
		public int								m_NumberOfPostUpdateSessionsBeforeFFMessage	= 2;
		public int								m_NumberOfSessionsBeforeFFMessage			= 5;
	}

	// Store items of the starting areas, by environment.
	private static readonly string[] STARTING_AREA_IDS = { "Starting_Area_Jungle", "Starting_Area_Town", "Starting_Area_Snow" };

	/// <summary>
	/// Read only in Awake, so editing it at runtime afterwards does not reach the statics.
	/// </summary>
	public cValues m_Values = new cValues();

	/// <summary>
	/// Set from m_Values in Awake and then possibly replaced by UpdateStartingAreas.
	/// </summary>
	public static cSectionsManager.eEnvironment	m_StartInEnvironment;
	/// <summary>
	/// Has no entry in cValues, so Awake leaves it unchanged.
	/// </summary>
	public static bool							m_bRunnerCollisionsDisabled;

	public static float							m_fRunnerStartSpeed;
	public static float							m_fRunnerAcceleration;
	/// <summary>
	/// Private, read only through GetMaximumSpeed.
	/// </summary>
	private static float						m_fMaximumSpeed;
	public static float							m_fJetpackSpeed;
	public static float							m_fAirDropSpeed;
	public static float							m_fSlideTime;
	public static float							m_TurnAnimationBlendSpeed;
	/// <summary>
	/// Private, read only as a square through GetMinimalSwipeLength.
	/// </summary>
	private static float						m_MinimalSwipeLength;

	public static float							m_ScorePerMeter;
	public static int							m_WhiteGemsScore;
	public static int							m_BlueGemsScore;
	public static int							m_RedGemsScore;
	public static int							m_GemsPerWhiteGem;
	public static int							m_GemsPerBlueGem;
	public static int							m_GemsPerRedGem;
	public static int							m_DifficultyLevelForRedGems;
	public static int							m_DifficultyLevelForBlueGems;

	public static float							m_NoFallingTreesUntil;
	public static float							m_fGadgetYPosition;
	public static float							m_PickupSpawnDistance;
	public static float							m_DailyLetterSpawnDistance;
	public static int							m_MysteryBoxMinDist;
	public static int							m_MysteryBoxMaxDist;
	public static int							m_MysteryBoxCollectedRunWait;
	public static int							m_MysteryBoxSpawnedRunWait;

	public static float							m_ScorePerShotPistolDefault;
	public static int							m_NumberOfShots;

	public static float							m_fAirDropButtonTime;
	public static float							m_fAirdropScreenFlashTime;

	public static int							m_NumberOfRunsBeforeFFMessage;
	public static int							m_NumberOfPostUpdateSessionsBeforeFFMessage;
	public static int							m_NumberOfSessionsBeforeFFMessage;

	void Awake()
	{
		m_StartInEnvironment							= m_Values.m_StartInEnvironment;

		m_fRunnerStartSpeed								= m_Values.m_fRunnerStartSpeed;
		m_fRunnerAcceleration							= m_Values.m_fRunnerAcceleration;
		m_fMaximumSpeed									= m_Values.m_fMaximumSpeed;
		m_fJetpackSpeed									= m_Values.m_fJetpackSpeed;
		m_fAirDropSpeed									= m_Values.m_fAirDropSpeed;
		m_fSlideTime									= m_Values.m_fSlideTime;
		m_TurnAnimationBlendSpeed						= m_Values.m_TurnAnimationBlendSpeed;
		m_MinimalSwipeLength							= m_Values.m_MinimalSwipeLength;

		m_ScorePerMeter									= m_Values.m_ScorePerMeter;
		m_WhiteGemsScore								= m_Values.m_WhiteGemsScore;
		m_BlueGemsScore									= m_Values.m_BlueGemsScore;
		m_RedGemsScore									= m_Values.m_RedGemsScore;
		m_GemsPerWhiteGem								= m_Values.m_GemsPerWhiteGem;
		m_GemsPerBlueGem								= m_Values.m_GemsPerBlueGem;
		m_GemsPerRedGem									= m_Values.m_GemsPerRedGem;
		m_DifficultyLevelForRedGems						= m_Values.m_DifficultyLevelForRedGems;
		m_DifficultyLevelForBlueGems					= m_Values.m_DifficultyLevelForBlueGems;

		m_NoFallingTreesUntil							= m_Values.m_NoFallingTreesUntil;
		m_fGadgetYPosition								= m_Values.m_fGadgetYPosition;
		m_PickupSpawnDistance							= m_Values.m_PickupSpawnDistance;
		m_DailyLetterSpawnDistance						= m_Values.m_DailyLetterSpawnDistance;
		m_MysteryBoxMinDist								= m_Values.m_MysteryBoxMinDist;
		m_MysteryBoxMaxDist								= m_Values.m_MysteryBoxMaxDist;
		m_MysteryBoxCollectedRunWait					= m_Values.m_MysteryBoxCollectedRunWait;
		m_MysteryBoxSpawnedRunWait						= m_Values.m_MysteryBoxSpawnedRunWait;

		m_ScorePerShotPistolDefault						= m_Values.m_ScorePerShotPistolDefault;
		m_NumberOfShots									= m_Values.m_NumberOfShots;

		m_fAirDropButtonTime							= m_Values.m_fAirDropButtonTime;
		m_fAirdropScreenFlashTime						= m_Values.m_fAirdropScreenFlashTime;

		m_NumberOfRunsBeforeFFMessage					= m_Values.m_NumberOfRunsBeforeFFMessage;
		m_NumberOfPostUpdateSessionsBeforeFFMessage		= m_Values.m_NumberOfPostUpdateSessionsBeforeFFMessage;
		m_NumberOfSessionsBeforeFFMessage				= m_Values.m_NumberOfSessionsBeforeFFMessage;

		// Runs after the copy, so an equipped starting area overrides
		// m_Values.m_StartInEnvironment.
		UpdateStartingAreas();
	}

	/// <summary>
	/// Behind a getter, so other code can read the limit but not set it.
	/// </summary>
	public static float GetMaximumSpeed()
	{
		return m_fMaximumSpeed;
	}

	// Swipes are compared as squared lengths in pixels.
	public static float GetMinimalSwipeLength()
	{
		// With the default of 40, the returned threshold is 1600.
		return m_MinimalSwipeLength * m_MinimalSwipeLength;
	}

	// Runs start in the equipped starting area. A loaded game in the hub is restarted there.
	public static void UpdateStartingAreas()
	{
		cFatStoreManager store = cFatStoreManager.GetInstance();
		// Before the store is ready nothing changes and the inspector's start environment stays; a
		// later call, once Soomla is initialised, applies the equipped area.
		if (store == null || !store.HasSoomlaBeenInitialised())
		{
			return;
		}

		// Index i doubles as the environment value, so STARTING_AREA_IDS must follow the order of
		// cSectionsManager.eEnvironment; for example, index 1 is cast to the environment whose
		// value is 1.
		for (int i = 0; i < STARTING_AREA_IDS.Length; i++)
		{
			// The loop does not stop at a match, so if more than one area is equipped, the last
			// one in the array wins.
			if (store.IsEquipped(STARTING_AREA_IDS[i]))
			{
				cGameManager gameManager = cGameManager.GetInstance();

				if (gameManager != null && gameManager.IsGameLoaded() && !gameManager.IsRunnerMode())
				{
					gameManager.ChangeStartSection((cSectionsManager.eEnvironment)i);
				}
				else
				{
					// Only this branch writes the static; in the other branch the start section is
					// changed through the game manager and m_StartInEnvironment is left as it was.
					m_StartInEnvironment = (cSectionsManager.eEnvironment)i;
				}
			}
		}
	}
}
