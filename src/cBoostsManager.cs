/*
 * Counts down one timer per boost while the runner is alive and the game is not paused, updating
 * each HUD bar and ending the boost when its time runs out. EnableBoost works out the duration
 * from the base time, the store upgrade level and the character perk, then SwitchBoost turns the
 * effect on. EndBoost zeroes the timer and turns the effect off. The jetpack shares the magnet and
 * invincibility effects with the magnet and cloak, so each switch keeps an effect on while its
 * partner still runs. Slow motion takes two calls: the pickup holds it, and the button's call
 * starts the timer.
 */
using UnityEngine;

using ElneRex.Store;

// Runs the gadgets picked up during a run, each for its upgraded time with its bar in the HUD.
public class cBoostsManager : MonoBehaviour
{
	public enum eBoosts
	{
		BOOST_JETPACK,
		BOOST_MAGNET,
		BOOST_MULTIPLIER,
		BOOST_SLOMO,
		BOOST_CLOAK,

		BOOST_COUNT
	}

	// One pickup per boost, in eBoosts order. CSection places them and hands them back here.
	public cGenericPickup[]	m_Pickups			= new cGenericPickup[(int)eBoosts.BOOST_COUNT];
	// Seconds of each boost at upgrade level 0, in eBoosts order; each upgrade level adds m_fTimePerUpgrade.
	public float[]			m_fBoostTime		= { 10.0f, 10.0f, 10.0f, 5.0f, 10.0f };
	public float			m_fTimePerUpgrade	= 2.0f;
	public float			m_fSloMoTimeScale	= 0.5f;

	/// <summary>
	/// Store ids of the upgrades, read by index in UpdateBoostUpgrades, so every per-boost array
	/// here keeps eBoosts order and length.
	/// </summary>
	private static readonly string[] m_UpgradeItemIDs = { "Upgrade_Jetpack", "Upgrade_Magnet", "Upgrade_Multiplier_Gadget", "Upgrade_Slowmo", "Upgrade_Cloak" };

	private static readonly cIngameProgressBar.eProgressBar[] m_Bars =
	{
		cIngameProgressBar.eProgressBar.JETPACK,
		cIngameProgressBar.eProgressBar.MAGNET,
		cIngameProgressBar.eProgressBar.MULTIPLIER_GADGET,
		cIngameProgressBar.eProgressBar.SLOMO,
		cIngameProgressBar.eProgressBar.CLOAK
	};

	/// <summary>
	/// The multiplier has no used-stat, so its null entry skips the stat increment.
	/// </summary>
	private static readonly cStatsEnum.eIntStats?[] m_UsedStats =
	{
		cStatsEnum.eIntStats.INTSTAT_BOOST_JETPACKS_USED,
		cStatsEnum.eIntStats.INTSTAT_BOOST_MAGNET_USED,
		null,
		cStatsEnum.eIntStats.INTSTAT_BOOST_SLOMO_USED,
		cStatsEnum.eIntStats.INTSTAT_BOOST_CLOAK_USED
	};

	/// <summary>
	/// m_fDuration keeps the full length for the bar fraction while m_fTimeLeft counts down, and a
	/// boost is active while its time left is above zero.
	/// </summary>
	private int[]	m_UpgradeLevel	= new int[(int)eBoosts.BOOST_COUNT];
	private float[]	m_fDuration		= new float[(int)eBoosts.BOOST_COUNT];
	private float[]	m_fTimeLeft		= new float[(int)eBoosts.BOOST_COUNT];

	// A slow motion pickup is kept on the INGAME_SLOMO button until the button starts it.
	private bool	m_bSloMoHeld	= false;

