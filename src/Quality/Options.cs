/*
 * Exposes the player's chosen engine and scene quality levels, read from the player save data on
 * every access and limited to the three entries in each options array. A saved value outside its
 * array is replaced by the medium entry, so the index properties give a position from 0 to 2 and
 * never -1.
 */
using System;

namespace Quality
{
    /// <summary>
    /// Options allowed to be chosen by the player.
    /// </summary> 
    internal static class Options
    {
        public static readonly eUnityPlayerQuality[] UNITY_PLAYER_OPTIONS = { eUnityPlayerQuality.ANDROID_LOW, eUnityPlayerQuality.ANDROID_MEDIUM, eUnityPlayerQuality.ANDROID_HIGH };
        public static readonly eSceneQuality[] SCENE_OPTIONS = { eSceneQuality.LOW, eSceneQuality.MEDIUM, eSceneQuality.HIGH };

        public static eUnityPlayerQuality UnityPlayerQuality
        {
            get
            {
                eUnityPlayerQuality lDefault = eUnityPlayerQuality.ANDROID_MEDIUM;
                // The stored value is cast straight to the enum, and Array.IndexOf then rejects
                // anything that is not one of the listed options, whether or not the enum defines
                // it.
                eUnityPlayerQuality lSaved = (eUnityPlayerQuality)cSaveDataComponent_Player.GetInstance().UnityPlayerQuality;
                if(Array.IndexOf(UNITY_PLAYER_OPTIONS, lSaved) >= 0)
                    return lSaved;
                else
                    return lDefault;
            }
        }
        
        public static eSceneQuality SceneQuality
        {
            get
            {
                eSceneQuality lDefault = eSceneQuality.MEDIUM;
                eSceneQuality lSaved = (eSceneQuality)cSaveDataComponent_Player.GetInstance().SceneQuality;
                if(Array.IndexOf(SCENE_OPTIONS, lSaved) >= 0)
                    return lSaved;
                else
                    return lDefault;
            }
        }

        public static int UnityPlayerQualityIndex
        {
            get { return Array.IndexOf(UNITY_PLAYER_OPTIONS, UnityPlayerQuality); }
        }

        public static int SceneQualityIndex
        {
            get { return Array.IndexOf(SCENE_OPTIONS, SceneQuality); }
        }
    }
}
