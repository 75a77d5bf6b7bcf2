/*
 * Copies the inspector's vertical and horizontal flags onto the required ScrollRect on every
 * enable, caching the ScrollRect the first time.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class cScrollBoxApplySettings : MonoBehaviour
{
    public bool m_Vertical;
    public bool m_Horizontal;

    ScrollRect m_ScrollRect;

    void OnEnable()
    {
        if (m_ScrollRect == null)
        {
            m_ScrollRect = GetComponent<ScrollRect>();
        }

        if (m_ScrollRect != null)
        {
            m_ScrollRect.horizontal = m_Horizontal;
            m_ScrollRect.vertical = m_Vertical;
        }
    }
}
