using UnityEngine;
#pragma warning disable 0618   // Suppresses Unity API obsolete warnings


/// <summary>
/// Popup that shows a locked briefcase, opens it on the first tap, reveals the current mystery
/// prize, then closes on the next tap. Input is read every frame from the first touch only.
/// </summary>
public class cPopupMysteryBox : cPopupBase
{

    /// ////////////////////////////////////  PUBLIC VARIABLES   ///////////////////////////////////
    public TMPro.TextMeshProUGUI m_MessageText;
    public TMPro.TextMeshProUGUI m_TapToContinueText;
    public Renderer m_BackgroundQuad;
    public cMysteryBox3DObject m_3DBriefcase;

    public GameObject m_PrefabGem;
    public GameObject m_PrefabMicrofilm;
    public GameObject m_PrefabAirdrop;
    public GameObject m_PrefabWallPaper;
    public GameObject m_PrefabAgentDashBlock;
    public GameObject m_PrefabRileyBlock;
    public GameObject m_PrefabDashBucketCurrency;
    public GameObject m_PrefabGoodtugBucketCurrency;
    public GameObject m_Prefab5XMultiplier;
    public GameObject m_PrefabStandardDrone;

    public string m_BackgroundTexture = "2D/Loading Screen/loading_screen";





    /// ////////////////////////////////////  PRIVATE VARIABLES   /////////////////////////////////
    private GameObject m_PrizeObject;
    public GameObject m_PrizeParent;
    public Animation m_PrizeAnimation;
    public enum eMysteryState
    {
        STATE_LOCKED,
        STATE_OPENING,
        STATE_OPEN
    }
    /// <summary>
    /// The state drives both the prompt text and what a tap does; it is reset to locked every time
    /// the contents are rebuilt.
    /// </summary>
    private eMysteryState m_State = eMysteryState.STATE_LOCKED;




    /// ///////////////////// PURE VIRTUAL FUNCTION IMPLEMENTATIONS   //////////////////////////////
    public override bool SetupPopup()
    {
        UpdateContents();
        return true;
    }


