/*
 * Keeps a 3D preview character, the store's current item, a snapping scroll box and a row of
 * outfit buttons showing the same character. OnEnable only goes ahead once the store, its Soomla
 * setup and the character manager exist. It then shows the "MenuScrollCharacter" camera layer and
 * the scroll box, and schedules OnEnter through a short countdown in Update. Scroll, arrow and
 * outfit input all end in ChangeCharacter, which refreshes the preview, the store item and the
 * outfit buttons. The outfit highlight is placed by a second countdown in Update, a tenth of a
 * second after the buttons are rebuilt.
 */
using UnityEngine;

public class cCharacterChangeController : MonoBehaviour
{
	public Camera UICamera;
	public cScrollBoxSnap m_ScrollSnap;
	public cCharacterStoreItemManager m_StoreItemManager;
	public c3DMenuCharacter m_3DMenuCharacter;
	public cScrollContentsCreator m_ScrollcontentsCreator;

	public GameObject[] OutfitButtonObjects;
	public UnityEngine.UI.Button[] m_OutfitButtons;
	public UnityEngine.UI.Image[] m_OutfitButtonForegrounds;
	public GameObject m_OutfitHighlight;
	/// <summary>
	/// Seconds until Update moves the highlight onto the current outfit's button; zero means
	/// nothing is pending.
	/// </summary>
	private float m_fOutfitHighlightDelay = 0.0f;

	private enum eDirection
	{
		DIRECTION_LEFT,
		DIRECTION_RIGHT
	};

	/// <summary>
	/// Set by OnEnable to 0.01 s so that Update, not OnEnable itself, calls OnEnter once the
	/// countdown reaches zero.
	/// </summary>
	private float m_OnEnterDelay;

	/// <summary>
	/// Cleared by the first OnEnter, so WorkOutStartingCharacter runs once per component even
	/// though OnEnter runs on every enable.
	/// </summary>
	private bool m_bFirstTimeOnly = true;

	// Use this for initialization
	void Start ()
	{
		OnEnter();
	}

	void OnEnable()
	{
		// Each early return leaves the layer hidden, the scroll box untouched and no OnEnter
		// scheduled.
		if (ElneRex.Store.cFatStoreManager.GetInstance() == null)
		{
			return;
		}
		if (!ElneRex.Store.cFatStoreManager.GetInstance().HasSoomlaBeenInitialised())
		{
			return;
		}
		cCharacterManager characterManager = cCharacterManager.GetInstance();
		if (characterManager == null)
		{
			return;
		}
		EnableCamera();
		m_ScrollSnap.gameObject.SetActive(true);
		m_OnEnterDelay = 0.01f;
		characterManager.SetCharacterChangeController(this);

		characterManager.CheckUnlockableCharacters();
	}

	public void OnDisable()
	{
		m_ScrollSnap.gameObject.SetActive(false);
		DisableCamera();
	}

	// Update is called once per frame
	void Update ()
	{
		if (m_OnEnterDelay > 0.0f)
		{
			m_OnEnterDelay -= Time.deltaTime;
			if (m_OnEnterDelay <= 0.0f)
			{
				m_OnEnterDelay = 0.0f;
				OnEnter();
			}
		}

		if (m_fOutfitHighlightDelay > 0.0f)
		{
			m_fOutfitHighlightDelay -= Time.deltaTime;

			if (m_fOutfitHighlightDelay <= 0.0f)
			{
				// A negative outfit index hides the highlight instead of placing it.
				int outfitIndex = cCharacterManager.GetInstance().GetOutfitIndex((cCharacterManager.eRunner)m_StoreItemManager.GetCurrentItemIndex());
				if (outfitIndex >= 0)
				{
					m_OutfitHighlight.transform.position = m_OutfitButtons[outfitIndex].transform.position;
					m_OutfitHighlight.SetActive(true);
				}
				else
				{
					m_OutfitHighlight.SetActive(false);
				}

				m_fOutfitHighlightDelay = 0.0f;
			}
		}
	}

	void TryMove (eDirection direction)
	{
		// The index wraps both ways. With 4 scroll characters, LEFT from 3 gives 0 and RIGHT from
		// 0 gives 3.
		int iScrollIndex = cCharacterManager.GetInstance().GetScrollIndex((cCharacterManager.eRunner)m_StoreItemManager.GetCurrentItemIndex());
		switch (direction)
		{
		case eDirection.DIRECTION_LEFT:
			if (iScrollIndex < cCharacterManager.GetInstance().GetScrollCharactersCount(false) - 1)
			{
				iScrollIndex++;
			}
			else
			{
				iScrollIndex = 0;
			}

			break;

		case eDirection.DIRECTION_RIGHT:

			if (iScrollIndex > 0)
			{
				iScrollIndex--;
			}
			else
			{
				iScrollIndex = cCharacterManager.GetInstance().GetScrollCharactersCount(false) - 1;
			}

			break;
		}

		// Maps the scroll position back to a character type, because ChangeCharacter takes a type,
		// not a scroll index.
		ChangeCharacter((int)cCharacterManager.GetInstance().Characters[iScrollIndex].m_Type);

		if (m_ScrollSnap != null)
		{
			m_ScrollSnap.MoveToScreen(iScrollIndex, false);
		}
	}

