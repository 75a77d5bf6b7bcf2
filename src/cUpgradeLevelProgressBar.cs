using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Soomla.Store;

/**
 * @file cUpgradeLevelProgressBar.cs
 * @brief Script to control an on-screen progress bar for whatever upgradable thing we want to get a better at.
 */
public class cUpgradeLevelProgress: MonoBehaviour {


    /// <summary>
    /// Found lazily in SetupSlider through GetComponentInChildren, so it stays null until
    /// SetupSlider has run; Update, RefreshSlider and PositionItems do nothing until then.
    /// </summary>
    private Slider m_Slider;                                        //!< Our cached reference to the progress slider

	public GameObject                   m_Template;                       //!< The prefab of a level progress item that will get instantiated for each level and positionned according to padding values etc
	public cScrollBoxSnap               m_ScrollBoxSnap;                    //!< The scroll box that contains the currently visible upgrade (if any).

	public float                        m_XPadding;	                     //!< Horizontal offset of the first item and distance between each item in the row.
	public float                        m_YOffset;                         //!< Vertical offset for all items
	public RectTransform                m_SliderFillAreaTransform;           //!< This is the fillArea property of the slider. This is necessary to figure out how to evenly space items. It is not necessary for the game to run
	public Transform                    m_AddItemsToObject;                 //!< If parenting level items to something other than the Content parent, add the transform here
	private RectTransform               m_RectTransform;                    //!< This class's rect transform
	private int m_CurrentUpgradeLevel;   // target progress slider value

	private bool m_SliderSetup = false;  // true if slider has been inited already

	private bool m_SliderMoving = false; // true if slider is moving at the moment
	public float                        m_SlideSpeed = 0.3f;            //!< How long does it take to move the slider

    /// <summary>
    /// Floor kept on the slider value, so the fill never sits fully empty; RefreshSlider and Update
    /// clamp up to it.
    /// </summary>
    public float                        m_HackedMinValue = 0.5f;                 //!< A slider cannot have 0 as a starting value so need to ensure the slider starts at 0.5f

	private List<cUpgradeLevelProgressItem> m_UpgradeItems = new List<cUpgradeLevelProgressItem>(); //!< Cached list of levels in row

	private cStoreCategorySequentialUpgrades				m_Category;							//!< If we are able to, cache the category so we can set active upgrade indicators

    [Tooltip("If you want all completed levels to be highlighted like the selected level, tick this box.")]
    public bool                         m_HighlightCompletedLevels = true;           //!< Once passed or before selection show the completed highlight

	[Tooltip("If you want a selected indicator, add it here")]
	public cUpgradeLevelSelectedItem                    m_SelectedItemIndicator;            //!< Selected Item (Swooosh?!)

	/// <summary>
	/// When true, SetupSlider subtracts the steps of the last item from the slider maximum; e.g.
	/// items of 3, 3 and 2 steps give a maximum of 6, not 8.
	/// </summary>
	public bool                         m_LastItemHasNoVisibleSteps = true;                      //!< Need to ignore last item for progress count if going through a reward room so we stay on full count when we get to the final progression room.

    /*
     * @brief Function called by Unity on initialisation
     */
    void Start () {

		m_RectTransform = GetComponent <RectTransform> ();

		if (m_AddItemsToObject == null) {

			m_AddItemsToObject = gameObject.transform;   // will use its own transform to parent the level objects

		}
			
	}

	/*
	 * @brief Function called by Unity every frame.
	 */
	void Update () {

		// Eases towards m_CurrentUpgradeLevel until it is within 0.02, then snaps onto it and
		// stops moving.
		if (m_SliderMoving && (m_Slider != null)) {

			// Direction is taken before the lerp, so the snap test below compares against the side
			// the value started from.
			bool increase = true;
			if (m_Slider.value > m_CurrentUpgradeLevel) {
				increase = false;
			}

			// The third argument is a fraction of the remaining distance per frame, so movement
			// slows as it nears the target instead of lasting a fixed time; e.g. 0.3 at 60 fps
			// closes about 0.5% of the gap each frame.
			m_Slider.value = Mathf.Lerp (m_Slider.value, m_CurrentUpgradeLevel, m_SlideSpeed * Time.deltaTime);

			if (increase && m_Slider.value >= m_CurrentUpgradeLevel - .02f) {
				
				m_Slider.value = m_CurrentUpgradeLevel;
				m_SliderMoving = false;

			} else if (!increase && m_Slider.value <= m_CurrentUpgradeLevel + .02f)
            {
				// A target of zero would drop below the floor, so the snap uses the larger of the
				// floor and the target.
				m_Slider.value = Mathf.Max (m_HackedMinValue, m_CurrentUpgradeLevel);
				m_SliderMoving = false;
			}
            else if (!increase && m_Slider.value < m_HackedMinValue)
            {
			    m_Slider.value = Mathf.Max (m_HackedMinValue, m_CurrentUpgradeLevel);
			    m_SliderMoving = false;
		    }

		}
		
	}

