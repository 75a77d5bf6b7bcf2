using System.Collections.Generic;
using UnityEngine;

using ElneRex.SaveData;

// The tutorial run: one lesson per section; the runner stops before each lesson until the named input is given.
public class cTutorialManager : MonoBehaviour
{
	public enum eStage
	{
		NOT_ACTIVE,
		RUNNING,
		WAIT_FOR_INPUT,
		COMPLETE,
	}

	public enum eInput
	{
		TAP,
		SWIPE_LEFT,
		SWIPE_RIGHT,
		SWIPE_UP,
		SWIPE_DOWN,
		ACTIVATE_DRONE,
		TAP_SLOMO,
	}

	public bool		m_bTutorialEnabled				= false;
	public bool		m_bTutorialSectionPlacement		= false;
	public bool		m_bInputLocked					= false;
	public eStage	m_Stage							= eStage.NOT_ACTIVE;
	public eInput	m_WaitForInput					= eInput.TAP;

	// Added at runtime, so these hold the lesson track. Lesson n is on the section placed
	// (m_FirstLessonSection + n)th on its environment; its obstacles stand m_fLessonZ along the
	// section sets, and the runner stops m_fStopDistance before them.
	public eInput[]	m_Lessons			= { eInput.SWIPE_LEFT, eInput.SWIPE_RIGHT, eInput.SWIPE_UP, eInput.SWIPE_DOWN, eInput.TAP_SLOMO };
	public int		m_FirstLessonSection	= 3;
	public float	m_fLessonZ				= 10.0f;
	public float	m_fStopDistance			= 5.0f;

	private int		m_NextLesson			= 0;
	private int		m_LastSectionPlaced		= 0;

