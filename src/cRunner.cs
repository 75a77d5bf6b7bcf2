using UnityEngine;

/// <summary>
/// On each runner prefab ("Characters/" + cCharacterManager.eRunner): its parts, voice and the
/// length of its death animations.
/// </summary>
public class cRunner : MonoBehaviour
{
	// COUNT is the wait for the resurrection of a continue.
	public enum eAnimationTime
	{
		DEATH_SLIDE,
		DEATH_HIT,
		DEATH_LASER,
		DEATH_STUMBLE,
		DEATH_FALL,
		DEATH_WATER,
		COUNT
	}

	public GameObject[]					m_GadgetAttachPoint			= new GameObject[0];
	public RuntimeAnimatorController	m_CharacterSelectAnimator;
	public Material[]					m_CharacterMaterials		= new Material[0];
	public cMagnetCollision				m_GemMagnetTrigger;
	public GameObject					m_EffectsHolder;
	public GameObject					m_GemCollectEffect;
	public bool							m_bMale						= true;
	public bool							m_bKid						= false;
	// Seconds per eAnimationTime, COUNT included.
	public float[]						m_AnimationTimes			= { 1.5f, 1.5f, 1.5f, 1.5f, 2.0f, 2.0f, 10.0f };

	private Animator					m_Animator;
	private int							m_ID_TriggerShoot;

	void Awake()
	{
		m_Animator = GetComponent<Animator>();
		m_ID_TriggerShoot = Animator.StringToHash("TriggerShoot");
	}

	public float GetDeathAnimationTime(eAnimationTime type)
	{
		return m_AnimationTimes[(int)type];
	}

	public void PlayGunAnimation()
	{
		m_Animator.SetTrigger(m_ID_TriggerShoot);
	}
}
