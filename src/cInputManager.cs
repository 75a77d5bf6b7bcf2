/*
 * Turns keyboard, mouse and touch input into runner actions: moves, jumps and slides through the
 * animation controller, and shots through the shooting manager. Each frame Update checks pause,
 * tutorial, game-state and boost conditions, then routes to touch handling on Android and iOS, or
 * to keyboard and mouse elsewhere. Mouse and touch share the start and end positions and split
 * gestures into taps, which shoot, and swipes, which ProcessSwipe maps to a direction by their
 * dominant axis. While the tutorial locks input, parallel handlers act only on the input the
 * tutorial expects, then set it back to running.
 */
using UnityEngine;


public class cInputManager : MonoBehaviour
{

    private enum eDirection
    {
        DIRECTION_UP,
        DIRECTION_DOWN,
        DIRECTION_LEFT,
        DIRECTION_RIGHT
    }

    /// <summary>
    /// Decided once in Start; Android and iPhone players use touch input, every other platform uses
    /// keyboard and mouse.
    /// </summary>
    private bool m_bMobilePlatform;

    /// <summary>
    /// Set when a touch begins and cleared once it has produced a swipe or tap, so one touch yields
    /// at most one action.
    /// </summary>
    private bool m_bTouchBegun;

    private cGameManager m_GameManager;

    private cAnimationController m_AnimationController;

    /// <summary>
    /// Mouse counterpart of m_bTouchBegun, set on button down.
    /// </summary>
    private bool m_bMousePressed;

