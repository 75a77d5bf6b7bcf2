/*
 * Holds the player's persistent progress and preferences and exposes them through one
 * scene-persistent component. The nested serializable cSaveDataPlayer owns the data: a bool array
 * of settings indexed by ePlayerSettings, the highscore and score multipliers, daily play and
 * daily challenge state with midnight-based timestamps, social-button prompting, seen-character
 * flags and quality levels. The component creates a fresh working copy in Awake, swaps in a loaded
 * copy through ObjectToSaveData, and refreshes the highscore from the social player before each
 * save. When a Facebook account conflict is accepted, it wipes progress but keeps the audio
 * preferences. Callers reach the data through GetInstance().GetSaveData() or the wrapper
 * properties.
 */
using ElneRex.FFSocial;
using ElneRex.RemoteData;
using ElneRex.Store;
using ElneRex.SaveData;
using ElneRex.Sync;
using Soomla.Store;
using System;
using UnityEngine;

/// <summary>
/// Only one instance survives Awake, and its inherited m_SaveData is expected to hold a
/// cSaveDataPlayer, which GetSaveData casts to.
/// </summary>
public class cSaveDataComponent_Player : cSaveDataComponent
{
    /// <summary>
    /// Each value is a position in m_PlayerSettings, and PLAYER_SETTINGS_COUNT is the bound the
    /// accessors check. New settings go just before it, and existing values keep their positions so
    /// stored flags stay matched to the same setting.
    /// </summary>
    public enum ePlayerSettings
    {
        PLAYER_SETTINGS_MUSIC_DISABLED,
        PLAYER_SETTINGS_SFX_DISABLED,
        PLAYER_SETTINGS_RSS_DISABLED,
        PLAYER_SETTINGS_LIKED_ON_FB,
        PLAYER_SETTINGS_FOLLOWED_ON_TWITTER,
        PLAYER_SETTINGS_SIGNED_UP_NEWS,
        PLAYER_SETTINGS_PLAYED_TUTORIAL,
        PLAYER_SETTINGS_RATED_APP,
        PLAYER_SETTINGS_GEMS_POPUP,
        PLAYER_SETTINGS_PURCHASED_SILENCED_GUN,
        PLAYER_SETTINGS_PURCHASED_GOLDEN_GUN,
        PLAYER_SETTINGS_VIEWED_LEADERBOARD,
        PLAYER_SETTINGS_TILT_TO_MOVE,
        PLAYER_SETTINGS_FB_LOGIN_REWARD,
        PLAYER_SETTINGS_ASKED_ABOUT_TILT,
        PLAYER_SETTINGS_PLAYED_TUTORIAL_2,
        PLAYER_SETTINGS_GAMECENTER_LOGIN,
        PLAYER_SETTINGS_DOUBLE_GEMS,
        PLAYER_SETTINGS_RANDOM_START_LEVEL,
        PLAYER_SETTINGS_COLLECTED_MICROFILM,
        PLAYER_SETTINGS_FREE_CONTINUE,
        PLAYER_SETTINGS_HAS_SPENT_REAL_MONEY,
        PLAYER_SETTINGS_HAS_IMPORTED_OLD_SAVE_DATA,
        PLAYER_SETTINGS_COUNT,
    }

    /// <summary>
    /// Resolved in LinkRemoteData from m_RemoteDataName; it stays null when the name is empty or no
    /// remote data manager exists.
    /// </summary>
    private ElneRex.RemoteData.cRemoteData m_RemoteData;
    /// <summary>
    /// Name of the remote data set to link, settable in the Inspector because it is a public field.
    /// </summary>
    public string m_RemoteDataName = string.Empty;
    [Serializable]
    public class cSaveDataPlayer : ElneRex.SaveData.cSaveDataComponent.cSaveData
    {
        /// <summary>
        /// The settings array has room for 50 flags, more than the 23 the enum defines; the
        /// accessors only reach indices below PLAYER_SETTINGS_COUNT.
        /// </summary>
        private const int m_NumPlayerSettings = 50;
        /// <summary>
        /// Size of m_CharactersSeen. Runner values used as indices must stay below it because the
        /// seen accessors do no bounds check.
        /// </summary>
        private const int m_NumOfCharacters = 50;

