/// <summary>
/// Turns graphic raycasting on or off for both the UI pages and the popups, skipping any manager
/// with no instance.
/// </summary>
public class cEnableAllUIInput : UnityEngine.MonoBehaviour
{
    static public void EnableAllUIInput(bool enable)
    {
        if ( cUIManager.GetInstance() != null )
        {
            cUIManager.GetInstance().EnableGraphicsRaycasting( enable );
        }
        
        if ( cPopupManager.GetInstance() != null )
        {
            cPopupManager.GetInstance().EnableGraphicRaycaster( enable );
        }
    }
}