    /// <summary>
    /// Shared by the mouse and touch paths; only one of them runs on a given platform.
    /// </summary>
    private Vector3 m_StartPosition = Vector3.zero;
    private Vector3 m_EndPosition = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        m_bMobilePlatform = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);
        // Needs a GameObject tagged Player carrying a cAnimationController when the scene starts.
        m_AnimationController = GameObject.FindGameObjectWithTag("Player").GetComponent<cAnimationController>();
        m_GameManager = cGameManager.GetInstance();
        m_GameManager.RegisterInputManager(this);
    }

    // Update is called once per frame
    void Update()
    {
        // Player pause is checked first, so nothing, tutorial input included, is processed while
        // the player has paused.
        if (m_GameManager.m_bGamePausedByPlayer == true)
        {
            return;
        }

        // Check for tutorial inputs
        if (m_GameManager.m_TutorialManager.m_bTutorialEnabled && m_GameManager.m_TutorialManager.m_bInputLocked)
        {
            // This runs before the IsGamePaused check below, so tutorial input is handled even
            // when the game manager reports the game as paused.
            ProcessTutorialInput();

            return;
        }

        if (m_GameManager.IsGamePaused() || !m_GameManager.IsRunnerAliveAndRunnerMode())
        {
            return;
        }

        if (m_GameManager.m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_JETPACK) || m_GameManager.m_bStartInAirDrop || m_GameManager.m_bGamePausedByPlayer)
        {
            // Clearing the pressed flags stops a gesture begun before the jetpack or air drop from
            // completing once it ends.
            ResetInput();
            return;
        }

        if (m_bMobilePlatform == true)
        {
            ProcessTouchInput();
        }
        else
        {
            ProcessKeyboardInput();
            ProcessMouseInput();
        }
    }

    private void ProcessKeyboardInput()
    {
        // The else-if chain lets at most one key act per frame, checked in the order left, right,
        // up, down, Space.
        if(Input.GetKeyDown(KeyCode.LeftArrow))
        {
          TryMove(eDirection.DIRECTION_LEFT);
        }

        else if(Input.GetKeyDown(KeyCode.RightArrow))
        {
          TryMove(eDirection.DIRECTION_RIGHT);
        }

        else if(Input.GetKeyDown(KeyCode.UpArrow))
        {
          TryMove(eDirection.DIRECTION_UP);
        }

        else if(Input.GetKeyDown(KeyCode.DownArrow))
        {
          TryMove(eDirection.DIRECTION_DOWN);
        }

        else if (Input.GetKeyDown(KeyCode.Space))
        {
          TryShoot();
        }
    }

    private void TryShoot()
    {
        // Every shot path goes through the shooting manager's own permission check before a shot
        // is tried.
        if (m_GameManager.m_pShootingManager.IsShootingAllowed())
        {
            m_GameManager.m_pShootingManager.TryMakeShot();
        }
    }

    private void ProcessMouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_StartPosition = Input.mousePosition;
            m_bMousePressed = true;
        }

        if (m_bMousePressed)
        {
            // The drag is a squared length: a 30 by 40 pixel drag gives 2500, which is compared
            // with the tweakable minimum.
            float mouseDrag = (Input.mousePosition - m_StartPosition).sqrMagnitude;
            bool bIsTap = mouseDrag < cTweakables.GetMinimalSwipeLength();

            // This is true whenever the drag reaches the minimum, so a swipe fires while the
            // button is still held, and clearing the flag allows one swipe per press.
            if (Input.GetMouseButtonUp(0) && !bIsTap || !bIsTap)
            {
                m_EndPosition = Input.mousePosition;
                m_bMousePressed = false;

                ProcessSwipe(m_EndPosition - m_StartPosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Released with a short drag, the press counts as a tap and tries a shot.
                if (bIsTap)
                {
                    TryShoot();
                }
                else
                {
                    m_bMousePressed = false;
                }
            }
            else if (!Input.GetMouseButton(0))
            {
                m_bMousePressed = false;
            }
        }
    }

    private void ProcessTouchInput()
    {
        // Only the first touch is read; other fingers are ignored.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                m_StartPosition = Input.GetTouch(0).position;
                m_bTouchBegun = true;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
            { 
                if(m_bTouchBegun)
                {
                        m_EndPosition = Input.GetTouch(0).position;

                        // A drag past the minimum fires the swipe mid-gesture and clears
                        // m_bTouchBegun, so the later Ended phase does nothing for this touch.
                        float mouseDrag = (m_EndPosition - m_StartPosition).sqrMagnitude;

                    // Swipe detected
                    if (mouseDrag > cTweakables.GetMinimalSwipeLength())
                    {
                        m_bTouchBegun = false;

                        ProcessSwipe(m_EndPosition - m_StartPosition);
                    }
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                if(m_bTouchBegun)
                {
                    m_EndPosition = Input.GetTouch(0).position;
                    m_bTouchBegun = false;

                    // On release a drag below the minimum is a tap, while a drag exactly equal to
                    // it counts as a swipe.
                    bool bIsTap = (m_EndPosition - m_StartPosition).sqrMagnitude < cTweakables.GetMinimalSwipeLength();

                    if (bIsTap)
                    {
                        TryShoot();
                    }
                    else
                    {
                        ProcessSwipe(m_EndPosition - m_StartPosition);
                    }
                }
            }
        }
        else
        {
            // A touch that vanishes without its Ended or Canceled phase being handled is resolved
            // here from the stored start and end positions.
            if (m_bTouchBegun == true)
            {
                m_bTouchBegun = false;

                bool bIsTap = (m_EndPosition - m_StartPosition).sqrMagnitude < cTweakables.GetMinimalSwipeLength();

                if (bIsTap)
                {
                    TryShoot();
                }
                else
                {
                    ProcessSwipe(m_EndPosition - m_StartPosition);
                }
            }
        }
    }

    private void ProcessSwipe(Vector3 vSwipe)
    {
        // The larger axis wins and a tie goes vertical: (80, 20) moves right, (30, -50) slides
        // down, and a zero vector does nothing.
        if (Mathf.Abs(vSwipe.x) > Mathf.Abs(vSwipe.y))
        {
            if (vSwipe.x > 0.0f)
            {
                TryMove(eDirection.DIRECTION_RIGHT);
            }
            else if (vSwipe.x < 0.0f)
            {
                TryMove(eDirection.DIRECTION_LEFT);
            }
        }
        else
        {
            if (vSwipe.y > 0.0f)
            {
                TryMove(eDirection.DIRECTION_UP);
            }
            else if (vSwipe.y < 0.0f)
            {
                TryMove(eDirection.DIRECTION_DOWN);
            }
        }
    }

    private void TryMove(eDirection direction)
    {
        // Each direction is handed to the matching Try method of the animation controller, which
        // is left to act on it.
        switch (direction)
        {
            case eDirection.DIRECTION_LEFT:
                {
                    m_AnimationController.TryMoveLeft();
                }
                break;

            case eDirection.DIRECTION_RIGHT:
                {
                    m_AnimationController.TryMoveRight();
                }
                break;

            case eDirection.DIRECTION_UP:
                {
                    m_AnimationController.TryJump();
                }
                break;

            case eDirection.DIRECTION_DOWN:
                {
                    m_AnimationController.TrySlide();
                }
                break;
        }
    }

    /// <summary>
    /// Clears both pressed flags so the next gesture needs a fresh press or touch.
    /// </summary>
    public void ResetInput()
    {
        m_bTouchBegun = false;
        m_bMousePressed = false;
    }

    private void ProcessTutorialInput()
    {
        // The expected input is read from the tutorial manager each frame and handed to the
        // platform handlers.
        if (m_bMobilePlatform == true)
        {
            ProcessTutorialTouchInput(m_GameManager.m_TutorialManager.m_WaitForInput);
        }
        else
        {
            ProcessTutorialKeyboardInput(m_GameManager.m_TutorialManager.m_WaitForInput);
            ProcessTutorialMouseInput(m_GameManager.m_TutorialManager.m_WaitForInput);
        }
    }

    // Check for input on tutorial mode
    private void ProcessTutorialMouseInput(cTutorialManager.eInput waitingForInput)
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_StartPosition = Input.mousePosition;
            m_bMousePressed = true;
        }

        if (m_bMousePressed)
        {
            float mouseDrag = (Input.mousePosition - m_StartPosition).sqrMagnitude;
            bool bIsTap = mouseDrag < cTweakables.GetMinimalSwipeLength();

            // As in the normal mouse path, a swipe fires as soon as the drag reaches the minimum,
            // but ProcessTutorialSwipe drops it unless that direction is expected.
            if (Input.GetMouseButtonUp(0) && !bIsTap || !bIsTap)
            {
                m_EndPosition = Input.mousePosition;
                m_bMousePressed = false;

                ProcessTutorialSwipe(m_EndPosition - m_StartPosition, waitingForInput);
            }
            else if (Input.GetMouseButtonUp(0) && bIsTap)
            {
                m_bMousePressed = false;
                // During a wait a tap resumes the tutorial only when a tap is expected; outside a
                // wait it shoots when shooting is allowed.
                if (m_GameManager.m_TutorialManager.m_Stage == cTutorialManager.eStage.WAIT_FOR_INPUT)
                {
                    if (waitingForInput == cTutorialManager.eInput.TAP)
                    {
                        m_GameManager.m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.RUNNING);
                    }
                }
                else
                {
                    if(m_GameManager.m_pShootingManager.IsShootingAllowed())
                    {
                        m_GameManager.m_pShootingManager.TryMakeShot();
                    }
                }
            }
        }
    }

    // REMINDER: Replicated from burnout and adapted for tutorial
    private void ProcessTutorialTouchInput(cTutorialManager.eInput waitingForInput)
    {
        // Follows ProcessTouchInput, except that taps are resolved against the tutorial stage and
        // nothing happens when the touch count is zero.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                m_StartPosition = Input.GetTouch(0).position;
                m_bTouchBegun = true;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                if(m_bTouchBegun)
                {
                        m_EndPosition = Input.GetTouch(0).position;

                        float mouseDrag = (m_EndPosition - m_StartPosition).sqrMagnitude;

                    // Swipe detected
                    if(mouseDrag > cTweakables.GetMinimalSwipeLength())
                    {
                        m_bTouchBegun = false;

                        ProcessTutorialSwipe(m_EndPosition - m_StartPosition, waitingForInput);
                    }
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                if(m_bTouchBegun)
                {
                    m_EndPosition = Input.GetTouch(0).position;
                    m_bTouchBegun = false;

                    bool bIsTap = (m_EndPosition - m_StartPosition).sqrMagnitude < cTweakables.GetMinimalSwipeLength();

                    if (bIsTap)
                    {
                        if (m_GameManager.m_TutorialManager.m_Stage == cTutorialManager.eStage.WAIT_FOR_INPUT)
                        {
                            if (waitingForInput == cTutorialManager.eInput.TAP)
                            {
                                m_GameManager.m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.RUNNING);
                            }
                        }
                        else
                        {
                            if (m_GameManager.m_pShootingManager.IsShootingAllowed())
                            {
                                m_GameManager.m_pShootingManager.TryMakeShot();
                            }
                        }
                    }
                    else
                    {
                        ProcessTutorialSwipe(m_EndPosition - m_StartPosition, waitingForInput);
                    }
                }
            }
        }
    }

    /// <summary>
    /// While waiting, only the arrow key matching the expected input moves and resumes the
    /// tutorial, and Space resumes a wait for a tap; other keys are ignored.
    /// </summary>
    private void ProcessTutorialKeyboardInput(cTutorialManager.eInput waitingForInput)
    {
        if (m_GameManager.m_TutorialManager.m_Stage == cTutorialManager.eStage.WAIT_FOR_INPUT)
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow) && waitingForInput == cTutorialManager.eInput.SWIPE_LEFT)
            {
                TryMove(eDirection.DIRECTION_LEFT);
                m_GameManager.m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.RUNNING);
            }

            else if (Input.GetKeyDown(KeyCode.RightArrow) && waitingForInput == cTutorialManager.eInput.SWIPE_RIGHT)
            {
                TryMove(eDirection.DIRECTION_RIGHT);
                m_GameManager.m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.RUNNING);
            }

            else if (Input.GetKeyDown(KeyCode.UpArrow) && waitingForInput == cTutorialManager.eInput.SWIPE_UP)
            {
                TryMove(eDirection.DIRECTION_UP);
                m_GameManager.m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.RUNNING);
            }

            else if (Input.GetKeyDown(KeyCode.DownArrow) && waitingForInput == cTutorialManager.eInput.SWIPE_DOWN)
            {
                TryMove(eDirection.DIRECTION_DOWN);
                m_GameManager.m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.RUNNING);
            }
        }

        // Space is checked apart from the wait block, so outside a wait it shoots when allowed,
        // while arrow keys then do nothing.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (m_GameManager.m_TutorialManager.m_Stage == cTutorialManager.eStage.WAIT_FOR_INPUT)
            {
                if (waitingForInput == cTutorialManager.eInput.TAP)
                {
                    m_GameManager.m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.RUNNING);
                }
            }
            else
            {
                if (m_GameManager.m_pShootingManager.IsShootingAllowed())
                {
                    m_GameManager.m_pShootingManager.TryMakeShot();
                }
            }
        }
    }

    private void ProcessTutorialSwipe(Vector3 vSwipe, cTutorialManager.eInput waitingForInput)
    {
        // While input is locked but no prompt is waiting, swipes are dropped, so moves happen only
        // in answer to a prompt.
        if (m_GameManager.m_TutorialManager.m_Stage != cTutorialManager.eStage.WAIT_FOR_INPUT)
        {
            return;
        }

        if (Mathf.Abs(vSwipe.x) > Mathf.Abs(vSwipe.y))
        {
            if (vSwipe.x > 0.0f)
            {
                // A swipe in the wrong direction is ignored and the tutorial keeps waiting.
                if (waitingForInput == cTutorialManager.eInput.SWIPE_RIGHT)
                {
                    TryMove(eDirection.DIRECTION_RIGHT);
                    m_GameManager.m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.RUNNING);
                }
            }
            else if (vSwipe.x < 0.0f && waitingForInput == cTutorialManager.eInput.SWIPE_LEFT)
            {
                TryMove(eDirection.DIRECTION_LEFT);
                m_GameManager.m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.RUNNING);
            }
        }
        else
        {
            if (vSwipe.y > 0.0f)
            {
                if (waitingForInput == cTutorialManager.eInput.SWIPE_UP)
                {
                    TryMove(eDirection.DIRECTION_UP);
                    m_GameManager.m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.RUNNING);
                }
            }
            else if (vSwipe.y < 0.0f && waitingForInput == cTutorialManager.eInput.SWIPE_DOWN)
            {
                TryMove(eDirection.DIRECTION_DOWN);
                m_GameManager.m_TutorialManager.SetTutorialStage(cTutorialManager.eStage.RUNNING);
            }
        }
    }
}