	/*
     * @brief Function called by Unity when the GUI is enabled.
     */
	void OnEnable(){

		// PositionItems runs before SetupSlider, so on the first enable m_Slider is still null and
		// items are not placed here.
		PositionItems ();					                                            // ensure our level items are positioned in a strict arrangement according to the padding and fillRect of the slider
		// Passing null keeps any cached category, and once the slider is set up this call does
		// nothing more.
		SetupSlider (null);                                                             // move the slider back to 0 in case it is out of sync, including setting max values
    }

	/*
	 * @brief Function called by the Soomla Store to refresh the values of the item when it has been upgraded.
	 */
	public void Refresh(){


		bool foundCurrent = false;
		int totalItems = m_UpgradeItems.Count;
		int itemCount = 0;
		foreach (cUpgradeLevelProgressItem kItem in m_UpgradeItems) {

			kItem.Refresh ();
			bool itemIsComplete = kItem.IsFullyUpgraded ();

			// The first item that is not fully upgraded becomes current; if every item is
			// complete, the last one is marked current instead.
			if ((!itemIsComplete && !foundCurrent) || (itemCount == (totalItems-1) && !foundCurrent))
            {
				kItem.SetAsCurrentLevel (true);
				foundCurrent = true;
				if (m_SelectedItemIndicator != null) {
					m_SelectedItemIndicator.SetAnchoredPosition (m_UpgradeItems [itemCount].GetAnchoredPosition ());
				}

            }
            else if (itemIsComplete && m_HighlightCompletedLevels)
            {

                // SetAsCompletedLevel shows the same selected state as the current level.
                kItem.SetAsCompletedLevel(true);

            } else
            {
				kItem.SetAsCurrentLevel (false);
			}
            itemCount++;

		}

        RefreshSlider (false);

	}

    /*
     * @brief Function called to setup how long the slider is based on the number of levels we have set in the UI
     * @param storeUpgrade This is a hack for now and passes the currently visible on-screen upgrade amd makes sure the box is positioned 
     * above that upgrade if we can make it happen.
     */
	public void SetupSlider(cStoreCategorySequentialUpgrades storeUpgrade){

		// Setup runs once, and only once items exist with at least one step between them; until
		// then each call tries again, which lets items added after OnEnable still be counted.
		if (!m_SliderSetup) {

			if (storeUpgrade != null) {
				m_Category = storeUpgrade;
			}

			int totalSteps = 0;
			int itemSteps = 0;
			foreach (cUpgradeLevelProgressItem kItem in m_UpgradeItems) {


				// After the loop, itemSteps holds the steps of the last item only, and the reward-room
				// subtraction below depends on that.
				itemSteps = kItem.GetUpgradeSteps ();
				totalSteps += itemSteps;

			}

			// when we are in a reward type room, the last item's steps are not counted
			if (m_LastItemHasNoVisibleSteps == true) {
				// An empty list leaves itemSteps at 0, so nothing is taken off and the maximum stays 0.
				totalSteps -= itemSteps;
			}

			if (m_Slider == null) {
				m_Slider = GetComponentInChildren <Slider> ();
			}

			if (m_Slider != null) {

				m_Slider.minValue = 0;
				m_Slider.maxValue = totalSteps;

				if (totalSteps > 0) {
					m_SliderSetup = true;
				}

				// Snaps rather than tweening, so the bar opens already at the saved progress.
				RefreshSlider (true);

			} 


		} else if (storeUpgrade != null) {
			m_Category = storeUpgrade;
		}

	}