	//-----------------------------------------------------------------
	void Update()
	{
		cGameManager gameManager = cGameManager.GetInstance();

		if (gameManager.IsGamePaused() || !gameManager.IsRunnerAliveAndRunnerMode())
			return;

		for (int i = 0; i < (int)eBoosts.BOOST_COUNT; i++)
		{
			if (m_fTimeLeft[i] > 0.0f)
			{
				// Time.deltaTime is scaled by Time.timeScale, so at a slow motion scale of 0.5 a 5
				// second slow motion lasts 10 real seconds, and other boosts stretch likewise.
				m_fTimeLeft[i] -= Time.deltaTime;

				// With a 16 second duration and 4 seconds left, the bar is set to 0.25.
				if (m_fTimeLeft[i] <= 0.0f)
					EndBoost((eBoosts)i);
				else
					cEasyMenu.GetInstance().UpdateBar(m_Bars[i], m_fTimeLeft[i] / m_fDuration[i]);
			}
		}
	}
	//-----------------------------------------------------------------
	// BOOST_COUNT asks whether any boost is active.
	public bool IsBoostActive(eBoosts boost)
	{
		if (boost == eBoosts.BOOST_COUNT)
		{
			for (int i = 0; i < (int)eBoosts.BOOST_COUNT; i++)
			{
				if (IsBoostActive((eBoosts)i))
					return true;
			}
			return false;
		}

		return m_fTimeLeft[(int)boost] > 0.0f || (boost == eBoosts.BOOST_SLOMO && m_bSloMoHeld);
	}
	//-----------------------------------------------------------------
	public void EnableBoost(eBoosts boost)
	{
		int i = (int)boost;

		if (boost == eBoosts.BOOST_SLOMO)
		{
			// A first call holds slow motion and shows its button. The next call clears the hold
			// and falls through to start the timer.
			m_bSloMoHeld = !m_bSloMoHeld;

			if (m_bSloMoHeld)
			{
				cEasyMenu.GetInstance().ShowButton(cButton.eButton.INGAME_SLOMO);
				return;
			}
		}

		// Picking up a running boost only restarts its timer, and the effect is not switched on
		// again.
		bool bWasActive = m_fTimeLeft[i] > 0.0f;

		// For a jetpack at upgrade level 3 with no perk time, this is 10 + 3 * 2 + 0 = 16 seconds.
		m_fDuration[i] = m_fBoostTime[i] + m_UpgradeLevel[i] * m_fTimePerUpgrade + cCharacterPerkManager.GetInstance().GetGadgetExtraTime(boost);
		m_fTimeLeft[i] = m_fDuration[i];

		cEasyMenu.GetInstance().ShowBar(m_Bars[i]);
		cGameManager.GetInstance().GadgetUsedStats();

		if (m_UsedStats[i].HasValue)
			cSaveDataComponent_Stats.GetInstance().IncrementStat(m_UsedStats[i].Value, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME, 1);

		if (!bWasActive)
			SwitchBoost(boost, true);
	}
	//-----------------------------------------------------------------
	public void UpdateBoostUpgrades()
	{
		for (int i = 0; i < (int)eBoosts.BOOST_COUNT; i++)
		{
			m_UpgradeLevel[i] = cFatStoreManager.GetInstance().GetVirtualGoodUpgradeLevel(m_UpgradeItemIDs[i]);
		}
	}
	//-----------------------------------------------------------------
	public void OnRunStart()
	{
		UpdateBoostUpgrades();
	}
	//-----------------------------------------------------------------
	public void OnRunnerDeath()
	{
		EndAllBoosts();
		// A held slow motion survives death, so ContinueGame can show the button again, and only
		// ResetGame clears it.
		cEasyMenu.GetInstance().HideButton(cButton.eButton.INGAME_SLOMO);
	}
	//-----------------------------------------------------------------
	public void ContinueGame()
	{
		if (m_bSloMoHeld)
			cEasyMenu.GetInstance().ShowButton(cButton.eButton.INGAME_SLOMO);
	}
	//-----------------------------------------------------------------
	public void ResetGame()
	{
		EndAllBoosts();
		m_bSloMoHeld = false;
	}
	//-----------------------------------------------------------------
	private void EndAllBoosts()
	{
		for (int i = 0; i < (int)eBoosts.BOOST_COUNT; i++)
		{
			if (m_fTimeLeft[i] > 0.0f)
				EndBoost((eBoosts)i);
		}
	}
	//-----------------------------------------------------------------
	private void EndBoost(eBoosts boost)
	{
		// The timer is zeroed before SwitchBoost. Then, when EndAllBoosts ends the jetpack and
		// then the magnet, the magnet's check of the jetpack already sees it off.
		m_fTimeLeft[(int)boost] = 0.0f;
		cEasyMenu.GetInstance().HideBar(m_Bars[(int)boost]);
		SwitchBoost(boost, false);
	}
	//-----------------------------------------------------------------
	// The jetpack also pulls gems in and keeps the runner safe while it flies.
	private void SwitchBoost(eBoosts boost, bool bOn)
	{
		cGameManager gameManager = cGameManager.GetInstance();
		cCharacterController character = gameManager.GetCharacterController();

		switch (boost)
		{
			case eBoosts.BOOST_JETPACK:
				gameManager.GetAnimationController().SwitchJetpack(bOn);
				character.SwitchMagnet(bOn || IsBoostActive(eBoosts.BOOST_MAGNET));
				character.SetInvincible(bOn || IsBoostActive(eBoosts.BOOST_CLOAK));
				break;
			case eBoosts.BOOST_MAGNET:
				character.SwitchMagnet(bOn || IsBoostActive(eBoosts.BOOST_JETPACK));
				break;
			case eBoosts.BOOST_MULTIPLIER:
				gameManager.UpdateScoreMultiplier();
				break;
			case eBoosts.BOOST_SLOMO:
				// Ending slow motion sets the scale back to 1.0, not to whatever it was before.
				Time.timeScale = bOn ? m_fSloMoTimeScale : 1.0f;
				if (bOn)
				{
					cAudioManager.instance.TryPlaySound(cAudioManager.eSound.SLOW_MO_TRANSITION);
					cAudioManager.instance.TryPlaySound(cAudioManager.eSound.SLO_MO_LOOP);
				}
				else
				{
					cAudioManager.instance.StopSound(cAudioManager.eSound.SLO_MO_LOOP, true);
					cAudioManager.instance.TryPlaySound(cAudioManager.eSound.SLOW_MO_TRANSIITON_OUT);
				}
				break;
			case eBoosts.BOOST_CLOAK:
				character.SwitchCloakEffect(bOn);
				character.SetInvincible(bOn || IsBoostActive(eBoosts.BOOST_JETPACK));
				break;
		}
	}
}
