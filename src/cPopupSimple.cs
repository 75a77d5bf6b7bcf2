/// <summary>
/// Simple popup, has a title, a body of text, and a button to press.
/// All elements can be enabled and disabled
/// </summary>
public class cPopupSimple : cPopupBase
{

    /// ////////////////////////////////////  PUBLIC VARIABLES   /////////////////////////////////
    public TMPro.TextMeshProUGUI m_TitleComponent;
    public TMPro.TextMeshProUGUI m_BodyComponent;
    public TMPro.TextMeshProUGUI m_ButtonTextComponent;


    [UnityEngine.Multiline]
    public string m_Body = string.Empty;
    public string m_ButtonText = string.Empty;





    /// ///////////////////// PURE VIRTUAL FUNCTION IMPLEMENTATIONS   //////////////////////////////
    public override bool SetupPopup()
    {
        UpdateContents();
        return true;
    }


    protected override void UpdateContents()
    {
        m_TitleComponent.text = m_Title;
        m_BodyComponent.text = m_Body;
        m_ButtonTextComponent.text = m_ButtonText;
    }
}