	/*
     * @brief Function called to update the slider position.
     * @param instant False if it should "tween" to its new position, or true if it should "snap".
     */
	public void RefreshSlider(bool instant = false) {

		// Lerp Slider towards Goal Value Display
		if (m_Slider != null) {

			// Adds the full steps of each completed item up to the first unfinished one, then that
			// item's current level; e.g. steps 3, 3, 2 with levels 3, 1, 0 give 3 + 1 = 4.
			int totalSteps = 0;
			foreach (cUpgradeLevelProgressItem kItem in m_UpgradeItems) {


				if (kItem.IsFullyUpgraded()){

					totalSteps += kItem.GetUpgradeSteps ();

				} else {

					totalSteps += kItem.GetUpgradeLevel();
					break;

				}

			}

			m_CurrentUpgradeLevel = totalSteps;

			if (instant == true) {

				m_Slider.value = m_CurrentUpgradeLevel;

			} else {

				m_SliderMoving = true;

			}


			// Just to ensure our hack is right
			if (m_Slider.value < m_HackedMinValue) {
				m_Slider.value = m_HackedMinValue;
			}

		}

	}

	/*
	 *@brief Function called to move to a particular item.
	 *@param screenNo The screenNumber to move to.
	 */
	public void MoveToScreen(int screenNo) {

		if (m_ScrollBoxSnap != null) {

			m_ScrollBoxSnap.MoveToScreen (screenNo, true);

			// Keeps the store category's visible index matching the screen the scroll box moves
			// to.
			if (m_Category != null) {
				m_Category.SetCurrentlyShowingIndex (screenNo);
			}

			if (m_SelectedItemIndicator != null) {
				// Screens beyond the items list still scroll, but the indicator stays where it
				// was.
				if (m_UpgradeItems.Count > screenNo) {
					m_SelectedItemIndicator.SetAnchoredPosition (m_UpgradeItems [screenNo].GetAnchoredPosition ());
				}
			}

		}


	}

	/*
	 * @brief Function called to add an upgrade level item (dot, button etc)
	 * @param lifetimeVG The VirtualGood item that we want to upgrade (eg durability_lifetime, and the X text will be set to 1.
	 */
	public void AddLevelItem(VirtualGood lifetimeVG) {
        // Items added after layout are not placed until PositionItems runs again.
        GameObject kObj = Instantiate (m_Template);                                 // instantiate prefab of object
        kObj.transform.SetParent(m_AddItemsToObject, false);                                    // parent to content area

        cUpgradeLevelProgressItem kLevelItem = kObj.GetComponent<cUpgradeLevelProgressItem> ();         // get the cUpgradeLevelProgressItem component if it has one

        if (kLevelItem == null) {
            Debug.LogError("Can not find cUpgradeLevelProgressItem Component");
            return;
        }

		// Item numbers start at 1; ButtonPressed on the item subtracts 1 to get the screen index.
		int itemNumber = m_UpgradeItems.Count + 1;
        kLevelItem.Setup (this, lifetimeVG, itemNumber);

        m_UpgradeItems.Add (kLevelItem);
    }

    /*
     * @brief Function called to position all the items (if any) that have been instantiated
     */
	public void PositionItems(){

		if (m_Slider != null) {

			if (m_RectTransform == null) {
				m_RectTransform = GetComponent <RectTransform> ();
			}

			if (m_SliderFillAreaTransform == null) {
				Debug.LogError ("The progress slider fill area variable is not set. This should be set as the slider 'Fill Area' object to aid with automatic positioning of level items");
				return;
			}

            // Note, level 1 is already visible by default so no need to move, level 2 moves along etc etc
			float step = (m_SliderFillAreaTransform.rect.width - (m_XPadding * 2)) / (m_UpgradeItems.Count-1);										// the distance between each button
			// Local x is measured from the centre of the fill area, so the first item sits at
			// minus half the width plus the padding.
			float posXNow = (((m_SliderFillAreaTransform.rect.width / 2) - m_XPadding) * -1);				// the distance between the left hand edge of the box and the first button to center to the left padding edge

			foreach (cUpgradeLevelProgressItem kItem in m_UpgradeItems) {
				kItem.Position (posXNow, m_YOffset);
				posXNow += step;
			}

		}


	}

    /*
    * @brief Function called by UGUI when our button is pressed.
     * @param ID The ID of the screen that this button can bring on-screen
    */
    public void ButtonPressed(int screenId){

		MoveToScreen (screenId);

	}
}

/*
 * @class cUpgradeLevelProgressItem.cs
 * @brief Class that describes each upgrade level item (the tiny circles on the timeline at the top of the screen)
 */
public class cUpgradeLevelProgressItem: MonoBehaviour {

