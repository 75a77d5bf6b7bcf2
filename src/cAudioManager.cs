/*
 * Plays all of the game's audio from one scene-wide component: a rotating pool of fourteen sound
 * channels, two music sources that hand off between each other, and one looping ambient source.
 * Awake builds the channel and ambient sources, then loads the common sounds, gem sounds,
 * footsteps and music by index from the path tables. Callers play named sounds through
 * TryPlaySound, which finds the clip in one of two dictionaries and either plays it at once or
 * queues it with a delay. Update counts down those delays and runs the ambient cross-fade, the
 * run-music chain and channel fade-outs each frame. ReloadCharacterSounds has to run before any of
 * the character voice methods can find their clips.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System.Collections;
using System.Collections.Generic;
using ElneRex;

/// <summary>
/// Used through the static instance set in Awake, so only one should exist per scene.
/// </summary>
public class cAudioManager : MonoBehaviour
{
	/// <summary>
	/// Music tracks, in the same order as m_MusicPath and m_Musiclips. RUN_1 to RUN_4 must stay
	/// consecutive because Update and PlayMusic step through them with +1. COUNT sizes the clip
	/// array.
	/// </summary>
	public enum eMusic : int
	{
		MENU,
		RESULTS,
		GAME_OVER,
		RUN_1,
		RUN_2,
		RUN_3,
		RUN_4,
		// Insert new eMusic Above here ~~~~~~~~~~~~~~
		COUNT
	};

	/// <summary>
	/// Sound ids. Entries before END_OF_COMMON_SOUNDS match m_SoundsPath one to one by position and
	/// are loaded at startup. Entries after it are character voices, loaded only on demand. The
	/// voice helpers pick variants by adding an offset to the _1 entry, so each numbered group must
	/// stay consecutive and in order. NOT_SET marks a channel that is playing nothing tracked.
	/// </summary>
	public enum eSound : int
	{
		AIRDROP,
		AIRDROP_WIND_LOOP,
		LASER_DEATH,
		METAL_JUMP,
		PICK_UP_COLLECTED,
		SLOW_MO_TRANSITION,
		SLOW_MO_TRANSIITON_OUT,
		WATER_SPLASH,
		DIRT_JUMP,
		COUNTER_TICK,
		COUNTER_GO,
		EXPLOSION_LARGE,
		JETPACK_END,
		MAGNET_LOOP,
		ADULT_SHOT_1,
		ADULT_SHOT_2,
		ADULT_SHOT_3,
		RESURRECTION,
		KID_SHOT_1,
		KID_SHOT_2,
		KID_SHOT_3,
		CRATE_DESTRUCTION_1,
		CRATE_DESTRUCTION_2,
		CRATE_DESTRUCTION_3,
		METAL_CRASH_1,
		METAL_CRASH_2,
		METAL_CRASH_3,
		METAL_CRASH_4,
		RICOCHET_1,
		RICOCHET_2,
		RICOCHET_3,
		RICOCHET_4,
		UI_BACK,
		UI_BUTTON_PRESS,
		UI_CONFIRM,
		UI_ITEM_BOUGHT,
		UI_MENU_SWIPE,
		UI_PLAY_BUTTON_PRESSED,
		UI_PURCHASE,
		UI_TRANSITION,
		UI_SCORE_COUNT_UP,
		UI_EQUIP,
		UI_WEEKLY_TOURNAMENT_WIN,
		TREE_EXPLOSION,
		TREE_FALL,
		FALLING_ROCKS_IMPACT,
		RUMBLE_LOOP,
		BASE_KLAXON_ALARM,
		JETPACK_LOOP,
		SWIPE_IN_AIR,
		SWIPE_IN_SLIDE,
		JUNGLE_SLIDE,
		BASE_SLIDE,
		TOWN_LAND,
		DEFUALT_LAND,
		BASE_LAND,
		WHEELCHAIR_SLIDE,
		WHEELCHAIR_JUMP,
		WHEELCHAIR_LOOP,
		SLO_MO_LOOP,
		DRONE_ACTIVATE,
		DRONE_ACTIVE_LOOP,
		DRONE_COLLISION,
		DRONE_DEATH_LOOP,
		DRONE_JUMP_LAND,
		DRONE_SHIFT_LANE,
		DRONE_SLIDE,
		DRONE_TURN,
		// Insert new eSounds above here ~~~~~~~~~~~~~~
		END_OF_COMMON_SOUNDS,
		/// <summary>
		/// Each character block here must keep the same order as its m_SoundsCharacter* array and
		/// its path array, because loading pairs them by index.
		/// </summary>
		CHARACTER_FEMALE_DEATH_FALL_1,
		CHARACTER_FEMALE_DEATH_FALL_2,
		CHARACTER_FEMALE_DEATH_FALL_1_BASE,
		CHARACTER_FEMALE_DEATH_FALL_2_BASE,
		CHARACTER_FEMALE_DEATH_IMPACT_1,
		CHARACTER_FEMALE_DEATH_IMPACT_2,
		CHARACTER_FEMALE_DEATH_IMPACT_1_BASE,
		CHARACTER_FEMALE_DEATH_IMPACT_2_BASE,
		CHARACTER_FEMALE_DROWNING_1,
		CHARACTER_FEMALE_DROWNING_2,
		CHARACTER_FEMALE_JUMP_1,
		CHARACTER_FEMALE_JUMP_2,
		CHARACTER_FEMALE_JUMP_3,
		CHARACTER_FEMALE_JUMP_1_BASE,
		CHARACTER_FEMALE_JUMP_2_BASE,
		CHARACTER_FEMALE_JUMP_3_BASE,
		CHARACTER_FEMALE_LAND_1,
		CHARACTER_FEMALE_LAND_2,
		CHARACTER_FEMALE_LAND_3,
		CHARACTER_FEMALE_LAND_1_BASE,
		CHARACTER_FEMALE_LAND_2_BASE,
		CHARACTER_FEMALE_LAND_3_BASE,
		CHARACTER_MALE_DEATH_FALL_1,
		CHARACTER_MALE_DEATH_FALL_2,
		CHARACTER_MALE_DEATH_FALL_1_BASE,
		CHARACTER_MALE_DEATH_FALL_2_BASE,
		CHARACTER_MALE_DEATH_IMPACT,
		CHARACTER_MALE_DEATH_IMPACT_BASE,
		CHARACTER_MALE_DROWNING_1,
		CHARACTER_MALE_DROWNING_2,
		CHARACTER_MALE_JUMP_1,
		CHARACTER_MALE_JUMP_2,
		CHARACTER_MALE_JUMP_3,
		CHARACTER_MALE_JUMP_1_BASE,
		CHARACTER_MALE_JUMP_2_BASE,
		CHARACTER_MALE_JUMP_3_BASE,
		CHARACTER_MALE_LAND_1,
		CHARACTER_MALE_LAND_2,
		CHARACTER_MALE_LAND_3,
		CHARACTER_MALE_LAND_1_BASE,
		CHARACTER_MALE_LAND_2_BASE,
		CHARACTER_MALE_LAND_3_BASE,
		CHARACTER_QUEEN_CRASH_1,
		CHARACTER_QUEEN_CRASH_2,
		CHARACTER_QUEEN_CRASH_3,
		CHARACTER_QUEEN_DROWNING_1,
		CHARACTER_QUEEN_DROWNING_2,
		CHARACTER_QUEEN_DROWNING_3,
		CHARACTER_QUEEN_FALL_1,
		CHARACTER_QUEEN_FALL_2,
		CHARACTER_QUEEN_FALL_3,
		CHARACTER_QUEEN_JUMP_1,
		CHARACTER_QUEEN_JUMP_2,
		CHARACTER_QUEEN_JUMP_3,
		CHARACTER_DASH_JR_DEATH_FALL_1,
		CHARACTER_DASH_JR_DEATH_FALL_2,
		CHARACTER_DASH_JR_DEATH_FALL_3,
		CHARACTER_DASH_JR_DEATH_IMPACT_1,
		CHARACTER_DASH_JR_DEATH_IMPACT_2,
		CHARACTER_DASH_JR_DEATH_IMPACT_3,
		CHARACTER_DASH_JR_DEATH_JUMP_1,
		CHARACTER_DASH_JR_DEATH_JUMP_2,
		CHARACTER_DASH_JR_DEATH_JUMP_3,
		CHARACTER_DASH_JR_DEATH_JUMP_4,
		CHARACTER_DASH_JR_DEATH_LAND_1,
		CHARACTER_DASH_JR_DEATH_LAND_2,
		CHARACTER_DASH_JR_DEATH_LAND_3,
		CHARACTER_DASH_JR_DEATH_LAND_4,
		CHARACTER_RILEY_DEATH_FALL_1,
		CHARACTER_RILEY_DEATH_FALL_2,
		CHARACTER_RILEY_DEATH_FALL_3,
		CHARACTER_RILEY_DEATH_IMPACT_1,
		CHARACTER_RILEY_DEATH_IMPACT_2,
		CHARACTER_RILEY_DEATH_IMPACT_3,
		CHARACTER_RILEY_DEATH_JUMP_1,
		CHARACTER_RILEY_DEATH_JUMP_2,
		CHARACTER_RILEY_DEATH_JUMP_3,
		CHARACTER_RILEY_DEATH_JUMP_4,
		CHARACTER_RILEY_DEATH_LAND_1,
		CHARACTER_RILEY_DEATH_LAND_2,
		CHARACTER_RILEY_DEATH_LAND_3,
		CHARACTER_RILEY_DEATH_LAND_4,
		KID_TAUNT_HUMILIATING, KID_TAUNT_2, KID_TAUNT_3, KID_TAUNT_4,
		ADULT_BANTER_SURRENDERED, ADULT_BANTER_2, ADULT_BANTER_3, ADULT_BANTER_4,
		// Insert new eSounds above here ~~~~~~~~~~~~~~
		NOT_SET
	};

	/// <summary>
	/// One loadable sound: its id, whether it loops, its clip, and a countdown used only while it
	/// waits in the delayed queue.
	/// </summary>
	[System.Serializable]
	public struct cSoundData
	{
		public eSound m_Type;
		public bool m_bLoop;
		public AudioClip m_AudioClip;

		/// <summary>
		/// Seconds still to wait before a queued sound plays. Update counts it down, and it is
		/// ignored everywhere else.
		/// </summary>
		public float delay;
	};

	/// <summary>
	/// Round-robin cursor into m_Channels. PlaySound advances it after every play and wraps it to
	/// 0.
	/// </summary>
	public int m_NextFreeChannel = 0;

	/// <summary>
	/// These three arrays are parallel and indexed by channel. Awake takes the channel count from
	/// this one's length, so the other two must be at least as long.
	/// </summary>
	public AudioSource[] m_Channels = new AudioSource[14];
	public bool[] m_bChannelAudioPaused = new bool[14];

	/// <summary>
	/// The id last started on each channel, or NOT_SET. StopSound, the no-duplicates check and the
	/// pause logic find channels through this array.
	/// </summary>
	public eSound[] m_SoundsPlayedOnChannel = new eSound[14];

	/// <summary>
	/// Stages of the ambient change that Update runs: fade the old clip out, wait for the async
	/// load, fade the new clip in, then idle.
	/// </summary>
	public enum eAmbientSwitch : int
	{
		FADE_OUT,
		RELOAD,
		FADE_IN,
		DONE
	}

	public eAmbientSwitch m_AmbientSwitch = eAmbientSwitch.DONE;

	/// <summary>
	/// Async load started by ChangeAmbient. It is cleared once RELOAD has taken its clip.
	/// </summary>
	public ResourceRequest m_AmbientRequest = null;
	public AudioSource m_Ambient = null;

	/// <summary>
	/// Starts at NOT_SET so the first ChangeAmbient call always loads a clip.
	/// </summary>
	private cSectionsManager.eEnvironment m_CurrentEnvironmentAmbient = cSectionsManager.eEnvironment.NOT_SET;

	/// <summary>
	/// Clips for PlayGemSound's rising note ladder, in m_GemSoundsPath order.
	/// </summary>
	public List<AudioClip> m_GemAudioClips = new List<AudioClip>();
	/// <summary>
	/// Time left in the current gem streak. While it is above zero, the next gem continues the
	/// ladder instead of starting again from the bottom.
	/// </summary>
	private float m_fGemTimer;
	private int m_GemNumber;
	public float m_fTimeBetweenGems = 0.3f;
	/// <summary>
	/// Which way the ladder moves on the next gem in a streak.
	/// </summary>
	private bool m_bGemSoundUp = true;

	/// <summary>
	/// Footstep clips, with rows indexed by the environment enum value and eight variants per row.
	/// </summary>
	public AudioClip[,] m_FootstepsClips = new AudioClip[4, 8];
	public AudioClip[] m_Musiclips = new AudioClip[(int)eMusic.COUNT];

	/// <summary>
	/// Track currently playing. It also tells Update whether the run chain is still advancing.
	/// </summary>
	public eMusic m_CurrentMusic;
	/// <summary>
	/// Index into m_MusicSource, flipped between 0 and 1 with 1 - x whenever a new track starts.
	/// </summary>
	public int m_CurrentMusicSource;
	public AudioSource[] m_MusicSource = new AudioSource[2];

	/// <summary>
	/// How far the music time moved in the last frame, used to predict whether the next frame will
	/// pass the end of the clip. It also becomes the start offset of the following track.
	/// </summary>
	private float m_LastFrameIncrease = 0.0f;
	private float m_LastFrameTime = 0.0f;

	/// <summary>
	/// Channel indices that Update fades down and then stops.
	/// </summary>
	public List<int> m_SoundsToFadeOut = new List<int>();

	/// <summary>
	/// These three stay null until the first ReloadCharacterSounds call, so the == true checks in
	/// the voice methods are false before then and fall through to the female branches.
	/// </summary>
	private System.Nullable<cCharacterManager.eRunner> m_CharacterSoundsLoaded = null;
	private System.Nullable<bool> m_bMaleSoundsLoaded = null;
	private System.Nullable<bool> m_bKidSoundsLoaded = null;
	/// <summary>
	/// Common sounds, keyed by id and filled once by LoadCommonSounds. StopSound only looks here.
	/// </summary>
	private Dictionary<eSound, cSoundData> m_SoundsLoaded = new Dictionary<eSound, cSoundData>();
	/// <summary>
	/// Character voices currently in memory. ReloadCharacterSounds adds and removes entries here.
	/// </summary>
	private Dictionary<eSound, cSoundData> m_SoundsLoadedForCharacters = new Dictionary<eSound, cSoundData>();

	/// <summary>
	/// Sounds waiting out a delay. Each entry is a struct copy, so Update has to write the
	/// decremented copy back into the list.
	/// </summary>
	private List<cSoundData> m_DelayedSounds = new List<cSoundData>();

	/// <summary>
	/// Handle to the running fade, so that a new FadeMusic call can stop the old one first.
	/// </summary>
	private Coroutine musicFadeRoutine;

	public List<cIngameSound> m_IngameSounds = new List<cIngameSound>();

	private bool m_bMusic = true;
	private bool m_bSound = true;

	private int m_nChannelsCount = 14;

	private int m_nGemSoundsCount = 0;

	/// <summary>
	/// Shared scratch struct reused by loading, TryPlaySound and Update. Every value stored from it
	/// into a collection is a separate copy.
	/// </summary>
	private cSoundData m_Temp_SoundData;

	/// <summary>
	/// Female voice ids, paired by index with m_CharacterSoundsFemalePath, so both arrays must keep
	/// the same length and order.
	/// </summary>
	private eSound[] m_SoundsCharacterFemale =
	{
		eSound.CHARACTER_FEMALE_DEATH_FALL_1,
		eSound.CHARACTER_FEMALE_DEATH_FALL_2,
		eSound.CHARACTER_FEMALE_DEATH_FALL_1_BASE,
		eSound.CHARACTER_FEMALE_DEATH_FALL_2_BASE,
		eSound.CHARACTER_FEMALE_DEATH_IMPACT_1,
		eSound.CHARACTER_FEMALE_DEATH_IMPACT_2,
		eSound.CHARACTER_FEMALE_DEATH_IMPACT_1_BASE,
		eSound.CHARACTER_FEMALE_DEATH_IMPACT_2_BASE,
		eSound.CHARACTER_FEMALE_DROWNING_1,
		eSound.CHARACTER_FEMALE_DROWNING_2,
		eSound.CHARACTER_FEMALE_JUMP_1,
		eSound.CHARACTER_FEMALE_JUMP_2,
		eSound.CHARACTER_FEMALE_JUMP_3,
		eSound.CHARACTER_FEMALE_JUMP_1_BASE,
		eSound.CHARACTER_FEMALE_JUMP_2_BASE,
		eSound.CHARACTER_FEMALE_JUMP_3_BASE,
		eSound.CHARACTER_FEMALE_LAND_1,
		eSound.CHARACTER_FEMALE_LAND_2,
		eSound.CHARACTER_FEMALE_LAND_3,
		eSound.CHARACTER_FEMALE_LAND_1_BASE,
		eSound.CHARACTER_FEMALE_LAND_2_BASE,
		eSound.CHARACTER_FEMALE_LAND_3_BASE
	};

	/// <summary>
	/// Male voice ids, paired by index with m_CharacterSoundsMalePath.
	/// </summary>
	private eSound[] m_SoundsCharacterMale =
	{
		eSound.CHARACTER_MALE_DEATH_FALL_1,
		eSound.CHARACTER_MALE_DEATH_FALL_2,
		eSound.CHARACTER_MALE_DEATH_FALL_1_BASE,
		eSound.CHARACTER_MALE_DEATH_FALL_2_BASE,
		eSound.CHARACTER_MALE_DEATH_IMPACT,
		eSound.CHARACTER_MALE_DEATH_IMPACT_BASE,
		eSound.CHARACTER_MALE_DROWNING_1,
		eSound.CHARACTER_MALE_DROWNING_2,
		eSound.CHARACTER_MALE_JUMP_1,
		eSound.CHARACTER_MALE_JUMP_2,
		eSound.CHARACTER_MALE_JUMP_3,
		eSound.CHARACTER_MALE_JUMP_1_BASE,
		eSound.CHARACTER_MALE_JUMP_2_BASE,
		eSound.CHARACTER_MALE_JUMP_3_BASE,
		eSound.CHARACTER_MALE_LAND_1,
		eSound.CHARACTER_MALE_LAND_2,
		eSound.CHARACTER_MALE_LAND_3,
		eSound.CHARACTER_MALE_LAND_1_BASE,
		eSound.CHARACTER_MALE_LAND_2_BASE,
		eSound.CHARACTER_MALE_LAND_3_BASE
	};

	/// <summary>
	/// Voice ids for the kid set used when the male flag is off, paired by index with
	/// m_CharacterSoundsRileyPath.
	/// </summary>
	private eSound[] m_SoundsCharacterRiley =
	{
		eSound.CHARACTER_RILEY_DEATH_FALL_1,
		eSound.CHARACTER_RILEY_DEATH_FALL_2,
		eSound.CHARACTER_RILEY_DEATH_FALL_3,
		eSound.CHARACTER_RILEY_DEATH_IMPACT_1,
		eSound.CHARACTER_RILEY_DEATH_IMPACT_2,
		eSound.CHARACTER_RILEY_DEATH_IMPACT_3,
		eSound.CHARACTER_RILEY_DEATH_JUMP_1,
		eSound.CHARACTER_RILEY_DEATH_JUMP_2,
		eSound.CHARACTER_RILEY_DEATH_JUMP_3,
		eSound.CHARACTER_RILEY_DEATH_JUMP_4,
		eSound.CHARACTER_RILEY_DEATH_LAND_1,
		eSound.CHARACTER_RILEY_DEATH_LAND_2,
		eSound.CHARACTER_RILEY_DEATH_LAND_3,
		eSound.CHARACTER_RILEY_DEATH_LAND_4,
	};

	/// <summary>
	/// Voice ids for the kid set used when the male flag is on, paired by index with
	/// m_CharacterSoundsDashJrPath.
	/// </summary>
	private eSound[] m_SoundsCharacterDashJr =
	{
		eSound.CHARACTER_DASH_JR_DEATH_FALL_1,
		eSound.CHARACTER_DASH_JR_DEATH_FALL_2,
		eSound.CHARACTER_DASH_JR_DEATH_FALL_3,
		eSound.CHARACTER_DASH_JR_DEATH_IMPACT_1,
		eSound.CHARACTER_DASH_JR_DEATH_IMPACT_2,
		eSound.CHARACTER_DASH_JR_DEATH_IMPACT_3,
		eSound.CHARACTER_DASH_JR_DEATH_JUMP_1,
		eSound.CHARACTER_DASH_JR_DEATH_JUMP_2,
		eSound.CHARACTER_DASH_JR_DEATH_JUMP_3,
		eSound.CHARACTER_DASH_JR_DEATH_JUMP_4,
		eSound.CHARACTER_DASH_JR_DEATH_LAND_1,
		eSound.CHARACTER_DASH_JR_DEATH_LAND_2,
		eSound.CHARACTER_DASH_JR_DEATH_LAND_3,
		eSound.CHARACTER_DASH_JR_DEATH_LAND_4,
	};

	/// <summary>
	/// Voice ids for the TheQueen runner, paired by index with m_CharacterSoundsQueenPath.
	/// </summary>
	private eSound[] m_SoundsCharacterQueen =
	{
		eSound.CHARACTER_QUEEN_CRASH_1,
		eSound.CHARACTER_QUEEN_CRASH_2,
		eSound.CHARACTER_QUEEN_CRASH_3,
		eSound.CHARACTER_QUEEN_DROWNING_1,
		eSound.CHARACTER_QUEEN_DROWNING_2,
		eSound.CHARACTER_QUEEN_DROWNING_3,
		eSound.CHARACTER_QUEEN_FALL_1,
		eSound.CHARACTER_QUEEN_FALL_2,
		eSound.CHARACTER_QUEEN_FALL_3,
		eSound.CHARACTER_QUEEN_JUMP_1,
		eSound.CHARACTER_QUEEN_JUMP_2,
		eSound.CHARACTER_QUEEN_JUMP_3,
	};

	/// <summary>
	/// Resources paths for every common sound. Index i is loaded as eSound value i, so inserting a
	/// sound means inserting its path at the same position.
	/// </summary>
	private string[] m_SoundsPath =
	{
		"Audio/Sounds/misc/AirDrop",
		"Audio/Sounds/misc/Airdrop_Wind_Loop",
		"Audio/Sounds/misc/LaserDeath",
		"Audio/Sounds/misc/MetalJump",
		"Audio/Sounds/misc/PickUpCollected",
		"Audio/Sounds/misc/SlowMoTransition",
		"Audio/Sounds/misc/SlowMoTransitionOut",
		"Audio/Sounds/misc/WaterSplash",
		"Audio/Sounds/misc/DirtJump",
		"Audio/Sounds/misc/Countdown",
		"Audio/Sounds/misc/Go",
		"Audio/Sounds/misc/ExplosionLarge",
		"Audio/Sounds/misc/JetPackEnd",
		"Audio/Sounds/misc/MagnetHumLoop",
		"Audio/Sounds/misc/Pistol1",
		"Audio/Sounds/misc/Pistol2",
		"Audio/Sounds/misc/Pistol3",
		"Audio/Sounds/misc/Resurrection",
		"Audio/Sounds/misc/Nerf_Gun_Fire_1",
		"Audio/Sounds/misc/Nerf_Gun_Fire_2",
		"Audio/Sounds/misc/Nerf_Gun_Fire_3",
		"Audio/Sounds/misc/Destructable_Crate_1",
		"Audio/Sounds/misc/Destructable_Crate_2",
		"Audio/Sounds/misc/Destructable_Crate_3",
		"Audio/Sounds/misc/MetalCrash1",
		"Audio/Sounds/misc/MetalCrash2",
		"Audio/Sounds/misc/MetalCrash3",
		"Audio/Sounds/misc/MetalCrash4",
		"Audio/Sounds/misc/RicochetMetal1",
		"Audio/Sounds/misc/RicochetMetal2",
		"Audio/Sounds/misc/RicochetMetal3",
		"Audio/Sounds/misc/RicochetMetal4",
		"Audio/Sounds/UI/Back",
		"Audio/Sounds/UI/ButtonPress",
		"Audio/Sounds/UI/Confirm",
		"Audio/Sounds/UI/ItemBought",
		"Audio/Sounds/UI/MenuSwipe",
		"Audio/Sounds/UI/PlayButtonPress",
		"Audio/Sounds/UI/Purchase",
		"Audio/Sounds/UI/ResultsFlowElements",
		"Audio/Sounds/UI/ScoreCountUp",
		"Audio/Sounds/UI/ButtonPress",
		"Audio/Sounds/UI/WonTournament",
		"Audio/Sounds/misc/TreeExplosion",
		"Audio/Sounds/misc/TreeFall_1",
		"Audio/Sounds/misc/Thud",
		"Audio/Sounds/misc/RumbleLoop",
		"Audio/Sounds/misc/KlaxonAlarm",
		"Audio/Sounds/misc/JetPackThrustersLoop",
		"Audio/Sounds/misc/HighSwoosh",
		"Audio/Sounds/misc/LowSwoosh",
		"Audio/Sounds/misc/DirtSlide",
		"Audio/Sounds/misc/MetalSlide",
		"Audio/Sounds/misc/ConcreteLand",
		"Audio/Sounds/misc/DirtLand",
		"Audio/Sounds/misc/MetalLand",
		"Audio/Sounds/misc/wheelchair_slide",
		"Audio/Sounds/misc/wheelchair_jump",
		"Audio/Sounds/misc/wheelchair_loop",
		"Audio/Sounds/misc/SloMo_Ultra_Loop",
		"Audio/Sounds/Drone/Drone_Activate",
		"Audio/Sounds/Drone/Drone_Active_Loop",
		"Audio/Sounds/Drone/Drone_Collision",
		"Audio/Sounds/Drone/Drone_Death_Loop",
		"Audio/Sounds/Drone/Drone_Jump_Land",
		"Audio/Sounds/Drone/Drone_Shift_Lane",
		"Audio/Sounds/Drone/Drone_Slide",
		"Audio/Sounds/Drone/Drone_Turn"
	};

	/// <summary>
	/// Music paths, indexed by eMusic value.
	/// </summary>
	private string[] m_MusicPath =
	{
		"Audio/Music/RunnerThemev1",
		"Audio/Music/Results",
		"Audio/Music/GameOverJingle",
		"Audio/Music/RunnerIgLong1",
		"Audio/Music/RunnerIgLoop2",
		"Audio/Music/RunnerIgLoop3",
		"Audio/Music/RunnerIgLoop4"
	};

	/// <summary>
	/// Ambient loops, indexed by environment enum value in ChangeAmbient.
	/// </summary>
	private string[] m_AmbientsPath =
	{
		"Audio/Sounds/Ambient/JungleAmbience",
		"Audio/Sounds/Ambient/TownAmbience",
		"Audio/Sounds/Ambient/Glacial_Ambience_Loop",
		"Audio/Sounds/Ambient/VillianBaseAmbience",
	};

	/// <summary>
	/// Gem notes from lowest index to highest. The length sets m_nGemSoundsCount.
	/// </summary>
	private string[] m_GemSoundsPath =
	{
		"Audio/Sounds/Gems/ChromaticGemCollect1",
		"Audio/Sounds/Gems/ChromaticGemCollect2",
		"Audio/Sounds/Gems/ChromaticGemCollect3",
		"Audio/Sounds/Gems/ChromaticGemCollect4",
		"Audio/Sounds/Gems/ChromaticGemCollect5",
		"Audio/Sounds/Gems/ChromaticGemCollect6",
		"Audio/Sounds/Gems/ChromaticGemCollect7",
		"Audio/Sounds/Gems/ChromaticGemCollect8",
		"Audio/Sounds/Gems/ChromaticGemCollect9",
		"Audio/Sounds/Gems/ChromaticGemCollect10",
		"Audio/Sounds/Gems/ChromaticGemCollect11",
		"Audio/Sounds/Gems/ChromaticGemCollect12",
		"Audio/Sounds/Gems/ChromaticGemCollect13",
		"Audio/Sounds/Gems/ChromaticGemCollect14",
		"Audio/Sounds/Gems/ChromaticGemCollect15"
	};

	/// <summary>
	/// Each footstep table fills one row of m_FootstepsClips. A row holds eight clips, so a table
	/// may hold no more than eight.
	/// </summary>
	private string[] m_JungleFootstepsPath =
	{
		"Audio/Sounds/Footsteps/Jungle/DirtFootstep1",
		"Audio/Sounds/Footsteps/Jungle/DirtFootstep2",
		"Audio/Sounds/Footsteps/Jungle/DirtFootstep3",
		"Audio/Sounds/Footsteps/Jungle/DirtFootstep4",
		"Audio/Sounds/Footsteps/Jungle/DirtFootstep5",
		"Audio/Sounds/Footsteps/Jungle/DirtFootstep6",
		"Audio/Sounds/Footsteps/Jungle/DirtFootstep7",
		"Audio/Sounds/Footsteps/Jungle/DirtFootstep8"
	};

	private string[] m_BaseFootstepsPath =
	{
		"Audio/Sounds/Footsteps/Base/MetalFootstep1",
		"Audio/Sounds/Footsteps/Base/MetalFootstep2",
		"Audio/Sounds/Footsteps/Base/MetalFootstep3",
		"Audio/Sounds/Footsteps/Base/MetalFootstep4",
		"Audio/Sounds/Footsteps/Base/MetalFootstep5",
		"Audio/Sounds/Footsteps/Base/MetalFootstep6",
		"Audio/Sounds/Footsteps/Base/MetalFootstep7",
		"Audio/Sounds/Footsteps/Base/MetalFootstep8"
	};

	private string[] m_TownFootstepsPath =
	{
		"Audio/Sounds/Footsteps/Town/ConcreteFootstep1",
		"Audio/Sounds/Footsteps/Town/ConcreteFootstep2",
		"Audio/Sounds/Footsteps/Town/ConcreteFootstep3",
		"Audio/Sounds/Footsteps/Town/ConcreteFootstep4",
		"Audio/Sounds/Footsteps/Town/ConcreteFootstep5",
		"Audio/Sounds/Footsteps/Town/ConcreteFootstep6",
		"Audio/Sounds/Footsteps/Town/ConcreteFootstep7",
		"Audio/Sounds/Footsteps/Town/ConcreteFootstep8"
	};

	private string[] m_SnowFootstepsPath =
	{
		"Audio/Sounds/Footsteps/Snow/Footstep_Snow_1",
		"Audio/Sounds/Footsteps/Snow/Footstep_Snow_2",
		"Audio/Sounds/Footsteps/Snow/Footstep_Snow_3",
		"Audio/Sounds/Footsteps/Snow/Footstep_Snow_4",
		"Audio/Sounds/Footsteps/Snow/Footstep_Snow_5",
		"Audio/Sounds/Footsteps/Snow/Footstep_Snow_6",
		"Audio/Sounds/Footsteps/Snow/Footstep_Snow_7",
		"Audio/Sounds/Footsteps/Snow/Footstep_Snow_8"
	};

	/// <summary>
	/// Female voice paths in the same order as m_SoundsCharacterFemale.
	/// </summary>
	private string[] m_CharacterSoundsFemalePath =
	{
		"Audio/Sounds/Characters/Ingame/Female/FemaleDeathFall1",
		"Audio/Sounds/Characters/Ingame/Female/FemaleDeathFall2",
		"Audio/Sounds/Characters/Ingame/Female/FemaleDeathFallVB1",
		"Audio/Sounds/Characters/Ingame/Female/FemaleDeathFallVB2",
		"Audio/Sounds/Characters/Ingame/Female/FemaleDeathImpact1",
		"Audio/Sounds/Characters/Ingame/Female/FemaleDeathImpact2",
		"Audio/Sounds/Characters/Ingame/Female/FemaleDeathImpactVB1",
		"Audio/Sounds/Characters/Ingame/Female/FemaleDeathImpactVB2",
		"Audio/Sounds/Characters/Ingame/Female/FemaleDrowning1",
		"Audio/Sounds/Characters/Ingame/Female/FemaleDrowning2",
		"Audio/Sounds/Characters/Ingame/Female/FemaleJump1",
		"Audio/Sounds/Characters/Ingame/Female/FemaleJump2",
		"Audio/Sounds/Characters/Ingame/Female/FemaleJump3",
		"Audio/Sounds/Characters/Ingame/Female/FemaleJumpVB1",
		"Audio/Sounds/Characters/Ingame/Female/FemaleJumpVB2",
		"Audio/Sounds/Characters/Ingame/Female/FemaleJumpVB3",
		"Audio/Sounds/Characters/Ingame/Female/FemaleLand1",
		"Audio/Sounds/Characters/Ingame/Female/FemaleLand2",
		"Audio/Sounds/Characters/Ingame/Female/FemaleLand3",
		"Audio/Sounds/Characters/Ingame/Female/FemaleLandVB1",
		"Audio/Sounds/Characters/Ingame/Female/FemaleLandVB2",
		"Audio/Sounds/Characters/Ingame/Female/FemaleLandVB3",
	};

	/// <summary>
	/// Male voice paths in the same order as m_SoundsCharacterMale.
	/// </summary>
	private string[] m_CharacterSoundsMalePath =
	{
		"Audio/Sounds/Characters/Ingame/Male/MaleDeathFall1",
		"Audio/Sounds/Characters/Ingame/Male/MaleDeathFall2",
		"Audio/Sounds/Characters/Ingame/Male/MaleDeathFallVB1",
		"Audio/Sounds/Characters/Ingame/Male/MaleDeathFallVB2",
		"Audio/Sounds/Characters/Ingame/Male/MaleDeathImpact",
		"Audio/Sounds/Characters/Ingame/Male/MaleDeathImpactVB",
		"Audio/Sounds/Characters/Ingame/Male/MaleDrowning1",
		"Audio/Sounds/Characters/Ingame/Male/MaleDrowning2",
		"Audio/Sounds/Characters/Ingame/Male/MaleJump1",
		"Audio/Sounds/Characters/Ingame/Male/MaleJump2",
		"Audio/Sounds/Characters/Ingame/Male/MaleJump3",
		"Audio/Sounds/Characters/Ingame/Male/MaleJumpVB1",
		"Audio/Sounds/Characters/Ingame/Male/MaleJumpVB2",
		"Audio/Sounds/Characters/Ingame/Male/MaleJumpVB3",
		"Audio/Sounds/Characters/Ingame/Male/MaleLand1",
		"Audio/Sounds/Characters/Ingame/Male/MaleLand2",
		"Audio/Sounds/Characters/Ingame/Male/MaleLand3",
		"Audio/Sounds/Characters/Ingame/Male/MaleLandVB1",
		"Audio/Sounds/Characters/Ingame/Male/MaleLandVB2",
		"Audio/Sounds/Characters/Ingame/Male/MaleLandVB3",
	};

	/// <summary>
	/// Queen voice paths in the same order as m_SoundsCharacterQueen.
	/// </summary>
	private string[] m_CharacterSoundsQueenPath =
	{
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Crash_1",
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Crash_2",
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Crash_3",
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Drowning_1",
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Drowning_2",
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Drowning_3",
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Falling_1",
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Falling_2",
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Falling_3",
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Jump_1",
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Jump_2",
		"Audio/Sounds/Characters/Ingame/Queen/Queen_Jump_3",
	};

	/// <summary>
	/// Paths in the same order as m_SoundsCharacterDashJr.
	/// </summary>
	private string[] m_CharacterSoundsDashJrPath =
	{
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Death_Fall_1",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Death_Fall_2",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Death_Fall_3",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Death_Impact_1",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Death_Impact_2",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Death_Impact_3",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Jump_1",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Jump_2",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Jump_3",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Jump_4",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Land_1",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Land_2",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Land_3",
		"Audio/Sounds/Characters/Ingame/DashJr/DashJr_Land_4",
	};

	/// <summary>
	/// Paths in the same order as m_SoundsCharacterRiley.
	/// </summary>
	private string[] m_CharacterSoundsRileyPath =
	{
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Death_Fall_1",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Death_Fall_2",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Death_Fall_3",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Death_Impact_1",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Death_Impact_2",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Death_Impact_3",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Jump_1",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Jump_2",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Jump_3",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Jump_4",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Land_1",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Land_2",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Land_3",
		"Audio/Sounds/Characters/Ingame/Riley/Riley_Land_4",
	};


	/// <summary>
	/// Scene-wide access point, set in Awake. A later instance replaces an earlier one.
	/// </summary>
	public static cAudioManager instance = null;

	/// <summary>
	/// Builds the audio sources, loads every common asset, cues the menu music and reads the saved
	/// music and sound settings. Music only starts playing later, in Start.
	/// </summary>
	void Awake()
	{
		// check there isnt another Audio Manager in the scene
		if (instance != null)
		{
			// Only logs the error. The newer manager still takes over the instance below.
			Debug.LogError ("Two Audio Managers in the scene!", gameObject);
		}

		instance = this;

		// Ad playback pauses all audio through this handler. OnDestroy removes it so that a
		// destroyed manager is not called.
		AdFrameworkManager.AdvertsHaveAudio += AdvertsHaveAudio;

		m_nChannelsCount = m_Channels.Length;
		// create audio managers
		GameObject childSource;
		{
			// Each channel gets its own child AudioSource named by index, so the pool can be seen
			// in the hierarchy.
			for (int i = 0; i < m_nChannelsCount; i++) {
				childSource = new GameObject ();
				childSource.transform.parent = gameObject.transform;
				childSource.name = "Channel_" + i;
				m_Channels[i] = childSource.AddComponent<AudioSource>();
				// Channels only ever start through PlaySound.
				m_Channels[i].playOnAwake = false;

				//initialise so no clip is playing on the channel
				m_SoundsPlayedOnChannel[i] = eSound.NOT_SET;
				m_bChannelAudioPaused[i] = false;
			}
		}

		// create ambient audio source
		childSource = new GameObject ();
		childSource.transform.parent = gameObject.transform;
		childSource.name = "Ambient";
		m_Ambient = childSource.AddComponent<AudioSource> ();
		// The ambient source always loops. Update swaps its clip and fades its volume.
		m_Ambient.loop = true;

		// Must run after the channels exist and before any TryPlaySound call, since both
		// dictionaries are empty until then.
		LoadCommonSounds ();
		LoadMusic ();

		// music
		m_CurrentMusic = eMusic.MENU;

		// Cues the menu track on the music source at index m_CurrentMusicSource. It is looped and
		// only played in Start.
		m_MusicSource[m_CurrentMusicSource].clip = m_Musiclips[(int)m_CurrentMusic];
		m_MusicSource[m_CurrentMusicSource].loop = true;

		// Settings come from the game manager. If another app is already playing audio, the block
		// below asks that manager to toggle off whichever settings are on.
		m_bMusic = cGameManager.GetInstance ().m_bMusicEnabled;
		m_bSound = cGameManager.GetInstance ().m_bSoundEnabled;

		for(int i = 0; i < m_MusicSource.Length; i++)
		{
			// Music volume is not scaled by AudioListener.volume, so sound-effect volume changes
			// leave the music level alone.
			m_MusicSource[i].ignoreListenerVolume = true;
		}

		if (FatApp.GetInstance () != null)
		{
			if (FatApp.GetInstance ().IsOtherAudioPlaying ())
			{
				if (m_bMusic)
				{
					cGameManager.GetInstance ().ToggleMusic ();
				}

				if (m_bSound)
				{
					cGameManager.GetInstance ().ToggleSound ();
				}
			}
		}
	}

	void OnDestroy()
	{
		AdFrameworkManager.AdvertsHaveAudio -= AdvertsHaveAudio;
	}

	/// <summary>
	/// Starts the menu music cued in Awake, but only when music is enabled and the game is not in
	/// low-quality mode.
	/// </summary>
	void Start()
	{
		// start the music if necessary
		if (m_bMusic && !cGameManager.GetInstance ().m_bLowQuality)
		{
			m_MusicSource[m_CurrentMusicSource].Play ();
		}
	}

	/// <summary>
	/// AudioListener.pause pauses every AudioSource at once and resumes them all when cleared.
	/// </summary>
	void AdvertsHaveAudio(bool bHaveAudio)
	{
		if (bHaveAudio)
		{
			Debug.Log ("Ad has now started, stopping sound");

			AudioListener.pause = true;
		}
		else
		{
			Debug.Log ("Ad has now finished, restore sound");

			AudioListener.pause = false;
		}
	}

	/// <summary>
	/// Runs the per-frame work in this order: gem streak timer, ambient change stage, run-music
	/// chain, delayed sounds, then channel fades.
	/// </summary>
	void Update()
	{
		float deltaTime = Time.deltaTime;

		// PlayGemSound reads this timer to decide whether a gem continues the current ladder.
		if (m_fGemTimer > 0)
		{
			m_fGemTimer -= deltaTime;
		}

		// ambients
		switch (m_AmbientSwitch)
		{
			// At 6 per second the volume falls from 1 to 0 in about 0.17 s. On the frame after the
			// clip is cleared, the else branch moves on to RELOAD. If no clip was loaded yet, it
			// moves on at once.
			case eAmbientSwitch.FADE_OUT:

				// fade out old ambient
				if (m_Ambient.clip != null)
				{
					m_Ambient.volume = Mathf.Max (0.0f, m_Ambient.volume - deltaTime * 6.0f);

					if (m_Ambient.volume == 0.0f)
					{
						if (m_bSound)
						{
							m_Ambient.Stop ();
						}

						// Frees the old ambient clip before the new one is assigned.
						Resources.UnloadAsset (m_Ambient.clip);
						m_Ambient.clip = null;
					}
				}
				else
				{
					m_AmbientSwitch = eAmbientSwitch.RELOAD;					
				}

			break;

			// load new one
			case eAmbientSwitch.RELOAD:

				// Waits without doing anything until the async load that ChangeAmbient started has
				// finished.
				if (m_AmbientRequest != null)
				{
					if (m_AmbientRequest.isDone)
					{
						// The new clip starts at whatever volume the fade-out left, normally 0,
						// and FADE_IN raises it.
						m_Ambient.clip = (AudioClip)m_AmbientRequest.asset;

						if (m_bSound)
						{
							m_Ambient.Play ();
						}

						m_AmbientRequest = null;
						m_AmbientSwitch = eAmbientSwitch.FADE_IN;
					}
				}

			break;

			// fade in new one
			case eAmbientSwitch.FADE_IN:

				// Climbs at 6 per second, so it reaches full volume in about 0.17 s, then the
				// state settles on DONE.
				m_Ambient.volume = Mathf.Min (1.0f, m_Ambient.volume + deltaTime * 6.0f);

				if (m_Ambient.volume == 1.0f)
				{
					m_AmbientSwitch = eAmbientSwitch.DONE;
				}

			break;
		}

		if (m_bMusic)
		{
			// Only RUN_1 to RUN_3 move forward on their own. RUN_4 loops, and other tracks are
			// left to their loop flag.
			if (m_CurrentMusic >= eMusic.RUN_1 && m_CurrentMusic < eMusic.RUN_4)
			{
				bool makeSwitch = false;

				// Predicts the end of the clip. If this frame's time plus last frame's step
				// reaches the clip length, the switch happens now. For example, at time 59.98 s
				// with a 0.03 s step on a 60 s clip, 60.01 ≥ 60, so it switches.
				if (m_MusicSource[m_CurrentMusicSource].isPlaying)
				{
					// Time gained since the previous frame on this source.
					m_LastFrameIncrease = m_MusicSource[m_CurrentMusicSource].time - m_LastFrameTime;

					if (m_MusicSource[m_CurrentMusicSource].time + m_LastFrameIncrease >= m_MusicSource[m_CurrentMusicSource].clip.length)
					{
						makeSwitch = true;
					}
					else
					{
						m_LastFrameTime = m_MusicSource[m_CurrentMusicSource].time;
					}
				}
				else
				{
					// A long frame let the track end before the check above saw it coming.
					makeSwitch = true;
				}

				// The next track was preloaded on the other source, by PlayMusic or by the
				// previous switch, so playing it only needs the index flipped.
				if (makeSwitch)
				{
					// Moves to the next run track by enum arithmetic, which is why RUN_1 to RUN_4
					// must be consecutive.
					m_CurrentMusic = (eMusic)(m_CurrentMusic + 1);
					m_CurrentMusicSource = 1 - m_CurrentMusicSource;

					if (m_bMusic)
					{
						m_MusicSource[m_CurrentMusicSource].Play ();
						// Starts the new track at the step size, roughly where the old one would
						// have reached in this frame.
						m_MusicSource[m_CurrentMusicSource].time = m_LastFrameIncrease;
					}

					// RUN_4 is the last track and loops. Earlier tracks stay one-shot and preload
					// the following clip onto the now idle source. After PlayMusic(RUN_1) on
					// source 0: RUN_1 plays on 1, RUN_2 on 0, RUN_3 on 1, and RUN_4 on 0, where it
					// loops.
					if (m_CurrentMusic == eMusic.RUN_4)
					{
						m_MusicSource[m_CurrentMusicSource].loop = true;
					}
					else
					{
						m_MusicSource[1 - m_CurrentMusicSource].clip = m_Musiclips[(int)m_CurrentMusic + 1];
						m_MusicSource[m_CurrentMusicSource].loop = false;
					}
				}
			}
		}

		// delayed sounds
		if (m_DelayedSounds.Count > 0)
		{
			// Index only advances when an entry stays in the list. A removed entry shifts the next
			// one into slot i.
			int i = 0;
			while(i < m_DelayedSounds.Count)
			{
				// List indexers return struct copies, so the decremented copy is written back in
				// the else branch.
				m_Temp_SoundData = m_DelayedSounds[i];
				m_Temp_SoundData.delay -= deltaTime;
				if (m_DelayedSounds[i].delay < 0.0f)
				{
					// The test reads the stored delay, which does not yet include this frame's
					// decrement, and an entry that has expired plays with its own clip, id and
					// loop flag.
					PlaySound (m_DelayedSounds[i].m_AudioClip, m_DelayedSounds[i].m_Type, m_DelayedSounds[i].m_bLoop);
					m_DelayedSounds.RemoveAt(i);
				}
				else
				{
					m_DelayedSounds[i] = m_Temp_SoundData;
					++i;
				}
			}
		}

		//fade out old sounds
		if (m_SoundsToFadeOut.Count > 0)
		{
			// Same removal pattern as the delayed list: i only advances past channels still
			// fading.
			int i = 0;
			while (i < m_SoundsToFadeOut.Count)
			{
				AudioSource sender = m_Channels [m_SoundsToFadeOut [i]];
				// Falls at 3 per second, so a channel at full volume goes silent in about 0.33 s.
				sender.volume = Mathf.Max (sender.volume - deltaTime * 3.0f, 0.0f);
				if (sender.volume == 0.0f)
				{
					sender.Stop ();
					sender.loop = false;
					// Clears the channel's id so later lookups treat it as free.
					m_SoundsPlayedOnChannel [m_SoundsToFadeOut [i]] = eSound.NOT_SET;
					m_SoundsToFadeOut.RemoveAt (i);
				}
				else
				{
					++i;
				}
			}
		}
	}

	/// <summary>
	/// Stops every channel holding a tracked id and clears every pause mark. StopSound only knows
	/// common sounds, so channels playing character voices are left to finish.
	/// </summary>
	public void ResetGame()
	{
		for (int i = 0; i < m_nChannelsCount; ++i)
		{
			m_bChannelAudioPaused[i] = false;
			if (m_SoundsPlayedOnChannel[i] != eSound.NOT_SET)
			{
				StopSound (m_SoundsPlayedOnChannel[i]);
			}
		}
	}

	/// <summary>
	/// Switches music by moving to the other music source, so the chain in Update always has an
	/// idle source to preload. Run tracks before RUN_4 and GAME_OVER are set not to loop. MENU,
	/// RESULTS and RUN_4 loop.
	/// </summary>
	public void PlayMusic(eMusic music)
	{
		// If we are presently playing music then stop it
		if (m_MusicSource[m_CurrentMusicSource].clip != null && m_bMusic)
		{
			m_MusicSource[m_CurrentMusicSource].Stop();
		}

		// For a run track, the source being left is given the following clip before the flip,
		// ready for Update's switch, and the frame tracking is reset.
		if (music >= eMusic.RUN_1 && music < eMusic.RUN_4)
		{
			m_MusicSource[m_CurrentMusicSource].clip = m_Musiclips[(int)music + 1];
			m_LastFrameTime = 0.0f;
			m_LastFrameIncrease = 0.0f;
		}
			
		m_CurrentMusicSource = 1 - m_CurrentMusicSource;
		m_CurrentMusic = music;
		m_MusicSource[m_CurrentMusicSource].clip = m_Musiclips[(int)music];

		// RUN_1 to RUN_3 must not loop or the chain would never advance. GAME_OVER plays once.
		m_MusicSource[m_CurrentMusicSource].loop = !( (music >= eMusic.RUN_1 && music < eMusic.RUN_4) || (music == eMusic.GAME_OVER) );

		// Play our clip if music toggle is on 
		if (m_bMusic)
		{
			m_MusicSource[m_CurrentMusicSource].Play();
		}
	}

	/// <summary>
    /// fades music in/out linearly
    /// </summary>
    /// <param name="fadeIn"></param> if true then fade in, false to fade out
    /// <param name="lengthInSeconds"></param>
    public void FadeMusic(bool fadeIn, float lengthInSeconds)
    {
        // Only one fade runs at a time. A new call cancels the previous one at whatever volume it
        // had reached.
        if (musicFadeRoutine != null)
        {
            StopCoroutine(musicFadeRoutine);
        }
        musicFadeRoutine = StartCoroutine(FadeMusicInCoroutine(fadeIn, lengthInSeconds));
    }

    /// <summary>
    /// Linear fade of the current music source between 0 and 0.45. For a 2 s fade-in, after 1 s the
    /// volume is 0.5 × 0.45 = 0.225. A length of 0 or less skips the loop and leaves the volume
    /// unchanged.
    /// </summary>
    private IEnumerator FadeMusicInCoroutine(bool fadeIn, float lengthInSecs)
    {
        float t = 0.0f;
        while (t < lengthInSecs)
        {
            t += Time.deltaTime;
            // Clamped at 1 so the last frame lands exactly on 0.45 or 0 even if t overshoots.
            float vol = Mathf.Min(1.0f, t / lengthInSecs);

            if (fadeIn)
            {
                m_MusicSource[m_CurrentMusicSource].volume = (vol * 0.45f);
            }
            else
            {
                m_MusicSource[m_CurrentMusicSource].volume = (1.0f - vol) * 0.45f;
            }

            // Waits one frame between steps.
            yield return 0;
        }
    }

    /// <summary>
    /// Plays a gem note that rises with quick successive pickups. A pickup more than
    /// m_fTimeBetweenGems after the last one restarts at index 0 going up. Within a streak of 15
    /// notes it climbs 0,1,...,14, turns down at 14, turns up again at 12 (count-3), and then
    /// bounces between 12 and 14.
    /// </summary>
    public void PlayGemSound()
	{
		// The turn-around test below only runs inside a streak, so the first note at index 0 does
		// not flip the direction.
		if (m_fGemTimer > 0)
		{
			if (m_bGemSoundUp)
			{
				m_GemNumber = Mathf.Min(m_GemNumber + 1, m_nGemSoundsCount - 1);
			}
			else
			{
				m_GemNumber = Mathf.Max(m_GemNumber - 1, 0);
			}

			// turn around
			if (m_GemNumber == m_nGemSoundsCount - 1 || m_GemNumber == 0 || (!m_bGemSoundUp && m_GemNumber == (m_nGemSoundsCount-3)))
			{
				m_bGemSoundUp = !m_bGemSoundUp;
			}
		}
		else
		{
			m_GemNumber = 0;
			m_bGemSoundUp = true;
		}

		// Every gem extends the streak window.
		m_fGemTimer = m_fTimeBetweenGems;

		// Played with NOT_SET, so gem notes are not tracked per channel and cannot be stopped by
		// id.
		PlaySound (m_GemAudioClips[m_GemNumber], eSound.NOT_SET);
	}

	/// <summary>
	/// Skipped while the character is sliding. Otherwise picks one of the eight clips in the row
	/// for the main section's environment. Random.Range with ints excludes the upper bound, giving
	/// 0 to 7.
	/// </summary>
	public void PlayFootstepSound()
	{
		if (cGameManager.GetInstance ().GetAnimationController ().IsSliding ())
		{
			return;
		}

		// The environment enum value is used directly as the row index of m_FootstepsClips.
		int nFootstepSet = (int)cGameManager.GetInstance ().GetSectionsManager ().m_MainSection.m_EnvironmentType;

		// pick one at random
		PlaySound(m_FootstepsClips[nFootstepSet, Random.Range(0, 8)], eSound.NOT_SET);
	}

	/// <summary>
	/// Starts loading the new environment's ambient in the background, and Update fades the old one
	/// out while it loads. A repeat call for the current environment does nothing.
	/// </summary>
	public void ChangeAmbient(cSectionsManager.eEnvironment env)
	{
		// if we're already playing the ambient then leave it rolling
		if (env == m_CurrentEnvironmentAmbient)
		{
			return;
		}

		// The environment enum value indexes m_AmbientsPath.
		m_AmbientRequest = Resources.LoadAsync (m_AmbientsPath[(int)env]);
		m_CurrentEnvironmentAmbient = env;

		// start the process by fading out the old one
		m_AmbientSwitch = eAmbientSwitch.FADE_OUT;
	}

	/// <summary>
	/// Character voice helpers all choose a clip set from the flags ReloadCharacterSounds recorded,
	/// checked in this order: male with kid, male, kid, TheQueen, female. Variants are picked by
	/// adding a random offset to the first id, and male and female sets use _BASE variants in the
	/// BASE environment. If the chosen id is not loaded, TryPlaySound stays silent.
	/// </summary>
	public void PlayCharacterFallSound()
	{
		if (m_bMaleSoundsLoaded == true)
		{
			if (m_bKidSoundsLoaded == true)
			{
				// 0 to 2 selects fall 1 to 3.
				int index = Random.Range(0,3);
				TryPlaySound((eSound)(eSound.CHARACTER_DASH_JR_DEATH_FALL_1 + index));
			}
			else
			{
				int index = Random.Range(0,2);
				// Random.Range(0,2) gives 0 or 1, so this picks fall 1 or 2. The BASE environment
				// picks the _BASE pair, which sits right after the plain pair in the enum.
				if (cGameManager.GetInstance ().GetSectionsManager ().m_MainSection.m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
				{
					TryPlaySound((eSound)(eSound.CHARACTER_MALE_DEATH_FALL_1_BASE + index));
				}
				else
				{
					TryPlaySound((eSound)(eSound.CHARACTER_MALE_DEATH_FALL_1 + index));
				}
			}
		}
		else if (m_bKidSoundsLoaded == true)
		{
			// Kid without the male flag uses the Riley set, 0 to 2 for fall 1 to 3.
			int index = Random.Range(0,3);
			TryPlaySound((eSound)(eSound.CHARACTER_RILEY_DEATH_FALL_1 + index));
		}
		else if (m_CharacterSoundsLoaded == cCharacterManager.eRunner.TheQueen)
		{
			int index = Random.Range(0,3);
			TryPlaySound((eSound)(eSound.CHARACTER_QUEEN_FALL_1 + index));
		}
		else
		{
			int index = Random.Range(0,2);
			if (cGameManager.GetInstance ().GetSectionsManager ().m_MainSection.m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
			{
				TryPlaySound((eSound)(eSound.CHARACTER_FEMALE_DEATH_FALL_1_BASE + index));
			}
			else
			{
				TryPlaySound((eSound)(eSound.CHARACTER_FEMALE_DEATH_FALL_1 + index));
			}			
		}
	}

	/// <summary>
	/// Same branch order as the fall sound. The male set has a single impact, with a plain or _BASE
	/// version, so no random offset is used for it.
	/// </summary>
	public void PlayCharacterImpactSound()
	{
		if (m_bMaleSoundsLoaded == true)
		{
			if (m_bKidSoundsLoaded == true)
			{
				int index = Random.Range(0,3);
				TryPlaySound((eSound)(eSound.CHARACTER_DASH_JR_DEATH_IMPACT_1 + index));
			}
			else if (cGameManager.GetInstance ().GetSectionsManager ().m_MainSection.m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
			{
				TryPlaySound (eSound.CHARACTER_MALE_DEATH_IMPACT_BASE);
			}
			else
			{
				TryPlaySound (eSound.CHARACTER_MALE_DEATH_IMPACT);
			}
		}
		else if (m_bKidSoundsLoaded == true)
		{
			int index = Random.Range(0,3);
			TryPlaySound((eSound)(eSound.CHARACTER_RILEY_DEATH_IMPACT_1 + index));
		}
		else if (m_CharacterSoundsLoaded == cCharacterManager.eRunner.TheQueen)
		{
			int index = Random.Range(0,3);
			TryPlaySound((eSound)(eSound.CHARACTER_QUEEN_CRASH_1 + index));
		}
		else
		{
			int index = Random.Range(0,2);
			if (cGameManager.GetInstance ().GetSectionsManager ().m_MainSection.m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
			{
				TryPlaySound((eSound)(eSound.CHARACTER_FEMALE_DEATH_IMPACT_1_BASE + index));
			}
			else
			{
				TryPlaySound((eSound)(eSound.CHARACTER_FEMALE_DEATH_IMPACT_1 + index));
			}
		}
	}

	/// <summary>
	/// Drowning has no kid branch: the male flag alone gives male drowning 1, TheQueen gets one of
	/// three, and everyone else gets one of two female clips.
	/// </summary>
	public void PlayCharacterDrowningSound()
	{
		if (m_bMaleSoundsLoaded == true)
		{
			TryPlaySound(eSound.CHARACTER_MALE_DROWNING_1);
		}
		else if (m_CharacterSoundsLoaded == cCharacterManager.eRunner.TheQueen)
		{
			int index = Random.Range(0,3);
			TryPlaySound((eSound)(eSound.CHARACTER_QUEEN_DROWNING_1 + index));
		}
		else
		{
			int index = Random.Range(0,2);
			TryPlaySound((eSound)(eSound.CHARACTER_FEMALE_DROWNING_1 + index));
		}		
	}

	/// <summary>
	/// Jumps use 0 to 3 for the four-clip kid sets and 0 to 2 for the three-clip adult and queen
	/// sets.
	/// </summary>
	public void PlayCharacterJumpSound()
	{
		if (m_bMaleSoundsLoaded == true)
		{
			if (m_bKidSoundsLoaded == true)
			{
				int index = Random.Range(0,4);
				TryPlaySound((eSound)(eSound.CHARACTER_DASH_JR_DEATH_JUMP_1 + index));
			}
			else
			{
				int index = Random.Range(0,3);
				if (cGameManager.GetInstance ().GetSectionsManager ().m_MainSection.m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
				{
					TryPlaySound((eSound)(eSound.CHARACTER_MALE_JUMP_1_BASE + index));
				}
				else
				{
					TryPlaySound((eSound)(eSound.CHARACTER_MALE_JUMP_1 + index));
				}
			}
		}
		else if (m_bKidSoundsLoaded == true)
		{
			int index = Random.Range(0,4);
			TryPlaySound((eSound)(eSound.CHARACTER_RILEY_DEATH_JUMP_1 + index));
		}
		else if (m_CharacterSoundsLoaded == cCharacterManager.eRunner.TheQueen)
		{
			int index = Random.Range(0,3);
			TryPlaySound((eSound)(eSound.CHARACTER_QUEEN_JUMP_1 + index));
		}
		else
		{
			int index = Random.Range(0,3);
			if (cGameManager.GetInstance ().GetSectionsManager ().m_MainSection.m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
			{
				TryPlaySound((eSound)(eSound.CHARACTER_FEMALE_JUMP_1_BASE + index));
			}
			else
			{
				TryPlaySound((eSound)(eSound.CHARACTER_FEMALE_JUMP_1 + index));
			}
		}
	}

	/// <summary>
	/// There is no TheQueen branch for landing. A runner without the male or kid flag takes the
	/// female land set, in its plain or _BASE form.
	/// </summary>
	public void PlayCharacterLandSound()
	{
		if (m_bMaleSoundsLoaded == true)
		{
			if (m_bKidSoundsLoaded == true)
			{
				int index = Random.Range(0,4);
				TryPlaySound((eSound)(eSound.CHARACTER_DASH_JR_DEATH_LAND_1 + index));
			}
			else
			{
				int index = Random.Range(0,3);
				if (cGameManager.GetInstance ().GetSectionsManager ().m_MainSection.m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
				{
					TryPlaySound((eSound)(eSound.CHARACTER_MALE_LAND_1_BASE + index));
				}
				else
				{
					TryPlaySound((eSound)(eSound.CHARACTER_MALE_LAND_1 + index));
				}
			}
		}
		else if (m_bKidSoundsLoaded == true)
		{
			int index = Random.Range(0,4);
			TryPlaySound((eSound)(eSound.CHARACTER_RILEY_DEATH_LAND_1 + index));
		}
		else
		{
			int index = Random.Range(0,3);
			if (cGameManager.GetInstance ().GetSectionsManager ().m_MainSection.m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
			{
				TryPlaySound((eSound)(eSound.CHARACTER_FEMALE_LAND_1_BASE + index));
			}
			else
			{
				TryPlaySound((eSound)(eSound.CHARACTER_FEMALE_LAND_1 + index));
			}
		}
	}


	/// <summary>
	/// Plays a loaded sound by id, at once or after a delay. With allowDuplicates false it returns
	/// if any channel still playing has that id. An id found in neither dictionary leaves the
	/// scratch struct at its default with a null clip, so nothing plays.
	/// </summary>
	public void TryPlaySound(eSound sound, float? delay=null, bool allowDuplicates=true)
	{
		// Common sounds are checked first, then character voices.
		if (!m_SoundsLoaded.TryGetValue (sound, out m_Temp_SoundData))
		{
			m_SoundsLoadedForCharacters.TryGetValue(sound, out m_Temp_SoundData);
		}
			
		if (!allowDuplicates)
		{
			for (int i = 0; i < m_nChannelsCount; i++)
			{
				if (m_SoundsPlayedOnChannel[i] == sound && m_Channels[i].isPlaying)
				{
					return;
				}
			}
		}

		if (m_Temp_SoundData.m_AudioClip != null)
		{
			// TREE_FALL always waits 0.5 s, whatever delay was passed.
			if (sound == eSound.TREE_FALL)
			{
				delay = 0.5f;
			}

			if (!delay.HasValue)
			{
				PlaySound (m_Temp_SoundData.m_AudioClip, sound, m_Temp_SoundData.m_bLoop);
			}
			else
			{
				// Queues a copy. Update plays it once the delay has run out, and it takes a
				// channel only at that point.
				m_Temp_SoundData.delay = delay.Value;
				m_DelayedSounds.Add (m_Temp_SoundData);
			}

		}
	}

	/// <summary>
	/// Stops the first channel found carrying this id, either at once or by handing it to Update's
	/// 3-per-second fade. Only ids in m_SoundsLoaded are handled, so character voices cannot be
	/// stopped here.
	/// </summary>
	public void StopSound(eSound sound, bool bFadeOut = false)
	{
		if(m_SoundsLoaded.ContainsKey(sound))
		{
			for (int i = 0; i < m_nChannelsCount; i++)
			{
				if(m_SoundsPlayedOnChannel[i] == sound)
				{
					if (!bFadeOut)
					{
						m_Channels[i].Stop();
						m_Channels[i].loop = false;
						m_SoundsPlayedOnChannel[i] = eSound.NOT_SET;
					}
					else
					{
						// The id stays on the channel until Update finishes the fade and clears
						// it.
						m_SoundsToFadeOut.Add(i);
					}
					// Only one channel is stopped per call, even if the same id is on several.
					break;
				}
			}
		}		
	}
		
	/// <summary>
	/// Plays a clip on the next channel in round-robin order, cutting off whatever one-shot that
	/// channel held. Channels playing a looping sound are skipped. If all of them are, the scan
	/// wraps back to the starting channel and that loop is replaced. With sound disabled, the
	/// channel still gets the clip, id and loop flag but does not play.
	/// </summary>
	public void PlaySound(AudioClip soundToPlay, eSound sound = eSound.NOT_SET, bool bLoop = false)
	{
		AudioSource sender = m_Channels[m_NextFreeChannel];

		// Loops are protected because they would otherwise be cut off by any burst of one-shots.
		if (sender.loop && sender.isPlaying)
		{
			// we need to play it but there are no free channels for us to use!
			for (int i = 0; i < m_nChannelsCount; i++)
			{
				// Advancing the cursor here also moves where the next call starts.
				m_NextFreeChannel++;
				if (m_NextFreeChannel >= m_nChannelsCount)
				{
					m_NextFreeChannel = 0;
				}

				sender = m_Channels[m_NextFreeChannel];
				if (!sender.loop || !sender.isPlaying)
				{
					// we have found a channel to play on
					break;
				}
			}

		}

		if (sender.isPlaying)
		{
			if (m_bSound)
			{
				sender.Stop();
			}
		}

		// The id is recorded even when sound is off, so StopSound and ResetGame can still clear
		// it.
		m_SoundsPlayedOnChannel[m_NextFreeChannel] = sound;
		sender.clip = soundToPlay;
		if(m_bSound)
		{
			// The menu swipe plays at 0.6. Every other sound resets the channel to full volume,
			// which also undoes any earlier fade.
			if (sound == eSound.UI_MENU_SWIPE)
			{
				sender.volume = 0.6f;
			}
			else
			{
				sender.volume = 1.0f;
			}
			sender.Play();
		}

		// Set after Play. Looping channels are the ones the search above skips.
		sender.loop = bLoop;

		// increment the next free channel so we cycle through them
		m_NextFreeChannel++;
		if (m_NextFreeChannel >= m_nChannelsCount)
		{
			m_NextFreeChannel = 0;
		}
	}

	/// <summary>
	/// Brings the loaded character voice sets in line with the given runner flags. On a later call
	/// it first unloads the sets that no longer apply, judged from the previous flags, then loads
	/// any missing entries of the new sets and records the new flags. Loads skip ids already
	/// present, so calling again with unchanged flags loads nothing.
	/// </summary>
	public void ReloadCharacterSounds(bool bKid, bool bMale, cCharacterManager.eRunner runner)
	{
		// Nothing has been loaded before the first call, so there is nothing to unload.
		if (m_CharacterSoundsLoaded.HasValue)
		{
			// The kid set goes when the new runner is not a kid or when the gender changes, since
			// the kid set is chosen by gender.
			if(!bKid || bMale != m_bMaleSoundsLoaded)
			{
				// kid needs unloading
				if(m_bKidSoundsLoaded == true)
				{
					// The previous male flag decides which kid set is in memory: DashJr for male,
					// Riley otherwise.
					if (m_bMaleSoundsLoaded == true)
					{
						for(int i = 0; i < m_SoundsCharacterDashJr.Length; i++)
						{
							if(m_SoundsLoadedForCharacters.ContainsKey(m_SoundsCharacterDashJr[i]))
							{
								Resources.UnloadAsset(m_SoundsLoadedForCharacters[m_SoundsCharacterDashJr[i]].m_AudioClip);
								m_SoundsLoadedForCharacters.Remove(m_SoundsCharacterDashJr[i]);
							}
						}
					}
					else
					{
						for(int i = 0; i < m_SoundsCharacterRiley.Length; i++)
						{
							if(m_SoundsLoadedForCharacters.ContainsKey(m_SoundsCharacterRiley[i]))
							{
								Resources.UnloadAsset(m_SoundsLoadedForCharacters[m_SoundsCharacterRiley[i]].m_AudioClip);
								m_SoundsLoadedForCharacters.Remove(m_SoundsCharacterRiley[i]);
							}
						}
					}
				}
			}

			// A gender change unloads the old adult set. Each clip is unloaded before its entry is
			// removed.
			if (bMale != m_bMaleSoundsLoaded)
			{
				if (m_bMaleSoundsLoaded == true)
				{
					for(int i = 0; i < m_SoundsCharacterMale.Length; i++)
					{
						if(m_SoundsLoadedForCharacters.ContainsKey(m_SoundsCharacterMale[i]))
						{
							Resources.UnloadAsset(m_SoundsLoadedForCharacters[m_SoundsCharacterMale[i]].m_AudioClip);
							m_SoundsLoadedForCharacters.Remove(m_SoundsCharacterMale[i]);
						}
					}
				}
				else
				{
					for(int i = 0; i < m_SoundsCharacterFemale.Length; i++)
					{
						if(m_SoundsLoadedForCharacters.ContainsKey(m_SoundsCharacterFemale[i]))
						{
							Resources.UnloadAsset(m_SoundsLoadedForCharacters[m_SoundsCharacterFemale[i]].m_AudioClip);
							m_SoundsLoadedForCharacters.Remove(m_SoundsCharacterFemale[i]);
						}
					}
				}
			}

			// The queen set is unloaded only when switching away from TheQueen.
			if (runner != m_CharacterSoundsLoaded)
			{
				if (m_CharacterSoundsLoaded == cCharacterManager.eRunner.TheQueen)
				{
					for(int i = 0; i < m_SoundsCharacterQueen.Length; i++)
					{
						if(m_SoundsLoadedForCharacters.ContainsKey(m_SoundsCharacterQueen[i]))
						{
							Resources.UnloadAsset(m_SoundsLoadedForCharacters[m_SoundsCharacterQueen[i]].m_AudioClip);
							m_SoundsLoadedForCharacters.Remove(m_SoundsCharacterQueen[i]);
						}
					}
				}
			}
		}

		// An adult set is always loaded, male or female by bMale, even for kid or queen runners.
		if (bMale)
		{
			for(int i = 0; i < m_SoundsCharacterMale.Length; i++)
			{
				if(!m_SoundsLoadedForCharacters.ContainsKey(m_SoundsCharacterMale[i]))
				{
					m_Temp_SoundData.m_bLoop = false;
					m_Temp_SoundData.m_Type = m_SoundsCharacterMale[i];
					m_Temp_SoundData.delay = 0.0f;
					// Path index i must match id index i in the paired array.
					m_Temp_SoundData.m_AudioClip = Resources.Load(m_CharacterSoundsMalePath[i], typeof(AudioClip)) as AudioClip;
					m_SoundsLoadedForCharacters.Add(m_SoundsCharacterMale[i], m_Temp_SoundData);
				}
			}
		}
		else
		{
			for(int i = 0; i < m_SoundsCharacterFemale.Length; i++)
			{
				if(!m_SoundsLoadedForCharacters.ContainsKey(m_SoundsCharacterFemale[i]))
				{
					m_Temp_SoundData.m_bLoop = false;
					m_Temp_SoundData.m_Type = m_SoundsCharacterFemale[i];
					m_Temp_SoundData.delay = 0.0f;
					m_Temp_SoundData.m_AudioClip = Resources.Load(m_CharacterSoundsFemalePath[i], typeof(AudioClip)) as AudioClip;
					m_SoundsLoadedForCharacters.Add(m_SoundsCharacterFemale[i], m_Temp_SoundData);
				}
			}
		}

		// A kid runner also gets a kid set chosen by gender.
		if(bKid)
		{
			if(bMale)
			{
				for(int i = 0; i < m_SoundsCharacterDashJr.Length; i++)
				{
					if(!m_SoundsLoadedForCharacters.ContainsKey(m_SoundsCharacterDashJr[i]))
					{
						m_Temp_SoundData.m_bLoop = false;
						m_Temp_SoundData.m_Type = m_SoundsCharacterDashJr[i];
						m_Temp_SoundData.delay = 0.0f;
						m_Temp_SoundData.m_AudioClip = Resources.Load(m_CharacterSoundsDashJrPath[i], typeof(AudioClip)) as AudioClip;
						m_SoundsLoadedForCharacters.Add(m_SoundsCharacterDashJr[i], m_Temp_SoundData);
					}
				}
			}
			else
			{
				for(int i = 0; i < m_SoundsCharacterRiley.Length; i++)
				{
					if(!m_SoundsLoadedForCharacters.ContainsKey(m_SoundsCharacterRiley[i]))
					{
						m_Temp_SoundData.m_bLoop = false;
						m_Temp_SoundData.m_Type = m_SoundsCharacterRiley[i];
						m_Temp_SoundData.delay = 0.0f;
						m_Temp_SoundData.m_AudioClip = Resources.Load(m_CharacterSoundsRileyPath[i], typeof(AudioClip)) as AudioClip;
						m_SoundsLoadedForCharacters.Add(m_SoundsCharacterRiley[i], m_Temp_SoundData);
					}
				}
			}
		}

		if (runner == cCharacterManager.eRunner.TheQueen)
		{
			for(int i = 0; i < m_SoundsCharacterQueen.Length; i++)
			{
				if(!m_SoundsLoadedForCharacters.ContainsKey(m_SoundsCharacterQueen[i]))
				{
					m_Temp_SoundData.m_bLoop = false;
					m_Temp_SoundData.m_Type = m_SoundsCharacterQueen[i];
					m_Temp_SoundData.delay = 0.0f;
					m_Temp_SoundData.m_AudioClip = Resources.Load(m_CharacterSoundsQueenPath[i], typeof(AudioClip)) as AudioClip;
					m_SoundsLoadedForCharacters.Add(m_SoundsCharacterQueen[i], m_Temp_SoundData);
				}
			}
		}

		// Recorded last, so the unload tests above compare against the previous runner's flags.
		m_bMaleSoundsLoaded = bMale;
		m_CharacterSoundsLoaded = runner;
		m_bKidSoundsLoaded = bKid;

	}

	/// <summary>
	/// Loads every common sound, the gem ladder and the four footstep rows synchronously from
	/// Resources. It must run only once, since Dictionary.Add throws on an id that is already
	/// present.
	/// </summary>
	public void LoadCommonSounds ()
	{
		// Walks the enum from its first value up to the boundary, using each value as its index
		// into m_SoundsPath.
		for (eSound soundLoop = 0; soundLoop < eSound.END_OF_COMMON_SOUNDS; ++soundLoop)
		{
			m_Temp_SoundData.m_Type = soundLoop;
			m_Temp_SoundData.m_AudioClip = Resources.Load(m_SoundsPath[(int)soundLoop], typeof(AudioClip)) as AudioClip;
			m_Temp_SoundData.m_bLoop = IsSoundLooped(soundLoop);
			// Stores a copy of the scratch struct. Its delay field is left at whatever the scratch
			// last held.
			m_SoundsLoaded.Add(soundLoop, m_Temp_SoundData);
		}

		// Gem sounds has different tag
		m_nGemSoundsCount = m_GemSoundsPath.Length;
		// The gem count set here bounds PlayGemSound's ladder.
		for(int i=0; i < m_nGemSoundsCount; i++)
		{
			m_GemAudioClips.Add(Resources.Load(m_GemSoundsPath[i], typeof(AudioClip)) as AudioClip);
		}

		// Load footstep sounds
		int nJungleFootstepsCount = m_JungleFootstepsPath.Length;

		// Each row is indexed by the environment enum value, the same index PlayFootstepSound
		// reads.
		for (int i = 0; i < nJungleFootstepsCount; i++)
		{
			m_FootstepsClips[(int)cSectionsManager.eEnvironment.JUNGLE, i] = Resources.Load(m_JungleFootstepsPath[i], typeof(AudioClip)) as AudioClip;
		}

		int nBaseFootstepsCount = m_BaseFootstepsPath.Length;

		for (int i = 0; i < nBaseFootstepsCount; i++)
		{
			m_FootstepsClips[(int)cSectionsManager.eEnvironment.BASE, i] = Resources.Load(m_BaseFootstepsPath[i], typeof(AudioClip)) as AudioClip;
		}

		int nTownFootstepsCount = m_TownFootstepsPath.Length;

		for (int i = 0; i < nTownFootstepsCount; i++)
		{
			m_FootstepsClips[(int)cSectionsManager.eEnvironment.TOWN, i] = Resources.Load(m_TownFootstepsPath[i], typeof(AudioClip)) as AudioClip;
		}

		int nSnowFootstepsCount = m_SnowFootstepsPath.Length;

		for (int i = 0; i < nSnowFootstepsCount; i++)
		{
			m_FootstepsClips[(int)cSectionsManager.eEnvironment.SNOW, i] = Resources.Load(m_SnowFootstepsPath[i], typeof(AudioClip)) as AudioClip;
		}
	}
	/// <summary>
	/// The fixed set of common sounds that loop when played. LoadCommonSounds stores the result,
	/// and PlaySound uses it to keep these channels from being taken.
	/// </summary>
	private bool IsSoundLooped(eSound sound)
	{
		bool looped = false;
		switch(sound)
		{
                case eSound.RUMBLE_LOOP:
                case eSound.BASE_KLAXON_ALARM:
                case eSound.JETPACK_LOOP:
                case eSound.JUNGLE_SLIDE:
                case eSound.BASE_SLIDE:
                case eSound.WHEELCHAIR_LOOP:
                case eSound.SLO_MO_LOOP:
                case eSound.DRONE_ACTIVE_LOOP:
                case eSound.DRONE_DEATH_LOOP:
                case eSound.AIRDROP_WIND_LOOP:
                case eSound.MAGNET_LOOP:
                case eSound.UI_SCORE_COUNT_UP:
                    looped = true;
                    break;
		}
		return looped;
	}

	/// <summary>
	/// Fills m_Musiclips in eMusic order. It has to run before Awake cues the menu clip.
	/// </summary>
	public void LoadMusic()
	{
		for (int i = 0; i < (int)eMusic.COUNT; i++)
		{
			// Assumes m_MusicPath has at least COUNT entries.
			m_Musiclips[i] = Resources.Load(m_MusicPath[i], typeof(AudioClip)) as AudioClip;
		}
	}

	#region Use External variables

	/// <summary>
	/// Turning music on restarts the current track through PlayMusic, which moves to the other
	/// music source. Turning it off stops the current source without changing the track.
	/// </summary>
	public void ToggleMusic( bool bEnabled )
	{
		// We need to either turn on or off the music
		if (m_bMusic != bEnabled)
		{
			m_bMusic = bEnabled;
			if (bEnabled)
			{
				PlayMusic(m_CurrentMusic);
			}
			else
			{
				if (m_MusicSource[m_CurrentMusicSource].clip != null)
				{
					m_MusicSource[m_CurrentMusicSource].Stop();
				}
			}
		}
		// Also updates the flag when the setting is unchanged.
		m_bMusic = bEnabled;
	}

    /// <summary>
    /// Adds a cIngameSound to the list that ToggleInGameSounds and ToggleSound set the volume on.
    /// </summary>
    public void RegisterInGameSound(cIngameSound sound)
    {
        m_IngameSounds.Add(sound);
    }

    /// <summary>
    /// Mutes or restores game-world audio while sound is enabled, and does nothing when sound is
    /// off. Muting pauses each playing channel and marks it. Restoring plays the marked channels
    /// again and clears the marks.
    /// </summary>
    public void ToggleInGameSounds(bool bEnabled)
    {
        if(!m_bSound)
        {
            return;
        }

        // Each registered sound gets volume 1 or 0.
        for (int i=0; i < m_IngameSounds.Count; i++)
        {
            m_IngameSounds[i].SetSoundVolume(bEnabled? 1f : 0f);
        }

        if (bEnabled)
        {
            // Enable channels after items have been picked up
            m_Ambient.Play();

            for (int i = 0; i < m_nChannelsCount; i++)
            {
                if (m_bChannelAudioPaused[i])
                {
                    m_bChannelAudioPaused[i] = false;
                    m_Channels[i].Play();
                }
            }
        }
        else
        {
            // disable sounds on pickup
            m_Ambient.Stop();
            for (int i = 0; i < m_nChannelsCount; i++)
            {
                // Button-press channels are never paused, so they play through.
                if (m_Channels[i].isPlaying && m_SoundsPlayedOnChannel[i] != eSound.UI_BUTTON_PRESS) // On some devices the button press audio distorts 
                {
                    m_bChannelAudioPaused[i] = true;
                    m_Channels[i].Pause();
                }
            }
        }
    }
		
	/// <summary>
	/// Applies the global sound setting. Turning it off stops every channel and clears every
	/// channel id. Turning it on during runner mode returns before the ambient and registered
	/// sounds are touched. Otherwise their volume is set and the ambient is played or stopped to
	/// match.
	/// </summary>
	public void ToggleSound (bool bEnabled)
	{
		if (m_bSound && !bEnabled)
		{
			// need to stop all sounds
			for (int i = 0; i < m_nChannelsCount; i++)
			{
				if (m_Channels[i].clip != null)
				{
					m_Channels[i].Stop();
				}

				// Ids are cleared on every channel, so later StopSound calls find nothing to stop.
				m_SoundsPlayedOnChannel[i] = eSound.NOT_SET;
			}
		}

		// PlaySound checks this flag before playing, so while it is off, clips are assigned to
		// channels but never started.
		m_bSound = bEnabled;

		// unless we're playing sound while running do nothing else
		if (bEnabled && cGameManager.GetInstance ().IsRunnerMode())
		{
			// In runner mode the ambient and registered in-game sounds are left as they are.
			return;
		}

		// Someone has asked for us to change
		for (int i=0; i < m_IngameSounds.Count; i++)
		{
			// Registered sounds follow the setting with volume 1 or 0.
			m_IngameSounds[i].SetSoundVolume(bEnabled? 1f : 0f);
		}

		// The ambient source keeps its clip either way. Only playback starts or stops.
		if (bEnabled)
		{
			// Enable back ground
			m_Ambient.Play();
		}
		else
		{
			// Stop ambient
			m_Ambient.Stop();
		}
	}
	#endregion
}
