/*
 * Keeps integer statistics in a grid of periods by stat index and exposes them through one
 * scene-persistent component. The nested cSaveDataStats stores one int per period and stat and
 * bounds-checks against cStatsEnum counts. It builds increments and best-value updates from
 * GetIntStat followed by SetIntStat. The component wraps these in enum-typed methods that skip
 * work when no save data is set, and mirrors current-game updates into the cumulative current-run
 * period. It also turns totals into text buckets, uploads all-time values as a list, merges
 * downloads by keeping the larger value, and clears everything when a Facebook account conflict is
 * accepted.
 */
using ElneRex.FFSocial;
using ElneRex.SaveData;
using System;
using System.Collections.Generic;
using UnityEngine;

public class cSaveDataComponent_Stats : cSaveDataComponent
{
    [Serializable]
    public class cSaveDataStats : ElneRex.SaveData.cSaveDataComponent.cSaveData
    {
        /// <summary>
        /// Row width of the grid; only indices below INTSTAT_COUNT are read or written, so this
        /// must stay at least that large.
        /// </summary>
        private const int m_NumStats = 255;
        /// <summary>
        /// Number of period rows; the all-period loops run to STATPERIOD_COUNT, which must not
        /// exceed this.
        /// </summary>
        private const int m_NumPeriods = 3;

        /// <summary>
        /// Indexed as [period, stat]; every entry starts at 0 after construction or reset.
        /// </summary>
        [SerializeField]
        private int[,] m_Statsq = new int[m_NumPeriods, m_NumStats];

        public cSaveDataStats()
        {
            ResetAll();
        }

        public void ResetAll()
        {
            for (int i = 0; i < m_NumPeriods; i++)
            {
                ResetToDefault(i);
            }
        }

        /// <summary>
        /// Zeroes one period row; period is not range-checked here, so it must be 0 to 2.
        /// </summary>
        public void ResetToDefault(int period)
        {
            for (int i = 0; i < m_NumStats; i++)
            {
                m_Statsq[period, i] = 0;
            }
        }

        /// <summary>
        /// Ignores stat indices outside the enum, but the period is used unchecked and must be a
        /// valid row.
        /// </summary>
        public void SetIntStat(int intStat, int period, int statValue)
        {
            if (intStat >= 0 && intStat < (int)cStatsEnum.eIntStats.INTSTAT_COUNT)
            {
                m_Statsq[period, intStat] = statValue;
            }
        }

        public void SetIntStatAllPeriods(int intStat, int statValue)
        {
            if (intStat >= 0 && intStat < (int)cStatsEnum.eIntStats.INTSTAT_COUNT)
            {
                for (int i = 0; i < (int)cStatsEnum.eStatPeriod.STATPERIOD_COUNT; i++)
                {
                    m_Statsq[i, intStat] = statValue;
                }
            }
        }

        /// <summary>
        /// An imported value is written into every period.
        /// </summary>
        public void SetIntStatFromPreviousSaveData(int intStat, int statValue)
        {
            if (intStat >= 0 && intStat < (int)cStatsEnum.eIntStats.INTSTAT_COUNT)
            {
                SetIntStatAllPeriods(intStat, statValue);
            }
        }

        /// <summary>
        /// Read-modify-write: an out-of-range stat reads as 0 and the write is dropped. Example: a
        /// stored 10 plus 3 stores 13.
        /// </summary>
        public void IncrementStat(int intStat, int period, int amount)
        {
            int TempStat = GetIntStat(intStat, period);
            TempStat += amount;
            SetIntStat(intStat, period, TempStat);
        }

        public void IncrementStatAllPeriods(int intStat, int amount)
        {
            for (int i = 0; i < (int)cStatsEnum.eStatPeriod.STATPERIOD_COUNT; i++)
            {
                IncrementStat(intStat, i, amount);
            }
        }