    protected override void UpdateContents()
    {
        //  Turn off all music
        cAudioManager.instance.FadeMusic(false, 0.5f);


        // Loaded from Resources by path, so Cleanup must unload it again; an empty path skips both
        // loading and unloading.
        if (m_BackgroundQuad != null && !string.IsNullOrEmpty(m_BackgroundTexture))
        {
            m_BackgroundQuad.material.mainTexture = Resources.Load<Texture2D>(m_BackgroundTexture);
        }

        //  Set up the briefcase
        if (m_3DBriefcase != null)
        {
            // The briefcase is handed this popup so it can call back into RevealPrize when its
            // opening finishes.
            m_3DBriefcase.SetPopup(this);
        }


        //  Figure out the size & rotation of the item
        if (m_PrizeObject == null)
        {
            Vector3 rotation = new Vector3();
            // The prefabs are authored at unit size, so a scale of 150 on each axis makes the
            // prize fill the briefcase space under the parent.
            Vector3 scale = new Vector3(150f, 150f, 150f);

            switch (cMysteryBoxManager.GetInstance().m_CurrentMysteryPrize)
            {
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER1_GEMS_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER2_GEMS_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER3_GEMS_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER4_GEMS_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER5_GEMS_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER6_GEMS_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_TIER7_GEMS_CURRENCY:
                    //  Instantiate the 3D object version of the prize
                    m_PrizeObject = Instantiate(m_PrefabGem);
                    break;

                case cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_MICROFILMS_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_MEDIUM_MICROFILMS_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_LARGE_MICROFILMS_CURRENCY:
                    //  Instantiate the 3D object version of the prize
                    m_PrizeObject = Instantiate(m_PrefabMicrofilm);
                    break;

                case cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_BLOCKYDASH_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_MEDIUM_BLOCKYDASH_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_LARGE_BLOCKYDASH_CURRENCY:
                    //  Instantiate the 3D object version of the prize
                    m_PrizeObject = Instantiate(m_PrefabAgentDashBlock);
                    break;

                case cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_BLOCKYRILEY_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_MEDIUM_BLOCKYRILEY_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_LARGE_BLOCKYRILEY_CURRENCY:
                    //  Instantiate the 3D object version of the prize
                    m_PrizeObject = Instantiate(m_PrefabRileyBlock);
                    break;

                case cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_SWIMSUIT_DASH_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_MEDIUM_SWIMSUIT_DASH_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_LARGE_SWIMSUIT_DASH_CURRENCY:
                    //  Instantiate the 3D object version of the prize
                    m_PrizeObject = Instantiate(m_PrefabDashBucketCurrency);
                    break;

                case cMysteryBoxManager.eMysteryPrizes.PRIZE_SMALL_SWIMSUIT_GOODTUG_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_MEDIUM_SWIMSUIT_GOODTUG_CURRENCY:
                case cMysteryBoxManager.eMysteryPrizes.PRIZE_LARGE_SWIMSUIT_GOODTUG_CURRENCY:
                    //  Instantiate the 3D object version of the prize
                    m_PrizeObject = Instantiate(m_PrefabGoodtugBucketCurrency);
                    break;

                case cMysteryBoxManager.eMysteryPrizes.PRIZE_5X_MULTIPLIERS:
                    //  Instantiate the 3D object version of the prize
                    m_PrizeObject = Instantiate(m_Prefab5XMultiplier);
                    break;

                case cMysteryBoxManager.eMysteryPrizes.PRIZE_AIRDROPS:
                    //  Instantiate the 3D object version of the prize
                    m_PrizeObject = Instantiate(m_PrefabAirdrop);
                    break;

                case cMysteryBoxManager.eMysteryPrizes.PRIZE_STANDARD_DRONE:
                    //  Instantiate the 3D object version of the prize
                    m_PrizeObject = Instantiate(m_PrefabStandardDrone);
                    break;

                // Prizes with no case here leave m_PrizeObject null, and RevealPrize will then
                // throw when it activates it.
                default:
                    break;
            }

            if (m_PrizeObject != null && m_PrizeParent != null)
            {
                m_PrizeObject.transform.parent = m_PrizeParent.transform;
                m_PrizeObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                m_PrizeObject.transform.localEulerAngles = rotation;
                m_PrizeObject.transform.localScale = scale;

                //  Put the prize on the popup's layer so it is drawn along with the popup
                SetLayerRecursively(m_PrizeObject, gameObject.layer);
                // Kept hidden until RevealPrize so the prize is not visible through the closed
                // briefcase.
                m_PrizeObject.SetActive(false);
            }
        }



        if (cMysteryBoxManager.GetInstance() != null && m_MessageText != null)
        {
            PrizeTextSetup();
            // Text is filled in now but hidden until the reveal, so the prize is not given away
            // early.
            m_MessageText.gameObject.SetActive(false);
        }

        SetState(eMysteryState.STATE_LOCKED);
    }


    /// <summary>
    /// Builds text such as "1 Wallpaper" or "250 Gems" from the amount and the Soomla item name of
    /// the current prize.
    /// </summary>
    private void PrizeTextSetup()
    {
        int rewardTotal = cMysteryBoxManager.GetInstance().m_CurrentPrizeAmount;
        string rewardID = cMysteryBoxManager.GetInstance().m_CurrentPrizeSoomlaID;
        // Throws if the prize ID is not known to the Soomla store, since Name is read without a
        // null check.
        string rewardName = Soomla.Store.StoreInfo.GetItemByItemId(rewardID).Name;

        //  A bit hacky as some prize names are for single objects (i.e. wallpapers) so I need to remove the 's' for times when we get 1 of them
        if (rewardTotal <= 1)
        {
            //  If the name ends with an 's', chop it off
            if (rewardName.EndsWith("s"))
            {
                rewardName = rewardName.Remove(rewardName.Length - 1);
            }
        }

        //  Set the reward text
        m_MessageText.text = rewardTotal.ToString() + " " + rewardName;
    }