	//-----------------------------------------------------------------
	void Update()
	{
		cGameManager gameManager = cGameManager.GetInstance();

		if (!m_bTutorialEnabled || m_Stage != eStage.RUNNING || gameManager.IsGamePaused() || !gameManager.IsRunnerAliveAndRunnerMode())
			return;

		cSection section = gameManager.GetSectionsManager().m_MainSection;

		if (section == null)
			return;

		int lesson = section.m_PlacedOnEnvironment + 1 - m_FirstLessonSection;

		if (lesson >= m_Lessons.Length)
		{
			// Hands back to the hub the way the pause page's quit does.
			SetTutorialStage(eStage.COMPLETE);
			cUIManager.GetInstance().HideAllActiveGroups();
			gameManager.StartFullScreenTransitionOnGameQuit();
			cAudioManager.instance.PlayMusic(cAudioManager.eMusic.MENU);
		}
		else if (lesson == m_NextLesson && GetRunnerDistanceAlong(section) >= m_fLessonZ - m_fStopDistance)
		{
			m_NextLesson++;
			m_WaitForInput = m_Lessons[lesson];

			// A missed slow motion pickup is given here, so its button is there to tap.
			if (m_WaitForInput == eInput.TAP_SLOMO && !gameManager.m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_SLOMO))
				gameManager.m_BoostsManager.EnableBoost(cBoostsManager.eBoosts.BOOST_SLOMO);
			else if (m_WaitForInput == eInput.ACTIVATE_DRONE)
				cEasyMenu.GetInstance().ShowButton(cButton.eButton.INGAME_USE_DRONE);

			Debug.Log("Tutorial: waiting for " + m_WaitForInput);
			SetTutorialStage(eStage.WAIT_FOR_INPUT);
		}
	}
	//-----------------------------------------------------------------
	private float GetRunnerDistanceAlong(cSection section)
	{
		Transform sets = section.m_SectionSets.transform;
		Vector3 offset = cGameManager.GetInstance().GetCharacterController().selfTransform.position - sets.position;

		return offset.x * sets.forward.x + offset.y * sets.forward.y + offset.z * sets.forward.z;
	}
	//-----------------------------------------------------------------
	public void PrepareTutorial()
	{
		m_bTutorialEnabled = true;
		m_bTutorialSectionPlacement = true;
		m_NextLesson = 0;
		m_LastSectionPlaced = 0;
		SetTutorialStage(eStage.RUNNING);
	}
	//-----------------------------------------------------------------
	// WAIT_FOR_INPUT stops the runner and locks input to the tutorial; RUNNING lets it go again.
	public void SetTutorialStage(eStage stage)
	{
		cGameManager gameManager = cGameManager.GetInstance();

		m_Stage = stage;
		m_bInputLocked = (stage == eStage.WAIT_FOR_INPUT);
		gameManager.m_bGamePausedByTutorial = m_bInputLocked;

		if (stage == eStage.WAIT_FOR_INPUT || stage == eStage.RUNNING)
		{
			gameManager.SetPause(m_bInputLocked);
		}
		else if (stage == eStage.COMPLETE)
		{
			cSaveDataComponent_Player.GetInstance().GetSaveData().SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_PLAYED_TUTORIAL, true);
			cSaveDataManager.GetInstance().SaveGame();
			gameManager.m_bShowTutorialOnGameStart = false;
		}
		else
		{
			m_bTutorialEnabled = false;
			m_bTutorialSectionPlacement = false;
		}
	}
	//-----------------------------------------------------------------
	public void GetSetItems(ref List<cSetItem> items, int environmentPlacementIndex)
	{
		m_LastSectionPlaced = Mathf.Max(m_LastSectionPlaced, environmentPlacementIndex);

		int lesson = environmentPlacementIndex - m_FirstLessonSection;

		if (lesson < 0 || lesson >= m_Lessons.Length)
			return;

		float fLane = cGameManager.GetInstance().GetCharacterController().m_fLaneWidth;

		switch (m_Lessons[lesson])
		{
			case eInput.SWIPE_LEFT:		// from the middle lane, only the left lane is open
				AddSetItem(items, cSectionSetManager.eSetObjectType.OBJECT_LANE_BLOCKER, 0.0f, m_fLessonZ);
				AddSetItem(items, cSectionSetManager.eSetObjectType.OBJECT_LANE_BLOCKER, fLane, m_fLessonZ);
				break;
			case eInput.SWIPE_RIGHT:	// from the left lane, only the middle lane is open
				AddSetItem(items, cSectionSetManager.eSetObjectType.OBJECT_LANE_BLOCKER, -fLane, m_fLessonZ);
				AddSetItem(items, cSectionSetManager.eSetObjectType.OBJECT_LANE_BLOCKER, fLane, m_fLessonZ);
				break;
			case eInput.SWIPE_UP:
				AddSetItem(items, cSectionSetManager.eSetObjectType.OBJECT_JUMP_3, 0.0f, m_fLessonZ);
				break;
			case eInput.SWIPE_DOWN:
				AddSetItem(items, cSectionSetManager.eSetObjectType.OBJECT_SLIDE, 0.0f, m_fLessonZ);
				break;
			case eInput.TAP_SLOMO:		// CSection makes every tutorial gadget slow motion
				AddSetItem(items, cSectionSetManager.eSetObjectType.OBJECT_GADGET, 0.0f, m_fLessonZ - 2.0f * m_fStopDistance);
				break;
		}
	}
	//-----------------------------------------------------------------
	private void AddSetItem(List<cSetItem> items, cSectionSetManager.eSetObjectType type, float x, float z)
	{
		items.Add(new cSetItem(type, new Vector3(x, 0.0f, z)));
	}
	//-----------------------------------------------------------------
	// True once the section after the last lesson has been placed.
	public bool WasLastSectionPlaced()
	{
		return m_bTutorialEnabled && m_LastSectionPlaced >= m_FirstLessonSection + m_Lessons.Length;
	}
	//-----------------------------------------------------------------
	public bool CanTapSloMo()
	{
		return m_Stage == eStage.WAIT_FOR_INPUT && m_WaitForInput == eInput.TAP_SLOMO;
	}
	//-----------------------------------------------------------------
	public void TapSloMoButton()
	{
		SetTutorialStage(eStage.RUNNING);
	}
}
