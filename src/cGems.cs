/*
 * Represents a collectible gem whose score and gem count are read in Awake from shared tweakable
 * values according to its type. Collecting it hides the renderer and its effects, switches off the
 * magnet component, and reports the values to the game manager. Effects switch on when the
 * renderer becomes visible, and OnDisable makes the gem visible again for its next enable.
 */
using UnityEngine;
using ElneRex;

public class cGems : MonoBehaviour
{
    public enum eGemType
    {
        WHITE,
        BLUE,
        RED,

        COUNT
    };

    private int m_ScorePerGem;

    private int m_GemsAmount;

    public Renderer m_Renderer;

    public GameObject[] m_EffectsList = new GameObject[1];

    public cMagnet m_Magnet;

    private cGameManager m_GameManager;

    private bool m_bLowQuality;

    public eGemType m_Type;

    private void Awake()
    {
        m_GameManager = cGameManager.GetInstance();
        m_bLowQuality = m_GameManager.m_bLowQuality;

        // m_Type is read only here, so it must be set before Awake; COUNT matches no case and
        // leaves score and amount at zero.
        switch (m_Type)
        { 
            case eGemType.WHITE:
                {
                    m_ScorePerGem = cTweakables.m_WhiteGemsScore;
                    m_GemsAmount = cTweakables.m_GemsPerWhiteGem;
                }
                break;

            case eGemType.BLUE:
                {
                    m_ScorePerGem = cTweakables.m_BlueGemsScore;
                    m_GemsAmount = cTweakables.m_GemsPerBlueGem;
                }
                break;

            case eGemType.RED:
                {
                    m_ScorePerGem = cTweakables.m_RedGemsScore;
                    m_GemsAmount = cTweakables.m_GemsPerRedGem;
                }
                break;
        }
    }

    public void CollectGem()
    {
        // A hidden renderer marks a gem as already collected, so a second call returns before
        // adding score twice.
        if (m_Renderer.enabled == false)
        {
            return;
        }

        if (m_Renderer != null)
        {
            m_Renderer.enabled = false;
            m_Magnet.enabled = false;

            for (int i = 0; i < m_EffectsList.Length; ++i)
            {
                m_EffectsList[i].SetActive(false);
            }
        }

        // Score is added only after the gem is hidden, followed by the gem count and the
        // character's collect effect.
        m_GameManager.AddScore(m_ScorePerGem, true);
        m_GameManager.UpdateGemsCollected(m_GemsAmount, m_Type);
        m_GameManager.GetCharacterController().TriggerGemCollectEffect();
    }

    public void EnableEffects()
    {
        // The quality flag is copied once in Awake, so later changes to the game manager's setting
        // don't reach this gem.
        if (m_bLowQuality == true)
        {
            return;
        }

        for (int i = 0; i < m_EffectsList.Length; ++i)
        {
            m_EffectsList[i].SetActive(true);
        }
    }

    public void EnableMagnet()
    {
        // Particle effects are switched off while the magnet component is active.
        m_Magnet.enabled = true;

        for (int i = 0; i < m_EffectsList.Length; ++i)
        {
            m_EffectsList[i].SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (m_Renderer != null)
        {
            m_Renderer.enabled = true;
            m_Magnet.enabled = false;
        }

        for (int i = 0; i < m_EffectsList.Length; ++i)
        {
            if (m_EffectsList[i] != null)
            {
                m_EffectsList[i].SetActive(false);
            }
        }
    }

    private void OnBecameVisible()
    {
        EnableEffects();
    }
}
