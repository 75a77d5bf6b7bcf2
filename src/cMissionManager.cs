/*
 * Loads the mission definitions from an XML resource, binds each one to a slot in a 256-entry save
 * table, and keeps up to MAX_ACTIVE_MISSIONS of them active, always taken from the current mission
 * set. Game, store and stat events are forwarded only to missions reached through the active slot
 * indexes. When every active mission is complete, the set number and score multiplier rise and the
 * next set is activated. Store callbacks only raise flags in m_UpdateTask, which Update handles on
 * the next frame. After a cloud download, the saved set number and active-mission progress decide
 * whether the downloaded save replaces the local one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

using ElneRex.SaveData;
using Soomla.Store;
using ElneRex.Store;

/// <summary>
/// Single persistent instance reached through GetInstance. Save-slot indexes stored in
/// cSaveDataMissions are also used directly as indexes into m_Missions, so both orderings must
/// agree.
/// </summary>
public class cMissionManager : cSaveDataComponent
{
    /// <summary>
    /// Starts with an empty delegate, so calling it with no subscribers does not throw.
    /// </summary>
    public static System.Action OnMissionsChanged = delegate {};
    // Any "MissionsChanged" event suffers from a perverted issue where on closing the in-play missions panel, its trigger is run
    // It would felt redundant to have a second delegate that would mirror the first, so instead we can intercept it and choose not
    // to run the action if the panel is active.
    public bool m_bMissionScreenActive = false;
    

    //private
    private static cMissionManager m_sInstance = null;

    /// <summary>
    /// Filled in XML order with only the entries whose Initialise returned true. On a fresh save,
    /// Load binds entry i to save slot i, because each mission claims the first free slot in turn,
    /// and that is what lets slot indexes address this list.
    /// </summary>
    public List<cMission> m_Missions = new List<cMission>();

    //SAVED DATABASE CLASS AND ITS 256 MISSION SLOTS
    [System.Serializable]
    public class cSaveDataMissions : cSaveDataComponent.cSaveData
    {
        //If these aren't public they wont be saved
        [SerializeField]
        public int m_CurrentSet                 = 0;      
        /// <summary>
        /// Mission ID held by each active slot, or -1 when the slot is empty. It runs parallel to
        /// m_pActiveMissionIndexs, and SetActiveMissionID writes both together.
        /// </summary>
        [SerializeField]
        private int[] m_pActiveMissionIDs       = new int[MAX_ACTIVE_MISSIONS];
        /// <summary>
        /// Save-table index for each active slot, or -1 when empty. Most lookups in the manager go
        /// through this array rather than through the IDs.
        /// </summary>
        [SerializeField]
        public int[] m_pActiveMissionIndexs     = new int[MAX_ACTIVE_MISSIONS];
        /// <summary>
        /// A fixed table of 256 slots. Once every slot holds another ID, GetIndexFromID returns -1
        /// and Load stops binding any further missions.
        /// </summary>
        [SerializeField]
        public cMissionSaveData[] m_MissionsData= new cMissionSaveData[256];
        /// <summary>
        /// Every slot starts with ID -1, meaning free, and every active slot starts empty, so a new
        /// save has no active missions until ActivateGroup fills them.
        /// </summary>
        public cSaveDataMissions()
        {
            //SET THE ACTIVE MISSIONS TO DEFAULT
            for (int i = 0; i < m_pActiveMissionIDs.Length; i++)
            {
                m_pActiveMissionIDs[i] = -1;

                m_pActiveMissionIndexs[i] = -1;
            }
            //SETUP THE ARRAY OF DATABASE CLASSES
            for (int i = 0; i < m_MissionsData.Length; i++)
            {
                m_MissionsData[i] = new cMissionSaveData();
            }
            // Set numbering starts at 1; AfterDatabaseDownloadGameData turns a 0 back into 1.
            m_CurrentSet = 1;
        }

        /// <summary>
        /// Scans in slot order and returns the first slot that either already holds this ID or is
        /// still free (-1). It therefore doubles as an allocator. For example, with slot IDs [5, 7,
        /// -1, 9], ID 7 gives 1, but ID 9 gives 2 because the free slot is reached first. It does
        /// not claim the slot; Load writes the ID afterwards.
        /// </summary>
        public int GetIndexFromID(int ID)
        {
            // -1 marks a free slot, so it is never looked up as an ID.
            if (ID == -1)
                return -1;

            //LOOP THROUGH THE SAVE DATABASE
            for (int c = 0; c < m_MissionsData.Length; c++)
            {
                //IF THE ID EXISTS IN THE DATABASE THEN RETURN THIS INDEX
                if (m_MissionsData[c].m_iID == ID)
                {
                    return c;
                    //ELSE IF FIND AN ID THAT'S NOT USED
                }
                else if (m_MissionsData[c].m_iID == -1)
            {
                    //RETURN THIS FREE INDEX
                    return c;
                }
            }

            //IF NO INDEX HAS BEEN FOUND THEN RETURN -1
            return -1;
        }
        /// <summary>
        /// Returns the save-table index of the active slot holding this ID, or -1 when the ID is
        /// not in any active slot. Only active missions can be found this way.
        /// </summary>
        public int GetActiveIndexFromID(int ID)
        {
            //LOOP THROUGH THE SAVE DATABASE
            for (int c = 0; c < m_pActiveMissionIDs.Length; c++)
            {
                //IF THE ID EXISTS IN THE DATABASE THEN RETURN THIS INDEX
                if (m_pActiveMissionIDs[c] == ID)
                {
                    return m_pActiveMissionIndexs[c];
                }
            }

            //IF NO INDEX HAS BEEN FOUND THEN RETURN -1
            return -1;
        }

        /// <summary>
        /// activeIndex must lie in 0..MAX_ACTIVE_MISSIONS-1, since it is not range-checked. Passing
        /// ID -1 empties the slot, because GetIndexFromID(-1) also returns -1.
        /// </summary>
        public void SetActiveMissionID(int activeIndex, int ID)
        {
            m_pActiveMissionIDs[activeIndex] = ID;
            // The index is resolved once here and cached, so the slot keeps pointing at the same
            // save entry even if IDs move later.
            m_pActiveMissionIndexs[activeIndex] = GetIndexFromID(ID);

        }
        /// <summary>
        /// Returns -1 for an empty slot.
        /// </summary>
        public int GetActiveMissionID(int activeIndex)
        {
            return m_pActiveMissionIDs[activeIndex];
        }
        
        
    }

    //THIS IS THE SAVED STATE OF A SINGLE MISSION
    [System.Serializable]
    public class cMissionSaveData
    {
        //IGNORE THIS IF NOT USING ONLINE STATS
        [SerializeField]
        public int     m_iID                      = -1;

        //MISSION INFO THAT NEEDS SAVING
        [SerializeField]
        public int  m_iCount                      = 0;
        [SerializeField]
        public bool m_bActive                     = false;
        [SerializeField]
        public bool m_bComplete                   = false;
        [SerializeField]
        public bool m_bRewardCollected            = false;
        [SerializeField]
        public int m_iAllTimeStatWhenActivated    = 0;
        /// <summary>
        /// A new entry has ID -1, so GetIndexFromID treats it as a free slot until Load claims it.
        /// </summary>
        public cMissionSaveData()
        {
            //SET ALL VALUES TO DEFAULT AN IN NO WAY ALLOCATE AN ID
            ResetToDefault();
        }

        /// <summary>
        /// Also clears the ID, which returns the slot to the free pool.
        /// </summary>
        public void ResetToDefault()
        {
            m_iID                   = -1;
            m_iCount                = 0;
            m_bActive               = false;
            m_bComplete             = false;
            m_bRewardCollected      = false;   
            m_iAllTimeStatWhenActivated = 0;  
        }

        /// <summary>
        /// Clears progress but keeps m_iID, so the slot stays bound to its mission and the
        /// active-slot indexes still line up.
        /// </summary>
        public void ResetForNewUser()
        {
            m_iCount = 0;
            m_bActive = false;
            m_bComplete = false;
            m_bRewardCollected = false;
            m_iAllTimeStatWhenActivated = 0;
        }
    }

    /// <summary>
    /// Values are distinct bits, so several deferred tasks can be OR'd together and each is tested
    /// on its own in Update.
    /// </summary>
    [System.Flags]
    enum eUpdateTask
    {
        None = 0,
        GadgetMissions = 1,
        CharacterMissions = 2,
        CompletedMissions = 4,
    }

    //private
    private eUpdateTask m_UpdateTask;

    //public
    public static int MAX_ACTIVE_MISSIONS = 3;
    /// <summary>
    /// Added to the player's score multiplier each time a full mission set is completed.
    /// </summary>
    public float m_ScoreMultiplierIncrease = 1.0f;

    //FUNCTIONS
    public override void ObjectToSaveData(System.Object obj)
    {
        // The object must be a cSaveDataMissions, otherwise the cast throws.
        m_SaveData = (cSaveDataMissions)obj;
    }
    
    public cSaveDataMissions GetSaveData()
    {
        // Returns null while m_SaveData is unset. Load and SetMissionActive check for this case,
        // but most other methods index straight into the result.
        return (cSaveDataMissions)m_SaveData;
    }


    /// <summary>
    /// Null until the first instance has run Awake.
    /// </summary>
    public static cMissionManager GetInstance()
    {
        //RETURN INSTANCE
        return m_sInstance;
    }

    //CALLED ON CREATION
    void Awake()
    {
        //IF INSTANCE DOESNT EXIST
        if (m_sInstance == null)
        {
            //SET AS PERSISTANT AND SET INSTANCE BACK TO SELF
            DontDestroyOnLoad(gameObject);
            // Only the first instance loads missions and subscribes to store events; later copies
            // are destroyed before they can subscribe, so each store event reaches one handler.
            m_sInstance = this;
            OnDataRefresh();

            // The store handlers only record work in m_UpdateTask or forward one event, keeping
            // store callbacks short and leaving the heavier checks to Update.
            StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
            StoreEvents.OnGoodUpgrade += onGoodUpgrade;
            StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        }
        else
            //IF AN INSTANCE ALREADY EXISTS THEN DESTROY THIS OBJECT
            DestroyImmediate(gameObject);
    }

    void Start()
    {
        // A copy destroyed with DestroyImmediate in Awake never reaches Start, so this
        // subscription is made once.
        ElneRex.FFSocial.cFacebookManager.OnFBConflictContinue += OnAcceptFBConflict;
    }

    /// <summary>
    /// Wipes local progress while keeping each slot's ID, empties every active slot, and drops the
    /// set to 0. Any downloaded set above 0 then wins the set comparison in
    /// AfterDatabaseDownloadGameData.
    /// </summary>
    public void OnAcceptFBConflict()
    {
        // reset what we have since we are using theirs
        for( int i = 0; i < GetSaveData().m_MissionsData.Length; ++i) GetSaveData().m_MissionsData[i].ResetForNewUser();
        // Clearing through SetActiveMissionID resets both the ID array and the index array.
        for( int i = 0; i < MAX_ACTIVE_MISSIONS; ++i) GetSaveData().SetActiveMissionID(i, -1);
        // A set of 0 is raised back to 1 at the end of AfterDatabaseDownloadGameData.
        GetSaveData().m_CurrentSet = 0;
    }

    public void Update()
    {
        // Runs every frame, before the deferred tasks are handled.
        LinkToDBSync();
        if (m_UpdateTask != eUpdateTask.None)
        {
            // Each flag is handled at most once per frame, however many events set it since the
            // last frame.
            if ((m_UpdateTask & eUpdateTask.GadgetMissions) != 0)
                checkGadgetMissions();

            if ((m_UpdateTask & eUpdateTask.CharacterMissions) != 0)
                checkCharacterPurchaseMissions();

            // The completed-set collection waits while the game is paused or the mission panel is
            // open, which keeps a panel close from advancing the set.
            if ((m_UpdateTask & eUpdateTask.CompletedMissions) != 0 && !cGameManager.GetInstance().IsGamePaused() && !m_bMissionScreenActive)
            {
                CollectCompletedSetMissions();
            }
        
            // All flags are cleared here, including one whose collection was skipped above, so a
            // skipped collection only runs again once the flag is set again.
            m_UpdateTask = eUpdateTask.None;
        }
    }

    /// <summary>
    /// Rebuilds m_Missions from scratch, then rebinds save data through Load. If the resource is
    /// missing, config is null and reading config.text throws.
    /// </summary>
    public void OnDataRefresh()
    {
        m_Missions.Clear();
 
        

        TextAsset config = (TextAsset)Resources.Load("Missions/missions");
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver stops the parser from fetching any external entities or DTDs the XML
        // refers to.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(config.text);
        // Without a "Root" element no missions are added and Load is not called, so the active
        // slots are left as they were.
        XmlNode rootNode = xmlDoc.SelectSingleNode("Root");
        if (rootNode != null) {
            foreach (XmlNode textListNode in rootNode) {
                cMission mission = new cMission();
                // Each child node of Root becomes one mission; a node whose Initialise fails is
                // dropped, which shifts every later mission's list index.
                if (mission.Initialise(textListNode)) {
                    m_Missions.Add(mission);
               }
            }
            Load();
        }
    }

	/// <summary>
	/// Empties the mission list and every active slot before the base load runs, so no stale slot
	/// index points into the list while it is rebuilt.
	/// </summary>
	protected override void BeforeLoad()
	{
		m_Missions.Clear();
		
		for (int i = 0; i < MAX_ACTIVE_MISSIONS; i++)
			GetSaveData().SetActiveMissionID(i, -1);
		
		base.BeforeLoad();
	}

    protected override void AfterLoad()
    {
		// Rebuilds the missions from XML and rebinds them to the newly loaded save data.
		OnDataRefresh();

        base.AfterLoad();
    }

    void onSoomlaStoreInitialized()
    {
        // Both ownership checks are deferred to the next Update, because the store's upgrade and
        // balance data are only known once the store has initialised.
        m_UpdateTask |= eUpdateTask.GadgetMissions | eUpdateTask.CharacterMissions;
    }

    void onGoodUpgrade(Soomla.Store.VirtualGood good, UpgradeVG currentUpgrade)
    {
        // Counts the upgrade event at once; the upgrade-state checks are deferred to Update.
        OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_UPGRADE_A_GADGET, 1, false);
        m_UpdateTask |= eUpdateTask.GadgetMissions;
    }

    void onGoodBalanceChanged(Soomla.Store.VirtualGood good, int balance, int amount)
    {
        // Only equippable goods trigger the character-ownership check; other balance changes are
        // ignored.
        if (good is EquippableVG)
            m_UpdateTask |= eUpdateTask.CharacterMissions;
    }


    /// <summary>
    /// Creates an empty save if none exists, then binds each mission in list order to the slot that
    /// holds its ID or to the first free slot.
    /// </summary>
    public void Load()
    {
        if (GetSaveData() == null)
            m_SaveData = new cSaveDataMissions();
    
        for (int i = 0; i < m_Missions.Count; ++i )
        {
            int ID = m_Missions[i].GetID();
            int index = GetSaveData().GetIndexFromID(ID);
            // -1 means all 256 slots belong to other IDs, and every remaining mission is left
            // unbound.
            if (index == -1)
                break;
                
            //if the missions was created and loaded with our new database sync then m_iID will equal -1
            //so set it back to the saved ID after successful retrieval.
            if (GetSaveData().m_MissionsData[index].m_iID == -1)
            {
                // The slot was free, so claiming it here makes the same ID find the same slot on
                // later loads.
                GetSaveData().m_MissionsData[index].m_iID = ID;
            }
            // Passed by ref so the mission can read and write its own save entry.
            m_Missions[i].Load(ref GetSaveData().m_MissionsData[index]);
        }

        //Check If Active Missions, set them active
        RefreshActiveMissionsFromSaveData();
        // Restores the saved active slots first, then fills any empty slots with missions from the
        // current set.
        ActivateGroup(GetSaveData().m_CurrentSet);
    }


    

    /// <summary>
    /// Decides whether the downloaded save replaces the local one. A higher downloaded set number
    /// wins outright, and a higher local set keeps local data. With equal sets, each active slot
    /// pointing at the same save index on both sides is compared in order: a mission complete only
    /// in the download wins, complete locally or on both sides moves to the next slot, and
    /// otherwise the larger count decides. For example, with counts of 8 downloaded and 5 local the
    /// download is taken; with 3 and 5, local data is kept and the loop ends.
    /// </summary>
    protected override void AfterDatabaseDownloadGameData()
    {
        if (m_HasDownloadedSaveData)
        {
            // Set when the download is taken, so Load rebinds the missions to the replaced save.
            bool bMustLoad = false;
            
            //No need to check any further if we're already on a new mission set
            int dlSetDBCount = ((cSaveDataMissions)m_DownloadedSaveData).m_CurrentSet;
            int currentSetDBCount = GetSaveData().m_CurrentSet;
            if (dlSetDBCount > currentSetDBCount)
            {
                ReplaceSaveDataWithDownloadedData();
                bMustLoad = true;
            }
            else if (currentSetDBCount > dlSetDBCount)
            {
                //Don't Do anything
            }
            else
            {

                //If the Download Data has MORE completed missions than the current mission count
                //overwrite the save data with the downloaded data
                for (int i = 0; i < MAX_ACTIVE_MISSIONS; ++i)
                {

                    //ensure player has downloaded a new MAX_MISSION count before continuing
                    if (((cSaveDataMissions)m_DownloadedSaveData).m_pActiveMissionIndexs.Length <= i
                        || GetSaveData().m_pActiveMissionIndexs.Length <= i)
                        break;

                    int dl_activeDataMissionIndex = ((cSaveDataMissions)m_DownloadedSaveData).m_pActiveMissionIndexs[i];
                    int cur_activeDataMissionIndex = GetSaveData().m_pActiveMissionIndexs[i];

                    // Only slots pointing at the same save index on both sides are compared, and
                    // the index must fall inside the 256-entry table.
                    if (dl_activeDataMissionIndex == cur_activeDataMissionIndex
                        && cur_activeDataMissionIndex != -1 && cur_activeDataMissionIndex < 256)
                    {
                        cMissionSaveData downloadedMission = ((cSaveDataMissions)m_DownloadedSaveData).m_MissionsData[dl_activeDataMissionIndex];
                        cMissionSaveData currentMission = GetSaveData().m_MissionsData[cur_activeDataMissionIndex];

                        if (downloadedMission == null || currentMission == null)
                            break;
                        //Completion and reward collection override just the player count pushing
                        //the mission over the amount required and perhaps causing it to be uncomplete
                        //(which would be a shame if the player has already collected the reward)
                        bool bIsCurrentMissionComplete = currentMission.m_bComplete;
                        bool bIsDownloadedMissionComplete = downloadedMission.m_bComplete;
                        // Completion decides before counts, so a count difference never replaces a
                        // save on which this mission is already complete.
                        if(bIsCurrentMissionComplete != bIsDownloadedMissionComplete )
                        {
                            if (bIsDownloadedMissionComplete == true)
                            {
                                ReplaceSaveDataWithDownloadedData();
                                bMustLoad = true;
                                break;
                            }
                            else if (bIsCurrentMissionComplete == true)
                            {
                                // The local copy is complete and the download is not, so this slot
                                // gives no reason to replace; the next slot is checked.
                                continue;
                            }
                        }
                        else if (bIsCurrentMissionComplete == true && bIsDownloadedMissionComplete == true)
                        {
                            continue;
                        }

                        int downloadedCount = downloadedMission.m_iCount;
                        int currentCount = currentMission.m_iCount;

                        // Equal counts are not decisive; the next active slot is checked.
                        if (downloadedCount == currentCount)
                        {
                            continue;
                        }
                        else if (downloadedCount > currentCount)
                        {
                            ReplaceSaveDataWithDownloadedData();
                            bMustLoad = true;
                            break;
                        }
                        else
                        {
                            // Nevermind, keep current data..
                            break;
                        }
                    }
                }
            }

            if (bMustLoad)
            {
                Load();
            }

            // Keeps the player's score multiplier at least equal to the set number after a merge.
            // For example, set 4 with multiplier 2.5 raises the multiplier to 4.
            if (GetSaveData().m_CurrentSet > cSaveDataComponent_Player.GetInstance().GetSaveData().GetScoreMultiplier(false))
            {
                cSaveDataComponent_Player.GetInstance().GetSaveData().SetScoreMultiplier(GetSaveData().m_CurrentSet );
            }

			// Cleared so the same download is merged only once.
			m_HasDownloadedSaveData = false;
        }

        // Older saves may have no index array; it is rebuilt with every slot empty.
        if (GetSaveData().m_pActiveMissionIndexs == null)
        {
            GetSaveData().m_pActiveMissionIndexs = new int[MAX_ACTIVE_MISSIONS];
            for (int i = 0; i < GetSaveData().m_pActiveMissionIndexs.Length; ++i)
            {
                GetSaveData().m_pActiveMissionIndexs[i] = -1;
            }
        }

        // Set 0, for example after OnAcceptFBConflict, becomes 1 so that set 1 can be activated.
        if (GetSaveData().m_CurrentSet == 0)
            GetSaveData().m_CurrentSet = 1;
        

        
        // Runs whether or not a download was merged, filling any empty active slots from the
        // current set.
        ActivateGroup();
    }



    /// <summary>
    /// Each non-empty active slot gets the event, with the type passed along rather than checked
    /// here. SetCount defaults to -1 and additive to false.
    /// </summary>
    public void OnEvent(cMissionTypes.eMissionEventTypes MissionType, int SetCount = -1, bool additive = false)
    {
        //CHECK AGAINST ACTIVE MISSIONS
        for (int i = 0; i < MAX_ACTIVE_MISSIONS; ++i)
        {
            int index = GetSaveData().m_pActiveMissionIndexs[i];
            if (index == -1)
                continue;

            // The stored save-table index is used directly as a list index.
            cMission mission = m_Missions[index];
            mission.OnEvent(MissionType, SetCount, additive);
        }
    }

    /// <summary>
    /// Polled by UpdateMissions for every stat-based event type; each call walks the active slots
    /// once.
    /// </summary>
    public void CheckMissionsWithStat(cMissionTypes.eMissionEventTypes MissionType, cStatsEnum.eIntStats stat)
    {
        //CHECK AGAINST ACTIVE MISSIONS
        for (int i = 0; i < MAX_ACTIVE_MISSIONS; ++i)
        {
            int index = GetSaveData().m_pActiveMissionIndexs[i];
            if (index == -1)
                continue;

            cMission mission = m_Missions[index];
            mission.CheckMissionFromStat(MissionType, stat);
        }
    }

    /// <summary>
    /// Only active missions whose event type matches get their activation baseline reset.
    /// </summary>
    public void ResetMissionProgress(cMissionTypes.eMissionEventTypes MissionType)
    {
        //CHECK AGAINST ACTIVE MISSIONS
        for (int i = 0; i < MAX_ACTIVE_MISSIONS; ++i)
        {
            int index = GetSaveData().m_pActiveMissionIndexs[i];
            if (index == -1)
                continue;

            cMission mission = m_Missions[index];
            if(mission.IsEventType(MissionType))
            {
                mission.ResetAlltimeStartWhenActivated();
            }
        }
    }

    /// <summary>
    /// Reaches every loaded mission, not only the active ones, and then saves straight away.
    /// </summary>
    public void OnEndGame()
    {
        //LOOP THROUGH ALL MISSIONS
        for (int i = 0; i < m_Missions.Count; ++i )
        {
            //CALL ALL END MISSIONS
            m_Missions[i].OnEndGame();
        }

        //LETS SAVE OUT AS SOON AS A DISTANCE UPDATE IS RECORDED
        cSaveDataManager.GetInstance().SaveGame();
    }



    /// <summary>
    /// Counts complete missions among the non-empty active slots.
    /// </summary>
    public int GetActiveMissionsComplete()
    {
        int complete = 0;
        for (int i = 0; i < MAX_ACTIVE_MISSIONS; ++i)
        {
            int index = GetSaveData().m_pActiveMissionIndexs[i];
            if (index == -1)
                continue;

            if (m_Missions[index].IsComplete())
                ++complete;
        }
        return complete;
    }

    /// <summary>
    /// Empty slots are skipped, so with no active missions this returns true;
    /// CollectCompletedSetMissions checks the active count first for that reason.
    /// </summary>
    public bool AllActiveMissionsComplete()
    {
        for (int i = 0; i < MAX_ACTIVE_MISSIONS; ++i)
        {
            int index = GetSaveData().m_pActiveMissionIndexs[i];
            if (index == -1)
                continue;

            if (!m_Missions[index].IsComplete())
                return false;
        }
        return true;
    }

    /// <summary>
    /// Number of non-empty active slots, from 0 to MAX_ACTIVE_MISSIONS.
    /// </summary>
    public int GetActiveMissionCount()
    {
        int count = 0;
        for (int i = 0; i < MAX_ACTIVE_MISSIONS; ++i)
        {
            if (GetSaveData().m_pActiveMissionIndexs[i] == -1)
                continue;

            ++count;
        }
        return count;
    }



    /// <summary>
    /// Activation takes the first empty active slot, and if every slot is full nothing changes.
    /// Deactivation empties the first slot holding the ID. In both cases the resolved save index
    /// tells which mission gets SetActive.
    /// </summary>
    public void SetMissionActive(int ID, bool bActive)
    {
        if (GetSaveData() == null)
            return;

        int activeMissionIndex = -1;

        // IF WE'RE TRYING TO ACTIVATE A MISSION
        if (bActive)
        {
            for (int i = 0; i < MAX_ACTIVE_MISSIONS; ++i)
            {
                //FIND ANY EMPTY SLOTS FIRST
                if (GetSaveData().m_pActiveMissionIndexs[i] == -1)
                {
                    //SET THIS MISSION ID TO BE ACTIVATED AND
                    GetSaveData().SetActiveMissionID(i, ID);

                    //RETRIEVE THE INDEX
                    activeMissionIndex = GetSaveData().m_pActiveMissionIndexs[i];
                    break;
                }
            }
        }
        //IF WERE DE-ACTIVATING A MISSION
        else
        {
            for (int i = 0; i < MAX_ACTIVE_MISSIONS; ++i)
            {
                if (GetSaveData().GetActiveMissionID(i) == ID)
                {
                    // Read before the slot is cleared, since clearing sets the index to -1.
                    activeMissionIndex = GetSaveData().m_pActiveMissionIndexs[i];

                    GetSaveData().SetActiveMissionID(i, -1);
                    break;
                }
            }
        }
            //TELL THE FOUND INDEX TO ACTIVATE OF DEACTIVATE
            if (activeMissionIndex != -1 && m_Missions[activeMissionIndex] != null)
                m_Missions[activeMissionIndex].SetActive(bActive);
    }


    //THIS ONE LINKS THE SAVE DATA TO THE RUN-TIME DATA
    public void RefreshActiveMissionsFromSaveData()
    {
        // Marks the missions named by the saved slots as active without changing the slots
        // themselves.
        int index = -1;
        //SET ACTIVE MISSION
        for (int i = 0; i < MAX_ACTIVE_MISSIONS; ++i)
        {
            index = GetSaveData().m_pActiveMissionIndexs[i];
            // Indexes outside the current list, such as those left by a save that had more
            // missions, are skipped.
            if (index >= 0 && index < m_Missions.Count)
                m_Missions[index].SetActive(true);
        }
    }


    /// <summary>
    /// Goes through the list in order and offers each mission of this group to SetMissionActive.
    /// Only as many as there are empty slots are actually given one, but CheckIfComplete runs for
    /// every mission in the group.
    /// </summary>
    public void ActivateGroup(int Group)
    {
        //Activate every mission that belongs to this group
        if (m_Missions.Count > 0)
        {
            for (int i = 0; i < m_Missions.Count; i++)
            {
                if (m_Missions[i].GetGroup() == Group)
                {
                    SetMissionActive(m_Missions[i].GetID(), true);
                    m_Missions[i].CheckIfComplete();
                }
            }
        }
    }

    public void ActivateGroup()
    {
        // Uses the saved current set.
        ActivateGroup(GetSaveData().m_CurrentSet);
    }


    /// <summary>
    /// Collection is deferred to the next unpaused Update while no mission panel is open, but
    /// listeners are told at once.
    /// </summary>
    public void CollectCompletedMissionsDelayed()
    {
        m_UpdateTask |= eUpdateTask.CompletedMissions;
        OnMissionsChanged();
    }

    /// <summary>
    /// Advances only when at least one slot is active and every active mission is complete. It then
    /// collects rewards, raises the set and the multiplier, resets the mission-period stats, saves,
    /// and activates the next group. For example, set 2 with multiplier 3.0 and an increase of 1.0
    /// becomes set 3, with a popup reading Mission Set 2, Completed!, x4.
    /// </summary>
    public void CollectCompletedSetMissions()
    {
        //IF ALL ACTIVE MISSIONS ARE COMPLETE THEN START NEW MISSION SET
        if (GetActiveMissionCount() > 0 && AllActiveMissionsComplete())
        {
            for (int i = 0; i < MAX_ACTIVE_MISSIONS; i++)
            {
                cMission mission = GetActiveMission(i);
                if (mission != null)
                {
                    // Already known true by the check above; the mission is still checked again
                    // before its reward is collected.
                    if (mission.IsComplete())
                    {
                        mission.CollectReward();
                    }
                }
            }
            // Incremented before the save and before activating the next group, so both use the
            // new set.
            GetSaveData().m_CurrentSet++;
            
            float multiplier = cSaveDataComponent_Player.GetInstance().GetSaveData().GetScoreMultiplier(false);
            cSaveDataComponent_Player.GetInstance().GetSaveData().SetScoreMultiplier(multiplier + m_ScoreMultiplierIncrease);

            // m_CurrentSet-1 is the set just finished, and the multiplier shown is the value that
            // was just stored.
            cNotificationManager.GetInstance().AddNewMissionSetCompletePopup( "Mission Set " + (GetSaveData().m_CurrentSet-1).ToString(), "Completed!",  "x" + (multiplier+ m_ScoreMultiplierIncrease).ToString());

            // These four calls run before the mission-period stats are reset below.
            cGameManager.GetInstance().GadgetUsedStats();
            cGameManager.GetInstance().GemCollectedStats();
            cGameManager.GetInstance().SlidStats();
            cGameManager.GetInstance().JumpedStats();

            cSaveDataComponent_Stats.GetInstance().ResetToDefault(cStatsEnum.eStatPeriod.STATPERIOD_MISSION_STATS);

            cGameManager.GetInstance().ResetMissionDistances();

            // Saves the advanced set before its missions are activated.
            cSaveDataManager.GetInstance().SaveGame();

            GetInstance().ActivateGroup(GetSaveData().m_CurrentSet);
        }
        // Fires whether or not the set advanced.
        OnMissionsChanged();
    }

    /// <summary>
    /// activeIndex must be 0..MAX_ACTIVE_MISSIONS-1. Returns null for an empty slot or when no save
    /// data exists.
    /// </summary>
    public cMission GetActiveMission(int activeIndex)
    {
        if (GetSaveData() == null)
            return null;

        int index = GetSaveData().m_pActiveMissionIndexs[activeIndex];
        if (index != -1)
            return m_Missions[index];

        return null;
    }

    /// <summary>
    /// Completes the mission only if it holds an active slot, then saves; otherwise nothing
    /// happens.
    /// </summary>
    public void ForceCompleteMission(int ID, double price = 0.0)
    {
        int index = GetSaveData().GetActiveIndexFromID(ID);

        if (index != -1)
        {
            m_Missions[index].Complete(true, price);
            cSaveDataManager.GetInstance().SaveGame();
        }
    }

    /// <summary>
    /// Searches only the active slots, so an inactive mission's ID returns null.
    /// </summary>
    public cMission GetMissionFromID( int ID )
    {
        int index = GetSaveData().GetActiveIndexFromID(ID);
    
        if (index != -1)
            return m_Missions[index];
        
        return null;
    }

    /// <summary>
    /// Picks uniformly among the active missions that are not complete, and returns null when there
    /// are none.
    /// </summary>
    public cMission GetRandomActiveMission()
    {
        List<cMission> uncompleteMissions = new List<cMission>();

        //Fill a list of incompleted active missions
        for (int i = 0; i < MAX_ACTIVE_MISSIONS; ++i)
        {
            cMission mission  = GetActiveMission(i);
            if (mission != null && !mission.IsComplete())
                uncompleteMissions.Add(mission);
        }
        
        if (uncompleteMissions.Count > 0)
        {
            //Pick a random mission that is not complete
            // The int overload of Random.Range excludes its maximum, so the pick stays within
            // 0..Count-1.
            int index = UnityEngine.Random.Range(0, uncompleteMissions.Count);
            return uncompleteMissions[index];
        }

        return null;
    }
    public int GetTotalNumberOfMissions()
    {
        return m_Missions.Count;
    }
    /// <summary>
    /// Counts across every loaded mission, active or not.
    /// </summary>
    public int GetTotalCompletedMissions()
    {
        int count = 0;
        for (int i = 0; i < m_Missions.Count; ++i)
        {
            if (m_Missions[i].IsComplete())
                ++count;
        }
        return count;
    }
    /// <summary>
    /// Divides by the slot count, not by the number of filled slots. For example, 2 complete out of
    /// 3 slots gives about 66.7.
    /// </summary>
    public float GetPercentageOfActiveMissionsComplete()
    {
        int activeMissionsComplete = GetActiveMissionsComplete();
        return ((float)activeMissionsComplete / (float)MAX_ACTIVE_MISSIONS) * 100.0f;
    }



    /// <summary>
    /// Re-sends the ownership events each time the check runs; whether a repeat changes progress is
    /// up to cMission.
    /// </summary>
    void checkCharacterPurchaseMissions()
    {
        if (cCharacterManager.GetInstance().IsACharacterOwned())
            OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_UNLOCKED_A_CHARACTER, 1, false);


        if (cCharacterManager.GetInstance().AreAllMainCharactersOwned())
            OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_UNLOCK_ALL_CHARACTERS, 1, false);
    }

    /// <summary>
    /// Accumulates across calls: the two "a gadget" flags only ever become true and the two "all
    /// gadgets" flags only ever become false. An empty current upgrade counts as not upgraded, and
    /// full upgrade is read from lastItemInCat.
    /// </summary>
    private void checkCurrentUpgrade(string firstItemInCat, string lastItemInCat, ref Boolean upgradedAGadget, ref Boolean upgradedAGadgetToMax, ref Boolean upgradedAllGadgets, ref Boolean upgradedAllGadgetsToMax)
    {
        string currentUpgrade = cFatStoreManager.GetInstance().GetVirtualGoodCurrentUpgrade(firstItemInCat);
        if (string.IsNullOrEmpty(currentUpgrade)) upgradedAllGadgets = false;
        else upgradedAGadget = true;

        if (cFatStoreManager.GetInstance().IsVirtualGoodFullyUpgraded(lastItemInCat)) upgradedAGadgetToMax = true;
        else    upgradedAllGadgetsToMax = false;
    }

    void checkGadgetMissions()
    {
        // The "all" flags start true and the "a gadget" flags start false, so each gadget checked
        // can only clear or set them.
        Boolean upgradedAGadget = false;
        Boolean upgradedAllGadgets = true;
        Boolean upgradedAGadgetToMax = false;
        Boolean upgradedAllGadgetsToMax = true;
        // Each of the five gadgets passes the same item name as both the first and the last item
        // of its category.
        checkCurrentUpgrade("Upgrade_Jetpack",  "Upgrade_Jetpack"         ,ref upgradedAGadget, ref upgradedAGadgetToMax, ref upgradedAllGadgets, ref upgradedAllGadgetsToMax);
        checkCurrentUpgrade("Upgrade_Magnet",   "Upgrade_Magnet"          , ref upgradedAGadget, ref upgradedAGadgetToMax, ref upgradedAllGadgets, ref upgradedAllGadgetsToMax);
        checkCurrentUpgrade("Upgrade_Slowmo",   "Upgrade_Slowmo"          , ref upgradedAGadget, ref upgradedAGadgetToMax, ref upgradedAllGadgets, ref upgradedAllGadgetsToMax);
        checkCurrentUpgrade("Upgrade_Cloak",    "Upgrade_Cloak"           , ref upgradedAGadget, ref upgradedAGadgetToMax, ref upgradedAllGadgets, ref upgradedAllGadgetsToMax);
        checkCurrentUpgrade("Upgrade_Multiplier_Gadget", "Upgrade_Multiplier_Gadget", ref upgradedAGadget, ref upgradedAGadgetToMax, ref upgradedAllGadgets, ref upgradedAllGadgetsToMax);

        if (upgradedAGadget)
            cAchievementManager.GetInstance().SetAchievementProgress(cAchievements.eAchievements.ACHIEVEMENT_TECH_ENHANCEMENT, 1.0f, true);

        if (upgradedAllGadgets)
            OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_UPGRADE_ALL_GADGETS, 1, false);

        if (upgradedAGadgetToMax)
        {
            OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_MAX_UPGRADE_A_GADGET, 1, false); 
            cAchievementManager.GetInstance().SetAchievementProgress(cAchievements.eAchievements.ACHIEVEMENT_FULLY_EQUIPPED, 1.0f, true);
        }
        // When every gadget is fully upgraded, the three lesser gadget events are sent as well, so
        // missions of those types also receive it.
        if (upgradedAllGadgetsToMax)
        {
            OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_MAX_UPGRADE_ALL_GADGETS, 1, false);
            OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_UPGRADE_A_GADGET, 1, false);
            OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_MAX_UPGRADE_A_GADGET, 1, false);
            OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_UPGRADE_ALL_GADGETS, 1, false);
        }
    }

    /// <summary>
    /// Calls UpdateMissions by name at once and then every 0.5 seconds until EndMissionCheck;
    /// renaming that method would silently stop the polling.
    /// </summary>
    public void BeginMissionCheck()
    {
        // Start Mission Checking
        InvokeRepeating("UpdateMissions", 0.0f, .5f);
    }

    /// <summary>
    /// CancelInvoke with no arguments stops every Invoke on this component, not only the mission
    /// polling.
    /// </summary>
    public void EndMissionCheck()
    {
        // Stop Mission Checking
        CancelInvoke();
    }

    /// <summary>
    /// Clears m_bStartedMidGame on every loaded mission, active or not.
    /// </summary>
    public void TellMissionsFinished()
    {
        for (int i = 0; i < m_Missions.Count; i++)
        {
          
            m_Missions[i].m_bStartedMidGame = false;
        }
    }

    /// <summary>
    /// Polls one stat for each stat-based mission type; each line walks the active slots, and
    /// missions of other types receive the call too.
    /// </summary>
    public void UpdateMissions()
    {
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_POINTS, cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE, cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_JUNGLE, cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_JUNGLE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_BASE, cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_BASE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_TOWN, cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_TOWN);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_SNOW, cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_SNOW);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_GADGETS, cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GADGETS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_GEMS, cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_GEMS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_JUMPING, cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_JUMPING);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DISTANCE_NO_SLIDING, cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_SLIDING); 
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS, cStatsEnum.eIntStats.INTSTAT_GEMS_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_WITH_MAGNET, cStatsEnum.eIntStats.INTSTAT_GEMS_WITH_MAGNET);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_JUNGLE, cStatsEnum.eIntStats.INTSTAT_GEMS_JUNGLE_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_BASE, cStatsEnum.eIntStats.INTSTAT_GEMS_BASE_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_TOWN, cStatsEnum.eIntStats.INTSTAT_GEMS_TOWN_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_SNOW, cStatsEnum.eIntStats.INTSTAT_GEMS_SNOW_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_WHITE, cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_WHITE_JUNGLE, cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_JUNGLE_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_WHITE_BASE, cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_BASE_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_WHITE_TOWN, cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_TOWN_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_WHITE_SNOW, cStatsEnum.eIntStats.INTSTAT_GEMS_WHITE_SNOW_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_BLUE, cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_BLUE_JUNGLE, cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_JUNGLE_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_BLUE_BASE, cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_BASE_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_BLUE_TOWN, cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_TOWN_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_BLUE_SNOW, cStatsEnum.eIntStats.INTSTAT_GEMS_BLUE_SNOW_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_RED, cStatsEnum.eIntStats.INTSTAT_GEMS_RED_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_RED_JUNGLE, cStatsEnum.eIntStats.INTSTAT_GEMS_RED_JUNGLE_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_RED_BASE, cStatsEnum.eIntStats.INTSTAT_GEMS_RED_BASE_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_RED_TOWN, cStatsEnum.eIntStats.INTSTAT_GEMS_RED_TOWN_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_GEMS_RED_SNOW, cStatsEnum.eIntStats.INTSTAT_GEMS_RED_SNOW_COLLECTED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_CONTINUE_GAME, cStatsEnum.eIntStats.INTSTAT_CONTINUES_USED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_BOOST_JETPACK, cStatsEnum.eIntStats.INTSTAT_BOOST_JETPACKS_USED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_BOOST_MAGNET, cStatsEnum.eIntStats.INTSTAT_BOOST_MAGNET_USED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_BOOST_SLOMO, cStatsEnum.eIntStats.INTSTAT_BOOST_SLOMO_USED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_BOOST_CLOAK, cStatsEnum.eIntStats.INTSTAT_BOOST_CLOAK_USED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SHOOT, cStatsEnum.eIntStats.INTSTAT_SHOTS_FIRED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_AIRDROP, cStatsEnum.eIntStats.INTSTAT_AIRDROPS_USED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_AIRDROP_JUNGLE, cStatsEnum.eIntStats.INTSTAT_AIRDROPS_JUNGLE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_AIRDROP_TOWN, cStatsEnum.eIntStats.INTSTAT_AIRDROPS_TOWN);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_AIRDROP_SNOW, cStatsEnum.eIntStats.INTSTAT_AIRDROPS_SNOW);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_START_FROM_JUNGLE, cStatsEnum.eIntStats.INTSTAT_STARTING_AREA_JUNGLE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_START_FROM_TOWN, cStatsEnum.eIntStats.INTSTAT_STARTING_AREA_TOWN);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_START_FROM_SNOW, cStatsEnum.eIntStats.INTSTAT_STARTING_AREA_SNOW);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_COMPLETE_AREA_JUNGLE, cStatsEnum.eIntStats.INTSTAT_AREA_COMPLETED_JUNGLE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_COMPLETE_AREA_BASE, cStatsEnum.eIntStats.INTSTAT_AREA_COMPLETED_BASE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_COMPLETE_AREA_TOWN, cStatsEnum.eIntStats.INTSTAT_AREA_COMPLETED_TOWN);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_COMPLETE_AREA_SNOW, cStatsEnum.eIntStats.INTSTAT_AREA_COMPLETED_SNOW);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_BASES_DESTROYED, cStatsEnum.eIntStats.INTSTAT_BASES_DESTROYED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP, cStatsEnum.eIntStats.INTSTAT_JUMP);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP_LEFT_LANE, cStatsEnum.eIntStats.INTSTAT_JUMP_LEFT_LANE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP_MIDDLE_LANE, cStatsEnum.eIntStats.INTSTAT_JUMP_MIDDLE_LANE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP_RIGHT_LANE, cStatsEnum.eIntStats.INTSTAT_JUMP_RIGHT_LANE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP_JUNGLE_BARRELS, cStatsEnum.eIntStats.INTSTAT_JUMP_JUNGLE_BARRELS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP_JUNGLE_WOODEN_BARRIERS, cStatsEnum.eIntStats.INTSTAT_JUMP_JUNGLE_WOODEN_BARRIERS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP_BASE_LASERS, cStatsEnum.eIntStats.INTSTAT_JUMP_BASE_LASERS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP_BASE_DANGER_BARRIERS, cStatsEnum.eIntStats.INTSTAT_JUMP_BASE_DANGER_BARRIERS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP_TOWN_ROADBLOCKS, cStatsEnum.eIntStats.INTSTAT_JUMP_TOWN_ROADBLOCKS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP_TOWN_METAL_BARRIERS, cStatsEnum.eIntStats.INTSTAT_JUMP_TOWN_METAL_BARRIERS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP_SNOW_FENCES, cStatsEnum.eIntStats.INTSTAT_JUMP_SNOW_FENCES);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_JUMP_SNOW_DANGER_BARRIERS, cStatsEnum.eIntStats.INTSTAT_JUMP_SNOW_DANGER_BARRIERS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE, cStatsEnum.eIntStats.INTSTAT_SLIDE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_LEFT_LANE, cStatsEnum.eIntStats.INTSTAT_SLIDE_LEFT_LANE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_MIDDLE_LANE, cStatsEnum.eIntStats.INTSTAT_SLIDE_MIDDLE_LANE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_RIGHT_LANE, cStatsEnum.eIntStats.INTSTAT_SLIDE_RIGHT_LANE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_TIME, cStatsEnum.eIntStats.INTSTAT_HIGH_TIME_SLIDING);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_JUNGLE_TREES, cStatsEnum.eIntStats.INTSTAT_SLIDE_JUNGLE_TREES);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_JUNGLE_WOODEN_BARRIER, cStatsEnum.eIntStats.INTSTAT_SLIDE_JUNGLE_WOODEN_BARRIER);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_BASE_DOORS, cStatsEnum.eIntStats.INTSTAT_SLIDE_BASE_DOORS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_BASE_DANGER_BARRIERS, cStatsEnum.eIntStats.INTSTAT_SLIDE_BASE_DANGER_BARRIERS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_TOWN_TRUCKS, cStatsEnum.eIntStats.INTSTAT_SLIDE_TOWN_TRUCKS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_TOWN_METAL_BARRIERS, cStatsEnum.eIntStats.INTSTAT_SLIDE_TOWN_METAL_BARRIERS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_SNOW_CABLECAR, cStatsEnum.eIntStats.INTSTAT_SLIDE_SNOW_CABLECAR);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SLIDE_SNOW_DANGER_BARRIERS, cStatsEnum.eIntStats.INTSTAT_SLIDE_SNOW_DANGER_BARRIERS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DODGE_BASE_LAVA_PILLARS, cStatsEnum.eIntStats.INTSTAT_DODGE_BASE_LAVA_PILLARS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_DODGE_BASE_FALLING_ROCKS, cStatsEnum.eIntStats.INTSTAT_DODGE_BASE_FALLING_ROCKS);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_AGENT_DASH, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_AGENT_DASH);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_DR_QUANTUM_FINGER, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_DR_QUANTUM_FINGER);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_GOODTUG, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GOODTUG);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_GOODTUG_CATSUIT, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GOODTUG_CATSUIT);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_GOODTUG_FLYING, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GOODTUG_FLYING);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_GOODTUG_GROOVY, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GOODTUG_GROOVY);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_GOODTUG_SWIMSUIT, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GOODTUG_SWIMSUIT);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_GROOVY_DASH, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_GROOVY_DASH);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_TACTICALTURTLENECK_DASH, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_TACTICALTURTLENECK_DASH);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_TUXEDO_DASH, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_TUXEDO_DASH);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_VISCOUNT_VOODOO, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USED_VISCOUNT_VOODOO);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_BOBAJOB, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USE_BOBAJOB);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_DASH_JR, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USE_DASH_JR);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_JAWBONE, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USE_JAWBONE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_RILEY, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USE_RILEY); 
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_USE_CHARACTER_THE_QUEEN, cStatsEnum.eIntStats.INTSTAT_CHARACTER_USE_THE_QUEEN);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SMASH_CRATES, cStatsEnum.eIntStats.INTSTAT_CRATES_SMASHED);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SMASH_CRATES_JUNGLE, cStatsEnum.eIntStats.INTSTAT_CRATES_SMASHED_JUNGLE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SMASH_CRATES_BASE, cStatsEnum.eIntStats.INTSTAT_CRATES_SMASHED_BASE);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SMASH_CRATES_TOWN, cStatsEnum.eIntStats.INTSTAT_CRATES_SMASHED_TOWN);
        CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SMASH_CRATES_SNOW, cStatsEnum.eIntStats.INTSTAT_CRATES_SMASHED_SNOW);

    }
}
