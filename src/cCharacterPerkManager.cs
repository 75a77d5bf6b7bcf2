/*
 * Holds the one active character perk as a scene-surviving singleton and answers gameplay queries
 * about it. SetPerk maps the chosen runner to a perk through SetUpPerk, which fills the shared
 * fields that every query method reads. Perks of an area kind apply only when the main section's
 * environment, read from cGameManager's sections manager at call time, matches m_Environment. The
 * score and diamond methods write their result into the player save data and then ask cGameManager
 * to recompute. SetPerk must run first, and the Set methods must be called again for a new
 * section's environment to count.
 */
using UnityEngine;

public class cCharacterPerkManager : MonoBehaviour
{
	/// <summary>
	/// Plain kinds apply everywhere; the _AREA kinds apply only in the environment held in
	/// m_Environment.
	/// </summary>
	private enum ePerkType
	{
		PERK_TYPE_NONE,
		PERK_TYPE_SCORE_MULTIPLIER,
		PERK_TYPE_SCORE_MULTIPLIER_AREA,
		
		PERK_TYPE_GADGET_LAST_LONGER, //the last longer is just for extra time
		PERK_TYPE_GADGETS_LAST_LONGER_AREA,
		
		PERK_TYPE_JETPACK_IMPROVED,
		
		PERK_TYPE_FIRST_CONTINUE_FREE,
		
		PERK_TYPE_CRATES_DOUBLE_SCORE,
		
		PERK_TYPE_CRATES_SMASH,
		PERK_TYPE_CRATES_SMASH_AREA,
		
		PERK_TYPE_GADGET_IMPROVED_ODDS,
		
		PERK_TYPE_DIAMOND_MULTIPLIER,
		PERK_TYPE_DIAMOND_MULTIPLIER_AREA,
	}
	
	
	/// <summary>
	/// Every query method checks this first, so it decides which of the fields below mean anything.
	/// </summary>
	private ePerkType 							m_CurrentPerk					= ePerkType.PERK_TYPE_NONE; //what type of perk is active
	
	/// <summary>
	/// Zero is also the value written to save data whenever the perk does not apply.
	/// </summary>
	private int									m_iScoreMultiplier				= 0;						//how much to multiple the score by
	
	/// <summary>
	/// 1.0 is the neutral value written to save data whenever the perk does not apply.
	/// </summary>
	private float								m_fDiamondMultiplier			= 1.0f;						//how much to multiple the diamonds by
	
	/// <summary>
	/// Read only by GetGadgetExtraTime.
	/// </summary>
	private float								m_fGadgetTime					= 0.0f;						//how many extra seconds to add to the gadget
	
	/// <summary>
	/// Compared with the requested boost for PERK_TYPE_GADGET_LAST_LONGER and in
	/// ShouldImproveGadgetOdds; the area gadget perk ignores it.
	/// </summary>
	private cBoostsManager.eBoosts				m_Boost							= cBoostsManager.eBoosts.BOOST_CLOAK;		//the gadget that will be changed
	
	/// <summary>
	/// For the area gadget perk, NOT_SET matches any environment; the score, diamond and crate area
	/// checks need an exact match.
	/// </summary>
	private cSectionsManager.eEnvironment		m_Environment					= cSectionsManager.eEnvironment.NOT_SET;	//the area that will cause the boosts to be modified
	
