/*
 * Shakes the camera late in the frame by offsetting the transform's position at random and nudging
 * each rotation component. Shake sets a start intensity and a per-frame decay. Intensity falls by
 * the decay once per frame, not per second, so intensity 0.5 with decay 0.1 shakes for roughly
 * five frames, and a decay of zero keeps it shaking.
 */
using UnityEngine;

public class cCameraShake : MonoBehaviour {

    private Vector3 m_OriginalPosition;
    private Quaternion m_OriginalRotation;

    private float m_ShakeDecay;
    private float m_ShakeIntensity;

    void LateUpdate()
    {
        if (m_ShakeIntensity > 0)
        {
            m_OriginalPosition = transform.position;
            m_OriginalRotation = transform.rotation;

            transform.position = m_OriginalPosition + Random.insideUnitSphere * m_ShakeIntensity;
            transform.rotation = new Quaternion(m_OriginalRotation.x + Random.Range(-m_ShakeIntensity, m_ShakeIntensity) * .1f,
                                                m_OriginalRotation.y + Random.Range(-m_ShakeIntensity, m_ShakeIntensity) * .1f,
                                                m_OriginalRotation.z + Random.Range(-m_ShakeIntensity, m_ShakeIntensity) * .1f,
                                                m_OriginalRotation.w + Random.Range(-m_ShakeIntensity, m_ShakeIntensity) * .1f);
            m_ShakeIntensity -= m_ShakeDecay;
        }
    }

    public void Shake(float intensity, float decay)
    {
        //alwaysShake
        m_ShakeIntensity = intensity;
        m_ShakeDecay = decay;
    }
}
