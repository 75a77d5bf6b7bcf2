/*
 * Keeps one lazily created instance that records the scene quality last applied to MainScene and
 * compares it with Options.SceneQuality. ChangeQuality stores both choices in the player save,
 * applies the Unity level at once and saves, but leaves the recorded scene quality unchanged.
 */
using UnityEngine;
using ElneRex.SaveData;
using Quality;

public class cQualityManager
{
	private static cQualityManager m_sInstance = null;

	// Set by cGameManager each time MainScene is set up; LOWER (never a saved choice) until then.
	private eSceneQuality m_AppliedSceneQuality = eSceneQuality.LOWER;

	public static cQualityManager GetInstance()
	{
		if (m_sInstance == null)
		{
			m_sInstance = new cQualityManager();
		}
		return m_sInstance;
	}

	public bool CurrentSceneQualityMatchesSaved
	{
		get { return m_AppliedSceneQuality == Options.SceneQuality; }
	}

	public void SceneQualityApplied(eSceneQuality quality)
	{
		m_AppliedSceneQuality = quality;
		// The second argument lets Unity apply costly changes, such as anti-aliasing, immediately.
		QualitySettings.SetQualityLevel((int)Options.UnityPlayerQuality, true);
	}

	public void ChangeQuality(eUnityPlayerQuality unityPlayerQuality, eSceneQuality sceneQuality)
	{
		cSaveDataComponent_Player.GetInstance().UnityPlayerQuality = (int)unityPlayerQuality;
		cSaveDataComponent_Player.GetInstance().SceneQuality = (int)sceneQuality;
		QualitySettings.SetQualityLevel((int)unityPlayerQuality, true);
		cSaveDataManager.GetInstance().SaveGame();
	}
}
