/*
 * Holds shared constants and helpers: PlayerPrefs key names for quality, tutorial and notification
 * state, a lookup from store item ID strings to an enum, and the UI layer index.
 * InitializeTutorialKeys writes defaults only for keys that don't exist yet.
 * SetAllTutorialsComplete overwrites the tutorial flags unconditionally. SetLayerRecursively
 * pushes a layer through a whole hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

public static class cGlobalData
{
    public enum eSoomlaID
    {
        NOT_SET,
        TAPES_CURRENCY_ITEM_ID,
        GEMS_CURRENCY_ITEM_ID
    }

    public const string PREF_KEY_QUALITY_LEVEL = "prefs_key_quality_level";

    public const string PREFS_KEY_RUNS_PER_SESSION = "prefs_key_runs_per_session";
    public const string PREFS_KEY_INTRO_OBSTACLES_TUTORIAL_COMPLETE = "prefs_key_intro_obstacles_tutorial_complete";
    public const string PREFS_KEY_INTRO_POINTS_TUTORIAL_COMPLETE = "prefs_key_intro_points_tutorial_complete";
    public const string PREFS_KEY_JUMP_TUTORIAL_COMPLETE = "prefs_key_jump_tutorial_complete";
    public const string PREFS_KEY_PREMIUM_TUTORIAL_COMPLETE = "prefs_key_premium_tutorial_complete";
    public const string PREFS_KEY_BOARDSTORE_TUTORIAL_COMPLETE = "prefs_key_boardstore_tutorial_complete";
    public const string PREFS_KEY_LOCKER_TUTORIAL_COMPLETE = "prefs_key_locker_tutorial_complete";
    public const string PREFS_KEY_GATE_TUTORIAL_COMPLETE = "prefs_key_gate_tutorial_complete";
    public const string PREFS_BOARD_STORE_SCROLL = "prefs_board_store_scroll";

    public const string PREFS_KEY_PREMIUM_LAST_NOTIFICATION_INDEX_12H = "prefs_key_premium_last_notification_index_12h";
    public const string PREFS_KEY_PREMIUM_LAST_NOTIFICATION_INDEX_1H = "prefs_key_premium_last_notification_index_1h";

    /// <summary>
    /// Lookup from item ID strings to eSoomlaID; as with any Dictionary, indexing with a string
    /// that isn't a key throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, eSoomlaID> StringToSoomlaID = new Dictionary<string, eSoomlaID>()
    {
        {"INVALID_ID", eSoomlaID.NOT_SET},
        {"//todo ElneRex.FatStore.TAPES_CURRENCY_ITEM_ID", eSoomlaID.TAPES_CURRENCY_ITEM_ID},
        {"currency_gems", eSoomlaID.GEMS_CURRENCY_ITEM_ID}
    };

    /// <summary>
    /// Resolved once when the class is first initialized; LayerMask.NameToLayer returns -1 if no
    /// layer named UI exists.
    /// </summary>
    public static int Layer_UI = LayerMask.NameToLayer("UI");

	public static void InitializeTutorialKeys()
    {
        // Each key is written only when absent, so saved tutorial progress survives repeated
        // calls.
        if(!PlayerPrefs.HasKey(PREFS_KEY_INTRO_OBSTACLES_TUTORIAL_COMPLETE))
        {
            PlayerPrefs.SetInt(PREFS_KEY_INTRO_OBSTACLES_TUTORIAL_COMPLETE, 0);
        }

        if (!PlayerPrefs.HasKey(PREFS_KEY_INTRO_POINTS_TUTORIAL_COMPLETE))
        {
            PlayerPrefs.SetInt(PREFS_KEY_INTRO_POINTS_TUTORIAL_COMPLETE, 0);
        }

        if (!PlayerPrefs.HasKey(PREFS_KEY_JUMP_TUTORIAL_COMPLETE))
        {
            PlayerPrefs.SetInt(PREFS_KEY_JUMP_TUTORIAL_COMPLETE, 0);
        }
        
        if(!PlayerPrefs.HasKey(PREFS_KEY_PREMIUM_TUTORIAL_COMPLETE))
        {
            PlayerPrefs.SetInt(PREFS_KEY_PREMIUM_TUTORIAL_COMPLETE, 0);
        }

        if (!PlayerPrefs.HasKey(PREFS_KEY_BOARDSTORE_TUTORIAL_COMPLETE))
        {
            PlayerPrefs.SetInt(PREFS_KEY_BOARDSTORE_TUTORIAL_COMPLETE, 0);
        }

        if (!PlayerPrefs.HasKey(PREFS_KEY_LOCKER_TUTORIAL_COMPLETE))
        {
            PlayerPrefs.SetInt(PREFS_KEY_LOCKER_TUTORIAL_COMPLETE, 0);
        }

        if (!PlayerPrefs.HasKey(PREFS_KEY_GATE_TUTORIAL_COMPLETE))
        {
            PlayerPrefs.SetInt(PREFS_KEY_GATE_TUTORIAL_COMPLETE, 0);
        }

        if (!PlayerPrefs.HasKey(PREFS_KEY_PREMIUM_LAST_NOTIFICATION_INDEX_12H))
        {
            // The two notification indexes default to -1, while every tutorial flag defaults to 0.
            PlayerPrefs.SetInt(PREFS_KEY_PREMIUM_LAST_NOTIFICATION_INDEX_12H, -1);
        }

        if (!PlayerPrefs.HasKey(PREFS_KEY_PREMIUM_LAST_NOTIFICATION_INDEX_1H))
        {
            PlayerPrefs.SetInt(PREFS_KEY_PREMIUM_LAST_NOTIFICATION_INDEX_1H, -1);
        }

        // Save writes the new defaults to disk now rather than leaving them only in memory.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Depth-first: the given object gets the layer first, then each child and its descendants in
    /// sibling order.
    /// </summary>
    public static void SetLayerRecursively(Transform objectTransform, int newLayer)
    {
        objectTransform.gameObject.layer = newLayer;

        Transform child = null;

        for (int i = 0, count = objectTransform.childCount; i < count; i++)
        {
            child = objectTransform.GetChild(i);

            if (child != null)
            {
                SetLayerRecursively(child, newLayer);
            }
        }
    }

    public static void SetAllTutorialsComplete(bool complete = true)
    {
        var value = complete ? 1 : 0;
        PlayerPrefs.SetInt(PREFS_KEY_INTRO_OBSTACLES_TUTORIAL_COMPLETE, value);
        PlayerPrefs.SetInt(PREFS_KEY_INTRO_POINTS_TUTORIAL_COMPLETE, value);
        PlayerPrefs.SetInt(PREFS_KEY_JUMP_TUTORIAL_COMPLETE, value);
        // The premium tutorial key is written as 4 when complete, not the shared value of 1;
        // clearing writes 0 like the others.
        PlayerPrefs.SetInt(PREFS_KEY_PREMIUM_TUTORIAL_COMPLETE, complete ? 4 : 0);
        // The board-store tutorial key is not written here and keeps whatever value it had.
        PlayerPrefs.SetInt(PREFS_KEY_LOCKER_TUTORIAL_COMPLETE, value);
        PlayerPrefs.SetInt(PREFS_KEY_GATE_TUTORIAL_COMPLETE, value);
    }
}