        /// <summary>
        /// Capacity of the collected-letter array; letter indices outside 0 to 9 are ignored on
        /// write and read as not collected.
        /// </summary>
        private const int m_NumOfLettersForDailyChallenge = 10;

        /// <summary>
        /// Unlike the fields below, these two carry no SerializeField attribute; ResetToDefault
        /// zeroes both, and they feed GetScoreMultiplier and GetTemporaryDiamondMultiplier.
        /// </summary>
        private float m_TemporaryMultiplier;
        private float m_TemporaryDiamondMultiplier;

        // Persistent player data:
        [SerializeField]
        private bool[] m_PlayerSettings = new bool[m_NumPlayerSettings];

        [SerializeField]
        private int m_EquippedCharacter = 0;

        [SerializeField]
        private int m_Highscore = 0;

        [SerializeField]
        private float m_ScoreMultiplier = 1.0f;

        [SerializeField]
        private float m_PerkScoreMultiplier = 0.0f;

        [SerializeField]
        private bool m_bDailyPlayRewardDone = false;

        [SerializeField]
        private int m_iCurrentDailyPlayDay = 0;

        /// <summary>
        /// Seconds value written by UpdateDailyPlayTimeStamp, pointing at the next local midnight.
        /// </summary>
        [SerializeField]
        private double m_DailyPlayTimeStamp = 0.0;

        [SerializeField]
        private int m_iCurrentDailyChallengeDay = 0;

        /// <summary>
        /// Set by UpdateDailyChallengeTimeStamp to the start of the current local day, unlike the
        /// play stamp, which points one day ahead.
        /// </summary>
        [SerializeField]
        private double m_DailyChallengeTimeStamp = 0.0;

        [SerializeField]
        private bool m_bDailyChallengeRewardDone = false;

        /// <summary>
        /// -1 is the value before any word index has been set, and ResetToDefault restores it.
        /// </summary>
        [SerializeField]
        private int m_iDailyChallengeWordIndex = -1;

        [SerializeField]
        private bool[] m_bDailyChallengeLettersCollected = new bool[m_NumOfLettersForDailyChallenge];

        [SerializeField]
        private bool m_bSocialFBButtonClicked = false;

        [SerializeField]
        private bool m_bSocialTwitterButtonClicked = false;

        [SerializeField]
        private int m_iSocialButtonRunCounter = 0;

        [SerializeField]
        private bool[] m_CharactersSeen = new bool[m_NumOfCharacters];

        /// <summary>
        /// -1 is the value before any quality level has been stored; the scene quality field below
        /// uses the same default.
        /// </summary>
        [SerializeField]
        private int m_iCurrentUnityPlayerQuality = -1;

        [SerializeField]
        private int m_iCurrentSceneQuality = -1;

