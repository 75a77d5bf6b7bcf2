/*
 * Drives a timed power-up bar: ShowBar enables the canvas, plays a fade-in and refills the image,
 * UpdateBar sets the fill, and HideBar plays a fade-out. For two fade-out types HideBar also
 * starts a one-second timer. Update counts that timer down only while the bar is hidden, then
 * disables the canvas once the animation has had time to finish.
 */
using UnityEngine;
using UnityEngine.UI;

public class cIngameProgressBar : MonoBehaviour
{
    public enum eFadeType
    { 
        IN_SLIDE_UP,
        OUT_SLIDE_DOWN,
        SLIDE_LEFT,
        SLIDE_RIGHT,
        SLIDE_RIGHT_DELAYED
    }

    public enum eProgressBar
    {
        SHOOTING,
        SLOMO,
        MAGNET,
        CLOAK,
        JETPACK,
        MULTIPLIER_GADGET,
        DRONE,

        COUNT
    };

    public eFadeType m_FadeInType;

    public eFadeType m_FadeOutType = eFadeType.OUT_SLIDE_DOWN;

    public Canvas m_Canvas;

    public Animation m_Animation;

    public eProgressBar m_Type;

    public bool m_bVisible;

    public Image m_Slider;

    private float m_fTimer;

    private void Start()
    {
        cEasyMenu.GetInstance().RegisterProgressBar(this);	// REMINDER: Done here because this is called after the menu has been created, could be a problem if cIngameProgressBar is ever destroyed in-game
    }

    private void Update()
    {
        // The countdown pauses while visible, so ShowBar during a countdown stops the pending
        // disable; at 60 frames per second a 1.0 timer lasts about 60 frames.
        if (m_bVisible == false && m_fTimer > 0.0f)
        {
            m_fTimer -= Time.deltaTime;

            if (m_fTimer < 0.0f)
            {
                DisableBar();
            }
        }
    }

    public void DisableBar()
    {
        m_Canvas.enabled = false;
    }

    public void UpdateBar(float progress)
    {
        // Values outside 0 to 1 are clamped, so 1.3 fills the bar and -0.2 empties it.
        progress = Mathf.Clamp(progress, 0.0f, 1.0f);

        m_Slider.fillAmount = progress;
    }

    public void ShowBar()
    {
        m_bVisible = true;
        m_Canvas.enabled = true;

        // OUT_SLIDE_DOWN has no case here, so as a fade-in type it plays no animation but still
        // shows the bar.
        switch (m_FadeInType)
        {
            case eFadeType.IN_SLIDE_UP:
                {
                    m_Animation.Play("FadeIn_Slide_Up");
                }
                break;

            case eFadeType.SLIDE_LEFT:
                {
                    m_Animation.Play("FadeIn_Slide_Left");
                }
                break;

            case eFadeType.SLIDE_RIGHT:
                {
                    m_Animation.Play("FadeIn_Slide_Right");
                }
                break;

            case eFadeType.SLIDE_RIGHT_DELAYED:
                {
                    m_Animation.Play("FadeIn_Slide_Right_Delayed");
                }
                break;
        }

        // The fill restarts full on every show, whatever value the last UpdateBar left.
        m_Slider.fillAmount = 1.0f;
    }

    public void HideBar()
    {
        if (m_bVisible == false)
        {
            return;
        }
        
        m_bVisible = false;

        switch (m_FadeOutType)
        {
            case eFadeType.OUT_SLIDE_DOWN:
                {
                    m_Animation.Play("FadeOut_Slide_Down");
                    m_fTimer = 1.0f; // Wait for animation to end before disabling object
                }
                break;

            case eFadeType.SLIDE_LEFT:
                {
                    m_Animation.Play("FadeOut_Slide_Left");
                    m_fTimer = 1.0f;
                }
                break;

            case eFadeType.SLIDE_RIGHT:
                {
                    // SLIDE_RIGHT sets no timer, so Update never disables the canvas after this
                    // fade-out; IN_SLIDE_UP and SLIDE_RIGHT_DELAYED match no case and play nothing
                    // on hide.
                    m_Animation.Play("FadeOut_Slide_Right");
                }
                break;
        }
    }
}
