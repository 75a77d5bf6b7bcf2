/*
 * A singleton MonoBehaviour that outlives scene loads and drives the menu flow. It tracks the
 * current ePage and fades page objects in and out through SwitchPage. UI button handlers start,
 * restart, continue, resume or quit a run by calling into cGameManager, cUIManager and
 * cAudioManager. Each frame Update runs a small state machine held in m_StartRunOrder: StartRun
 * arms it, it briefly offers boost and purchase buttons at the start of a run, then hides them.
 * In-game buttons and progress bars register themselves into dictionaries keyed by type, and every
 * show, hide or update call does nothing for a type that was never registered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class cEasyMenu : MonoBehaviour
{
    /// <summary>
    /// SwitchPage matches these values against cEasyMenuPage.m_PageType. PAGE_NONE only serves as
    /// the starting value of m_PreviousPage.
    /// </summary>
    public enum ePage
    {
        PAGE_NONE = 0,
        PAGE_HUB,
        PAGE_INGAME,
        PAGE_RESTART,
        PAGE_CHANGE_CHARACTER,
        PAGE_SETTINGS,
        PAGE_IAP,
        PAGE_PAUSE
    }

    /// <summary>
    /// These are the stages of ProcessRunStart. Update keeps calling it until DONE. NOT_STARTED has
    /// no case in the switch, so nothing happens until StartRun sets a stage.
    /// </summary>
    public enum eStartRun
    {
        NOT_STARTED = 0,
        START_RUN,
        SHOW_BUTTONS,
        IDLE_BUTTONS,
        HIDE_BUTTONS,
        DONE
    }


    //------------------------------

    public eStartRun m_StartRunOrder = eStartRun.NOT_STARTED;

    //------------------------------

    [Header("Pages")]
    private ePage m_CurrentPage = ePage.PAGE_HUB;
    /// <summary>
    /// Hidden when moving from the hub to in-game and shown whenever the hub becomes current. Both
    /// toggles do nothing if it is left unassigned.
    /// </summary>
    public GameObject m_TopBar;

    //------------------------------

    private ePage m_PreviousPage = ePage.PAGE_NONE;
    /// <summary>
    /// SwitchPage scans this list in order and uses the first entry of each type. If a type has no
    /// entry, switching to it leaves m_CurrentPage unchanged.
    /// </summary>
    public List<cEasyMenuPage> m_EasyMenuPages = new List<cEasyMenuPage>();


    /// <summary>
    /// ShowHUB sets this to the stored runs-per-session count whenever it shows an interstitial.
    /// </summary>
    private int m_nPopupShownForRun = -1;

    /// <summary>
    /// StoreButtonPlayPressed sets both flags together. The second flag makes Update skip one frame
    /// before it starts polling whether the character is ready.
    /// </summary>
    private bool m_StartWhenCharacterReady = false;
    private bool m_OneUpdateLoopBool = false;

    /// <summary>
    /// This counts up during START_RUN toward the 0.1 s delay. SHOW_BUTTONS then sets it to the
    /// air-drop button time, and it counts down during IDLE_BUTTONS.
    /// </summary>
    private float m_fButtonsTimer = 0.0f;

    //================================

    //control in game bars

    public Dictionary<cButton.eButton, cIngameButton> m_IngameButtons = new Dictionary<cButton.eButton, cIngameButton>();
    /// <summary>
    /// RegisterProgressBar fills this, and RegisterButton fills the button dictionary above it.
    /// Dictionary.Add throws if the same type is registered twice.
    /// </summary>
    public Dictionary<cIngameProgressBar.eProgressBar, cIngameProgressBar> m_IngameProgressBars = new Dictionary<cIngameProgressBar.eProgressBar, cIngameProgressBar>();


    //============================================================================================================

    private static cEasyMenu m_Instance = null;

    /// <summary>
    /// The first instance becomes the singleton and persists across scene loads, and any later copy
    /// is destroyed at once. This needs a Canvas on the same object and an active EventSystem.
    /// </summary>
    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
            DontDestroyOnLoad(gameObject);

            Canvas canvas = GetComponent<Canvas>();

            int defaultThreshold = 5;
            // The drag threshold is scaled to the canvas. For example, a scaleFactor of 1.5 gives
            // ceil(5 × 1.5) = 8 pixels.
            EventSystem.current.pixelDragThreshold = Mathf.CeilToInt(defaultThreshold * canvas.scaleFactor);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (cGameManager.GetInstance() != null)
        {
            // This fires once per death. SwitchPage moves away from PAGE_INGAME, so the condition
            // is false on later frames.
            if (!cGameManager.GetInstance().IsRunnerAlive() && !cGameManager.GetInstance().IsRunnerMode() && m_CurrentPage == ePage.PAGE_INGAME)
            {
                SwitchPage(ePage.PAGE_RESTART);
                cUIManager.GetInstance().TryShowPage("GameOver");
            }

            if (m_StartRunOrder != eStartRun.DONE)
            {
                ProcessRunStart();
            }

            if (m_StartWhenCharacterReady)
            {
                // The skipped frame clears the flag. Polling for character readiness starts on the
                // frame after that.
                if (!m_OneUpdateLoopBool)
                {
                    if (cGameManager.GetInstance().GetCharacterController().IsCharacterReady())
                    {
                        // Unlike ButtonPlayPressed, this does not call StartRun, so
                        // m_StartRunOrder keeps whatever stage it already has.
                        cGameManager.GetInstance().StartIntroRun();

                        var storePageGroup = cUIManager.GetInstance().GetPageGroupByName("StorePages");

                        if (storePageGroup != null)
                        {
                            cUIManager.GetInstance().HideGroup(storePageGroup);
                        }

                        ShowInGame();

                        // The flag is cleared only after the character is ready, so polling
                        // continues every frame until then.
                        m_StartWhenCharacterReady = false;
                    }
                }
                else
                {
                    m_OneUpdateLoopBool = false;
                }
            }
        }
    }

    /// <summary>
    /// The button appears only when uses remain, and its label shows the remaining count.
    /// </summary>
    public void ShowUseDroneIngameButton()
    {
        var droneUsesLeft = cGameManager.GetInstance().m_DroneUsesLeftForRun;

        if (droneUsesLeft > 0)
        {
            ShowButton(cButton.eButton.INGAME_USE_DRONE, droneUsesLeft);
        }
    }

    /// <summary>
    /// This advances one stage per call. Returning while paused freezes both timer phases, so the
    /// button window does not run out during a pause.
    /// </summary>
    private void ProcessRunStart()
    {
        cGameManager cgmi = cGameManager.GetInstance();

        if (cgmi.IsGamePaused())
        {
            return;
        }

        switch (m_StartRunOrder)
        {
            case eStartRun.START_RUN:
                m_fButtonsTimer += Time.deltaTime;

                // Time accumulates from the reset in StartRun. For example, at 60 fps the stage
                // changes after seven frames, when the total reaches about 0.117 s.
                if (m_fButtonsTimer > 0.1f)
                {
                    m_StartRunOrder = eStartRun.SHOW_BUTTONS;
                }
                break;
            // This stage runs once and moves straight on to IDLE_BUTTONS.
            case eStartRun.SHOW_BUTTONS:
            {
                //airdrop button
                m_fButtonsTimer = cTweakables.m_fAirDropButtonTime;

                var airDropBalance = ElneRex.Store.cFatStoreManager.GetInstance().GetItemBalance("Boost_AirDrop");
                var scoreMultiplierBalance = ElneRex.Store.cFatStoreManager.GetInstance().GetItemBalance("5X_Multiplier");
                var droneUsesLeft = cGameManager.GetInstance().m_DroneUsesLeftForRun;

                // With a zero balance the button appears labelled 0, but only if the player can
                // afford the item. A positive balance shows the owned count, and a negative
                // balance shows nothing.
                if (airDropBalance == 0)
                {
                    if (ElneRex.Store.cFatStoreManager.GetInstance().CanAffordItem(Soomla.Store.StoreInfo.GetItemByItemId("Boost_AirDrop")))
                    {
                        ShowButton(cButton.eButton.INGAME_AIRDROP, airDropBalance);
                    }
                }
                else
                {
                    if (airDropBalance > 0)
                    {
                        ShowButton(cButton.eButton.INGAME_AIRDROP, airDropBalance);
                    }
                }


                // The multiplier uses the same rule as air-drop: it is offered at zero balance
                // only when affordable, and otherwise shown with the owned count.
                if (scoreMultiplierBalance == 0)
                {
                    if (ElneRex.Store.cFatStoreManager.GetInstance().CanAffordItem(Soomla.Store.StoreInfo.GetItemByItemId("5X_Multiplier")))
                    {
                        ShowButton(cButton.eButton.INGAME_PLUS_5_MULTIPLIER, scoreMultiplierBalance);
                    }
                }

                if (scoreMultiplierBalance > 0)
                {
                    ShowButton(cButton.eButton.INGAME_PLUS_5_MULTIPLIER, scoreMultiplierBalance);
                }

                // The buy-drone button depends only on affordability, and its label is the number
                // of drone uses left this run.
                if (ElneRex.Store.cFatStoreManager.GetInstance().CanAffordItem(Soomla.Store.StoreInfo.GetItemByItemId("Standard_Drone")))
                {
                    ShowButton(cButton.eButton.INGAME_BUY_DRONE, droneUsesLeft);
                }



                m_StartRunOrder = eStartRun.IDLE_BUTTONS;
            }
                break;
            case eStartRun.IDLE_BUTTONS:
            {
                // The countdown runs only in runner mode. Starting in air-drop ends the window
                // early. For example, if m_fAirDropButtonTime were 3, the buttons would stay for
                // about 3 s of unpaused runner time.
                if (cgmi.IsRunnerMode())
                {
                    m_fButtonsTimer -= Time.deltaTime;

                    if (m_fButtonsTimer < 0 || cgmi.m_bStartInAirDrop)
                    {
                        m_StartRunOrder = eStartRun.HIDE_BUTTONS;
                    }
                }
            }
                break;
            // This hides the three offer buttons and then shows the use-drone button if uses
            // remain. Reaching DONE stops Update from calling this method.
            case eStartRun.HIDE_BUTTONS:
            {
                HideButton(cButton.eButton.INGAME_AIRDROP);
                HideButton(cButton.eButton.INGAME_PLUS_5_MULTIPLIER);
                HideButton(cButton.eButton.INGAME_BUY_DRONE);
                ShowUseDroneIngameButton();

                m_StartRunOrder = eStartRun.DONE;
            }
                break;
        }
    }

    //------------------------------------------------------

    public static cEasyMenu GetInstance()
    {
        return m_Instance;
    }

    //-------------------------------------------------------
    //ui functions
    //-------------------------------------------------------

    public void ButtonPlayPressed()
    {
        // Play acts only when both managers exist, the UI is loaded, the loading screen is idle
        // and the HUB page is visible. Presses outside that state are ignored.
        if (cGameManager.GetInstance() != null && cUIManager.GetInstance() && cUIManager.GetInstance().m_bLoaded && cGameManager.GetInstance().GetLoadingScreen().IsIdle() &&
            cUIManager.GetInstance().IsPageVisible("HUB"))
        {
            // The social-button run counter is reset only when the button can be shown.
            if (cSaveDataComponent_Player.GetInstance().GetSaveData().CanShowSocialButton())
            {
                cSaveDataComponent_Player.GetInstance().GetSaveData().ResetSocialButtonRunCounter();
            }

            cGameManager.GetInstance().StartIntroRun();
            StartRun();
            // ShowInGame switches from PAGE_HUB to PAGE_INGAME, which also hides the top bar.
            ShowInGame();
            cUIManager.GetInstance().ForceHidePageGroup("HUB");
        }
    }

    //-------------------------------------------------------

    public void ButtonResultsRestartPressed()
    {
        if (cGameManager.GetInstance() != null)
        {
            cAudioManager.instance.StopSound(cAudioManager.eSound.BASE_KLAXON_ALARM, true);

            // The tutorial flags are cleared before StartRun, which checks m_bTutorialEnabled. A
            // restarted run therefore goes through the button offer unless it starts in air-drop.
            cGameManager.GetInstance().m_TutorialManager.m_bTutorialEnabled = false;
            cGameManager.GetInstance().m_bShowTutorialOnGameStart = false;
            cGameManager.GetInstance().m_TutorialManager.m_bTutorialSectionPlacement = false;

            // Every active UI group is hidden before the in-game page is shown, so the results
            // screen is gone when the run begins.
            cGameManager.GetInstance().StartIntroRun();

            cUIManager.GetInstance().HideAllActiveGroups();
            ShowInGame();
            StartRun();

            cGameManager.GetInstance().ShowRetryAd();

            cAudioManager.instance.ToggleInGameSounds(true);

            cGameManager.GetInstance().SetMainCharacterShader();
        }
    }

    //-------------------------------------------------------
    //-------------------------------------------------------

    public void StartRun()
    {
        // A normal start resets the timer and begins at START_RUN. An air-drop or tutorial start
        // jumps to HIDE_BUTTONS, which skips the offers but still shows the use-drone button.
        if (!cGameManager.GetInstance().m_bStartInAirDrop && !cGameManager.GetInstance().m_TutorialManager.m_bTutorialEnabled)
        {
            m_StartRunOrder = eStartRun.START_RUN;
            m_fButtonsTimer = 0;
        }
        else
        {
            m_StartRunOrder = eStartRun.HIDE_BUTTONS;
        }
    }

    //-------------------------------------------------------

    public void StoreButtonPlayPressed()
    {
        m_StartWhenCharacterReady = true;
        m_OneUpdateLoopBool = true;
    }
    //-------------------------------------------------------

    public void ButtonRestartPressed()
    {
        // The same tutorial flags are cleared as in the other exits. This handler returns to the
        // hub and menu music instead of starting a run.
        cAudioManager.instance.StopSound(cAudioManager.eSound.BASE_KLAXON_ALARM, true);
        cGameManager.GetInstance().m_TutorialManager.m_bTutorialEnabled = false;
        cGameManager.GetInstance().m_bShowTutorialOnGameStart = false;
        cGameManager.GetInstance().m_TutorialManager.m_bTutorialSectionPlacement = false;

        cUIManager.GetInstance().HideAllActiveGroups();
        // Any hub visit can end with an interstitial shown through ShowHUB.
        ShowHUB();

        cAudioManager.instance.PlayMusic(cAudioManager.eMusic.MENU);
        cAudioManager.instance.ToggleInGameSounds(true);
    }

    //-------------------------------------------------------

    public void ButtonContinuePressed()
    {
        // Input is reset before the in-game page appears, so held input from the continue screen
        // does not carry into the resumed run.
        cGameManager.GetInstance().m_InputManager.ResetInput();

        ShowInGame();

        cGameManager.GetInstance().ContinueGame(cGameManager.eContinueStage.BEGIN);

        cAudioManager.instance.TryPlaySound(cAudioManager.eSound.RESURRECTION, null, true);
    }

    //--------------------------------------------------------

    public void ButtonResumePressed()
    {
        // Resume shows the InGame page through cUIManager only, without SwitchPage, so
        // m_CurrentPage is left as it was. The start counter runs before play continues.
        cGameManager.GetInstance().m_bGamePausedByPlayer = false;
        cGameManager.GetInstance().m_InputManager.ResetInput();

        cGameManager.GetInstance().m_StartCounter.StartCounter(true, false);

        cUIManager.GetInstance().TryShowPage("InGame");

        cAudioManager.instance.ToggleInGameSounds(true);
    }

    //--------------------------------------------------------

    public void ButtonQuitPressed()
    {
        // Quit clears the tutorial flags and input, then swaps the pause page for the hub. It
        // unpauses before restarting so the new game is not left paused.
        cAudioManager.instance.StopSound(cAudioManager.eSound.BASE_KLAXON_ALARM, true);
        cGameManager.GetInstance().m_TutorialManager.m_bTutorialEnabled = false;
        cGameManager.GetInstance().m_bShowTutorialOnGameStart = false;
        cGameManager.GetInstance().m_TutorialManager.m_bTutorialSectionPlacement = false;
        cGameManager.GetInstance().m_InputManager.ResetInput();

        cUIManager.GetInstance().HidePage("pause_ui_page");
        cUIManager.GetInstance().TryShowPage("HUB");
        SwitchPage(ePage.PAGE_HUB);

        cGameManager.GetInstance().SetPause(false);
        cGameManager.GetInstance().RestartGame();
        cGameManager.GetInstance().GetAnimationController().TriggerGameStarted(false);

        cAudioManager.instance.ToggleInGameSounds(true);
    }

    //==============================================================================================

    public void ButtonAirDropPressed()
    {
        cGameManager.GetInstance().StartFullScreenTransitionToWhiteForAirdrop();
    }

    //----------------------------------------------

    public void ShowHUB()
    {
        cUIManager.GetInstance().TryShowPage("HUB");
        SwitchPage(ePage.PAGE_HUB);

        // m_nPopupShownForRun is written only in the same case that shows the interstitial.
        if (ElneRex.FFMessageManager.GetInstance().CanShowInterstitial())
        {
            m_nPopupShownForRun = PlayerPrefs.GetInt("prefs_key_runs_per_session");
            ElneRex.FFMessageManager.GetInstance().ShowInterstitial();
        }
    }

    //------------------------------------------------

    public void ShowInGame()
    {
        // SwitchPage runs before the InGame page is shown, and the "3D UI" camera layer is then
        // hidden.
        SwitchPage(ePage.PAGE_INGAME);
        cUIManager.GetInstance().TryShowPage("InGame");
        cUIManager.GetInstance().UICameraHideLayer("3D UI");
    }

    public void ShowCharacterSelect()
    {
        SwitchPage(ePage.PAGE_CHANGE_CHARACTER);
    }

    public void ShowSettings()
    {
        SwitchPage(ePage.PAGE_SETTINGS);
    }

    //----------------------------------------------

    public void SwitchPage(ePage pageType)
    {
        // Re-selecting the current page does nothing, so no fade or top-bar change happens. Take
        // HUB to INGAME as an example: the in-game object fades in and the hub object fades out.
        // Previous becomes HUB and current becomes INGAME, so the top bar hides.
        if (pageType == m_CurrentPage) return;

        foreach (var page in m_EasyMenuPages)
        {
            if (page.m_PageType == pageType)
            {
                if (page.m_PageObject != null)
                {
                    page.m_PageObject.FadeObject(true);
                }

                // Fades the page being left, which is still m_CurrentPage before the update.
                foreach (var prevPage in m_EasyMenuPages)
                {
                    if (prevPage.m_PageType == m_CurrentPage)
                    {
                        if (prevPage.m_PageObject != null)
                        {
                            prevPage.m_PageObject.FadeObject(false);
                        }

                        break;
                    }
                }

                // The previous page is recorded before the current one is overwritten. The top-bar
                // checks below depend on both values.
                m_PreviousPage = m_CurrentPage;
                m_CurrentPage = pageType;

                // Only the move from the hub to in-game hides the bar. Moves such as INGAME to
                // RESTART leave it as it is until the hub is shown again.
                if (m_PreviousPage == ePage.PAGE_HUB && m_CurrentPage == ePage.PAGE_INGAME)
                {
                    HideTopBar();
                }

                if (m_CurrentPage == ePage.PAGE_HUB)
                {
                    ShowTopBar();
                }

                break;
            }
        }
    }

    public void ShowTopBar()
    {
        if (m_TopBar != null)
        {
            m_TopBar.SetActive(true);
        }
    }

    public void HideTopBar()
    {
        if (m_TopBar != null)
        {
            m_TopBar.SetActive(false);
        }
    }

    //--------------------------------------------------------
    // For controlling buttons during gameplay
    //--------------------------------------------------------

    public void RegisterButton(cIngameButton button)
    {
        // Adding a type that is already registered throws. Every button starts from its reset
        // state.
        m_IngameButtons.Add(button.m_Type, button);

        button.ResetButton();
    }

    //--------------------------------------------------------

    public void ShowButton(cButton.eButton button, int? value = null)
    {
        cIngameButton currentButton = null;

        if (m_IngameButtons.TryGetValue(button, out currentButton))
        {
            currentButton.ShowButton();

            if (value.HasValue)
            {
                currentButton.UpdateText_Value(value.Value);
            }
        }
    }

    /// <summary>
    /// This mirrors ShowButton: the optional value updates the label even though the button is
    /// being hidden.
    /// </summary>
    public void HideButton(cButton.eButton button, int? value = null)
    {
        cIngameButton currentButton = null;

        if (m_IngameButtons.TryGetValue(button, out currentButton))
        {
            currentButton.HideButton();

            if (value.HasValue)
            {
                currentButton.UpdateText_Value(value.Value);
            }
        }
    }

    public void UpdateText_Value(cButton.eButton button, int value)
    {
        cIngameButton currentButton = null;

        if (m_IngameButtons.TryGetValue(button, out currentButton))
        {
            currentButton.UpdateText_Value(value);
        }
    }

    /// <summary>
    /// This walks every integer value from PAUSE_HOME up to, but not including, MAX, and resets
    /// only the registered buttons. Types below PAUSE_HOME are never reset here.
    /// </summary>
    public void ResetGame()
    {
        cButton.eButton sampleButtonType = cButton.eButton.PAUSE_HOME;

        for (; sampleButtonType < cButton.eButton.MAX; sampleButtonType++)
        {
            if (m_IngameButtons.ContainsKey(sampleButtonType))
            {
                m_IngameButtons[sampleButtonType].ResetButton();
            }
        }
    }

    //============================================================

    public void RegisterProgressBar(cIngameProgressBar bar)
    {
        // Adding a type that is already registered throws. Each bar starts disabled until ShowBar
        // is called.
        m_IngameProgressBars.Add(bar.m_Type, bar);
        bar.DisableBar();
    }

    public void ShowBar(cIngameProgressBar.eProgressBar bar)
    {
        cIngameProgressBar currentBar = null;

        if (m_IngameProgressBars.TryGetValue(bar, out currentBar))
        {
            currentBar.ShowBar();
        }
    }

    public void HideBar(cIngameProgressBar.eProgressBar bar)
    {
        cIngameProgressBar currentBar = null;

        if (m_IngameProgressBars.TryGetValue(bar, out currentBar))
        {
            currentBar.HideBar();
        }
    }

    public void UpdateBar(cIngameProgressBar.eProgressBar bar, float value)
    {
        cIngameProgressBar currentBar = null;

        if (m_IngameProgressBars.TryGetValue(bar, out currentBar))
        {
            currentBar.UpdateBar(value);
        }
    }

}
