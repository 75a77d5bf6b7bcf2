/// <summary>
/// Blocking popup shown while a quality change reloads the game. It disables the popup manager's
/// graphic raycaster while open and re-enables it after closing. It closes itself on the first
/// update where the scene quality matches the saved value and the game manager reports the game
/// loaded. Cleanup hides the current UI group.
/// </summary>
public class cPopupReload : cPopupBase
{

    /// ///////////////////// PURE VIRTUAL FUNCTION IMPLEMENTATIONS   //////////////////////////////
    public override bool SetupPopup()
    {
        return true;
    }


    protected override void UpdatePopup()
    {
        if (cQualityManager.GetInstance().CurrentSceneQualityMatchesSaved && cGameManager.GetInstance() && cGameManager.GetInstance().IsGameLoaded())
        {
            ClosePopup();
        }
    }


    public override bool OpenPopup(bool immediate = false)
    {
        cPopupManager.GetInstance().EnableGraphicRaycaster(false);

        return base.OpenPopup(immediate);
    }


    public override void ClosePopup(bool immediate = false)
    {
        base.ClosePopup(immediate);
        cPopupManager.GetInstance().EnableGraphicRaycaster(true);
    }


    public override void Cleanup()
    {
        cUIManager.GetInstance().HideCurrentGroup();
    }
}
