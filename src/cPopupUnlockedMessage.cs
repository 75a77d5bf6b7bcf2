/*
 * Shows what the player just unlocked (a gadget, a character or a new highscore), taking the
 * reward type and item string from the unlocked item manager. Setup silences music, loads the
 * background texture and hides the 3D gadget, the 3D character and the highscore text. It then
 * turns back on only what the reward type needs. A touch anywhere but the share button, or the
 * back button, closes the popup and restores music when it is enabled.
 */
using UnityEngine;
using TMPro;

public class cPopupUnlockedMessage : cPopupBase 
{
	public TextMeshProUGUI m_UnlockedText;
	public TextMeshProUGUI m_MessageText;

	/// <summary>
	/// Filled by GetRewardToShow together with m_UnlockedItem. For gadgets and characters the item
	/// string is a store item ID; for highscores it is the score text shown.
	/// </summary>
	private cUnlockedItemManager.eUnlockRewardType m_ItemType;

	public Renderer	m_BackgroundQuad;

	public cUpgrade3DObject m_Upgrade3DGadgetComponent;
	public c3DMenuCharacter m_3DMenuCharacter;
	public TextMeshProUGUI m_HighscoreText;

	public cShareAction m_ShareAction;

	/// <summary>
	/// Cached, together with the popup camera, on the first setup that has a share action, and used
	/// to hit-test taps.
	/// </summary>
	private RectTransform m_ShareButtonRect;
	private Camera m_PopupCamera;

	public string m_UnlockedMessageDisplayText = "You unlocked";
	public string m_NewHighscoreMessageText = "You got a";
	private string m_UnlockedItem = string.Empty;

	/// <summary>
	/// Resources path, given without extension, loaded onto the background quad at setup and
	/// unloaded in Cleanup.
	/// </summary>
	public string m_BackgroundTexture = "2D/Loading Screen/loading_screen";
	
	public override bool SetupPopup ()
	{
		UpdateContents();
		return true;
	}
	
	protected override void UpdateContents()
	{
		//Turn off the music temporarily
		cAudioManager.instance.ToggleMusic(false);		//Turns off the music if it's already playing.
														//But mostly to disable chasing SFX.
		cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_WEEKLY_TOURNAMENT_WIN, null, true);	//Just in case we're playing a race.								

		//Set the background to the right texture
		if( m_BackgroundQuad != null && !string.IsNullOrEmpty(m_BackgroundTexture))
		{
			m_BackgroundQuad.material.mainTexture = Resources.Load(m_BackgroundTexture, typeof(Texture2D)) as Texture2D;
		}

		// Looked up in the children only when not assigned. This component and the 3D character
		// are used below without a null check, so the hierarchy must provide both.
		if( m_Upgrade3DGadgetComponent== null)
			m_Upgrade3DGadgetComponent = GetComponentInChildren<cUpgrade3DObject>();
		m_Upgrade3DGadgetComponent.enabled = false;
		
		if( m_3DMenuCharacter == null)
			m_3DMenuCharacter = GetComponentInChildren<c3DMenuCharacter>();
		m_3DMenuCharacter.enabled = false;

		// Hidden at the start of every setup so a highscore display does not carry over into a
		// later gadget or character reward.
		m_HighscoreText.enabled = false;

		if(m_ShareButtonRect == null && m_ShareAction != null)
		{
			//Get the rect transform
			m_ShareButtonRect = m_ShareAction.GetComponent<RectTransform>();			
			m_PopupCamera = cUICameraManager.GetInstance().GetPopupCamera();
		}