	private static cCharacterPerkManager		m_sInstance						= null;				//singleton

	
	//Required Function(s)
	
	
	//awake
	void Awake()
	{
		// The first instance survives scene loads and reports loading progress; any later copy is
		// destroyed at once, so GetInstance keeps returning the first.
		if(m_sInstance == null)
		{
			//update the loading screen
			if(cGameInit.m_Instance != null)
				cGameInit.m_Instance.UpdateLoadingProgress(2.0f);
			
			
			//dont destroy
			DontDestroyOnLoad(gameObject);
			
			//populate variable
			m_sInstance = this;
		}
		else
		{
			//destroy immediate
			DestroyImmediate(gameObject);
		}
	}
	
	
	//start
	void Start()
	{
		//update the loading screen
		if(cGameInit.m_Instance != null)
			cGameInit.m_Instance.UpdateLoadingProgress(4.0f);
	}
	
	
	//Helper Function(s)
	
	
	//get instance
	public static cCharacterPerkManager GetInstance()
	{
		// Null until the first Awake has run, which is why callers such as cCratePoints test it
		// before use.
		return m_sInstance;
	}
	
	
	//Set up Function(s)
	
	
	//set up perk
	private void SetUpPerk(ePerkType perkType,
							cSectionsManager.eEnvironment environment	= cSectionsManager.eEnvironment.NOT_SET,
							int scoreMultiplier							= 0,
							float diamondMultiplier						= 1.0f,
							float gadgetTime							= 0.0f,
							cBoostsManager.eBoosts boostType			= cBoostsManager.eBoosts.BOOST_JETPACK)
	{
		// Every field is overwritten, so arguments left at their defaults clear the previous
		// runner's values; SetUpPerk(PERK_TYPE_NONE) gives multiplier 0, diamonds 1.0, gadget time
		// 0 and the jetpack boost.
		m_CurrentPerk					= perkType;
		m_Environment					= environment;
		m_iScoreMultiplier				= scoreMultiplier;
		m_fDiamondMultiplier			= diamondMultiplier;
		m_fGadgetTime					= gadgetTime;
		m_Boost							= boostType;
	}
	
	
	//set perk
	public void SetPerk(cCharacterManager.eRunner runner)
	{
		//initial set up
		switch(runner)
		{
			//agent dash
			case cCharacterManager.eRunner.AgentDash: //base character
			{
				// The switch has no default case, so a runner not listed keeps whatever perk was
				// set before.
				SetUpPerk(ePerkType.PERK_TYPE_NONE);
			}
			break;
			
			case cCharacterManager.eRunner.AgentDash_Groovy:
			{
				// Gives the cloak 5 extra seconds in every environment.
				SetUpPerk(ePerkType.PERK_TYPE_GADGET_LAST_LONGER, cSectionsManager.eEnvironment.NOT_SET, 0, 1.0f, 5.0f, cBoostsManager.eBoosts.BOOST_CLOAK);
			}
			break;
			
			case cCharacterManager.eRunner.AgentDash_Tuxedo:
			{
				// Gives score x5, but only while the main section is SNOW.
				SetUpPerk(ePerkType.PERK_TYPE_SCORE_MULTIPLIER_AREA, cSectionsManager.eEnvironment.SNOW, 5, 1.0f, 0.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			case cCharacterManager.eRunner.AgentDash_Tacticalturtleneck:
			{
				// Adds 5 seconds to every gadget in SNOW; the jetpack argument plays no part for
				// this perk type.
				SetUpPerk(ePerkType.PERK_TYPE_GADGETS_LAST_LONGER_AREA, cSectionsManager.eEnvironment.SNOW, 0, 1.0f, 5.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			
			//joanna goodtug
			case cCharacterManager.eRunner.JoannaGoodtug: //base character
			{
				// Writes a multiplier of 1 to save data in every environment.
				SetUpPerk(ePerkType.PERK_TYPE_SCORE_MULTIPLIER, cSectionsManager.eEnvironment.NOT_SET, 1, 1.0f, 0.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			case cCharacterManager.eRunner.JoannaGoodtug_flying:
			{
				SetUpPerk(ePerkType.PERK_TYPE_SCORE_MULTIPLIER_AREA, cSectionsManager.eEnvironment.JUNGLE, 5, 1.0f, 0.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			case cCharacterManager.eRunner.JoannaGoodtug_catsuit:
			{
				SetUpPerk(ePerkType.PERK_TYPE_GADGET_LAST_LONGER, cSectionsManager.eEnvironment.NOT_SET, 0, 1.0f, 5.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			case cCharacterManager.eRunner.JoannaGoodtug_groovy:
			{
				SetUpPerk(ePerkType.PERK_TYPE_GADGETS_LAST_LONGER_AREA, cSectionsManager.eEnvironment.TOWN, 0, 1.0f, 5.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			case cCharacterManager.eRunner.JoannaGoodtug_swimsuit:
			case cCharacterManager.eRunner.AgentDash_Swimsuit:
			{
				// Both runners share this perk: diamonds x2 while in JUNGLE.
				SetUpPerk(ePerkType.PERK_TYPE_DIAMOND_MULTIPLIER_AREA, cSectionsManager.eEnvironment.JUNGLE, 0, 2.0f, 0.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			
			//dr quantum finger
			case cCharacterManager.eRunner.DrQuantumFinger: //base character
			{
				SetUpPerk(ePerkType.PERK_TYPE_SCORE_MULTIPLIER_AREA, cSectionsManager.eEnvironment.TOWN, 5, 1.0f, 0.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			
			//viscount voodoo
			case cCharacterManager.eRunner.ViscountVoodoo: //base character
			{
				SetUpPerk(ePerkType.PERK_TYPE_GADGET_LAST_LONGER, cSectionsManager.eEnvironment.NOT_SET, 0, 1.0f, 5.0f, cBoostsManager.eBoosts.BOOST_SLOMO);
			}
			break;
			
			
			//bobajob
			case cCharacterManager.eRunner.Bobajob: //base character
			{
				SetUpPerk(ePerkType.PERK_TYPE_SCORE_MULTIPLIER, cSectionsManager.eEnvironment.NOT_SET, 3, 1.0f, 0.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			
			//jawbone
			case cCharacterManager.eRunner.JawBone: //base character	
			{
				SetUpPerk(ePerkType.PERK_TYPE_GADGETS_LAST_LONGER_AREA, cSectionsManager.eEnvironment.JUNGLE, 0, 1.0f, 5.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			
			//queen
			case cCharacterManager.eRunner.TheQueen: //base character
			{
				SetUpPerk(ePerkType.PERK_TYPE_SCORE_MULTIPLIER, cSectionsManager.eEnvironment.NOT_SET, 5, 1.0f, 0.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			
			//dash jr
			case cCharacterManager.eRunner.DashJr: //base character
			{
				// Only the perk type matters here; ShouldJetpackBeImproved reports it.
				SetUpPerk(ePerkType.PERK_TYPE_JETPACK_IMPROVED, cSectionsManager.eEnvironment.NOT_SET);
			}
			break;
			
			
			//agent riley
			case cCharacterManager.eRunner.AgentRiley: //base character
			{
				SetUpPerk(ePerkType.PERK_TYPE_GADGET_LAST_LONGER, cSectionsManager.eEnvironment.NOT_SET, 0, 1.0f, 5.0f, cBoostsManager.eBoosts.BOOST_MAGNET);
			}
			break;
			
			
			//gold agent dash
			case cCharacterManager.eRunner.AgentDash_Gold:
			{
				// Only ShouldGiveFirstFreeContinue reads this perk.
				SetUpPerk(ePerkType.PERK_TYPE_FIRST_CONTINUE_FREE);
			}
			break;
			
			
			//gold joanna goodtug
			case cCharacterManager.eRunner.JoannaGoodtug_gold:
			{
				// An area perk with NOT_SET gives 5 extra seconds to every boost anywhere, as long
				// as a main section exists.
				SetUpPerk(ePerkType.PERK_TYPE_GADGETS_LAST_LONGER_AREA, cSectionsManager.eEnvironment.NOT_SET, 0, 1.0f, 5.0f);
			}
			break;
			
			
			//camo agent riley
			case cCharacterManager.eRunner.AgentRiley_camo:
			{
				// Three seconds here, against five for the base runners.
				SetUpPerk(ePerkType.PERK_TYPE_GADGET_LAST_LONGER, cSectionsManager.eEnvironment.NOT_SET, 0, 1.0f, 3.0f, cBoostsManager.eBoosts.BOOST_CLOAK);
			}
			break;
			
			
			//retro agent riley
			case cCharacterManager.eRunner.AgentRiley_retro:
			{
				SetUpPerk(ePerkType.PERK_TYPE_GADGET_LAST_LONGER, cSectionsManager.eEnvironment.NOT_SET, 0, 1.0f, 3.0f, cBoostsManager.eBoosts.BOOST_JETPACK);
			}
			break;
			
			
			//futuristic dash jr
			case cCharacterManager.eRunner.DashJr_future:
			{
				SetUpPerk(ePerkType.PERK_TYPE_GADGET_LAST_LONGER, cSectionsManager.eEnvironment.NOT_SET, 0, 1.0f, 3.0f, cBoostsManager.eBoosts.BOOST_SLOMO);
			}
			break;
			
			
			//kungfu dash jr
			case cCharacterManager.eRunner.DashJr_kungfu:
			{
				// cCratePoints then shows 400 instead of 200.
				SetUpPerk(ePerkType.PERK_TYPE_CRATES_DOUBLE_SCORE);
			}
			break;		
			
			
			//blocky characters; agent dash, agent riley
			case cCharacterManager.eRunner.AgentDash_blocky:
			case cCharacterManager.eRunner.AgentRiley_blocky:
			{
				// Crates smash in every environment.
				SetUpPerk(ePerkType.PERK_TYPE_CRATES_SMASH);
			}
			break;
			
			case cCharacterManager.eRunner.JawBone_Wrestler:
			{
				// Crates smash only while the main section is TOWN.
				SetUpPerk(ePerkType.PERK_TYPE_CRATES_SMASH_AREA, cSectionsManager.eEnvironment.TOWN);
			}
			break;
			
			
			//formal bobajob
			case cCharacterManager.eRunner.Bobajob_Formal:
			{
				// Diamonds x1.5 in TOWN; the remaining arguments take their defaults.
				SetUpPerk(ePerkType.PERK_TYPE_DIAMOND_MULTIPLIER_AREA, cSectionsManager.eEnvironment.TOWN, 0, 1.5f);
			}
			break;			
	
			
			//santa
			case cCharacterManager.eRunner.Santa: //base character
			{
				// Score x2, but only in SNOW.
				SetUpPerk(ePerkType.PERK_TYPE_SCORE_MULTIPLIER_AREA, cSectionsManager.eEnvironment.SNOW, 2);
			}
			break;
		}
	}
	
	
	//get gadget extra time
	public float GetGadgetExtraTime(cBoostsManager.eBoosts boostType)
	{
		// Without a game manager the result is 0 extra seconds.
		if(cGameManager.GetInstance() != null)
		{
			if(m_CurrentPerk == ePerkType.PERK_TYPE_GADGET_LAST_LONGER)
			{
				// The plain perk adds time only to its own boost; for example, the Groovy runner
				// gets 5.0 for the cloak and 0 for the jetpack.
				if(m_Boost == boostType)
					return m_fGadgetTime;
			}
			else if(m_CurrentPerk == ePerkType.PERK_TYPE_GADGETS_LAST_LONGER_AREA)
			{
				if(cGameManager.GetInstance().GetSectionsManager() != null && cGameManager.GetInstance().GetSectionsManager().m_MainSection != null)
				{
					// Trace: JawBone has JUNGLE, so in a jungle section any boost gets 5.0 and in
					// a town section it gets 0.
					if(cGameManager.GetInstance().GetSectionsManager().m_MainSection.m_EnvironmentType == m_Environment || m_Environment == cSectionsManager.eEnvironment.NOT_SET)
						return m_fGadgetTime;
				}
			}
		}

		return 0.0f;
	}
	
	
	//set perk score multiplier
	public void SetPerkScoreMultiplier()
	{
		// Every path inside writes a value, so a stale multiplier is replaced; for example, the
		// Tuxedo runner writes 5 in SNOW and 0 after moving to TOWN and calling again.
		if(cGameManager.GetInstance() != null)
		{
			if(m_CurrentPerk == ePerkType.PERK_TYPE_SCORE_MULTIPLIER)
			{
				cSaveDataComponent_Player.GetInstance().GetSaveData().SetPerkScoreMultiplier(m_iScoreMultiplier);
			}
			else if(m_CurrentPerk == ePerkType.PERK_TYPE_SCORE_MULTIPLIER_AREA)
			{
				// Without a main section the area perk cannot be judged and falls back to 0.
				if(cGameManager.GetInstance().GetSectionsManager() != null && cGameManager.GetInstance().GetSectionsManager().m_MainSection != null)
				{
					if(cGameManager.GetInstance().GetSectionsManager().m_MainSection.m_EnvironmentType == m_Environment)
					{
						cSaveDataComponent_Player.GetInstance().GetSaveData().SetPerkScoreMultiplier(m_iScoreMultiplier);
					}
					else
					{
						cSaveDataComponent_Player.GetInstance().GetSaveData().SetPerkScoreMultiplier(0);
					}
				}
				else
				{
					cSaveDataComponent_Player.GetInstance().GetSaveData().SetPerkScoreMultiplier(0);
				}
			}
			else
			{
				cSaveDataComponent_Player.GetInstance().GetSaveData().SetPerkScoreMultiplier(0);
			}
			
			
			// Game manager recomputes its score multiplier from the value just saved.
			if(cGameManager.GetInstance() != null)
				cGameManager.GetInstance().UpdateScoreMultiplier();			
		}
	}
	
	
	//set perk diamond multiplier
	public void SetPerkDiamondMultiplier()
	{
		// Works like SetPerkScoreMultiplier, with 1.0 as the value meaning no bonus.
		if(cGameManager.GetInstance() != null)
		{
			if(m_CurrentPerk == ePerkType.PERK_TYPE_DIAMOND_MULTIPLIER)
			{
				cSaveDataComponent_Player.GetInstance().GetSaveData().SetTemporaryDiamondMultiplier(m_fDiamondMultiplier);
			}
			else if(m_CurrentPerk == ePerkType.PERK_TYPE_DIAMOND_MULTIPLIER_AREA)
			{
				if(cGameManager.GetInstance().GetSectionsManager() != null && cGameManager.GetInstance().GetSectionsManager().m_MainSection != null)
				{
					// For example, the Formal Bobajob runner writes 1.5 in TOWN and 1.0 elsewhere.
					if(cGameManager.GetInstance().GetSectionsManager().m_MainSection.m_EnvironmentType == m_Environment)
					{
						cSaveDataComponent_Player.GetInstance().GetSaveData().SetTemporaryDiamondMultiplier(m_fDiamondMultiplier);
					}
					else
					{
						cSaveDataComponent_Player.GetInstance().GetSaveData().SetTemporaryDiamondMultiplier(1.0f);
					}
				}
				else
				{
					cSaveDataComponent_Player.GetInstance().GetSaveData().SetTemporaryDiamondMultiplier(1.0f);
				}
			}
			else
			{
				cSaveDataComponent_Player.GetInstance().GetSaveData().SetTemporaryDiamondMultiplier(1.0f);
			}
			
			
			// Game manager recomputes its diamond multiplier from the value just saved.
			if(cGameManager.GetInstance() != null)
				cGameManager.GetInstance().UpdateDiamondMultiplier();				
		}
	}
	
	
	//should the jetpack be improved
	public bool ShouldJetpackBeImproved()
	{
		return m_CurrentPerk == ePerkType.PERK_TYPE_JETPACK_IMPROVED;
	}
	
	
	//should player get first free continue
	public bool ShouldGiveFirstFreeContinue()
	{
		return m_CurrentPerk == ePerkType.PERK_TYPE_FIRST_CONTINUE_FREE;
	}
	
	
	//should the crate score be doubled
	public bool ShouldCrateScoreBeDoubled()
	{
		return m_CurrentPerk == ePerkType.PERK_TYPE_CRATES_DOUBLE_SCORE;
	}
	
	
	//should crate smash
	public bool ShouldCrateSmash()
	{
		// The area variant reads the main section's environment directly at the moment of the
		// call.
		if(m_CurrentPerk == ePerkType.PERK_TYPE_CRATES_SMASH)
			return true;
		else if(m_CurrentPerk == ePerkType.PERK_TYPE_CRATES_SMASH_AREA && cGameManager.GetInstance().GetSectionsManager().m_MainSection.m_EnvironmentType == m_Environment)
			return true;	
			
		return false;
	}
	
	
	//should improve odds
	public bool ShouldImproveGadgetOdds(cBoostsManager.eBoosts boost)
	{
		// Both the perk type and the requested boost must match.
		if(m_CurrentPerk == ePerkType.PERK_TYPE_GADGET_IMPROVED_ODDS && m_Boost == boost)
			return true;
			
		return false;
	}
}