        /// <summary>
        /// Resetting here gives a new object exactly the state a later reset produces, including
        /// the seen-character defaults.
        /// </summary>
        public cSaveDataPlayer()
        {
            ResetToDefault();
        }
        public void ResetToDefault()
        {
            for (int i = 0; i < m_NumPlayerSettings; i++)
            {
                m_PlayerSettings[i] = false;
            }

            m_TemporaryMultiplier = 0.0f;
            m_TemporaryDiamondMultiplier = 0.0f;

            m_EquippedCharacter = 0;

            m_Highscore = 0;

            m_ScoreMultiplier = 1.0f;

            m_PerkScoreMultiplier = 0.0f;

            m_iCurrentDailyPlayDay = 0;
            m_bDailyPlayRewardDone = false;
            m_DailyPlayTimeStamp = 0.0;
            m_iCurrentDailyChallengeDay = 0;
            m_bDailyChallengeRewardDone = false;
            m_DailyChallengeTimeStamp = 0.0;

            m_iDailyChallengeWordIndex = -1;

            m_bSocialFBButtonClicked = false;
            m_bSocialTwitterButtonClicked = false;
            m_iSocialButtonRunCounter = 0;

            m_iCurrentUnityPlayerQuality = -1;
            m_iCurrentSceneQuality = -1;

            // Reuses the letter reset, which also allocates the array if it is null.
            ResetDailyChallengeLetters();

            // Indices 0 to 28 start as seen, apart from 8, 14, 15, 22, 23 and 24, and every index
            // from 29 up starts unseen. For example, index 10 is true, while index 14 and index 30
            // are false.
            for (int i = 0; i < m_CharactersSeen.Length; i++)
            {
                if (i <= 28)
                {
                    if ((i == 15) || (i == 14) || (i == 8) || (i == 24) || (i == 22) || (i == 23))
                    {
                        m_CharactersSeen[i] = false;
                    }
                    else
                    {
                        m_CharactersSeen[i] = true;
                    }
                }
                else
                {
                    m_CharactersSeen[i] = false;
                }
            }

        }
        /// <summary>
        /// Setting the day also clears the reward flag, so the reward for the new day can be
        /// granted once.
        /// </summary>
        public void SetCurrentDailyPlayDay(int days)
        {
            SetDailyPlayRewarded(false);
            m_iCurrentDailyPlayDay = days;
        }

        /// <summary>
        /// Same reward reset as SetCurrentDailyPlayDay, followed by a step of one day.
        /// </summary>
        public void IncrementDailyPlayDay()
        {
            SetDailyPlayRewarded(false);
            m_iCurrentDailyPlayDay++;
        }

        public int GetCurrentDailyPlayDay()
        {
            return m_iCurrentDailyPlayDay;
        }

        public bool IsDailyPlayRewarded()
        {
            return m_bDailyPlayRewardDone;
        }

        public void SetDailyPlayRewarded(bool val)
        {
            m_bDailyPlayRewardDone = val;
        }

        public double GetDailyPlayTimeStamp()
        {
            return m_DailyPlayTimeStamp;
        }
        /// <summary>
        /// Stores the next local midnight in seconds on the Unix-epoch scale. Now and the epoch are
        /// both converted to local time before subtracting. The local hour, minute and second are
        /// then removed to land on today's midnight, and one day is added. Example: at 14:30:10
        /// local, 52210 seconds are removed and 86400 added, giving tomorrow at 00:00.
        /// </summary>
        public void UpdateDailyPlayTimeStamp()
        {
            System.DateTime aTimeSinceEpochOrigin = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            m_DailyPlayTimeStamp = ((System.DateTime.UtcNow.ToLocalTime() - aTimeSinceEpochOrigin.ToLocalTime()).TotalSeconds);
            m_DailyPlayTimeStamp -= (System.DateTime.UtcNow.ToLocalTime().Hour * 60 * 60);
            m_DailyPlayTimeStamp -= (System.DateTime.UtcNow.ToLocalTime().Minute * 60);
            m_DailyPlayTimeStamp -= System.DateTime.UtcNow.ToLocalTime().Second;
            m_DailyPlayTimeStamp += (24.0 * 60.0 * 60.0);
        }

        public void SetCurrentDailyChallengeDay(int days)
        {
            SetDailyChallengeRewarded(false);
            m_iCurrentDailyChallengeDay = days;
        }

        public void IncrementDailyChallengeDay()
        {
            SetDailyChallengeRewarded(false);
            m_iCurrentDailyChallengeDay++;
        }

        public int GetCurrentDailyChallengeDay()
        {
            return m_iCurrentDailyChallengeDay;
        }

        public bool IsDailyChallengeRewarded()
        {
            return m_bDailyChallengeRewardDone;
        }

        public void SetDailyChallengeRewarded(bool val)
        {
            m_bDailyChallengeRewardDone = val;
        }

