/*
 * Each public method records a visit to one store page. It increments that page's integer stat for
 * all periods, then asks the mission manager to check missions for the matching event using the
 * same stat. The increment comes first, so the mission check runs after the new count is stored.
 * The event enum and the stat enum spell some names differently, for example CHARACTER_SELECT and
 * CHARACTERSELECT. Each pairing is therefore matched by hand, and a new page needs both an event
 * value and a stat value.
 */
using UnityEngine;

public class cStorePageStats : MonoBehaviour
{
    public void EnterDealsPage()
    {
        cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_VISIT_STORE_PAGE_DEALS);

        cMissionManager.GetInstance().CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_VISIT_STORE_PAGE_DEALS, cStatsEnum.eIntStats.INTSTAT_VISIT_STORE_PAGE_DEALS);
    }

    public void EnterGoodiesPage()
    {
        cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_VISIT_STORE_PAGE_GOODIES);

        cMissionManager.GetInstance().CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_VISIT_STORE_PAGE_GOODIES, cStatsEnum.eIntStats.INTSTAT_VISIT_STORE_PAGE_GOODIES);
    }

    public void EnterCharacterSelect()
    {
        cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_VISIT_STORE_PAGE_CHARACTERSELECT);

        // The mission event here pairs with the visit stat used on the line above, even though the
        // two names are spelled differently.
        cMissionManager.GetInstance().CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_VISIT_STORE_PAGE_CHARACTER_SELECT, cStatsEnum.eIntStats.INTSTAT_VISIT_STORE_PAGE_CHARACTERSELECT);
    }

    public void EnterGadgets()
    {
        cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_VISIT_STORE_PAGE_GADGETS);

        cMissionManager.GetInstance().CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_VISIT_STORE_PAGE_GADGETS, cStatsEnum.eIntStats.INTSTAT_VISIT_STORE_PAGE_GADGETS);
    }

    public void EnterStartingAreas()
    {
        cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_VISIT_STORE_PAGE_STARTINGAREAS);

        cMissionManager.GetInstance().CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_VISIT_STORE_PAGE_STARTING_AREAS, cStatsEnum.eIntStats.INTSTAT_VISIT_STORE_PAGE_STARTINGAREAS);
    }
}