		if( cUnlockedItemManager.GetInstance() != null)
		{
			cUnlockedItemManager.GetInstance().GetRewardToShow(out m_ItemType, out m_UnlockedItem);
			switch(m_ItemType)
			{
			case cUnlockedItemManager.eUnlockRewardType.GADGET:
				if (m_UnlockedText != null)
				{
					m_UnlockedText.text = Soomla.Store.StoreInfo.GetItemByItemId( m_UnlockedItem).Name;
				}
				if (m_MessageText != null)
				{
					m_MessageText.text = m_UnlockedMessageDisplayText;
				}
				
				m_Upgrade3DGadgetComponent.enabled = true;
				m_Upgrade3DGadgetComponent.Setup3DObjectForUnlockScreen(m_UnlockedItem);
				break;
			case cUnlockedItemManager.eUnlockRewardType.CHARACTER:
				string character_name = Soomla.Store.StoreInfo.GetItemByItemId( m_UnlockedItem).Name;
				
				if (m_UnlockedText != null)
				{
					m_UnlockedText.text = character_name;
				}
				if (m_MessageText != null)
				{
					m_MessageText.text = m_UnlockedMessageDisplayText;
				}
				
				m_3DMenuCharacter.enabled = true;
				// The store ID is mapped back to the character enum, whose value is the model
				// index.
				int index = (int)cCharacterManager.GetInstance().GetCharacterFromSoomlaID(m_UnlockedItem);
				m_3DMenuCharacter.ChangeCharacter(index, force:true);
				
				if(m_ShareAction != null)
				{
					//Setup the share action details
					m_ShareAction.SetCharacterUnlockShareDetails(character_name, m_UnlockedItem);
				}
				break;
			case cUnlockedItemManager.eUnlockRewardType.HIGHSCORE:
				if (m_MessageText != null)
				{
					m_MessageText.text = m_NewHighscoreMessageText;
				}

				if (m_HighscoreText != null)
				{
					m_HighscoreText.enabled = true;
					m_HighscoreText.text = m_UnlockedItem;
				}
				
				if (m_UnlockedText != null)
				{
					m_UnlockedText.text = "New Highscore!";
				}
				
				if(m_ShareAction != null)
				{
					//Setup the share action details
					m_ShareAction.SetScoreShareDetails(true, m_UnlockedItem);
				}
				
				m_3DMenuCharacter.enabled = true;
				// A highscore shows the currently equipped character rather than an unlocked one.
				int highscoreIndex = cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedCharacter();
				m_3DMenuCharacter.ChangeCharacter(highscoreIndex, force:true);
				break;
			}
		}
	}

	public override void Cleanup()
	{
		if( m_BackgroundQuad != null && !string.IsNullOrEmpty(m_BackgroundTexture))
		{
			// The texture is unloaded before the reference is cleared. Unity is then asked to
			// release any assets that are no longer referenced.
			Resources.UnloadAsset( m_BackgroundQuad.material.mainTexture);
			m_BackgroundQuad.material.mainTexture = null;
			Resources.UnloadUnusedAssets();
		}
	}
	
	protected override void UpdatePopup()
	{
		ProcessTouchInput();
	}

	private void ProcessMouseInput()
	{
		if( Input.GetMouseButtonDown(0))
		{
			ProcessInput( Input.mousePosition);
		}
	}
	
	private void ProcessTouchInput()
	{
		if( Input.touchCount > 0)
		{
			if( Input.GetTouch(0).phase == TouchPhase.Began)
			{
				ProcessInput(Input.GetTouch(0).position);			
			}
		}
	}
	
	private void ProcessInput( Vector2 inputPos)
	{	
		// The screen point is tested in the popup camera's space, so a tap on the share button is
		// ignored here and only taps elsewhere close the popup.
		if(m_ShareButtonRect != null && m_PopupCamera != null)
		{
			//Check if we tapped the share button
			if( RectTransformUtility.RectangleContainsScreenPoint( m_ShareButtonRect, inputPos, m_PopupCamera))
			{
				//We pressed the button so don't close the popup
				return;
			}
		}
	
		//If nothing else closed it, then close it
		CloseUnlockedMessagePopup();
	}

	public override void BackButtonPressed()
	{
		CloseUnlockedMessagePopup();
	}

	private void CloseUnlockedMessagePopup()
	{
		//Turn the music back on if it's enabled
		if( cGameManager.GetInstance().m_bMusicEnabled)
		{
			cAudioManager.instance.ToggleMusic(true);
			// Music is switched on and faded in over 2 seconds, but only when the game setting
			// allows music.
			cAudioManager.instance.FadeMusic(true, 2.0f);
		}
		ClosePopup();
	}
}