        /// <summary>
        /// With high true the largest value is kept, with high false the smallest, and only a
        /// strict improvement writes and returns true. Example: stored 40 and amount 55 in high
        /// mode give 55 and true, while low mode changes nothing. Since reset values are 0, low
        /// mode only replaces a fresh entry with a negative amount.
        /// </summary>
        public bool SetMaxScore(int intStat, int period, int amount, bool high)
        {
            int TempStat = GetIntStat(intStat, period);
            if ((high && amount > (TempStat)) || (!high && amount < (TempStat)))
            {
                SetIntStat(intStat, period, amount);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every period is tried, with no early exit, and the result is true if any period changed.
        /// </summary>
        public bool SetMaxScoreCheckAllPeriods(int intStat, int amount, bool high)
        {
            bool SetNow = false;
            for (int i = 0; i < (int)cStatsEnum.eStatPeriod.STATPERIOD_COUNT; i++)
            {
                if (SetMaxScore(intStat, i, amount, high))
                {
                    SetNow = true;
                }
            }
            return SetNow;
        }

        /// <summary>
        /// Bounds-checks everything: a null grid, a bad period or a bad stat all return 0.
        /// </summary>
        public int GetIntStat(int intStat, int period)
        {
            if (m_Statsq != null && period >= 0 && period < (int)cStatsEnum.eStatPeriod.STATPERIOD_COUNT && intStat >= 0 && intStat < (int)cStatsEnum.eIntStats.INTSTAT_COUNT)
            {
                return m_Statsq[period, intStat];
            }
            return 0;
        }
    }

    private static cSaveDataComponent_Stats m_sInstance = null;
    /// <summary>
    /// Same single-instance pattern as the player component: the first instance persists with fresh
    /// stats, and later copies destroy their GameObject.
    /// </summary>
    private void Awake()
    {
        if (m_sInstance == null)
        {
            DontDestroyOnLoad(gameObject);

            m_sInstance = this;

            //Create the 'working' save data
            m_SaveData = new cSaveDataStats();
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    public static cSaveDataComponent_Stats GetInstance()
    {
        return m_sInstance;
    }

    /// <summary>
    /// Any object other than a cSaveDataStats makes the cast throw.
    /// </summary>
    public override void ObjectToSaveData(object obj)
    {
        m_SaveData = (cSaveDataStats)obj;
    }

    public void ResetAll()
    {
        if (m_SaveData != null)
        {
            ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).ResetAll();
        }
    }

    public void ResetToDefault(cStatsEnum.eStatPeriod period)
    {
        if (m_SaveData != null)
        {
            ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).ResetToDefault((int)period);
        }
    }

    public void SetStat(cStatsEnum.eIntStats intStat, cStatsEnum.eStatPeriod period, int amount)
    {
        if (m_SaveData != null)
        {
            ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).SetIntStat((int)intStat, (int)period, amount);
        }
    }

    public void SetStatAllPeriods(cStatsEnum.eIntStats intStat, int amount)
    {
        if (m_SaveData != null)
        {
            ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).SetIntStatAllPeriods((int)intStat, amount);
        }
    }

