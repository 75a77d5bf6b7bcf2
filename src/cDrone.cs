/*
 * Runs a timed helper that rides on the runner. TryActivate spends one of the run's uses, and
 * Activate parents the drone to the character at m_Offset, restarts its timer, and starts its
 * sounds and progress bar. While active, Update counts the timer down only when the game is
 * unpaused and the runner alive, refreshing the bar, and End shuts the drone off at zero or when
 * Deactivate is called. Jump, Slide, MakeMove and TriggerSlideVariation pass the runner's actions
 * to the drone's animator, most with a matching sound.
 */
using UnityEngine;

using ElneRex.Store;

// The drone bought for a run: flies with the runner for its time, copies its moves and clears the
// obstacles it meets with a white flash.
public class cDrone : MonoBehaviour
{
	/// <summary>
	/// Only PLAYER_DEATH_HIT changes what Deactivate does, by playing the collision sound; the
	/// other values just end the drone.
	/// </summary>
	public enum eDeactivationType
	{
		PLAYER_DEATH_FALL,
		PLAYER_DEATH_HIT,
		GAME_RESET,
	}

	/// <summary>
	/// MakeMove treats any value other than TOUCH_WALL_LEFT as the right-hand move.
	/// </summary>
	public enum eMoveType
	{
		TOUCH_WALL_LEFT,
		TOUCH_WALL_RIGHT,
	}

	public cDroneAnimations	m_Animations;
	/// <summary>
	/// Seconds of flight per activation, and the divisor of the progress bar fraction.
	/// </summary>
	public float			m_fDuration		= 15.0f;
	// Position in the runner's space while active.
	public Vector3			m_Offset		= new Vector3(0.0f, 1.5f, 2.0f);

	/// <summary>
	/// Remaining seconds: Activate sets it to m_fDuration and End sets it to zero.
	/// </summary>
	private float			m_fTimeLeft		= 0.0f;

	/// <summary>
	/// Animator parameter names are hashed once here, so the per-move calls skip string lookups.
	/// </summary>
	private static readonly int m_ID_TriggerJump			= Animator.StringToHash("TriggerJump");
	private static readonly int m_ID_bSlide					= Animator.StringToHash("bSlide");
	private static readonly int m_ID_TouchWallLeft			= Animator.StringToHash("TouchWallLeft");
	private static readonly int m_ID_TouchWallRight			= Animator.StringToHash("TouchWallRight");
	private static readonly int m_ID_TriggerSlideVariation	= Animator.StringToHash("TriggerSlideVariation");

