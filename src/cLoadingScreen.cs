/*
 * Drives both the boot loading sequence and later full-screen white flashes through one state
 * machine run in Update. Boot loads the Managers scene asynchronously, waits for the store
 * manager, loads MainScene, and waits for the game to report it is loaded (and optionally for the
 * tutorial). It then fades the loading screen out and destroys it. The public Start methods only
 * set a state; Update does the work over the following frames. The canvas and its raycaster are
 * enabled whenever the state is not IDLE, and the object persists across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders;
using ElneRex.Store;

public class cLoadingScreen : MonoBehaviour
{
	private AsyncOperation 	m_LoadingManagers 	= null;
	private AsyncOperation 	m_LoadingMainScene 	= null;

	public GameObject 		m_LoadingScreen 	= null;
	public GameObject 		m_WhiteScreen		= null;
	/// <summary>
	/// Passed straight to Image.fillOrigin; its meaning depends on m_FillMethod.
	/// </summary>
	public int 				m_FillOrigin 		= 2;
	public bool 			m_Clockwise 		= true;
	
	private CanvasGroup		m_CanvasGroup		= null;

	/// <summary>
	/// Fill amount removed per second. At 3.0, a fully covered image clears in about 0.33 s.
	/// </summary>
	public float			m_FillSpeed 		= 3.0f;
	public float			m_DelayBeforeFadeOut= 1.0f;
	/// <summary>
	/// Each flash is laid out as FADE_IN, SCREEN, FADE_OUT in that order, because Update advances
	/// through them with m_State++. Inserting a value inside one of these groups would break the
	/// sequence.
	/// </summary>
	public enum eFullsceenState
	{
		LOADING_SAVE_DATA,
		LOADING_MANAGERS,
		LOADING_STORE_INITIALISE,
		LOADING_MAIN,
		LOADING_FADE_OUT,
		IDLE,
		AIRDROP_FLASH_FADE_IN,
		AIRDROP_FLASH_SCREEN,
		AIRDROP_FLASH_FADE_OUT,
		RESTART_FLASH_FADE_IN,
		RESTART_FLASH_SCREEN,
		RESTART_FLASH_FADE_OUT,
		TUTORIAL_FLASH_FADE_IN,
		TUTORIAL_FLASH_SCREEN,
		TUTORIAL_FLASH_FADE_OUT,
		DRONE_FLASH_FADE_IN,
		DRONE_FLASH_SCREEN,
		DRONE_FLASH_FADE_OUT,
		RELOADING_MAIN,
	}

	/// <summary>
	/// The first Update in this state starts the async Managers scene load.
	/// </summary>
	private eFullsceenState m_State			= eFullsceenState.LOADING_SAVE_DATA;	
	/// <summary>
	/// Shared by the pre-fade delay and the reload wait, and reset before each of them begins.
	/// </summary>
	private float m_DelayTimer				= 0.0f;

	public Image m_BackgroundImage			= null;
	public bool m_UseFancyTransition;
	public Image.FillMethod m_FillMethod;
	/// <summary>
	/// Seconds the screen stays fully white before a flash moves on.
	/// </summary>
	public float			m_fWhiteScreenTimer;
	private GraphicRaycaster m_GraphicRaycaster = null;
	private Canvas			 m_Canvas = null;

	/// <summary>
	/// Makes sure TryStartTutorial(true) is issued only once during boot.
	/// </summary>
	private bool			m_bTutorialTriggerOnStart = false;

	/// <summary>
	/// Sets the state only; the fade-in starts from the canvas group's current alpha on the next
	/// Update.
	/// </summary>
	public void StartFullScreenTransitionToWhiteForAirdrop()
	{
		m_State = eFullsceenState.AIRDROP_FLASH_FADE_IN;
	}

	public void StartFullScreenTransitionOnQuit()
	{
		m_State = eFullsceenState.RESTART_FLASH_FADE_IN;
	}

	public void StartFullScreenTransitionOnTutorialStart()
	{
		m_State = eFullsceenState.TUTORIAL_FLASH_FADE_IN;
	}

	public void StartFullScreenTransitionDrone()
	{
		m_State = eFullsceenState.DRONE_FLASH_FADE_IN;
	}

	/// <summary>
	/// Loads MainScene, then waits at least one second in RELOADING_MAIN before checking whether
	/// the game is loaded.
	/// </summary>
	public void StartReset()
	{
		Application.LoadLevel("MainScene");
		m_DelayTimer = 0.0f;
		m_State = eFullsceenState.RELOADING_MAIN;
	}

	public bool IsIdle()
	{
		return m_State == eFullsceenState.IDLE;
	}
	
	void Awake()
	{	
		m_CanvasGroup = GetComponent<CanvasGroup>();
		m_Canvas = GetComponent<Canvas>();
		m_GraphicRaycaster = GetComponent<GraphicRaycaster>();

		// Starts fully opaque so the loading screen covers everything from the first frame.
		m_CanvasGroup.alpha = 1.0f;
	}

	void Start()
	{
		Setup();

		DontDestroyOnLoad(gameObject);
	}

	void OnAwake()
	{
		Setup();
	}

	/// <summary>
	/// A fillAmount of 1 means fully covered. The fancy fade-out then wipes the image away by
	/// lowering it.
	/// </summary>
	void Setup()
	{
		if(m_BackgroundImage != null && m_UseFancyTransition)
		{
			m_BackgroundImage.type = Image.Type.Filled;
			m_BackgroundImage.fillMethod = m_FillMethod;
			m_BackgroundImage.fillOrigin = m_FillOrigin;
			m_BackgroundImage.fillClockwise = m_Clockwise;
			m_BackgroundImage.fillAmount = 1.0f;
		}
	}

	void Update()
	{
		// EnableComponents changes the canvas only when its state differs, so calling it every
		// frame is cheap.
		if(m_State != eFullsceenState.IDLE)
		{
			EnableComponents(true);
		}

		switch(m_State)
		{
			case eFullsceenState.LOADING_SAVE_DATA:
				m_LoadingManagers = Application.LoadLevelAsync("Managers");
				m_State = eFullsceenState.LOADING_MANAGERS;
				break;
			case eFullsceenState.LOADING_MANAGERS:
				if(m_LoadingManagers.isDone)
				{
					m_LoadingManagers = null;
					m_State = eFullsceenState.LOADING_STORE_INITIALISE;
				}
				break;
			case eFullsceenState.LOADING_STORE_INITIALISE:
				// MainScene is not requested until the store manager exists and reports that it is
				// initialised.
				if(cFatStoreManager.GetInstance() != null && cFatStoreManager.GetInstance().HasSoomlaBeenInitialised())
				{
					m_LoadingMainScene = Application.LoadLevelAsync("MainScene");
					m_State = eFullsceenState.LOADING_MAIN;
				}
				break;
			case eFullsceenState.LOADING_MAIN:
				if(m_LoadingMainScene.isDone && cGameManager.GetInstance() && cGameManager.GetInstance().IsGameLoaded())
				{
					// The tutorial path takes several frames. The first frame only requests the
					// tutorial, and the fade starts on a later frame once the tutorial manager
					// exists and is enabled and ready. Until then, boot stays in LOADING_MAIN.
					if (cGameManager.GetInstance().m_bShowTutorialOnGameStart)
					{
						if (!m_bTutorialTriggerOnStart)
						{
							cGameManager.GetInstance().TryStartTutorial(true);
							m_bTutorialTriggerOnStart = true;
						}
						else if(cGameManager.GetInstance().m_TutorialManager && cGameManager.GetInstance().m_TutorialManager.enabled && cGameManager.GetInstance().m_TutorialManager.m_bTutorialEnabled)
						{
							cGameManager.GetInstance().m_CameraManager.GameStarted();
							m_DelayTimer = 0.0f;
							m_State = eFullsceenState.LOADING_FADE_OUT;
							// Runs after the scene is in place, releasing assets left over from
							// loading.
							Resources.UnloadUnusedAssets();
							System.GC.Collect();
						}
					}
					else
					{
						cGameManager.GetInstance().m_CameraManager.GameStarted();
						m_DelayTimer = 0.0f;
						m_State = eFullsceenState.LOADING_FADE_OUT;
						cUIManager.GetInstance().ShowPage("HUB");

						Resources.UnloadUnusedAssets();
						System.GC.Collect();
					}
				}
				break;
			case eFullsceenState.LOADING_FADE_OUT:
				bool bFaded = false;

				// Example with a delay of 1.0: the progress value sent to cGameInit rises from 0
				// to 4 over that second, and each frame breaks out early until the delay has
				// passed. A delay of 0 or less skips this step.
				if(m_DelayBeforeFadeOut > 0.0f)
				{
					m_DelayTimer += Time.deltaTime;

					if(m_DelayTimer < m_DelayBeforeFadeOut)
					{
						if (cGameInit.m_Instance)
						{
							cGameInit.m_Instance.m_fFadeOutDelayProgress = m_DelayTimer*4.0F/m_DelayBeforeFadeOut;
						}
						break;
					}
				}

				// Two fade styles: a fill wipe at m_FillSpeed, or a canvas alpha fade at 2 per
				// second (0.5 s).
				if(m_UseFancyTransition && m_BackgroundImage != null)
				{
					if(m_BackgroundImage.fillAmount <= 0.0f)
					{
						bFaded = true;
					}
					else
					{
						m_BackgroundImage.fillAmount = Mathf.Max(0.0f, m_BackgroundImage.fillAmount - Time.deltaTime * m_FillSpeed);
					}
				}
				else
				{
					if(m_CanvasGroup.alpha <= 0.0f)
					{
						bFaded = true;
					}
					else
					{
						m_CanvasGroup.alpha = Mathf.Max(0.0f, m_CanvasGroup.alpha - Time.deltaTime * 2.0f);
					}
				}

				// Runs once the fade is complete. It switches to IDLE, allows popups, destroys the
				// loading screen object and signals game start. It shows the HUB page when no
				// tutorial is shown and the page is not already visible.
				if(bFaded)
				{
					if (cGameInit.m_Instance)
					{
						cGameInit.m_Instance.enabled = false;
					}
					
					m_State = eFullsceenState.IDLE;
					EnableComponents(false);
					cPopupManager.GetInstance().AllowPopupsToBeScheduled(true);
					m_LoadingScreen.SetActive(false);
					Destroy(m_LoadingScreen);
					m_LoadingScreen = null;
					
					cGameManager.GetInstance().GetAnimationController().TriggerGameStarted(false);
					
					if(cGameManager.GetInstance().m_bShowTutorialOnGameStart == false && cUIManager.GetInstance().IsPageVisible("HUB") == false)
					{
						cUIManager.GetInstance().ShowPage("HUB");
					}
				}
				break;
			case eFullsceenState.AIRDROP_FLASH_FADE_IN:
			case eFullsceenState.RESTART_FLASH_FADE_IN:
			case eFullsceenState.TUTORIAL_FLASH_FADE_IN:
			case eFullsceenState.DRONE_FLASH_FADE_IN:
				// At 8 per second, a fade from 0 to full takes 1/8 s.
				m_CanvasGroup.alpha = Mathf.Min(1.0f, m_CanvasGroup.alpha + Time.deltaTime * 8f);
				
				if(m_CanvasGroup.alpha == 1.0f)
				{
					// Moves from a FADE_IN state to its matching SCREEN state because of the enum
					// order. The game action below then runs while the screen is fully white,
					// which hides the change.
					m_State++;

					if(m_State == eFullsceenState.DRONE_FLASH_SCREEN)
					{
						m_fWhiteScreenTimer = 0.15f;
					}
					else if(m_State == eFullsceenState.AIRDROP_FLASH_SCREEN)
					{
						m_fWhiteScreenTimer = cTweakables.m_fAirdropScreenFlashTime;
						cGameManager.GetInstance().StartAirDrop();
					}
					else if(m_State == eFullsceenState.RESTART_FLASH_SCREEN)
					{
						m_fWhiteScreenTimer = 0.15f;
						cEasyMenu.GetInstance().ButtonQuitPressed();
					}
					else if(m_State == eFullsceenState.TUTORIAL_FLASH_SCREEN)
					{
						m_fWhiteScreenTimer = 0.15f;
						cGameManager.GetInstance().TryStartTutorial(false);
					}
				}
				break;
			case eFullsceenState.AIRDROP_FLASH_SCREEN:
			case eFullsceenState.DRONE_FLASH_SCREEN:
				// Airdrop and drone flashes wait only for the white-screen timer.
				m_fWhiteScreenTimer = Mathf.Max(0.0f, m_fWhiteScreenTimer - Time.deltaTime);

				if(m_fWhiteScreenTimer == 0.0f)
				{
					m_State++;
				}
				break;
			case eFullsceenState.RESTART_FLASH_SCREEN:
			// Restart and tutorial flashes also wait for MainScene, for the game to report loaded,
			// and for the UI pages. m_LoadingMainScene is the boot-time operation, which is kept
			// after boot. Reported progress is the operation's progress times 16.
			case eFullsceenState.TUTORIAL_FLASH_SCREEN:
				m_fWhiteScreenTimer = Mathf.Max(0.0f, m_fWhiteScreenTimer - Time.deltaTime);

				if (cGameInit.m_Instance)
				{
					cGameInit.m_Instance.m_fMainSceneLoadingProgress = m_LoadingMainScene.progress*16.0F;
				}

				if(m_LoadingMainScene.isDone && cGameManager.GetInstance().IsGameLoaded() && 
				   m_fWhiteScreenTimer == 0.0f && cUIManager.GetInstance().IsWaitingForPages() == false)
				{
					m_State++;
				}
				break;
			case eFullsceenState.AIRDROP_FLASH_FADE_OUT:
			case eFullsceenState.RESTART_FLASH_FADE_OUT:
			case eFullsceenState.TUTORIAL_FLASH_FADE_OUT:
			case eFullsceenState.DRONE_FLASH_FADE_OUT:
				// Fades out at 8 per second, then hides the white screen object and disables the
				// canvas.
				m_CanvasGroup.alpha = Mathf.Max(0.0f, m_CanvasGroup.alpha - Time.deltaTime * 8f);

				if(m_CanvasGroup.alpha == 0.0f)
				{
					m_State = eFullsceenState.IDLE;
					m_WhiteScreen.SetActive(false);
					EnableComponents(false);
				}
				break;
			
			case eFullsceenState.RELOADING_MAIN:
				m_DelayTimer += Time.deltaTime;
				
				if(m_DelayTimer < 1.0f)
				{
					break;
				}
				
				// Finishes the reload the same way the non-tutorial boot ends: camera start, HUB
				// page, asset unload, collection and the game-started trigger.
				if(cGameManager.GetInstance() && cGameManager.GetInstance().IsGameLoaded())
				{
					m_State = eFullsceenState.IDLE;
					
					cGameManager.GetInstance().m_CameraManager.GameStarted();
					
					EnableComponents(false);
					
					cUIManager.GetInstance().ShowPage("HUB");
					
					Resources.UnloadUnusedAssets();
					System.GC.Collect();

					cGameManager.GetInstance().GetAnimationController().TriggerGameStarted(false);
				}
				break;
		}
	}

	/// <summary>
	/// The raycaster follows the canvas, so a hidden screen stops catching UI raycasts.
	/// </summary>
	private void EnableComponents(bool state)
	{
		if(m_Canvas.enabled != state)
		{
			m_Canvas.enabled = state;
			m_GraphicRaycaster.enabled = state;
		}
	}
}