    public Text m_UnityTextDefault;                             //!< If we are using text that is based on the oeiginal Unity UI Text Component
    public TMPro.TextMeshProUGUI m_TMProTextDefault;            //!< If we are using text that is based on the Text Mesh Pro TextMeshProUGUI component

    public Text m_UnityTextSelected;                             //!< If we are using text that is based on the oeiginal Unity UI Text Component
    public TMPro.TextMeshProUGUI m_TMProTextSelected;            //!< If we are using text that is based on the Text Mesh Pro TextMeshProUGUI component

    private VirtualGood                         m_VG;                       //!< The Soomla VirtualGood property that we are trying to upgrade (e.g. "durability_lifetime")
	private RectTransform                       m_RectTransform;            //!< This item's rect transform
	private cUpgradeLevelProgress				m_UpgradeLevelProgressController; //!< The cUpgradeLevelProgress class that instatiated the instance

    public GameObject                           m_DefaultState;             //!< Una tiny yellow circle.

    public GameObject                           m_SelectedState;            //!< Apparently a small half circle? (tiny pink circle slightly larger)

	private int m_UpgradeLevel;                                             // the current level of the upgrade
	private int m_UpgradeSteps;                                             // how many steps are in an upgrade

	private int m_ItemNumber;                                               // Used for the VG item checking to ensure that internals match visuals

	/*
	 * @brief Function called when all components of the instance have been set up via Wake, prior to the execution of Start on any other scripts..
	 */
	void Awake() {
		// Cached in Awake so that Position and GetAnchoredPosition work even when they are called
		// before Start.
		m_RectTransform = GetComponent <RectTransform> ();                 // get the rect transform so we can position correctly.
	}

	/*
	 * @brief Function called by unity on instantiation
	 */
	void Start () {
		
	}

	/*
	 * @brief Function called once per frame by unity.
	 */
	void Update () {
		
	}


    /*
     * @brief Function to set up the Level button (the tiny circle at the top of the timeline)
     * @param upgradeLevelController The manager class that is instantiating this instance, useful for callbacks and level initialisation from within the class scope
     * @param vg The Soomla VG (e.g. "durability_lifetime") that this item is linked to.Used to display how many levels are available, and to set steps etc
     * @param itemNumber This item's order in the upgrade chain
     */
	public void Setup(cUpgradeLevelProgress upgradeLevelController, VirtualGood vg, int itemNumber) {

		m_UpgradeLevelProgressController = upgradeLevelController;

        // Number of steps is the count of upgrade entries in the store for this good; no entries
        // gives 0 steps.
        List<UpgradeVG> progressions = StoreInfo.GetUpgradesForVirtualGood(vg.ItemId);
        m_UpgradeSteps = progressions != null ? progressions.Count : 0; // get number of steps to this upgrade
		m_VG = vg;
		m_UpgradeLevel = ElneRex.Store.cFatStoreManager.GetInstance ().GetVirtualGoodUpgradeLevel (m_VG.ItemId); // current upgrade level
		m_ItemNumber = itemNumber;

        if (m_UnityTextDefault != null)
        {
            m_UnityTextDefault.text = m_ItemNumber.ToString(); // Set text item (so each level will show "1" etc)
        }

        if (m_TMProTextDefault != null)
        {
            m_TMProTextDefault.text = m_ItemNumber.ToString(); // Set text item (so each level will show "1" etc)
        }

        if (m_UnityTextSelected != null)
        {
            m_UnityTextSelected.text = m_ItemNumber.ToString(); // Set text item (so each level will show "1" etc)
        }

        if (m_TMProTextSelected != null)
        {
            m_TMProTextSelected.text = m_ItemNumber.ToString(); // Set text item (so each level will show "1" etc)
        }

        // Reads the upgrade level again straight after it was just read.
        Refresh(true);
	}

	/*
	 * @brief Function to refresh the item e.g. if it has been upgraded, set the current upgrade level again and update pics etc
	 */
	public void Refresh(bool instant = false) {

		if (m_VG != null) {
			// The level is re-read from the store manager, so a purchase made elsewhere shows up
			// on the next refresh.
			m_UpgradeLevel = ElneRex.Store.cFatStoreManager.GetInstance ().GetVirtualGoodUpgradeLevel (m_VG.ItemId); // current upgradelevel

		}

	}

    /*
     * @brief Function called to sets this as a "completed" level, for visual flair
     * @param compeletedLevel True is completed, false if not
     *
     */
    public void SetAsCompletedLevel(bool completedLevel) {

      SetAsCurrentLevel(completedLevel);

    }