	//-----------------------------------------------------------------
	void Update()
	{
		cGameManager gameManager = cGameManager.GetInstance();

		if (gameManager.IsGamePaused() || !gameManager.IsRunnerAlive())
			return;

		// The timer stands still while paused or after the runner dies, so the drone outlasts
		// those spells.
		m_fTimeLeft -= Time.deltaTime;

		// A zero m_fDuration gives a timer at or under zero after the first tick, so End runs
		// before the division is reached. With 15 s and 6 s left the bar gets 0.4.
		if (m_fTimeLeft <= 0.0f)
			End();
		else
			cEasyMenu.GetInstance().UpdateBar(cIngameProgressBar.eProgressBar.DRONE, m_fTimeLeft / m_fDuration);
	}
	//-----------------------------------------------------------------
	void OnTriggerEnter(Collider other)
	{
		cObstacle obstacle = other.GetComponentInParent<cObstacle>();

		// Colliders on the mission helper layer are ignored even when inside an obstacle, and
		// nothing is cleared once the runner is dead.
		if (obstacle == null || other.gameObject.layer == (int)cGameManager.eLayer.MISSION_HELPERS || !cGameManager.GetInstance().IsRunnerAlive())
			return;

		// Switches off the whole obstacle found in the collider's parents, not just the touched
		// collider.
		obstacle.gameObject.SetActive(false);
		cAudioManager.instance.TryPlaySound(cAudioManager.eSound.DRONE_COLLISION);
		cGameManager.GetInstance().StartFullScreenTransitionOnDroneCollision();
	}
	//-----------------------------------------------------------------
	public float GetDuration()
	{
		return m_fDuration;
	}
	//-----------------------------------------------------------------
	// Uses one of the run's drones, taking it from the store balance.
	public bool TryActivate()
	{
		cGameManager gameManager = cGameManager.GetInstance();

		// With 2 uses left a call leaves 1 and shows 1 on the button. The next call leaves 0 and
		// hides the button, and further calls return false.
		if (gameObject.activeSelf || gameManager.m_DroneUsesLeftForRun <= 0)
			return false;

		gameManager.m_DroneUsesLeftForRun--;
		cFatStoreManager.GetInstance().TakeItem("Standard_Drone", 1, "In Game Use");

		if (gameManager.m_DroneUsesLeftForRun > 0)
			cEasyMenu.GetInstance().UpdateText_Value(cButton.eButton.INGAME_USE_DRONE, gameManager.m_DroneUsesLeftForRun);
		else
			cEasyMenu.GetInstance().HideButton(cButton.eButton.INGAME_USE_DRONE, 0);

		Activate();
		return true;
	}
	//-----------------------------------------------------------------
	public void ActivateTutorialDrone()
	{
		// Skips the use count and the store balance entirely.
		Activate();
	}
	//-----------------------------------------------------------------
	private void Activate()
	{
		m_fTimeLeft = m_fDuration;
		// Parenting before setting localPosition makes m_Offset relative to the character, so the
		// drone follows it without moving itself.
		transform.parent = cGameManager.GetInstance().GetCharacterController().selfTransform;
		transform.localPosition = m_Offset;
		gameObject.SetActive(true);

		cAudioManager.instance.TryPlaySound(cAudioManager.eSound.DRONE_ACTIVATE);
		cAudioManager.instance.TryPlaySound(cAudioManager.eSound.DRONE_ACTIVE_LOOP);
		cEasyMenu.GetInstance().ShowBar(cIngameProgressBar.eProgressBar.DRONE);
	}
	//-----------------------------------------------------------------
	public void Deactivate(eDeactivationType type)
	{
		if (type == eDeactivationType.PLAYER_DEATH_HIT)
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.DRONE_COLLISION);

		End();
	}
	//-----------------------------------------------------------------
	private void End()
	{
		// Switching the object off also stops Update, so the timer stays at zero until the next
		// Activate.
		m_fTimeLeft = 0.0f;
		cAudioManager.instance.StopSound(cAudioManager.eSound.DRONE_ACTIVE_LOOP, true);
		cEasyMenu.GetInstance().HideBar(cIngameProgressBar.eProgressBar.DRONE);
		gameObject.SetActive(false);
	}
	//-----------------------------------------------------------------
	public void Jump()
	{
		m_Animations.m_Animator.SetTrigger(m_ID_TriggerJump);
		cAudioManager.instance.TryPlaySound(cAudioManager.eSound.DRONE_JUMP_LAND);
	}
	//-----------------------------------------------------------------
	public void Slide(bool bSlide)
	{
		m_Animations.m_Animator.SetBool(m_ID_bSlide, bSlide);

		// The slide sound plays only when a slide starts, not when it ends.
		if (bSlide)
			cAudioManager.instance.TryPlaySound(cAudioManager.eSound.DRONE_SLIDE);
	}
	//-----------------------------------------------------------------
	public void MakeMove(eMoveType move)
	{
		m_Animations.m_Animator.SetTrigger(move == eMoveType.TOUCH_WALL_LEFT ? m_ID_TouchWallLeft : m_ID_TouchWallRight);
		cAudioManager.instance.TryPlaySound(cAudioManager.eSound.DRONE_SHIFT_LANE);
	}
	//-----------------------------------------------------------------
	public void TriggerSlideVariation()
	{
		m_Animations.m_Animator.SetTrigger(m_ID_TriggerSlideVariation);
	}
}
