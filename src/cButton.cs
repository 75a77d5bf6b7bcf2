/*
 * Runs one game action per UI button, chosen by the button's serialized type. ButtonPressed
 * switches on that type and calls the shared singletons for pages, popups, audio, store, tutorial,
 * boosts and social login. Several page-changing branches do nothing while pages are pending or
 * while the gems, microfilms or missions pages are mid-transition, so a tap during an animation is
 * dropped. Every press, whichever branch runs or if none matches, ends by resetting the game's
 * input manager.
 */
using ElneRex;
using ElneRex.Store;
using ElneRex.FFSocial;

/// <summary>
/// ButtonPressed takes no arguments, so what a press does depends only on m_ButtonType as set on
/// each instance.
/// </summary>
public class cButton : UnityEngine.MonoBehaviour
{
    // button types
    public enum eButton
    {
        /// <summary>
        /// Unity stores enum fields by their integer value, so inserting a new type before the end
        /// shifts the meaning of every later type already set on existing buttons; the values run
        /// from 0 here up to 28 for MORE_SETTINGS.
        /// </summary>
        PAUSE_HOME = 0,
        INGAME_PAUSE,
        INGAME_SLOMO,
        TAP_TO_PLAY,
        SHOW_IAP_GEMS,
        SHOW_IAP_MICROFILMS,
        SHOW_MISSIONS,
        OPEN_DEALS_POPUP,
        CLOSE_ALL_POPUPS,
        TOGGLE_MUSIC,
        TOGGLE_SOUND,
        TUTORIAL,
        CREDITS,
        DEFAULT_BUTTON_PRESS,
        DEFAULT_BUTTON_CANCEL,
        DEFAULT_BUTTON_CONFIRM,
        SHOP,
        INGAME_PLUS_5_MULTIPLIER,
        INGAME_AIRDROP,
        OPEN_STARTERPACK,
        OPEN_BARGAINPACK,
        OPEN_VALUEPACK,
        OPEN_PREMIUM_PACK,
		INGAME_BUY_DRONE,
		INGAME_USE_DRONE,
        TOGGLE_NATIVE_SOCIAL_LOGIN,
        VIEW_NATIVE_SOCIAL_GAME,
        VIEW_NATIVE_SOCIAL_ACHIEVEMENTS,
        VIEW_NATIVE_SOCIAL_GLOBAL_LEADERBOARD,
        MORE_SETTINGS,
        //total
        COUNT,
        MAX = COUNT,
    }
    
    /// <summary>
    /// Left at its COUNT default, a button matches no case, and pressing it only resets input.
    /// </summary>
    public eButton  m_ButtonType = eButton.COUNT;