	/*
	 * @brief Function called to display this futon
	 * @param currentLevel True if 'hilighted' is on, false otherwise. It really just hides the object in actuality.
	 */
	public void SetAsCurrentLevel(bool currentLevel) {

		// Needs both state objects; if either one is missing the item never changes its look.
		if ((m_SelectedState != null) && (m_DefaultState != null)) {

			if (currentLevel == true) {

				m_SelectedState.SetActive (true);
				m_DefaultState.SetActive (false);

			} else {

				m_SelectedState.SetActive (false);
				m_DefaultState.SetActive (true);

			}

		}

	}

	/*
	 * @brief Function to update the location of the button.
	 * @param xPos The desired local x position of the button
	 * @param yPos The desired local y position of the button.
	 */
	public void Position(float xPos, float yPos) {

		m_RectTransform.localPosition = new Vector3 (xPos, yPos, 0);
		// Writes the same x and y again as the anchored position, so the item lands at those
		// coordinates whatever its anchors are.
		m_RectTransform.anchoredPosition = new Vector2 (m_RectTransform.localPosition.x, m_RectTransform.localPosition.y);
		m_RectTransform.localScale = new Vector3 (1, 1, 1);

		Refresh (true);

	}

	/** 
     * @brief Function to check is we are fully upgraded ready for the next room
     * @return true if we are fully upgraded and can progress t the next damn room. 
    */
	public bool IsFullyUpgraded() {

		if (m_VG != null) {
            List<UpgradeVG> progressions = StoreInfo.GetUpgradesForVirtualGood (m_VG.ItemId);
            int upgrades = progressions != null ? progressions.Count : 0;
            // Zero store upgrades count as fully upgraded straight away, as level 0 is not below
            // 0.
            if (m_UpgradeLevel >= upgrades)
            {
				return true;
			}

		}

		return false;

	}


	/*
	 * @brief Function to obtain how many upgrade steps are in this item's Virtual Good "upgrade item"
	 * @return The number of steps available to this item.
	 */
	public int GetUpgradeSteps() {

		return m_UpgradeSteps;

	}

	
	/*
	 * @brief Function to obtain the number of current upgrades made to this item
	 * @return The number of upgrades already made to this item
	 */
	public int GetUpgradeLevel() {

		return m_UpgradeLevel;

	}

	public int GetItemNumber() {
		return m_ItemNumber;
	}

	/*
	 * @brief Function called by Unity UGUI when the Button this script is attached to is pressed.
	 */
	public void ButtonPressed () {

		if (m_UpgradeLevelProgressController != null) {
			m_UpgradeLevelProgressController.ButtonPressed (m_ItemNumber - 1); // tell the progress controller to moveto the screen indicated by the item number
		}

	}

	/*
	 * @brief Function to request this objects anchored position in screenspace
	 * @return This object's anchred position
	 */
	public Vector3 GetAnchoredPosition() {
		return m_RectTransform.anchoredPosition;
	}

}

/*
 * @class cUpgradeLevelSelectedItem
 * @brief Class that describes the indicator placed over the selected upgrade level
 */
[RequireComponent (typeof (Image))]
public class cUpgradeLevelSelectedItem : MonoBehaviour {

	private RectTransform                   m_RectTransform;                //!< Our internal cache to our own rect tansform
	public RectTransform                    m_ItemHolderRectTransform;      //!< The holder of our items will nesle us beautifully
    public float                            m_RotationAmount = 0.1f;        //!< How much will we be rotated inaccurately up and down.
    public Vector3                          m_RotationVector = new Vector3(0,0,1);                //!< The frequencies of the rotation (in theory)

	/* 
	 * @brief Function called by Unity on initialisation.
	 */
	void Start () {

		m_RectTransform = GetComponent <RectTransform>();

	}

	/* 
	 * @brief Function to set our anchored position in conjunction with the UI
	 * @param position The desired anchored position.
	 */
	public void SetAnchoredPosition(Vector2 position) {

		if (m_RectTransform != null) {
			// Only x follows the item; y is always 0. Half the holder width is subtracted to turn
			// the item's centre-based x into this rect's own anchored space. This fails if the
			// holder is not set.
			m_RectTransform.anchoredPosition = new Vector2 (-(m_ItemHolderRectTransform.rect.width / 2) + position.x, 0);
		}

	}

}
