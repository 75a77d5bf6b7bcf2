/*
 * Quality options popup with two sliders, one for the Unity player quality and one for scene
 * quality. On setup each slider is set to the saved option index, and the scene panel is swapped
 * for a locked panel while in runner mode. Moving the scene slider away from its saved index shows
 * the reset notice. The OK button applies both choices through cQualityManager and opens the
 * reload popup when the scene quality no longer matches the saved one. When this popup is cleaned
 * up in that same mismatched state, a game reset is started.
 */
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 0618   // Suppresses Unity API obsolete warnings



public class cPopupQualitySettings : cPopupBase
{

    /// ////////////////////////////////////  PUBLIC VARIABLES   ///////////////////////////////////
    public Slider m_UnitySlider;

    public Slider m_SceneSlider;

    public GameObject m_ScenePanelUnlocked;
    public GameObject m_ScenePanelLocked;

    public TMPro.TextMeshProUGUI m_ResetRequiredText;





    /// ///////////////////// PURE VIRTUAL FUNCTION IMPLEMENTATIONS   //////////////////////////////
    public override bool SetupPopup()
    {
        UpdateContents();
        return true;
    }


    protected override void UpdateContents()
    {
        // In runner mode only the locked scene panel is shown, so the scene slider cannot be
        // reached.
        if (cGameManager.GetInstance().IsRunnerMode())
        {
            m_ScenePanelUnlocked.SetActive(false);
            m_ScenePanelLocked.SetActive(true);
        }
        else
        {
            m_ScenePanelUnlocked.SetActive(true);
            m_ScenePanelLocked.SetActive(false);
        }

        m_ResetRequiredText.gameObject.SetActive(false);

        // Slider values are indices into Quality.Options.UNITY_PLAYER_OPTIONS and SCENE_OPTIONS;
        // SetNewQuality reads them back the same way.
        m_UnitySlider.value = Quality.Options.UnityPlayerQualityIndex;
        m_SceneSlider.value = Quality.Options.SceneQualityIndex;
    }


    /// <summary>
    /// Called when the slider value is changed
    /// </summary>
    public void SceneQualityValueChanged()
    {
        int index = (int)m_SceneSlider.value;
        // Compares only against the saved scene index; moving the player quality slider never
        // shows the reset text.
        bool resetRequired = !(index == Quality.Options.SceneQualityIndex);
        m_ResetRequiredText.gameObject.SetActive(resetRequired);
    }


    /// <summary>
    /// OnClick for the slider OK button
    /// </summary>
    public void SetNewQuality()
    {
        // The float slider value is cast to int to index the option arrays.
        Quality.eUnityPlayerQuality unityPlayerQuality = Quality.Options.UNITY_PLAYER_OPTIONS[(int)m_UnitySlider.value];
        Quality.eSceneQuality sceneQuality = Quality.Options.SCENE_OPTIONS[(int)m_SceneSlider.value];

        cQualityManager.GetInstance().ChangeQuality(unityPlayerQuality, sceneQuality);

        // Only a scene quality change leads to the reload popup.
        if (!cQualityManager.GetInstance().CurrentSceneQualityMatchesSaved)
        {
            cPopupManager.GetInstance().OpenPopup("popup_reload");
        }
    }


    /// <summary>
    /// Cleanup & reset the games if we need to
    /// </summary>
    public override void Cleanup()
    {
        // Tested again at cleanup, so a scene change that was applied but still differs from the
        // saved value triggers the reset.
        if (!cQualityManager.GetInstance().CurrentSceneQualityMatchesSaved)
        {
            cGameManager.GetInstance().StartReset();
        }
    }
}