    /// <summary>
    /// A current-game increment is also added to the cumulative current-run period, so both totals
    /// move together.
    /// </summary>
    public void IncrementStat(cStatsEnum.eIntStats intStat, cStatsEnum.eStatPeriod period, int amount = 1)
    {
        if (m_SaveData != null)
        {
            ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).IncrementStat((int)intStat, (int)period, amount);
            if (period == cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME)
            {
                ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).IncrementStat((int)intStat, (int)cStatsEnum.eStatPeriod.STATPERIOD_CUMULATIVE_CURRENT_RUN, amount);
            }
        }
    }

    public void IncrementStatAllPeriods(cStatsEnum.eIntStats intStat, int amount = 1)
    {
        if (m_SaveData != null)
        {
            ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).IncrementStatAllPeriods((int)intStat, amount);
        }
    }

    /// <summary>
    /// For the current game, the cumulative current-run period is checked too, but the return value
    /// reports only the requested period.
    /// </summary>
    public bool HighScoreStat(cStatsEnum.eIntStats intStat, cStatsEnum.eStatPeriod period, int amount)
    {
        if (m_SaveData != null)
        {
            if (period == cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME)
            {
                ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).SetMaxScore((int)intStat, (int)cStatsEnum.eStatPeriod.STATPERIOD_CUMULATIVE_CURRENT_RUN, amount, true);
            }
            return ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).SetMaxScore((int)intStat, (int)period, amount, true);
        }
        return false;
    }

    /// <summary>
    /// The cumulative current-run period is updated as a low score too.
    /// </summary>
    public bool LowScoreStat(cStatsEnum.eIntStats intStat, cStatsEnum.eStatPeriod period, int amount)
    {
        if (m_SaveData != null)
        {
            if (period == cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME)
            {
                ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).SetMaxScore((int)intStat, (int)cStatsEnum.eStatPeriod.STATPERIOD_CUMULATIVE_CURRENT_RUN, amount, false);
            }
            return ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).SetMaxScore((int)intStat, (int)period, amount, false);
        }
        return false;
    }

    public bool HighScoreStatCheckAllPeriods(cStatsEnum.eIntStats intStat, int amount)
    {
        if (m_SaveData != null)
        {
            return ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).SetMaxScoreCheckAllPeriods((int)intStat, amount, true);
        }
        return false;
    }

    public bool LowScoreStatCheckAllPeriods(cStatsEnum.eIntStats intStat, int amount)
    {
        if (m_SaveData != null)
        {
            return ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).SetMaxScoreCheckAllPeriods((int)intStat, amount, false);
        }
        return false;
    }

    public int GetIntStat(cStatsEnum.eIntStats intStat, cStatsEnum.eStatPeriod period)
    {
        if (m_SaveData != null)
        {
            return ((cSaveDataComponent_Stats.cSaveDataStats)m_SaveData).GetIntStat((int)intStat, (int)period);
        }
        return 0;
    }

    /// <summary>
    /// Treats the all-time total as seconds and returns the label for the first bound it is below.
    /// The label list has one more entry than the bounds, so a value past every bound gets "3+
    /// days". Example: 100 is first below 120 at index 3, giving "1-2 mins", and exactly 60 lands
    /// there too.
    /// </summary>
    public string GetTimePlayedCategory()
    {
        int timePlayed = (m_SaveData as cSaveDataComponent_Stats.cSaveDataStats).GetIntStat((int)cStatsEnum.eIntStats.INTSTAT_TOTAL_TIME_PLAYED, (int)cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME);
        int[] timeCategoryArr = { 15, 30, 60, 2 * 60, 3 * 60, 4 * 60, 5 * 60, 10 * 60, 15 * 60, 20 * 60, 30 * 60, 45 * 60, 60 * 60, 2 * 60 * 60, 4 * 60 * 60, 6 * 60 * 60, 8 * 60 * 60, 10 * 60 * 60, 15 * 60 * 60, 20 * 60 * 60, 24 * 60 * 60, 2 * 24 * 60 * 60, 3 * 24 * 60 * 60 };
        string[] timeCategoryStrings = { "< 15 seconds", "15-30 seconds", "30-60 seconds", "1-2 mins", "2-3 mins", "3-4 mins", "4-5 mins", "5-10 mins", "10-15 mins", "15-20 mins", "20-30 mins", "30-45 mins", "45-60 mins", "1-2 hours", "2-4 hours", "4-6 hours", "6-8 hours", "8-10 hours", "10-15 hours", "15-20 hours", "20-24 hours", "1-2 days", "2-3 days", "3+ days" };
        int index = 0;
        for (; index < timeCategoryArr.Length; index++)
        {
            if (timePlayed < timeCategoryArr[index])
            {
                break;
            }
        }

        return timeCategoryStrings[index];
    }

    /// <summary>
    /// Buckets this game's metres run. Example: 1200 gives "1000m - 1500m". An index of 23, meaning
    /// 100000 or over, gives "100000m +".
    /// </summary>
    public string GetDistanceRunCategory()
    {
        // Reads the current-game distance, not the all-time total.
        int distance = (m_SaveData as cSaveDataComponent_Stats.cSaveDataStats).GetIntStat((int)cStatsEnum.eIntStats.INTSTAT_METRES_RUN, (int)cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);
        int[] distanceCategory = { 100, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 5000, 6000, 8000, 10000, 15000, 20000, 30000, 40000, 50000, 60000, 70000, 80000, 90000, 100000 };
        int index = 0;
        for (; index < distanceCategory.Length; index++)
        {
            if (distance < distanceCategory[index])
            {
                break;
            }
        }

        string resultCategory = string.Empty;
        // Example: 50 stops at index 0 and gives "< 100m", and exactly 100 gives index 1 and "100m
        // - 250m", so each lower bound is inclusive.
        if (index == 0)
        {
            resultCategory = "< " + distanceCategory[index].ToString() + "m";
        }
        else if (index >= distanceCategory.Length)
        {
            resultCategory = distanceCategory[distanceCategory.Length - 1].ToString() + "m +";
        }
        else
        {
            resultCategory = distanceCategory[index - 1].ToString() + "m - " + distanceCategory[index].ToString() + "m";
        }

        return resultCategory;
    }

    /// <summary>
    /// Only the surviving instance subscribes, and on an accepted conflict every period of every
    /// stat is zeroed.
    /// </summary>
    private void Start()
    {
        cFacebookManager.OnFBConflictContinue += OnAcceptFBConflict;
    }

    public void OnAcceptFBConflict()
    {
        ResetAll();
    }

    /// <summary>
    /// Uploads the all-time value of each stat, in enum order, as one list under m_DBSyncKey;
    /// dict.Add throws if that key is already present.
    /// </summary>
    protected override void ProcessDBSyncForUpload(Dictionary<string, object> dict)
    {
        List<int> stats = new List<int>();
        stats.Capacity = (int)cStatsEnum.eIntStats.INTSTAT_COUNT;
        for (cStatsEnum.eIntStats i = 0; i < cStatsEnum.eIntStats.INTSTAT_COUNT; i++)
        {
            stats.Add(GetIntStat(i, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME));
        }

        dict.Add(m_DBSyncKey, stats);
    }

    /// <summary>
    /// Merges a downloaded list item by item, keeping whichever of the remote and local all-time
    /// values is larger, so a download never lowers a local stat. Convert.ToInt32 accepts boxed
    /// integer or floating values. Example: local 12 and remote 9 stays 12.
    /// </summary>
    protected override void ProcessDBSyncForDownload(Dictionary<string, object> dict)
    {
        if(dict != null && dict.ContainsKey(m_DBSyncKey))
        {
            List<object> stats = (List<object>)dict[m_DBSyncKey];
            if (stats != null)
            {
                // Loops over the remote count. Entries beyond INTSTAT_COUNT read as 0 locally and
                // their writes are ignored by SetIntStat, while a shorter list leaves the
                // remaining stats untouched.
                for(cStatsEnum.eIntStats i = 0; i < (cStatsEnum.eIntStats)stats.Count; i++ )
                {
                    int localStat = GetIntStat(i, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME);
                    int remoteStat = System.Convert.ToInt32(stats[(int)i]);

                    if (remoteStat > localStat)
                    {
                        SetStat(i, cStatsEnum.eStatPeriod.STATPERIOD_ALL_TIME, remoteStat);
                    }
                }
            }
        }
    }
}
