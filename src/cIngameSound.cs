/*
 * Registers its AudioSource with the audio manager on Start and, on each enable, mutes or unmutes
 * it from the game manager's sound setting.
 */
using UnityEngine;
using ElneRex;

public class cIngameSound : MonoBehaviour
{
    public AudioSource m_AudioSource;

    private void Start()
    {
        cAudioManager.instance.RegisterInGameSound(this);
    }

    private void OnEnable()
    {
        // Volume is only set when both a source and a clip are assigned.
        if (m_AudioSource && m_AudioSource.clip)
        {
            if (cGameManager.GetInstance().m_bSoundEnabled == true)
            {
                m_AudioSource.volume = 1.0f;
            }
            else
            {
                m_AudioSource.volume = 0.0f;
            }
        }
    }

    public void SetSoundVolume(float volume)
    {
        if (m_AudioSource)
        {
            m_AudioSource.volume = volume;
        }
    }
}
