using UnityEngine;

//Derived from list of achievements in ach definition xml (actually enumerated in strAchievementIDs[])
public class cAchievements
{
    /// <summary>
    /// Indexed by eAchievements value, so entry order must follow the enum. One extra entry past
    /// ACHIEVEMENT_COUNT holds "invalid".
    /// </summary>
    public static string[] achievementIDs = new string[(int)eAchievements.ACHIEVEMENT_COUNT + 1] //Last element is always "invalid"
    {
        //Achievements marked as "O" in the current android version are listed here.
		"CgkIt5KxkKEaEAIQAQ" ,	//Oh Burn
		"CgkIt5KxkKEaEAIQAg" ,	//Multiplying
		"CgkIt5KxkKEaEAIQAw" ,	//Jumping Jacks
		"CgkIt5KxkKEaEAIQBA" ,	//Lumberjack
		"CgkIt5KxkKEaEAIQBQ" ,	//Kudos
		"CgkIt5KxkKEaEAIQBg" ,	//Mission Briefing
		"CgkIt5KxkKEaEAIQBw" ,	//Top Agent
		"CgkIt5KxkKEaEAIQCA" ,	//Tech Enhancement
		"CgkIt5KxkKEaEAIQCQ" ,	//	New		//Fully Equipped
		"CgkIt5KxkKEaEAIQCg" ,	//Warm Up
		"CgkIt5KxkKEaEAIQCw" ,	//Work Out
		"CgkIt5KxkKEaEAIQDA" ,	//Great Pace
		"CgkIt5KxkKEaEAIQDQ" ,	//No Sweat
		"CgkIt5KxkKEaEAIQDg" ,	//Sprinter
		"CgkIt5KxkKEaEAIQDw" ,	//	New		//Marathon Runner
		"CgkIt5KxkKEaEAIQEA" ,	//	New		//The Crown Jewels??
		"CgkIt5KxkKEaEAIQEQ" ,	//Friendly Agent
		"CgkIt5KxkKEaEAIQEg" ,	//Number One
		"CgkIt5KxkKEaEAIQEw" ,	//Oooh Betty!
		"CgkIt5KxkKEaEAIQFQ" ,	//Banana Split
		"CgkIt5KxkKEaEAIQFA" ,	//Goldfinger
		"CgkIt5KxkKEaEAIQFg" ,	//	New		//Swimming With Fishes
		"CgkIt5KxkKEaEAIQFw" ,	//	New		//Smoky
		"CgkIt5KxkKEaEAIQGA" ,	//	New		//Got Vapourised
		"CgkIt5KxkKEaEAIQGQ" ,	//Midas
		"CgkIt5KxkKEaEAIQGg" ,	//All Star
        "invalid" //always last.
    };
    
    //order corresponds to order of IDs in CrC. i.e. ACHIEVEMENT_OH_BURN = 0,
    public enum eAchievements
    {
        /// <summary>
        /// Values are used as indices into the saved progress array and the synced server list, so
        /// existing values must not change. New entries go just before ACHIEVEMENT_COUNT, with a
        /// matching ID added to achievementIDs.
        /// </summary>
        ACHIEVEMENT_OH_BURN = 0,
        ACHIEVEMENT_MULTIPLYING = 1,
        ACHIEVEMENT_JUMPING_JACKS = 2,
        ACHIEVEMENT_LUMBERJACK = 3,
        ACHIEVEMENT_KUDOS = 4,
        ACHIEVEMENT_MISSION_BRIEFING = 5,
        ACHIEVEMENT_TOP_AGENT = 6,
        ACHIEVEMENT_TECH_ENHANCEMENT = 7,
        ACHIEVEMENT_FULLY_EQUIPPED = 8,	//New.
        ACHIEVEMENT_WARM_UP = 9,
        ACHIEVEMENT_WORK_OUT = 10,
        ACHIEVEMENT_GREAT_PACE = 11,
        ACHIEVEMENT_NO_SWEAT = 12,
        ACHIEVEMENT_SPRINTER = 13,
        ACHIEVEMENT_MARATHON_RUNNER = 14,	//New	//Based on "Streak Master" but 2.5 million meters in a row. Replacing "Fully Warmed Up"
        ACHIEVEMENT_THE_CROWN_JEWELS = 15,	//New	//Level 9 crown on all exotic wheels - not counting the promotional one (exotic_002)
        ACHIEVEMENT_FRIENDLY_AGENT = 16,
        ACHIEVEMENT_NUMBER_ONE = 17,
        ACHIEVEMENT_OOOOH_BETTY = 18,
        ACHIEVEMENT_BANANA_SPLIT = 19,
        ACHIEVEMENT_GOLDFINGER = 20,	//Formerly Totally In Control
        ACHIEVEMENT_SWIMMING_WITH_FISHES = 21,
        ACHIEVEMENT_SMOKY = 22,	//New achievement to replace "Perfect Move" on all seasons
        ACHIEVEMENT_GOT_VAPOURIZED = 23,
        ACHIEVEMENT_MIDAS = 24,	//New achievement, to replace Don't Need It
        ACHIEVEMENT_ALL_STAR_CAST = 25,


        /// <summary>
        /// Sizes the change flags, the ID table and the sync loops. It must stay at or below 128,
        /// the length of the saved progress array.
        /// </summary>
        ACHIEVEMENT_COUNT,	//Always last.

    };
    
}