    //! button has been pressed
    public void ButtonPressed()
    {
        // perform action based on type
        switch ( m_ButtonType )
        {
            // Ignored while the UI manager is waiting for pages. Otherwise the exit-via-pause flag
            // is set before groups are hidden and the quit transition starts, and menu music is
            // started at the same time.
            case eButton.PAUSE_HOME:
            {
                // Leave the pause display and return to the title screen.
                if (!cUIManager.GetInstance().IsWaitingForPages())
                {
                    cGameManager.GetInstance().SetExitedViaPause(true);

                    cUIManager.GetInstance().HideAllActiveGroups();
                    cGameManager.GetInstance().StartFullScreenTransitionOnGameQuit();
                    cAudioManager.instance.PlayMusic(cAudioManager.eMusic.MENU);

                    cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_CONFIRM, null, true);

                    // Turns in-game sounds back on, undoing the ToggleInGameSounds(false) that
                    // INGAME_PAUSE does when it opens the pause page.
                    cAudioManager.instance.ToggleInGameSounds(true);
                }
            }
            break;
            // Everything is hidden before the menu's play handler runs; a tap while pages are
            // pending does nothing.
            case eButton.TAP_TO_PLAY:
            {
                // Play game button is pressed.
                if (!cUIManager.GetInstance().IsWaitingForPages())
                {
                    cUIManager.GetInstance().HideEverything();
                    cEasyMenu.GetInstance().ButtonPlayPressed();
                }
            }
            break;
            // Raises the player-pause flag, clears input and cancels the start counter before
            // pausing the systems that ignore time scale and showing the pause page.
            case eButton.INGAME_PAUSE:
            {
                // Invoke a pause popup by enable a gameObject.
                if (!cUIManager.GetInstance().IsWaitingForPages())
                {
                    // Notify the game that the user is paused the game.
                    cGameManager.GetInstance().m_bGamePausedByPlayer = true;
                    // The input manager is reset again after the switch, so this path clears input
                    // twice.
                    cGameManager.GetInstance().m_InputManager.ResetInput();
                    cGameManager.GetInstance().m_StartCounter.CancelCounter();

                    // Activates the pause effect on stuff that isn't time-scaled
                    // eg. UI and Camera. This is as opposed to everything that IS affected by Time.timeScale.
                    cGameManager.GetInstance().SetPause(true);

                    // Bring the pause page on
                    cUIManager.GetInstance().ShowPage("pause_ui_page");

                    cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
                    // In-game sounds stay muted until PAUSE_HOME switches them back on.
                    cAudioManager.instance.ToggleInGameSounds(false);
                }
            }
            break;
            // Outside the tutorial every press enables the slo-mo boost. Inside it, the boost
            // fires only when the tutorial allows the tap. Either way the button is hidden, so it
            // can't be pressed again until something shows it.
            case eButton.INGAME_SLOMO:
            {
                cTutorialManager tutorialMgr = cGameManager.GetInstance().m_TutorialManager;

                if ( tutorialMgr.m_bTutorialEnabled )
                {
                    // When CanTapSloMo is false the press is ignored and the button stays visible.
                    if ( tutorialMgr.CanTapSloMo() )
                    {
                        // Let the tutorial know the button has been tapped.
                        tutorialMgr.TapSloMoButton();

                        // Enables a SlowMotion boost.
                        cGameManager.GetInstance().m_BoostsManager.EnableBoost( cBoostsManager.eBoosts.BOOST_SLOMO );

                        // But hide this button so it's can't be used until boost is finished.
                        cEasyMenu.GetInstance().HideButton( eButton.INGAME_SLOMO );
                    }
                }
                else
                {
                    // Enables a SlowMotion boost.
                    cGameManager.GetInstance().m_BoostsManager.EnableBoost( cBoostsManager.eBoosts.BOOST_SLOMO );

                    // But hide this button so it's can't be used until boost is finished.
                    cEasyMenu.GetInstance().HideButton( eButton.INGAME_SLOMO );
                }
            }
            break;
            // In the tutorial the drone starts only when the stage is WAIT_FOR_INPUT, the awaited
            // input is ACTIVATE_DRONE and no drone is active yet. Outside it the normal cooldown
            // and activation rules apply.
            case eButton.INGAME_USE_DRONE:
            {
                cTutorialManager tutorialMgr = cGameManager.GetInstance().m_TutorialManager;
                cCharacterController character = cGameManager.GetInstance().GetCharacterController();

                if ( tutorialMgr.m_bTutorialEnabled )
                {
                    // only activate when the tutorial is waiting for the drone
                    if ( tutorialMgr.m_Stage == cTutorialManager.eStage.WAIT_FOR_INPUT &&
                         tutorialMgr.m_WaitForInput == cTutorialManager.eInput.ACTIVATE_DRONE &&
                         !character.IsDroneActivated() )
                    {
                        character.m_Drone.ActivateTutorialDrone();
                        // The stage leaves WAIT_FOR_INPUT right after activation, so a second tap
                        // no longer meets the condition above.
                        tutorialMgr.SetTutorialStage( cTutorialManager.eStage.RUNNING );
                        character.SetDroneCooldown();
                        cEasyMenu.GetInstance().HideButton( eButton.INGAME_USE_DRONE, 0 );
                    }
                }
                else if ( !character.IsDroneOnCooldown() && character.m_Drone.TryActivate() )
                {
                    // The cooldown starts only when TryActivate succeeds; a press during cooldown
                    // or a failed activation changes nothing.
                    character.SetDroneCooldown();
                }
            }
            break;
        	// Uses one 5X_Multiplier from the store inventory, sets a temporary 5.0 score
        	// multiplier in the player save data, then asks the game manager to update the score
        	// multiplier.
        	case eButton.INGAME_PLUS_5_MULTIPLIER:
            {
                var fatStoreManager = cFatStoreManager.GetInstance();

                // Take item
                fatStoreManager.TakeItem( "5X_Multiplier", 1, "In Game Use" ); 
                // The balance is read after TakeItem, so with 3 owned the button is hidden with 2.
                int multipliersLeft = fatStoreManager.GetItemBalance( "5X_Multiplier" );
                // Add the relevant duration for this item
                cSaveDataComponent_Player.GetInstance().GetSaveData().SetTemporaryScoreMultiplier( 5.0f );
                // Must follow SetTemporaryScoreMultiplier so that the update sees the new save
                // data value.
                cGameManager.GetInstance().UpdateScoreMultiplier();
            
                cEasyMenu.GetInstance().HideButton( eButton.INGAME_PLUS_5_MULTIPLIER, multipliersLeft );

                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
            }
            break;
            case eButton.INGAME_AIRDROP:
            {

            }
            break;

            // All three SHOW_ cases share the same six checks: none of the gems, microfilms or
            // missions pages may be showing or hiding. So a page opens only once the others have
            // settled, and the click sound plays only when a page actually opens.
            case eButton.SHOW_IAP_GEMS:
            {
                // don't allow any popups if any gradient bg's are in transition
                if (!cUIManager.GetInstance().IsPageBecomingHidden("Gradient_BG_Microfilms") && 
                    !cUIManager.GetInstance().IsPageBecomingVisible("Gradient_BG_Microfilms") &&
                    !cUIManager.GetInstance().IsPageBecomingHidden("Gradient_BG_Gems") &&
                    !cUIManager.GetInstance().IsPageBecomingVisible("Gradient_BG_Gems") &&
                    !cUIManager.GetInstance().IsPageBecomingHidden("Mission_Objectives") &&
                    !cUIManager.GetInstance().IsPageBecomingVisible("Mission_Objectives") )
                {
                    // To show IAP gems page, include overall gradient to display. wait till animations have finished
                    cUIManager.GetInstance().ShowPage("Gradient_BG_Gems");
                    cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
                }
            }
            break;
            // Same guard as SHOW_IAP_GEMS; only the page name differs.
            case eButton.SHOW_IAP_MICROFILMS:
            {
                // don't allow any popups if any gradient bg's are in transition
                if (!cUIManager.GetInstance().IsPageBecomingHidden("Gradient_BG_Microfilms") && 
                    !cUIManager.GetInstance().IsPageBecomingVisible("Gradient_BG_Microfilms") &&
                    !cUIManager.GetInstance().IsPageBecomingHidden("Gradient_BG_Gems") &&
                    !cUIManager.GetInstance().IsPageBecomingVisible("Gradient_BG_Gems") &&
                    !cUIManager.GetInstance().IsPageBecomingHidden("Mission_Objectives") &&
                    !cUIManager.GetInstance().IsPageBecomingVisible("Mission_Objectives") )
                {
                    // To show IAP micro films page, include overall gradient to display.
                    cUIManager.GetInstance().ShowPage("Gradient_BG_Microfilms");
                    cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
                }
            }
            break;
            // Same guard again, but it shows the missions page itself rather than a gradient
            // background page.
            case eButton.SHOW_MISSIONS:
            {
                // don't allow any popups if any gradient bg's are in transition
                if (!cUIManager.GetInstance().IsPageBecomingHidden("Gradient_BG_Microfilms") && 
                    !cUIManager.GetInstance().IsPageBecomingVisible("Gradient_BG_Microfilms") &&
                    !cUIManager.GetInstance().IsPageBecomingHidden("Gradient_BG_Gems") &&
                    !cUIManager.GetInstance().IsPageBecomingVisible("Gradient_BG_Gems") &&
                    !cUIManager.GetInstance().IsPageBecomingHidden("Mission_Objectives") &&
                    !cUIManager.GetInstance().IsPageBecomingVisible("Mission_Objectives") )
                {
                    cUIManager.GetInstance().ShowPage("Mission_Objectives");
                    cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
                }
            }
            break;
            // Popup cases open a popup by name through the popup manager, with no transition check
            // and no sound.
            case eButton.OPEN_DEALS_POPUP:
            {
                cPopupManager.GetInstance().OpenPopup( "popup_Deals_Purchase");
            }
            break;
            // The four pack cases differ only in the popup name they pass.
            case eButton.OPEN_STARTERPACK:
            {
                cPopupManager.GetInstance().OpenPopup("popup_StarterDeal");
            }
            break;
            case eButton.OPEN_BARGAINPACK:
            {
                cPopupManager.GetInstance().OpenPopup("popup_BargainDeal");
            }
            break;
            case eButton.OPEN_VALUEPACK:
            {
                cPopupManager.GetInstance().OpenPopup("popup_ValueDeal");
            }
            break;
            case eButton.OPEN_PREMIUM_PACK:
            {
                cPopupManager.GetInstance().OpenPopup("popup_PremiumDeal");
            }
            break;
            // Asks the popup manager to close every popup; no sound is played.
            case eButton.CLOSE_ALL_POPUPS:
            {
                cPopupManager.GetInstance().CloseAllPopups();
            }
            break;
            // Unlike TOGGLE_SOUND, this case plays no click.
            case eButton.TOGGLE_MUSIC:
            {
                // Toggle music from the options screen.
                cGameManager.GetInstance().ToggleMusic();
            }
            break;
            case eButton.TOGGLE_SOUND:
            {
                // Toggle sound from the options screen.
                cGameManager.GetInstance().ToggleSound();
                // The click is requested after ToggleSound has run.
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
            }
            break;
            // Starts the tutorial through a full-screen transition; there is no pending-pages
            // check here.
            case eButton.TUTORIAL:
            {
                // Launches a tutorial mode from the title screen.
                cGameManager.GetInstance().StartFullScreenTransitionOnTutorialStart();
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_CONFIRM, null, true );
            }
            break;
            case eButton.CREDITS:
            {
                cUIManager.GetInstance().ShowPage( "Credits" );
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
            }
            break;
            // The three DEFAULT_ types only play the press, back or confirm sound, plus the shared
            // input reset after the switch.
            case eButton.DEFAULT_BUTTON_PRESS:
            {
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
            }
            break;
            case eButton.DEFAULT_BUTTON_CANCEL:
            {
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BACK, null, true );
            }
            break;
            case eButton.DEFAULT_BUTTON_CONFIRM:
            {
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_CONFIRM, null, true );
            }
            break;
            // The starter-pack prompt may not exist, so it is checked for null and told the shop
            // was entered only when present.
            case eButton.SHOP:
            {
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
                cUIManager.GetInstance().ShowPage("gadget");

                if (cStarterPackPrompt.GetInstance() != null)
                {
                    cStarterPackPrompt.GetInstance().HasEnteredShop();
                }
            }
            break;
            // One button serves both login states: it logs out when already logged in and logs in
            // otherwise.
            case eButton.TOGGLE_NATIVE_SOCIAL_LOGIN:
            {                
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );

                if ( cNativeSocial.Agent.IsLoggedIn() )
                {
                    cNativeSocial.Agent.DoLogOutButtonAction();
                }
                else 
                {
                    cNativeSocial.Agent.DoLogInButtonAction();
                }
            }
            break;
            // Each social view case plays the click first, then asks the social agent to open its
            // view.
            case eButton.VIEW_NATIVE_SOCIAL_GAME:
            {     
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
                
                cNativeSocial.Agent.ShowGame();
            }
            break;
            case eButton.VIEW_NATIVE_SOCIAL_ACHIEVEMENTS:
            {         
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
                
                cNativeSocial.Agent.ShowAchievements();
            }
            break;
            case eButton.VIEW_NATIVE_SOCIAL_GLOBAL_LEADERBOARD:
            {     
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
                
                // The leaderboard is picked by the fixed id "Global".
                cNativeSocial.Agent.ShowLeaderboard( "Global" );
            }
            break;
            case eButton.MORE_SETTINGS:
            {
                // No guard here, like CREDITS; the page is shown at once.
                cUIManager.GetInstance().ShowPage( "MoreSettings" );
                cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
            }
            break;
    	}
        
        // reset inputs
        cGameManager.GetInstance().m_InputManager.ResetInput();
    }
}