        public double GetDailyChallengeTimeStamp()
        {
            return m_DailyChallengeTimeStamp;
        }
        /// <summary>
        /// Same computation as UpdateDailyPlayTimeStamp without the added day, so the stamp is
        /// today's local midnight. Example: at 09:05:00 it moves back 32700 seconds.
        /// </summary>
        public void UpdateDailyChallengeTimeStamp()
        {
            System.DateTime aTimeSinceEpochOrigin = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            m_DailyChallengeTimeStamp = ((System.DateTime.UtcNow.ToLocalTime() - aTimeSinceEpochOrigin.ToLocalTime()).TotalSeconds);
            m_DailyChallengeTimeStamp -= (System.DateTime.UtcNow.ToLocalTime().Hour * 60 * 60);
            m_DailyChallengeTimeStamp -= (System.DateTime.UtcNow.ToLocalTime().Minute * 60);
            m_DailyChallengeTimeStamp -= System.DateTime.UtcNow.ToLocalTime().Second;
        }

        /// <summary>
        /// If the array field is null, it is rebuilt as a cleared ten-slot array before reading;
        /// indices outside 0 to 9 read as not collected.
        /// </summary>
        public bool IsDailyChallengeLetterCollected(int index)
        {
            if (m_bDailyChallengeLettersCollected == null)
            {
                m_bDailyChallengeLettersCollected = new bool[m_NumOfLettersForDailyChallenge];
                ResetDailyChallengeLetters();
            }

            if (index >= 0 && index < m_NumOfLettersForDailyChallenge)
            {
                return m_bDailyChallengeLettersCollected[index];
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks letters 0 to numOfLetters-1. A count of zero or less returns true, and a count
        /// above 10 returns false because out-of-range indices read as not collected.
        /// </summary>
        public bool IsAllDailyChallengeLettersCollected(int numOfLetters)
        {
            for (int i = 0; i < numOfLetters; i++ )
            {
                if (!IsDailyChallengeLetterCollected(i))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The index test runs first, then the read check, which also performs the null repair in
        /// IsDailyChallengeLetterCollected before the write; an already collected letter is left as
        /// it is.
        /// </summary>
        public void SetDailyChallengeLetterCollected(int index)
        {
            if (index >= 0 && index < m_NumOfLettersForDailyChallenge && !IsDailyChallengeLetterCollected(index))
            {
                m_bDailyChallengeLettersCollected[index] = true;
            }
        }

        /// <summary>
        /// Allocates the array when null and clears every slot up to its actual length, so an array
        /// of any loaded size is cleared fully.
        /// </summary>
        public void ResetDailyChallengeLetters()
        {
            if (m_bDailyChallengeLettersCollected == null)
            {
                m_bDailyChallengeLettersCollected = new bool[m_NumOfLettersForDailyChallenge];
            }
            for (int i = 0; i < m_bDailyChallengeLettersCollected.Length; i++)
            {
                m_bDailyChallengeLettersCollected[i] = false;
            }
        }

        public void SetDailyChallengeWordIndex(int index)
        {
            m_iDailyChallengeWordIndex = index;
        }

        public int GetDailyChallengeWordIndex()
        {
            return m_iDailyChallengeWordIndex;
        }

        public bool HasPressedFBSocialButton()
        {
            return m_bSocialFBButtonClicked;
        }

        public bool HasPressedTwitterSocialButton()
        {
            return m_bSocialTwitterButtonClicked;
        }

        /// <summary>
        /// Pressing either button records the press and restarts the run count that
        /// CanShowSocialButton waits on.
        /// </summary>
        public void PressedFBSocialButton()
        {
            m_bSocialFBButtonClicked = true;
            m_iSocialButtonRunCounter = 0;
        }

        public void PressedTwitterSocialButton()
        {
            m_bSocialTwitterButtonClicked = true;
            m_iSocialButtonRunCounter = 0;
        }

        /// <summary>
        /// A negative counter is pulled back to zero first, so one counted run always leaves it at
        /// 1 or more.
        /// </summary>
        public void IncrementSocialButtonRunCounter()
        {
            if (m_iSocialButtonRunCounter < 0)
            {
                m_iSocialButtonRunCounter = 0;
            }
            m_iSocialButtonRunCounter++;
        }

        public void ResetSocialButtonRunCounter()
        {
            m_iSocialButtonRunCounter = 0;
        }

        /// <summary>
        /// True once at least five runs have been counted since the last press or reset.
        /// </summary>
        public bool CanShowSocialButton()
        {
            return (m_iSocialButtonRunCounter >= 5);
        }

        /// <summary>
        /// Values outside the defined settings, including casts from out-of-range ints, return
        /// false instead of indexing the array.
        /// </summary>
        public bool GetPlayerSetting(ePlayerSettings playerSetting)
        {
            if (playerSetting >= 0 && playerSetting < ePlayerSettings.PLAYER_SETTINGS_COUNT)
            {
                return m_PlayerSettings[(int)playerSetting];
            }
            return false;
        }

        /// <summary>
        /// Writes outside the defined settings are ignored.
        /// </summary>
        public void SetPlayerSetting(ePlayerSettings playerSetting, bool setting)
        {
            if (playerSetting >= 0 && playerSetting < ePlayerSettings.PLAYER_SETTINGS_COUNT)
            {
                m_PlayerSettings[(int)playerSetting] = setting;
            }
        }

        /// <summary>
        /// Int-indexed variant for setting a flag by raw position, with the same bound as
        /// SetPlayerSetting.
        /// </summary>
        public void SetPlayerSettingFromPreviousSaveData(int playerSetting, bool setting)
        {
            if (playerSetting >= 0 && playerSetting < (int)ePlayerSettings.PLAYER_SETTINGS_COUNT)
            {
                m_PlayerSettings[playerSetting] = setting;
            }
        }

        public void SetEquippedCharacter(int Character)
        {
            m_EquippedCharacter = Character;
        }
        public int GetEquippedCharacter()
        {
            return m_EquippedCharacter;
        }

        /// <summary>
        /// Overwrites the stored highscore with the social player's "Main" value even when that
        /// value is lower, unlike SetHighscore. It does nothing without a social player manager,
        /// and BeforeSave runs it before every save.
        /// </summary>
        public void UpdateHighscore()
        {
            if (cSocialPlayerManager.GetInstance() != null)
            {
                m_Highscore = cSocialPlayerManager.GetInstance().GetMe().GetHighscore("Main");
            }
        }

        /// <summary>
        /// Pushes the stored value the other way, into the given social player under "Main"; me
        /// must not be null.
        /// </summary>
        public void UpdateSocialPlayerHighscore(cSocialPlayer me)
        {
            me.SetHighscore(m_Highscore, "Main", -1, -1);
        }

        /// <summary>
        /// Keeps the maximum, so a lower or equal score leaves the stored value unchanged.
        /// </summary>
        public void SetHighscore(int score)
        {
            if (score > m_Highscore)
            {
                m_Highscore = score;
            }
        }

        public void SetScoreMultiplier(float amount)
        {
            m_ScoreMultiplier = amount;
        }
        public void SetPerkScoreMultiplier(float amount)
        {
            m_PerkScoreMultiplier = amount;
        }
        public void SetTemporaryScoreMultiplier(float amount)
        {
            m_TemporaryMultiplier = amount;
        }
        /// <summary>
        /// With bonuses, the base, perk and temporary multipliers are summed, then doubled if the
        /// multiplier boost is active. Example: 1.0 + 0.5 + 0.25 = 1.75, or 3.5 with the boost.
        /// Without bonuses only the base 1.0 is returned.
        /// </summary>
        public float GetScoreMultiplier(bool includeBonus = true)
        {
            if (includeBonus)
            {
                float fMultiplier = m_ScoreMultiplier + m_PerkScoreMultiplier + m_TemporaryMultiplier;

                // The boost manager reference is tested first, so a missing manager just skips the
                // doubling.
                if (cGameManager.GetInstance().m_BoostsManager && cGameManager.GetInstance().m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_MULTIPLIER))
                {
                    fMultiplier *= 2.0f;
                }

                return fMultiplier;
            }
            return m_ScoreMultiplier;
        }
        public float GetPerkScoreMultiplier()
        {
            return m_PerkScoreMultiplier;
        }
        public float GetTemporaryScoreMultiplier()
        {
            return m_TemporaryMultiplier;
        }

        public void SetTemporaryDiamondMultiplier(float amount)
        {
            m_TemporaryDiamondMultiplier = amount;
        }
        public float GetTemporaryDiamondMultiplier()
        {
            return m_TemporaryDiamondMultiplier;
        }

        /// <summary>
        /// Both seen accessors index directly by the runner value, which must be below
        /// m_NumOfCharacters or the array access throws.
        /// </summary>
        public bool GetCharacterSeen(cCharacterManager.eRunner runner)
        {
            return m_CharactersSeen[(int)runner];
        }

        public void SetCharacterSeen(cCharacterManager.eRunner runner)
        {
            m_CharactersSeen[(int)runner] = true;
        }

        /// <summary>
        /// Asks the character manager for the scroll list on each step and returns false at the
        /// first unseen character; an empty list counts as all seen.
        /// </summary>
        public bool HasSeenAllScrollCharacters()
        {
            for (int i = 0; i < cCharacterManager.GetInstance().GetScrollCharactersCount(false); i++)
            {
                if (!m_CharactersSeen[(int)cCharacterManager.GetInstance().GetScrollCharacterFromIndex(i)])
                {
                    return false;
                }
            }
            return true;
        }

        public int GetUnityPlayerQuality()
        {
            return m_iCurrentUnityPlayerQuality;
        }

        public void SetUnityPlayerQuality(int Quality)
        {
            m_iCurrentUnityPlayerQuality = Quality;
        }

        public int GetSceneQuality()
        {
            return m_iCurrentSceneQuality;
        }

        public void SetSceneQuality(int Quality)
        {
            m_iCurrentSceneQuality = Quality;
        }
    }

    private static cSaveDataComponent_Player m_sInstance = null;
    /// <summary>
    /// The first instance survives scene loads and gets fresh working data. Any later copy destroys
    /// its whole GameObject at once, so GetInstance keeps returning the first one.
    /// </summary>
    private void Awake()
    {
        if (m_sInstance == null)
        {
            DontDestroyOnLoad(gameObject);

            m_sInstance = this;

            //Create the 'working' save data
            m_SaveData = new cSaveDataPlayer();
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Only the surviving instance reaches Start, so only it subscribes to the database and
    /// Facebook conflict events.
    /// </summary>
    private void Start()
    {
        cFFDatabaseController.OnDownloadedNewDataAfterConflict += OnDownloadFBDataAfterNewDataConflict;
        cFacebookManager.OnFBConflictContinue += OnAcceptFBConflict;
        cFacebookManager.OnFBConflictOccured += OnFBAccountConflict;
    }

    public static cSaveDataComponent_Player GetInstance()
    {
        return m_sInstance;
    }
    /// <summary>
    /// The cast throws if m_SaveData holds another type; ObjectToSaveData enforces the same type on
    /// load.
    /// </summary>
    public cSaveDataPlayer GetSaveData()
    {
        return (cSaveDataComponent_Player.cSaveDataPlayer)m_SaveData;
    }

    /// <summary>
    /// Refreshing the highscore here makes the written value match the social player's "Main"
    /// highscore at save time.
    /// </summary>
    protected override void BeforeSave()
    {
        ((cSaveDataPlayer)m_SaveData).UpdateHighscore();
    }

    protected override void AfterSave()
    {
        cTweakables.UpdateStartingAreas();
    }

    /// <summary>
    /// Looks up the named remote data set only when a name is set and the manager exists. It
    /// registers onRemoteDataProcessed for that name only if a set was found.
    /// </summary>
    protected override void LinkRemoteData()
    {
		if (m_RemoteDataName.Length > 0 && cRemoteDataManager.GetInstance())
		{
			m_RemoteData = cRemoteDataManager.GetInstance().GetRemoteDataSetWithName(m_RemoteDataName);
		}
		if (m_RemoteData != null)
		{
			Debug.Log("Registering for remote data callback");
			cRemoteDataManager.RegisterComponent(onRemoteDataProcessed, m_RemoteDataName);
		}
	}

	/// <summary>
	/// Replaces the working data with a loaded object; anything other than a cSaveDataPlayer throws
	/// InvalidCastException.
	/// </summary>
	public override void ObjectToSaveData(object obj)
    {
        m_SaveData = (cSaveDataPlayer)obj;
    }

    /// <summary>
    /// Stored as a player setting flag, so ResetToDefault clears it along with the other settings.
    /// </summary>
    public bool PlayerHasSpentRealMoney
    {
        get
        {
            return GetSaveData().GetPlayerSetting(ePlayerSettings.PLAYER_SETTINGS_HAS_SPENT_REAL_MONEY);
        }
        set
        {
            GetSaveData().SetPlayerSetting(ePlayerSettings.PLAYER_SETTINGS_HAS_SPENT_REAL_MONEY, value);
        }
    }

    public int UnityPlayerQuality
    {
        get
        {
            return GetSaveData().GetUnityPlayerQuality();
        }
        set
        {
            GetSaveData().SetUnityPlayerQuality(value);
        }
    }

    public int SceneQuality
    {
        get
        {
            return GetSaveData().GetSceneQuality();
        }
        set
        {
            GetSaveData().SetSceneQuality(value);
        }
    }

    public void onRemoteDataProcessed(cRemoteData remoteData, string crcName)
    {
        Debug.Log("Received callback as remote data has been processed. You could now read in more values...");

        if (string.Compare(crcName, m_RemoteDataName) == 0)
        {
        }
    }

    /// <summary>
    /// Answers every account conflict by calling PlayerConflict_Continue straight away.
    /// </summary>
    public void OnFBAccountConflict()
    {
        cFacebookManager.GetInstance().PlayerConflict_Continue();
    }

    /// <summary>
    /// Wipes local progress after an accepted conflict but keeps the audio preferences. The two
    /// audio flags are read before ResetToDefault, which clears them, and written back at the end.
    /// Store state, scores and the highest level are reset, PlayerPrefs are deleted and saved, the
    /// save data version goes to 0, and both tutorial flags are set to true.
    /// </summary>
    public void OnAcceptFBConflict()
    {
        bool bMusicDisabled = GetSaveData().GetPlayerSetting(ePlayerSettings.PLAYER_SETTINGS_MUSIC_DISABLED);
        bool bSfxDisabled = GetSaveData().GetPlayerSetting(ePlayerSettings.PLAYER_SETTINGS_SFX_DISABLED);

        cFatStoreManager.GetInstance().ResetState();
        GetSaveData().ResetToDefault();
        cSocialPlayerManager.GetInstance().ResetAllScores();
        cSocialPlayerManager.GetInstance().GetMe().GetPlayerGameData().UpdateHighestLevel(0, cSocialPlayerGameData.eUpdateDataRules.ALWAYS);
        
        // Deleting all PlayerPrefs removes every key stored there, not only those this component
        // uses.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();

        cSaveDataManager.GetInstance().SetSaveDataVersion(0, true);

        cFacebookManager.GetInstance().SetLastKnownFBUserID();
        StoreInventory.RefreshLocalInventory();

        // These writes come after every reset step so that none of the resets clears them again.
        GetSaveData().SetPlayerSetting(ePlayerSettings.PLAYER_SETTINGS_PLAYED_TUTORIAL, true);
        GetSaveData().SetPlayerSetting(ePlayerSettings.PLAYER_SETTINGS_PLAYED_TUTORIAL_2, true);
        GetSaveData().SetPlayerSetting(ePlayerSettings.PLAYER_SETTINGS_MUSIC_DISABLED, bMusicDisabled);
        GetSaveData().SetPlayerSetting(ePlayerSettings.PLAYER_SETTINGS_SFX_DISABLED, bSfxDisabled);
    }

    public void OnDownloadFBDataAfterNewDataConflict()
    {
    }
}
