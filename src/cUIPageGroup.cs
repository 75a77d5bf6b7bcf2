using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of cUIPages (the pages under it). An exclusive or overlay group shows one page at a
/// time; a multiple group shows its pages side by side.
/// </summary>
public class cUIPageGroup : MonoBehaviour
{
	public enum eGroupType
	{
		GROUP_TYPE_EXCLUSIVE,
		GROUP_TYPE_OVERLAY,
		GROUP_TYPE_MULTIPLE
	}

	public eGroupType m_GroupType = eGroupType.GROUP_TYPE_EXCLUSIVE;

	private List<cUIPage> m_Pages = new List<cUIPage>();
	private cUIPage m_CurrentPage;

	public void AddPage(cUIPage page)
	{
		m_Pages.Add(page);
	}

	public cUIPage GetPage(string pageName)
	{
		foreach (cUIPage page in m_Pages)
		{
			if (page.name == pageName)
			{
				return page;
			}
		}

		return null;
	}

	public string GetCurrentPage()
	{
		if (m_CurrentPage != null && m_CurrentPage.IsVisibleOrBecomingVisible())
		{
			return m_CurrentPage.name;
		}

		return string.Empty;
	}

	public bool IsVisible()
	{
		foreach (cUIPage page in m_Pages)
		{
			if (page.IsVisibleOrBecomingVisible())
			{
				return true;
			}
		}

		return false;
	}

	public void HideGroup(bool immediate)
	{
		foreach (cUIPage page in m_Pages)
		{
			page.HidePage(immediate, false);
		}
	}

	public void PageShowing(cUIPage shownPage, bool immediate)
	{
		gameObject.SetActive(true);
		m_CurrentPage = shownPage;

		if (m_GroupType != eGroupType.GROUP_TYPE_MULTIPLE)
		{
			foreach (cUIPage page in m_Pages)
			{
				if (page != shownPage)
				{
					page.HidePage(immediate, false);
				}
			}
		}
	}
}
