/// <summary>
/// One entry of cEasyMenu's page list: the page kind and the page faded in and out for it.
/// </summary>
[System.Serializable]
public class cEasyMenuPage
{
	public cEasyMenu.ePage m_PageType = cEasyMenu.ePage.PAGE_NONE;
	public cUIPage m_PageObject;
}