    public override void Cleanup()
    {
        //  Unload the background texture if we can
        if (m_BackgroundQuad != null && !string.IsNullOrEmpty(m_BackgroundTexture))
        {
            Resources.UnloadAsset(m_BackgroundQuad.material.mainTexture);
            m_BackgroundQuad.material.mainTexture = null;
            // Unloading the asset alone can leave it referenced, so unused assets are swept
            // afterwards.
            Resources.UnloadUnusedAssets();
        }

        if (m_PrizeObject)
        {
            Destroy(m_PrizeObject);
            m_PrizeObject = null;
        }

        // Tells the manager the popup is gone, so it can show the next box if there is one.
        cMysteryBoxManager.GetInstance().PopupHidden();
    }


    protected override void UpdatePopup()
    {
        //  Check touch input
        ProcessTouchInput();
    }

    /// <summary>
    /// Called when the briefcase open animation finishes; this is the only way out of the opening
    /// state.
    /// </summary>
    public void RevealPrize()
    {
        //  Only show the message text & tap to continue text when the player touches it.  Also only allow continue when the player can close the box
        SetState(eMysteryState.STATE_OPEN);

        // Reports the prize as delivered before the visuals appear, so closing the popup straight
        // after is still counted.
        cMysteryBoxManager.GetInstance().PopupFinished();

        //  Turn on all the text & the 3D mesh
        m_MessageText.gameObject.SetActive(true);
        m_PrizeObject.SetActive(true);

        if (m_PrizeAnimation)
        {
            m_PrizeAnimation.Play("MysteryBriefcaseIntroAnim");
            // The loop animation is queued so it starts only after the intro has finished playing.
            m_PrizeAnimation.PlayQueued("MysteryBriefcaseLoopAnimation");
        }
    }


    public void SetState(eMysteryState newState)
    {
        m_State = newState;

        switch (m_State)
        {
            case eMysteryState.STATE_LOCKED:
                // State changes also set the prompt text, so the prompt text always matches what a
                // tap will do.
                m_TapToContinueText.text = "Tap to open!";
                m_TapToContinueText.gameObject.SetActive(true);
                break;


            case eMysteryState.STATE_OPENING:
                m_TapToContinueText.gameObject.SetActive(false);
                // Sound is played once on entering the opening state, not on each tap.
                cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_WEEKLY_TOURNAMENT_WIN, null, true);
                break;


            case eMysteryState.STATE_OPEN:
                m_TapToContinueText.gameObject.SetActive(true);
                m_TapToContinueText.text = "Tap to continue!";
                break;

            default:
                break;
        }
    }


    /// ////////////////////////////////// PRIVATE FUNCTIONS   /////////////////////////////////
    private void ProcessMouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ProcessInput(Input.mousePosition);
        }
    }


    private void ProcessTouchInput()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                ProcessInput(touch.position);
            }
        }
    }


    private void ProcessInput(Vector2 inputPos)
    {
        switch (m_State)
        {
            case eMysteryState.STATE_LOCKED:
                m_3DBriefcase.OpenBriefcase();
                SetState(eMysteryState.STATE_OPENING);
                break;

            case eMysteryState.STATE_OPENING:
                //  Wait for animation to finish, lock input until then.
                break;

            case eMysteryState.STATE_OPEN:
                //  Player can now close the box again.
                CloseUnlockedMessagePopup();

                // Music fades back in only after the last box; with more boxes queued it stays off
                // for the next popup.
                if (cMysteryBoxManager.GetInstance().GetCurrentBoxCount() < 1)
                {
                    // Turn the music back on (quickly) gradually, and let the state handler manage switching to the correct playlist
                    cAudioManager.instance.FadeMusic(true, 2f);
                }
                break;

            default:
                // Reached only if a value outside the three states is forced into m_State.
                throw new System.ArgumentOutOfRangeException();
        }
    }


    public override void BackButtonPressed()
    {
        //  Process input just needs a vector2 position, anything other than the close button will work
        ProcessInput(new Vector2(0f, 0f));
    }


    private void CloseUnlockedMessagePopup()
    {
        ClosePopup();
    }


    /// <summary>
    /// Layers are not inherited by children in Unity, so every descendant is set one by one.
    /// </summary>
    private void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (null == obj)
        {
            return;
        }

        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }
}
