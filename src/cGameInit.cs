/*
 * Shows loading progress as a percentage label and a fill bar. Each frame it sums three progress
 * sources and eases the displayed value toward that total. Other code raises the static
 * m_fLoadingProgress through UpdateLoadingProgress, reaching this object via m_Instance, which
 * Awake sets.
 */
using UnityEngine;

public class cGameInit : MonoBehaviour
{
    public static cGameInit m_Instance = null;
    public TMPro.TextMeshProUGUI m_Text;
    public static float m_fLoadingProgress = 00f;
    public float m_fLoadingProgressDisplay;
    public float m_fFadeOutDelayProgress = 0f;
    public float m_fMainSceneLoadingProgress = 0f;
    public UnityEngine.UI.Image m_ProgressBar;

    private void Update()
    {
        // Values are percentages, so 100 means done, and the fill amount scales them by 0.01.
        float loadingProgress = m_fLoadingProgress + m_fMainSceneLoadingProgress + m_fFadeOutDelayProgress;

        // Above 80 the display jumps to the total. Between 60 and 80 it rises by at most 1 per
        // frame. Below that, a lag of more than 5 closes at 1 per frame, and a smaller lag at 3
        // per second. For example, a total of 50 with a display of 40 gives 41.
        if (loadingProgress > 80f)
        {
            m_fLoadingProgressDisplay = loadingProgress;
        }
        else if (loadingProgress > 60f)
        {
            m_fLoadingProgressDisplay = Mathf.Min(loadingProgress, m_fLoadingProgressDisplay + 1);
        }
        else if (loadingProgress > m_fLoadingProgressDisplay + 5f)
        {
            m_fLoadingProgressDisplay = Mathf.Min(loadingProgress, m_fLoadingProgressDisplay + 1);
        }
        else
        {
            m_fLoadingProgressDisplay = Mathf.Min(loadingProgress, m_fLoadingProgressDisplay + Time.deltaTime * 3);
        }

        // The label is capped at 100 and truncated to a whole number.
        m_Text.SetText("{0}% Complete", (int)Mathf.Min(100f, m_fLoadingProgressDisplay));
        m_ProgressBar.fillAmount = m_fLoadingProgressDisplay * 0.01f;
    }

    private void Awake()
    {
        m_Instance = this;
    }

    /// <summary>
    /// Each call adds 6 percentage points unless another amount is given.
    /// </summary>
    public void UpdateLoadingProgress(float additionalProgress = 6f)
    {
        m_fLoadingProgress += additionalProgress;
    }
}
