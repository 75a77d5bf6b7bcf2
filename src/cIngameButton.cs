/*
 * Shows and hides an in-game button by enabling its canvas and raycaster and playing a slide
 * animation chosen by m_FadeType. It registers itself with the menu on Start. HideButton only
 * plays the fade-out and leaves the canvas enabled; ResetButton disables the canvas and raycaster
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cIngameButton : MonoBehaviour
{
    public enum eFadeType
    {
        FADE_SLIDE_RIGHT,
        FADE_SLIDE_LEFT
    }

    public TextMeshProUGUI m_Text;

    public Canvas m_Canvas;

    public Animation m_Animation;

    public eFadeType m_FadeType = eFadeType.FADE_SLIDE_LEFT;

    public GraphicRaycaster m_Raycaster;

    public cButton.eButton m_Type;

    public bool m_bVisible;

    private void Start()
    {
        cEasyMenu.GetInstance().RegisterButton(this);	// REMINDER: Done here because this is called after the menu has been created, could be a problem if cIngameButton is ever destroyed in-game
    }

    public void ShowButton()
    {
        // The raycaster reference may be unassigned, so it's checked before use.
        if (m_Raycaster)
        {
            m_Raycaster.enabled = true;
        }

        m_Canvas.enabled = true;

        m_bVisible = true;

        switch (m_FadeType)
        {
            case eFadeType.FADE_SLIDE_RIGHT:
                {
                    m_Animation.Play("FadeIn_Slide_Right");
                }
                break;

            case eFadeType.FADE_SLIDE_LEFT:
                {
                    m_Animation.Play("FadeIn_Slide_Left");
                }
                break;
        }
    }

    public void HideButton()
    {
        // Returning early keeps an already hidden button from replaying its fade-out.
        if (m_bVisible == false)
        {
            return;
        }

        m_bVisible = false;

        switch (m_FadeType)
        {
            case eFadeType.FADE_SLIDE_RIGHT:
                {
                    m_Animation.Play("FadeOut_Slide_Right");
                }
                break;

            case eFadeType.FADE_SLIDE_LEFT:
                {
                    m_Animation.Play("FadeOut_Slide_Left");
                }
                break;
        }
    }

    public void ResetButton()
    {
        m_Canvas.enabled = false;

        if (m_Raycaster != null)
        {
            m_Raycaster.enabled = false;
        }

        m_bVisible = false;
    }

    public void UpdateText_Value(int value)
    {
        if(m_Text != null)
        {
            // The "{0}" format writes the integer into the label, so 25 shows as 25.
            m_Text.SetText("{0}", value);
        }
    }
}