	public void ChangeCharacter(int character)
	{
		// Reselecting the current item returns early, so the buttons and highlight are not
		// rebuilt.
		if (character == m_StoreItemManager.GetCurrentItemIndex())
		{
			return;
		}

		m_3DMenuCharacter.ChangeCharacter(character, true);
		m_StoreItemManager.SetCurrentItem(character);
		UpdateOutfitButtons();
	}

	public void UpdateOutfitButtons()
	{
		int character = m_StoreItemManager.GetCurrentItemIndex();
		int scrollIndex = cCharacterManager.GetInstance().GetScrollIndex((cCharacterManager.eRunner)character);
		int outfitCount = cCharacterManager.GetInstance().GetOutfitCount((cCharacterManager.eRunner)character);
		// With zero or one outfit, every outfit button and the highlight are hidden.
		if (outfitCount > 1)
		{
			for (int i = 0; i < OutfitButtonObjects.Length; i++)
			{
				// Only buttons below outfitCount are recoloured. A primary colour of (0.8, 0.4,
				// 0.2) gives a pressed colour of (0.4, 0.2, 0.1) with alpha 1.
				if (outfitCount > i)
				{
					// Outfit colours are read from Characters by scroll index, not by character
					// type.
					Color colour = cCharacterManager.GetInstance().Characters[scrollIndex].m_Outfits[i].m_PrimaryColour;
					Color secondaryColour = cCharacterManager.GetInstance().Characters[scrollIndex].m_Outfits[i].m_SecondaryColour;

					UnityEngine.UI.ColorBlock cb = m_OutfitButtons[i].colors;
					cb.highlightedColor = colour;
					cb.normalColor = colour;
					cb.pressedColor = new Color(colour.r / 2.0f, colour.g / 2.0f, colour.b / 2.0f);
					cb.colorMultiplier = 1.0f;
					m_OutfitButtons[i].colors = cb;

					m_OutfitButtonForegrounds[i].color = secondaryColour;
				}
				OutfitButtonObjects[i].SetActive(outfitCount > i);
			}
			m_OutfitHighlight.SetActive(false);
			// The highlight stays hidden until Update counts this delay down.
			m_fOutfitHighlightDelay = 0.1f;
		}
		else
		{
			for (int i = 0; i < OutfitButtonObjects.Length; i++)
			{
				OutfitButtonObjects[i].SetActive(false);
			}
			m_OutfitHighlight.SetActive(false);
		}
	}

	public void DisableCamera()
	{
		if(cUIManager.GetInstance())
		{
			cUIManager.GetInstance().UICameraHideLayer("MenuScrollCharacter");
		}
	}

	public void EnableCamera()
	{
		if(cUIManager.GetInstance())
		{
			cUIManager.GetInstance().UICameraShowLayer("MenuScrollCharacter");
		}
	}

	void OnEnter()
	{
		if (cGameManager.GetInstance() == null)
		{
			return;
		}

		if (m_bFirstTimeOnly)
		{
			m_StoreItemManager.WorkOutStartingCharacter();
			m_bFirstTimeOnly = false;
		}

		//refresh purchase button based on correct character
		m_StoreItemManager.RefreshPurchaseButton(false);

		// Every OnEnter resyncs the preview and purchase button from the store's current item.
		m_3DMenuCharacter.ChangeCharacter(m_StoreItemManager.GetCurrentItemIndex(), true);
		// The scroll box is only moved when it already has screens.
		if (m_ScrollSnap.m_NumScreens > 0)
		{
			m_ScrollSnap.MoveToScreen(cCharacterManager.GetInstance().GetScrollIndex((cCharacterManager.eRunner)m_StoreItemManager.GetCurrentItemIndex()), false);
		}

		UpdateOutfitButtons();
	}

	public void FirstScroll()
	{
		if (m_ScrollSnap != null)
		{
			m_ScrollSnap.MoveToScreen(cCharacterManager.GetInstance().GetScrollIndex((cCharacterManager.eRunner)m_3DMenuCharacter.m_CharacterSelected), false);
		}
	}

	public void ChangedScrollCharacter()
	{
		if (m_ScrollSnap == null)
		{
			return;
		}
		m_ScrollcontentsCreator.GetCurrentScrollCharacter();
		ChangeCharacter((int)m_ScrollcontentsCreator.GetCurrentScrollCharacter().m_OutfitRunner);
	}

	public void OnOutfitButtonClicked(int buttonIndex)
	{
		// The character changes and the press sound plays only when the contents creator accepts
		// the click.
		if (m_ScrollcontentsCreator.OutfitButtonClicked(m_ScrollSnap.GetCurrentScreen(), buttonIndex))
		{
			ChangeCharacter((int)m_ScrollcontentsCreator.GetCurrentScrollCharacter().m_OutfitRunner);

			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_BUTTON_PRESS, null, true);
		}
	}
}
