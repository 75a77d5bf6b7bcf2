/*
 * Hashes each eCamera name once in Awake, so SetCamera can fire the matching trigger by id, and
 * Awake must run before any SetCamera call. ResetGame clears every pending trigger, stops the
 * shake and jumps straight to the CAMERA_HUB state without a transition.
 */
using UnityEngine;

/// <summary>
/// On the main camera: picks the named camera moves of its Animator, which has one trigger per
/// eCamera value, named like it, and shakes the camera through cCameraShake.
/// </summary>
public class cCameraManager : MonoBehaviour
{
	public enum eCamera
	{
		CAMERA_HUB,
		CAMERA_HQ_START_RUN,
		CAMERA_RUN,
		CAMERA_JUMP,
		CAMERA_SLIDE_START,
		CAMERA_DEATH_SLIDE,
		CAMERA_DEATH_HIT,
		CAMERA_DEATH_STUMBLE,
		CAMERA_DEATH_FALL,
		CAMERA_JETPACK_ON,
		CAMERA_JETPACK_OFF,
		CAMERA_TURN_LEFT_IN,
		CAMERA_TURN_LEFT_OUT,
		CAMERA_TURN_RIGHT_IN,
		CAMERA_TURN_RIGHT_OUT,
		CAMERA_AIRDROP,
		COUNT
	}

	public Animator			m_Animator;
	public eCamera			m_CurrentCamera		= eCamera.CAMERA_HUB;
	public float			m_fShakeIntensity	= 0.3f;
	public float			m_fShakeDecay		= 0.005f;

	private cCameraShake	m_CameraShake;
	private int[]			m_CameraIDs			= new int[(int)eCamera.COUNT];

	void Awake()
	{
		m_Animator = GetComponent<Animator>();
		m_CameraShake = GetComponent<cCameraShake>();
		if (cGameInit.m_Instance) cGameInit.m_Instance.UpdateLoadingProgress();

		for (int i = 0; i < m_CameraIDs.Length; i++)
		{
			// The hashes come from the enum names, so renaming a value means renaming the matching
			// Animator trigger too, and for CAMERA_HUB the state as well.
			m_CameraIDs[i] = Animator.StringToHash(((eCamera)i).ToString());
		}
	}

	public void SetCamera(eCamera camera)
	{
		m_CurrentCamera = camera;
		m_Animator.SetTrigger(m_CameraIDs[(int)camera]);
	}

	public void GameStarted()
	{
		SetCamera(eCamera.CAMERA_HUB);
	}

	public void StartAirDrop()
	{
		SetCamera(eCamera.CAMERA_AIRDROP);
	}

	public void ContinueGame()
	{
		SetCamera(eCamera.CAMERA_RUN);
	}

	public void ToggleCameraShake(bool bShake)
	{
		// Zero intensity stops the shake.
		m_CameraShake.Shake(bShake ? m_fShakeIntensity : 0.0f, m_fShakeDecay);
	}

	public void ResetGame()
	{
		for (int i = 0; i < m_CameraIDs.Length; i++)
		{
			m_Animator.ResetTrigger(m_CameraIDs[i]);
		}

		ToggleCameraShake(false);
		m_CurrentCamera = eCamera.CAMERA_HUB;
		// Play starts the CAMERA_HUB state on layer 0 from its beginning, so the hub view shows at
		// once.
		m_Animator.Play(m_CameraIDs[(int)eCamera.CAMERA_HUB], 0, 0.0f);
	}
}
