/*
 * Snaps a ScrollRect's container to evenly spaced pages. ResetToDefault records the container
 * position for each page; MoveToScreen then lerps to a page with manual scrolling switched off.
 * OnDrag and DragEnd mark a drag and its release, after which Update waits for horizontal velocity
 * to drop under m_VelocityBoundary, then snaps to the nearest page. Each finished snap updates the
 * current page and invokes m_OnScreenSelected unless that was suppressed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(ScrollRect))]
public class cScrollBoxSnap : MonoBehaviour
{
	public enum eScrollType
	{
		SCROLL_VERTICAL,
		SCROLL_HORIZONTAL
	}
	
    [Tooltip("the container the screens or pages belong to")]
    public Transform m_ScreensContainer;
    [Tooltip("how many screens or pages are there within the content")]
	public int m_NumScreens = 1;
    [Tooltip("which screen or page to start on (zero based)")]
    public int m_StartingScreen;

	public eScrollType m_ScrollType;
	
	ScrollRect m_ScrollRect;
	Vector3 m_LerpTarget;
	bool m_Lerp;
    public float m_LerpDistance;


    int m_MoveToScreen;
	int m_CurrentScreen;

    public UnityEvent m_OnScreenSelected;

    public float m_Threshold = 25f;
	
	bool isDragging;
	
	List<Vector3> m_Positions = new List<Vector3>();

    public bool m_NoManualScrolling = true;

    private bool m_bDoAction = true;

    // Use this for initialization
    public void Start()
	{
		m_ScrollRect = gameObject.GetComponent<ScrollRect>();
        // Inertia stays off until OnDrag turns it on. Update uses it as the flag that a released
        // drag still needs snapping.
        m_ScrollRect.inertia = false;
    }

    public float m_VelocityBoundary = 50f;

	void Update()
	{
        if (m_Lerp)
		{
			// Each frame covers a fixed fraction of the remaining distance, 10 × deltaTime, which
			// is about a sixth at 60 fps. The approach therefore slows down, and the one-unit
			// cut-off below finishes it.
			m_ScreensContainer.localPosition = Vector3.Lerp(m_ScreensContainer.localPosition, m_LerpTarget, 10 * Time.deltaTime);
			if (Vector3.Distance(m_ScreensContainer.localPosition, m_LerpTarget) <= 1)
			{
				m_ScreensContainer.localPosition = m_LerpTarget;
				m_Lerp = false;
                // The current page changes only when a snap completes, so GetCurrentScreen reports
                // the old page during the lerp.
                m_CurrentScreen = m_MoveToScreen;
				if (m_ScrollType == eScrollType.SCROLL_HORIZONTAL && !m_NoManualScrolling)
				{
					m_ScrollRect.horizontal = true;
				}
				else if (m_ScrollType == eScrollType.SCROLL_VERTICAL && !m_NoManualScrolling)
				{
					m_ScrollRect.vertical = true;
				}

                // Because m_bDoAction is reset afterwards, MoveToScreen with doAction false
                // silences only this one snap.
                if(m_bDoAction)
                {
                    m_OnScreenSelected.Invoke();
                }

                m_bDoAction = true;
            }
        }
        else if (!isDragging && m_ScrollRect.inertia)
        {
            // Only the x velocity is tested, whatever the scroll type. With the default boundary
            // of 50, a release at -80 keeps coasting until it reaches -49.
            if (m_ScrollRect.velocity.x < m_VelocityBoundary && m_ScrollRect.velocity.x > -m_VelocityBoundary)
            {
                m_Lerp = true;
                // FindClosestFrom also sets m_MoveToScreen to the nearest page's index.
                m_LerpTarget = FindClosestFrom(m_ScreensContainer.localPosition, m_Positions);
                // Turning inertia off makes this branch run only once per release.
                m_ScrollRect.inertia = false;

                if (m_CurrentScreen != m_MoveToScreen)
                {
                    // This is applied only when the nearest page differs from the page the drag
                    // started on.
                    VelocityBasedItemSelection();
                }
                else
                {
                    if (m_ScrollRect.velocity.x > 250f || m_ScrollRect.velocity.x < -250f)
                    {
                        VelocityBasedItemSelection();
                    }
                }

                m_bDoAction = true;
            }
        }
	}

    /// <summary>
    /// It uses the x axis only. Negative velocity with the target right of the container steps to
    /// the next page index; positive velocity with the target to the left steps to the previous
    /// one. The index stays within 0 and m_NumScreens - 1.
    /// </summary>
    void VelocityBasedItemSelection()
    {
        if (m_ScrollRect.velocity.x < 0.0f)
        {
            // We're moving to the right
            if ((m_LerpTarget.x > m_ScreensContainer.localPosition.x) &&
                (m_MoveToScreen < m_NumScreens - 1))
            {
                // We're already facing right, jump forward one screen
                m_MoveToScreen++;
                m_LerpTarget = m_Positions[m_MoveToScreen];
            }
        }
        else if (m_ScrollRect.velocity.x > 0.0f)
        {
            // We're moving to the left
            if (m_LerpTarget.x < m_ScreensContainer.localPosition.x &&
                m_MoveToScreen > 0)
            {
                // We're already facing left, jump back one screen
                m_MoveToScreen--;
                m_LerpTarget = m_Positions[m_MoveToScreen];
            }
        }
    }
	
	/// <summary>
	/// Must run after Start, because it writes to the cached ScrollRect. It also stops any snap in
	/// progress.
	/// </summary>
	public void ResetToDefault(int numScreens)
	{
        m_Lerp = false;
        m_NumScreens = numScreens;
		m_MoveToScreen = m_StartingScreen;
		m_CurrentScreen = m_StartingScreen;
		m_Positions.Clear();
		if (m_NumScreens > 0)
		{
			for (int count = 0; count < m_NumScreens; ++count)
			{
				if (m_ScrollType == eScrollType.SCROLL_VERTICAL)
				{
                
					// Each page is sampled by writing its fraction count / (n - 1) and reading the
					// container back; for example, 3 pages give 0, 0.5 and 1.
					m_ScrollRect.verticalNormalizedPosition = (float)count / (m_NumScreens - 1);
				}
				else
				{
					m_ScrollRect.horizontalNormalizedPosition = (float)count / (m_NumScreens - 1);
				}
            
				m_Positions.Add(m_ScreensContainer.localPosition);
			}
			
			m_ScreensContainer.localPosition = m_Positions[m_CurrentScreen];
		}

        // The container starts at the starting screen's page.
        m_ScreensContainer.localPosition = m_Positions[m_CurrentScreen];
        m_LerpTarget = m_ScreensContainer.localPosition;

        m_ScrollRect.verticalNormalizedPosition = (float)m_StartingScreen / (m_NumScreens - 1);
		 
		// This only re-enables the configured axis and never disables either one.
		if (m_ScrollType == eScrollType.SCROLL_HORIZONTAL && !m_NoManualScrolling)
		{
			m_ScrollRect.horizontal = true;
		}
		else if (m_ScrollType == eScrollType.SCROLL_VERTICAL && !m_NoManualScrolling)
		{
			m_ScrollRect.vertical = true;
		}
	}

    /// <summary>
    /// doAction is stored even when no scroll starts, so it then applies to whichever snap finishes
    /// next.
    /// </summary>
    public void MoveToScreen(int screenNo, bool doAction = true)
    {

        // Compared with the page being snapped to, so a request back to the page a snap started
        // from is taken.
        if(screenNo != m_MoveToScreen)
        {
            StartScroll(screenNo);
        }

        m_bDoAction = doAction;
    }

	void StartScroll(int screenNo)
	{
		if (m_ScrollRect == null)
		{
			return;
		}
		// The scroll goes ahead when manual scrolling is on for the configured axis, when
		// m_NoManualScrolling is set, or while a snap is already running. Otherwise the request is
		// dropped.
		if (m_ScrollRect.vertical && m_ScrollType == eScrollType.SCROLL_VERTICAL || (m_ScrollRect.horizontal && m_ScrollType == eScrollType.SCROLL_HORIZONTAL || m_NoManualScrolling || m_Lerp))
		{
            // Disable manual scrolling here - when you click's like an idiot we want him to snap back into place when he's done
            // but when he's selecting buttons yet scrolling we don't want him to interupt before the scrollrect supplies information
			m_ScrollRect.vertical = false;
			m_ScrollRect.horizontal = false;
			m_Lerp = true;
            m_MoveToScreen = screenNo;

			// FindScreenPos falls back to the current page's position for out-of-range page
			// numbers.
			m_LerpTarget = FindScreenPos(m_MoveToScreen);

            cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_MENU_SWIPE);
        }
    }
	
	public void DragEnd()
	{
        isDragging = false;
        // This rate controls the coasting that Update waits on before snapping.
        m_ScrollRect.decelerationRate = m_DecelerationRate;

        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_MENU_SWIPE);

    }
	
	/// <summary>
	/// Cancels any running snap so the lerp does not fight the drag. Inertia is enabled so that
	/// Update picks up the release.
	/// </summary>
	public void OnDrag()
	{
		m_ScrollRect.inertia = true;
		isDragging = true;
		m_Lerp = false;
	}

    public float m_DecelerationRate = 0.001f;

	Vector3 FindScreenPos(int screenNum)
	{
		if (screenNum >= 0 && screenNum < m_Positions.Count)
		{
			return m_Positions[screenNum];
		}
	    else
	    {
	        return m_Positions[m_CurrentScreen];
        }
    }
	
	Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
	{
		Vector3 closest = Vector3.zero;
		
		// The scan runs over m_Positions, and strict less-than keeps the earlier page on ties. An
		// empty list returns Vector3.zero and leaves m_MoveToScreen unchanged.
		m_LerpDistance = Mathf.Infinity;
        int count = 0;
		foreach (var pos in m_Positions)
		{
			if (Vector3.Distance(start, pos) < m_LerpDistance)
			{
				m_LerpDistance = Vector3.Distance(start, pos);
				closest = pos;
                m_MoveToScreen = count;
			}
            count++;
		}
		
		return closest;
    }

    /// <summary>
    /// Returns the last page a snap completed on, or the starting page after ResetToDefault.
    /// </summary>
    public int GetCurrentScreen()
    {
        return m_CurrentScreen;

    }

    /// <summary>
    /// index must lie within the pages recorded by ResetToDefault. The X variant below ignores the
    /// other axes.
    /// </summary>
    public float GetItemDistance(int index)
    {
        return Vector3.Distance(m_ScreensContainer.localPosition, m_Positions[index]);
    }

    public float GetItemXDistance(int index)
    {
        return Mathf.Abs(m_ScreensContainer.localPosition.x - m_Positions[index].x);
    }
}
