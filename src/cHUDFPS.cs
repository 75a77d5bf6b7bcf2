/*
 * Takes the TextMeshProUGUI on its own object at Start, blanks it and starts the interval
 * countdown, disabling itself when that component is absent.
 */
using UnityEngine;
using TMPro;

public class cHUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float accum;

    private int frames;

    private float timeleft;

    public TextMeshProUGUI m_Text;

    private void Start()
    {
        m_Text = GetComponent<TextMeshProUGUI>();

        // Unity's object-to-bool conversion makes a missing component compare equal to false.
        if (m_Text == false)
        {
            Debug.Log("UtilityFramesPerSecond needs a TextMeshPro component!");

            enabled = false;

            return;
        }

        timeleft = updateInterval;

        if (m_Text != null)
        {
            m_Text.text = string.Empty;
        }
    }
}
