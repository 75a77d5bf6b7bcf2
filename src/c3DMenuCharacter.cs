/*
 * Shows a character model in a menu. ChangeCharacter starts an asynchronous Resources load, and a
 * later Update call instantiates the result. Update then removes gameplay pieces from the
 * instance, parents and positions it, and moves it and its children onto a menu layer. It also
 * wires up the animation controller, shadow and gun manager, and applies shaders. Fidget
 * animations run only while the shown character matches the selected one: one can play on arrival,
 * then they alternate every 8 to 12 seconds.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(CharacterSelectAnimationController))]
public class c3DMenuCharacter : MonoBehaviour
{
	public Vector3 m_Rotation = new Vector3( 0.0f, 180.0f, 0.0f );
	public Vector3 m_Scale = new Vector3( 100.0f, 100.0f, 100.0f );
	public Vector3 m_PositionOffset = new Vector3( 0.0f, 0.0f, 0.0f );
	public GameObject m_RunnerObject;
	public int m_Character;
	public int m_CharacterSelected;
	private ResourceRequest m_CharacterResource;

	public CharacterSelectAnimationController m_AnimationController;
	private cCharacterSelectGunManager m_GunManager;

	private bool m_bDoFidget;
	private bool m_bFidgetOne = true;
	private float m_fFidgetTimer;

	public GameObject m_ShadowPrefab;
	[HideInInspector]
	public cCharacter2DShadow m_Shadow;

	public bool m_bDestroyOnDisable;

	public string m_layerName = "MenuScrollCharacter";

	public Material[] m_CharacterMaterials;

	bool m_bSetupGun = true;
	private bool m_bDelayShaderSetup;

	public float m_CharacterZPos = -1000f;
	/// <summary>
	/// Starting both indices from the saved equipped character makes IsCharacterReady true before
	/// any load. The shadow is created hidden and is shown only once a pelvis bone is found.
	/// </summary>
	void Awake()
	{
		if( cSaveDataComponent_Player.GetInstance() != null )
		{
			m_CharacterSelected = cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedCharacter();
			m_Character = m_CharacterSelected;
		}
		m_AnimationController = GetComponent< CharacterSelectAnimationController >();
		if( m_ShadowPrefab != null )
		{
			GameObject shadowObject = GameObject.Instantiate( m_ShadowPrefab );
			shadowObject.transform.SetParent( transform );
			shadowObject.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			m_Shadow = shadowObject.GetComponent< cCharacter2DShadow >();
			m_Shadow.gameObject.SetActive( false );
		}
	}

	void OnEnable()
	{
		if( m_RunnerObject )
		{
			m_AnimationController.StartCharacter();
		}
		if( m_GunManager )
		{
			m_GunManager.SetupGuns();
		}
	}
	
	void OnDisable()
	{
		if( m_GunManager )
		{
			m_GunManager.ResetGuns();
		}
		if( m_bDestroyOnDisable )
		{
			if( m_RunnerObject )
			{
				Destroy( m_RunnerObject );
			}

			Resources.UnloadUnusedAssets();
		}
	}
	
	void Update( )
	{
		// Handles a SetCharacterShader call made before the runner existed or its load had
		// finished; the shader is applied once both conditions hold.
		if( m_bDelayShaderSetup && m_RunnerObject && m_CharacterResource.isDone )
		{
			m_bDelayShaderSetup = false;
			SetCharacterShader( (cCharacterManager.eRunner)m_CharacterSelected );
		}
		// Runs once per load: after this block m_RunnerObject is set, so later frames skip it
		// until ChangeCharacter destroys the runner.
		if( !m_RunnerObject && m_CharacterResource != null && m_CharacterResource.isDone )
		{
			m_RunnerObject = Instantiate( m_CharacterResource.asset, transform.position, transform.rotation ) as GameObject;
			m_RunnerObject.GetComponent<Animator>().runtimeAnimatorController = m_RunnerObject.GetComponent< cRunner >().m_CharacterSelectAnimator;

			m_CharacterMaterials = m_RunnerObject.GetComponent< cRunner >().m_CharacterMaterials;

			// cRunner is destroyed after these lines because they read fields from it.
			Destroy( m_RunnerObject.GetComponent< cRunner >().m_GemMagnetTrigger.gameObject );
			Destroy( m_RunnerObject.GetComponent< cRunner >().m_EffectsHolder );
			Destroy( m_RunnerObject.GetComponent< cCharacterAnimationEvents >() );
			Destroy( m_RunnerObject.GetComponent< cRunner >() );
			m_RunnerObject.transform.parent = transform;
			// With the default Z of -1000 and a zero offset, the model sits at local position (0,
			// 0, -1000).
			m_RunnerObject.transform.localPosition = new Vector3( 0.0f, 0.0f, m_CharacterZPos ) + m_PositionOffset;
			m_RunnerObject.transform.localScale = m_Scale;
			m_RunnerObject.transform.localEulerAngles = m_Rotation;
			m_AnimationController.AssignAnimationController( m_RunnerObject.GetComponent<Animator>() );
			m_AnimationController.StartCharacter();
			// From here IsCharacterReady returns true, so the fidget logic below starts running.
			m_Character = m_CharacterSelected;

			SetCharacterShader( (cCharacterManager.eRunner)m_CharacterSelected );

			m_RunnerObject.layer = LayerMask.NameToLayer( m_layerName );
			// Passing true includes inactive children, so hidden parts also get the menu layer.
			Transform[] children = m_RunnerObject.GetComponentsInChildren<Transform>( true );
			foreach( Transform child in children )
			{
				child.gameObject.layer = LayerMask.NameToLayer( m_layerName );
			}
			if( m_Shadow )
			{
				Transform[] subChildren = m_RunnerObject.transform.GetComponentsInChildren< Transform >();
				foreach( var subChild in subChildren )
				{
					if( subChild.name.Contains( "Bip01 Pelvis" ))
					{
						m_Shadow.m_FollowPoint = subChild;
						m_Shadow.gameObject.SetActive( true );
						break;
					}
				}
			}
			m_GunManager = m_RunnerObject.GetComponent< cCharacterSelectGunManager >();
			// m_bSetupGun is never set back to true, so only the first runner loaded gets
			// SetupGuns from this path.
			if( m_GunManager && m_bSetupGun )
			{
				m_GunManager.SetupGuns();
				m_bSetupGun = false;
			}
		}
		else if( m_AnimationController != null && 
				  m_AnimationController.IsUnloadRunner() )
		{
			Destroy( m_RunnerObject );
			if( m_Shadow )
			{
				m_Shadow.gameObject.SetActive( false );
			}
			// Returning skips the fidget handling for this frame.
			return;
		}
		if( IsCharacterReady() )
		{
			if( m_bDoFidget )
			{
				m_AnimationController.Fidget( m_bFidgetOne );
				m_bDoFidget = false;
			}
			else if( m_fFidgetTimer > 0.0f )
			{
				m_fFidgetTimer -= Time.deltaTime;
				// For example, a timer of 9.5 seconds at 60 frames per second reaches zero after
				// about 570 frames. The fidget choice then flips and a new 8 to 12 second wait
				// begins.
				if( m_fFidgetTimer <= 0.0f )
				{
					m_bFidgetOne = !m_bFidgetOne;
					m_fFidgetTimer = UnityEngine.Random.Range( 8.0f, 12.0f );
					m_AnimationController.Fidget( m_bFidgetOne );
				}
			}
		}
	}

	public bool IsCharacterReady()
	{
		return m_Character == m_CharacterSelected;
	}

	public void ChangeCharacter( int newCharacter, bool force = false )
	{
		// Selecting the character already shown is ignored, but if the runner was destroyed, the
		// same index is loaded again.
		if( m_RunnerObject && m_CharacterSelected == newCharacter )
		{
			return;
		}
		m_CharacterSelected = newCharacter;
		if( force )
		{
			FidgetOnArrival();
		}
		// m_Character keeps the old index until Update instantiates the new runner, so
		// IsCharacterReady stays false in between.
		Destroy( m_RunnerObject );
		m_CharacterResource = Resources.LoadAsync( "Characters/" + (cCharacterManager.eRunner)m_CharacterSelected );
	}

	public void FidgetOnArrival()
	{
		m_bDoFidget = true;
		m_bFidgetOne = UnityEngine.Random.value < 0.5f;
		m_fFidgetTimer = UnityEngine.Random.Range( 8.0f, 12.0f );
	}

	public void SetCharacterShader( cCharacterManager.eRunner runner )
	{
		// If the runner is missing or its load has not finished, the flag defers this work to
		// Update.
		if( m_RunnerObject && m_CharacterResource.isDone )  
		{
			Material material = null;
			if( m_CharacterMaterials != null )
			{
				for( int indexMat = 0; indexMat < m_CharacterMaterials.Length; indexMat++ )
				{
					material = m_CharacterMaterials[ indexMat ];
					material.shader = cGameManager.GetInstance().GetCharacterController().GetDefaultCharacterShader( runner );
					material.color = Color.white;
					// In low quality mode, every material also gets fixed rim bias and emission
					// strength values.
					if( cGameManager.GetInstance().m_bLowQuality )
					{
						material.SetFloat( "_V_CW_Rim_Bias", 0.75f );
						material.SetFloat( "_V_CW_Emission_Strength", 0.2f );
					}
				}
			}
		}
		else
		{
			m_bDelayShaderSetup = true;
		}
	}
}
