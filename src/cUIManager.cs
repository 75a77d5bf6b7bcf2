/*
 * Indexes every page and group below this object at Awake and is where other code shows, hides or
 * tests pages by name. Each name maps through a dictionary for lookup, while parallel lists keep
 * hierarchy order so that reverse scans find the top-most visible page or group. Pages are given
 * Setup here, which links each one to its group, and each page runs its own transition. Update
 * hands the Escape key to the popup manager first and only then to pages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Knows every cUIPage and cUIPageGroup under it (inactive ones too) by GameObject name, shows
/// and hides them, and routes the back key.
/// </summary>
public class cUIManager : MonoBehaviour
{
	public bool m_bLoaded = false;

	/// <summary>
	/// The dictionaries serve lookups by name; if two objects share a name, the dictionary keeps
	/// the later one while the list keeps both.
	/// </summary>
	private Dictionary<string, cUIPage> m_Pages = new Dictionary<string, cUIPage>();
	private List<cUIPage> m_PageList = new List<cUIPage>();
	private Dictionary<string, cUIPageGroup> m_Groups = new Dictionary<string, cUIPageGroup>();
	private List<cUIPageGroup> m_GroupList = new List<cUIPageGroup>();

	// The group of the page shown last through ShowPage or TryShowPage.
	private cUIPageGroup m_CurrentGroup;

	private GraphicRaycaster[] m_Raycasters;

	private static cUIManager m_Instance = null;

	private void Awake()
	{
		m_Instance = this;

		// Hierarchy order is drawing order, so later entries are on top.
		foreach (cUIPageGroup group in GetComponentsInChildren<cUIPageGroup>(true))
		{
			m_Groups[group.name] = group;
			m_GroupList.Add(group);
		}

		// Inactive pages are included, and Setup runs once for each of them here, before any page
		// is shown.
		foreach (cUIPage page in GetComponentsInChildren<cUIPage>(true))
		{
			m_Pages[page.name] = page;
			m_PageList.Add(page);
			page.Setup();
		}

		// Cached once, so raycasters created after Awake are not switched by
		// EnableGraphicsRaycasting.
		m_Raycasters = GetComponentsInChildren<GraphicRaycaster>(true);
		m_bLoaded = true;
		if (cGameInit.m_Instance) cGameInit.m_Instance.UpdateLoadingProgress();
	}

	public static cUIManager GetInstance()
	{
		return m_Instance;
	}

	private void Update()
	{
		// The phone's back button goes to the top-most popup, else to the top-most page that
		// closes on it.
		if (Input.GetKeyDown(KeyCode.Escape) && !cPopupManager.GetInstance().SendBackButtonEvent())
		{
			// Scanning from the end of the list finds the page drawn on top first, and only that
			// one page is closed per key press.
			for (int i = m_PageList.Count - 1; i >= 0; --i)
			{
				if (m_PageList[i].m_CloseOnBackButton && m_PageList[i].IsVisibleOrBecomingVisible())
				{
					m_PageList[i].CloseViaBackButton();
					break;
				}
			}
		}
	}

	private cUIPage GetPage(string pageName)
	{
		cUIPage page = null;
		// Unknown names give null; the callers below treat that as not visible or do nothing, and
		// Show logs it.
		m_Pages.TryGetValue(pageName, out page);
		return page;
	}

	private void Show(string pageName, bool immediate)
	{
		cUIPage page = GetPage(pageName);

		if (page == null)
		{
			Debug.LogError("cUIManager has no page '" + pageName + "'");
			return;
		}

		// Set before showing, and null for a page outside any group, in which case
		// HideCurrentGroup does nothing.
		m_CurrentGroup = page.GetPageGroup();
		page.ShowPage(immediate);
	}

	public void ShowPage(string pageName)
	{
		Show(pageName, false);
	}

	/// <summary>
	/// Shows the page unless it is already visible or becoming visible.
	/// </summary>
	public void TryShowPage(string pageName, bool immediate = false)
	{
		if (!IsPageVisibleOrBecomingVisible(pageName))
		{
			Show(pageName, immediate);
		}
	}

	public void HidePage(string pageName, bool immediate = false)
	{
		cUIPage page = GetPage(pageName);

		if (page != null)
		{
			page.HidePage(immediate, false);
		}
	}

	public void HideGroup(cUIPageGroup group)
	{
		group.HideGroup(false);
	}

	public void ForceHidePageGroup(string groupName)
	{
		GetPageGroupByName(groupName).HideGroup(true);
	}

	public void HideAllActiveGroups()
	{
		foreach (cUIPageGroup group in m_GroupList)
		{
			if (group.IsVisible())
			{
				group.HideGroup(false);
			}
		}
	}

	public void HideCurrentGroup()
	{
		if (m_CurrentGroup != null)
		{
			m_CurrentGroup.HideGroup(false);
		}
	}

	/// <summary>
	/// Every page, including those outside any group.
	/// </summary>
	public void HideEverything()
	{
		foreach (cUIPage page in m_PageList)
		{
			page.HidePage(false, false);
		}
	}

	public bool IsPageVisible(string pageName)
	{
		cUIPage page = GetPage(pageName);
		return page != null && page.IsVisible();
	}

	public bool IsPageVisibleOrBecomingVisible(string pageName)
	{
		cUIPage page = GetPage(pageName);
		return page != null && page.IsVisibleOrBecomingVisible();
	}

	public bool IsPageBecomingVisible(string pageName)
	{
		cUIPage page = GetPage(pageName);
		return page != null && page.IsBecomingVisible();
	}

	public bool IsPageBecomingHidden(string pageName)
	{
		cUIPage page = GetPage(pageName);
		return page != null && page.IsBecomingHidden();
	}

	public bool IsWaitingForPages()
	{
		foreach (cUIPage page in m_PageList)
		{
			// True while any page, grouped or not, is in a show or hide transition.
			if (page.IsBecomingVisible() || page.IsBecomingHidden())
			{
				return true;
			}
		}

		return false;
	}

	public cUIPageGroup GetPageGroupByName(string groupName)
	{
		cUIPageGroup group = null;
		m_Groups.TryGetValue(groupName, out group);
		return group;
	}

	public cUIPageGroup GetTopMostPageGroupOfType(cUIPageGroup.eGroupType groupType)
	{
		// Scans in reverse hierarchy order, as Update does, so a later group of the type wins over
		// an earlier one.
		for (int i = m_GroupList.Count - 1; i >= 0; --i)
		{
			if (m_GroupList[i].m_GroupType == groupType && m_GroupList[i].IsVisible())
			{
				return m_GroupList[i];
			}
		}

		return null;
	}

	public void EnableGraphicsRaycasting(bool enable)
	{
		foreach (GraphicRaycaster raycaster in m_Raycasters)
		{
			raycaster.enabled = enable;
		}
	}

	public void UICameraShowLayer(string layerName)
	{
		// The OR sets the layer's bit in the culling mask and leaves the other layers as they
		// were; UICameraHideLayer clears the same bit.
		cUICameraManager.GetInstance().Get3DUICamera().cullingMask |= LayerMask.GetMask(layerName);
	}

	public void UICameraHideLayer(string layerName)
	{
		cUICameraManager.GetInstance().Get3DUICamera().cullingMask &= ~LayerMask.GetMask(layerName);
	}
}
