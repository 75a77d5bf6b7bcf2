/*
 * Runs one piece of an endless track. Update drives ProcessSectionCreation, which moves
 * m_LoadingProgress forward one small step per frame. The pre-game stages register the child
 * meshes, lights and effects. Once m_bSectionPlaced is set, the in-game stages request meshes, set
 * lightmap indices, place pooled obstacles and pickups from a set, and finally place gems. While
 * the section is the border one, Update asks the cSectionsManager for a successor, creates it and
 * links it through SetNextSectionLink. ResetSection hands pooled objects, boosts, letters and the
 * mystery box back, then parks the section at PRE_GAME_COMPLETE so it can be reused from the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class cSection : MonoBehaviour 
{
	/// <summary>
	/// Stage order matters: Update compares with "&gt;= IN_GAME_LIGHTMAP", so new values must be
	/// inserted in build order.
	/// </summary>
	public enum eProgress{ START, PRE_GAME_MESH, PRE_GAME_LIGHTS, PRE_GAME_EFFECTS, PRE_GAME_COMPLETE, IN_GAME_START, IN_GAME_LIGHTMAP, IN_GAME_OBSTACLES, IN_GAME_GEMS, ALL_COMPLETE};
	public eProgress m_LoadingProgress = eProgress.START;

	/// <summary>
	/// Read by IsLaneFree, where each value maps to the lanes it closes; SetSectionBlockedLanes
	/// picks it from the section type and number.
	/// </summary>
	public enum eLaneBlocked{ NONE = 0, LEFT, LEFT_AND_MIDDLE, MIDDLE, RIGHT, RIGHT_AND_MIDDLE, COUNT };
	
	public enum eSectionDirection 
	{ 
		DIRECTION_FORWARD = 0, 
		DIRECTION_RIGHT = 1, 
		DIRECTION_LEFT = 2,
		DIRECTION_BACK = 3, 
	}
	
	public enum eSectionType
	{
		TYPE_STRAIGHT = 0,
		TYPE_TURN_RIGHT = 1,
		TYPE_TURN_LEFT = 2,
		TYPE_TURN_BOTH = 3,
	}
	
	/// <summary>
	/// Indexes both m_NextSectionLink and m_bNextSection; LINK_COUNT sizes those arrays and bounds
	/// every loop over exits.
	/// </summary>
	public enum eSectionLink
	{
		LINK_FORWARD = 0,
		LINK_LEFT = 1, 
		LINK_RIGHT = 2,
		LINK_COUNT = 3,
	}

	/// <summary>
	/// One entry per effect to create during PRE_GAME_EFFECTS: the name up to a '#' selects a
	/// resource under Effects/, the tag is compared with EFFECT_EXPENSIVE, and the local position
	/// and rotation are applied to the instance.
	/// </summary>
	[System.Serializable] public struct cSectionDescription
	{
		public string name;
		public int layer;
		public string tag;
		public Vector3 localPosition;
		public Vector3 localRotation;
		public Vector3 localScale;
	}
	/// <summary>
	/// Consumed one entry per frame, indexed by m_ObjectCreationIterator.
	/// </summary>
	public List<cSectionDescription> m_SectionDescriptionEffects = new List<cSectionDescription>();

	//Note: To check if the instance of this file has been loaded while in looper mode.
	public enum eTransitionToBase
	{
		TO_BASE_NONE = 0,
		TO_BASE_17,
		TO_BASE_BRIDGE_1,
		TO_BASE_BRIDGE_2,
		TO_BASE_BRIDGE_3,
		TO_BASE_COMPLETE,
	};
	public eTransitionToBase m_TransitionToBaseStage = eTransitionToBase.TO_BASE_NONE;
	
	//Transition From Base
	public enum eTransitionFromBase{ FROM_BASE_NONE = 0,	FROM_BASE_SHOOT_1, FROM_BASE_SHOOT_2, FROM_BASE_SHOOT_3, FROM_BASE_BRIDGE_1, FROM_BASE_BRIDGE_2, FROM_BASE_BRIDGE_3, FROM_BASE_EXIT, FROM_BASE_COMPLETE};
	public eTransitionFromBase m_TransitionFromBaseStage = eTransitionFromBase.FROM_BASE_NONE;
	
	public enum eBaseBridgeType{ A = 0, B = 1, C = 2 };
	public eBaseBridgeType m_BaseBridgeType;
	
	public enum eTurn{ LEFT = 0, RIGHT = 1, BOTH = 2};
	/// <summary>
	/// Holds a single value equal to the manager's NOT_SET environment.
	/// </summary>
	public enum EnvironType{ eENVIRON_NONE = (int)cSectionsManager.eEnvironment.NOT_SET };

	public cSectionsManager.eEnvironment m_EnvironmentType = cSectionsManager.eEnvironment.FOREST;
	public cSectionsManager.eEnvironment m_NextSectionEnvironmentType = cSectionsManager.eEnvironment.FOREST;
	/// <summary>
	/// Passed as m_PlacedOnEnvironment+1 to the tutorial set lookup, and Update needs it above 4
	/// before it flags a transition into the base.
	/// </summary>
	public int m_PlacedOnEnvironment = 0;

	/// <summary>
	/// Matched by m_ObjectName against child mesh objects; the match receives that child's
	/// MeshFilter and a unique ID before it is handed to the meshes manager's RequestAsset.
	/// </summary>
	[System.Serializable] public class cNewMeshLoader
	{
		public int m_UniqueID = 0;

		public string				m_ObjectName = string.Empty;
		public string				m_MeshResourceName = string.Empty;
		public MeshFilter			m_MeshFilterReference = null;
		public cSectionsManager.eEnvironment	m_Environment = cSectionsManager.eEnvironment.FOREST;
	};
	/// <summary>
	/// Static, so IDs rise across every section instance and every reuse, one per matched loader.
	/// </summary>
	private static int m_AsyncMeshesUniqueID = 0;

	public List<cNewMeshLoader> m_AsyncMeshesList = new List<cNewMeshLoader>();
	/// <summary>
	/// Set during START for the environment the run begins in (or the base), so its meshes are
	/// requested with the instant flag while PRE_GAME_MESH walks the children; cleared when that
	/// stage ends.
	/// </summary>
	public bool m_bLoadMeshInstantly = false;

	/// <summary>
	/// Filled in PRE_GAME_MESH and read in IN_GAME_LIGHTMAP to assign the lightmap index.
	/// </summary>
	private List<Renderer>		m_SectionRenderers = new List<Renderer> ();
	private Object				m_ObjectToCreate = null;
	private GameObject			m_InstanceOfObjectCreated = null;
	/// <summary>
	/// Position within the current stage; every stage change resets it to 0, and the obstacle stage
	/// sets -1 when a set is empty or missing.
	/// </summary>
	private int					m_ObjectCreationIterator = 0;
	
	public bool					m_bNoCollectionSet = false;
	/// <summary>
	/// Items of the chosen obstacle set; null means nothing to place and sends the obstacle stage
	/// to ALL_COMPLETE.
	/// </summary>
	private List<cSetItem>		m_SetItemsToCreate = default(List<cSetItem>);

	/// <summary>
	/// Successor per exit, filled by SetNextSectionLink and cleared, with the successor's back
	/// reference, in ResetSection.
	/// </summary>
	public cSection[] m_NextSectionLink = new cSection[(int)eSectionLink.LINK_COUNT];
	/// <summary>
	/// True for each exit still waiting for a successor; ResetSection reopens them from m_Type.
	/// </summary>
	public bool[] m_bNextSection = new bool[(int)eSectionLink.LINK_COUNT];

	public bool m_NoObstaclesUntilNextTurn = false;

	public cSectionsManager m_SectionManager = null;

	public eSectionType m_Type = eSectionType.TYPE_STRAIGHT;
	public eSectionDirection m_DirectionOffset = eSectionDirection.DIRECTION_FORWARD;
	public string m_SectionName = string.Empty;
	
	public Transform m_PreviousSectionTransform = null;

	// To Fix WE-3339!

	public Vector3 m_PlacementOffset = Vector3.forward;
	public int m_SectionOnSceneID = -1; //WE-8131

	public bool m_bLockSectionPlacement = false;
	public int m_NextTurnIn = 0;
	public bool m_bSectionNotCurved = false;

	public bool m_bEffectsActivated = false;

	public bool m_bBorderSection = false;

	public int m_UniqueID = 0;
	/// <summary>
	/// Nullable so "not measured" stays distinct from zero; ResetSection returns it to null.
	/// </summary>
	public float? m_DistanceFromRunner = null;

	/// <summary>
	/// -1 means no successor chosen yet: Update chooses one in one frame and fetches it from the
	/// pool in later frames.
	/// </summary>
	private int m_NextSectionNumber = -1;
	private bool m_bNextSectionTransition = false;
	private cSection m_SectionToPlace = null;
	private eSectionType m_NextSectionType = eSectionType.TYPE_STRAIGHT;

	public bool	m_bMarkForDelete = false;

	//--------------//

	public List<GameObject> m_EffectsList = new List<GameObject>();
	public List<GameObject> m_EffectsListObstacles = new List<GameObject>();

	public eLaneBlocked m_LaneBlocked = eLaneBlocked.NONE;
	
	/// <summary>
	/// Start overwrites this default with a filtered copy of the manager's m_SectionsAllowedList.
	/// </summary>
	public List<int> m_NextSectionsAllowed = new List<int>{1,2,4,5,9,10,11,12,13,14,15};
	/// <summary>
	/// Indexed by eTurn; SetSectionBlockedLanes only ever clears the LEFT or RIGHT entry.
	/// </summary>
	public bool[] m_bNextTurnAllowed = new bool[3]{true,true,true};

	private List<int> m_TempAllowedSectionsList = new List<int>();

	public List<GameObject> m_LightsList = new List<GameObject>();
	public int	m_SectionNumberFromName = 0;

	public GameObject	m_SectionMeshes	= null;
	public GameObject	m_SectionLights	= null;
	public GameObject	m_SectionEffects = null;
	public GameObject	m_SectionSets = null;

	public float		m_DelayedDestroyFrames = 2.0f;

	/// <summary>
	/// Multiplies the 50-unit step in UpdatePosition, so 1 places the section one step ahead and 0
	/// places it on top of the previous one.
	/// </summary>
	public int			m_IgnorePlacementOffset = 1;

	// Using this to check how many sections have been placed onscreen to avoid any gems or obstacles at the start
	public int				m_SectionsPlacedBefore = 0;

	/// <summary>
	/// Boost pickup currently parented here; ResetSection hands it back to the boosts manager.
	/// </summary>
	public cGenericPickup	m_bBoostOnThisSection = null;
	/// <summary>
	/// Non-zero while a daily challenge letter placed by this section is out; the value is passed
	/// back to DeactivatePlacedLetter.
	/// </summary>
	public int				m_DailychallengeLetterPlacementOnThisSection = 0;
	public bool				m_bMysteryBoxOnThisSection = false;

	public List<GameObject>	m_ObjectsPooled = new List<GameObject>();
	private GameObject		m_PooledObject = null;

	public bool				m_bPlaceCollectionSets = false;

	/// <summary>
	/// Twice BOOST_COUNT because TryPlacingGadget may enter each boost twice when a perk improves
	/// its odds.
	/// </summary>
	cBoostsManager.eBoosts[] m_AvailableGadgetsList = new cBoostsManager.eBoosts[(int)cBoostsManager.eBoosts.BOOST_COUNT*2];

	/// <summary>
	/// Gem positions gathered during the obstacle stage and turned into pooled gems during
	/// IN_GAME_GEMS.
	/// </summary>
	public List<Vector3>	m_Gems = new List<Vector3>();

	/// <summary>
	/// Gates PRE_GAME_COMPLETE to IN_GAME_START and decides whether the object is left active when
	/// the effects stage ends.
	/// </summary>
	public bool	m_bSectionPlaced = false;
	public bool	m_bTransitionToBase = false;

	public string m_CurrentSectionSet = string.Empty;
	/// <summary>
	/// Last two characters of m_CurrentSectionSet, taken only when that name is longer than two
	/// characters.
	/// </summary>
	public string m_CurrentSectionSetNumber = string.Empty;

	public bool m_bEffectsPlaced = false;

	public int m_SectionsBetweenTurns = 0;
	public int m_SectionAfterTurn = 0;
	public bool m_bNoObstacles = false;
	public bool m_bFallingObstacleOnThisSection = false;

	/// <summary>
	/// SetNextAllowedSections reads m_SectionManager, so the manager must be assigned before Start
	/// runs.
	/// </summary>
	void Start()
	{
		SetSectionBlockedLanes();
		SetNextAllowedSections();
	}
	
	/// <summary>
	/// Performs at most one unit of work per call, so building a section is spread over many
	/// frames; each branch either handles one child or item, or moves to the next stage.
	/// </summary>
	void ProcessSectionCreation()
	{
		if(m_LoadingProgress == eProgress.ALL_COMPLETE)
		{
			return;
		}
		//First see if the level has been initialized, if not set the state and wait.
		if(m_LoadingProgress == eProgress.START && m_SectionManager.m_bInitialLoading == false)
		{
			// Leaves START only once the manager has finished its initial loading; until then each
			// call does nothing.
			m_ObjectCreationIterator = 0;
			m_LoadingProgress = eProgress.PRE_GAME_MESH;

			// Meshes are requested at once for the base, for the starting environment when no
			// tutorial is shown, and for the forest when the tutorial is shown.
			if(m_EnvironmentType == cSectionsManager.eEnvironment.BASE
				|| (m_EnvironmentType == cTweakables.m_StartInEnvironment && (cGameManager.GetInstance().m_bShowTutorialOnGameStart == false))
				|| (m_EnvironmentType == cSectionsManager.eEnvironment.FOREST && cGameManager.GetInstance().m_bShowTutorialOnGameStart == true))
			{
				m_bLoadMeshInstantly = true;
			}
		}
		else if(m_LoadingProgress == eProgress.PRE_GAME_MESH) //Add Meshes
		{
			// Takes one child per frame; a null m_SectionMeshes goes straight to the lights stage.
			if(m_SectionMeshes != null && m_ObjectCreationIterator < m_SectionMeshes.transform.childCount)
			{
				m_InstanceOfObjectCreated = m_SectionMeshes.transform.GetChild(m_ObjectCreationIterator).gameObject;
				
				// Every mesh child is expected to carry a Renderer; shadows are turned off and the
				// renderer is kept for the lightmap stage.
				Renderer renderer = m_InstanceOfObjectCreated.transform.GetComponent<Renderer> ();
				m_SectionRenderers.Add(renderer);
				
				renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				renderer.receiveShadows = false;

				int count = m_AsyncMeshesList.Count;
				cNewMeshLoader loader = null;

				// Only the first loader whose name matches the child gets the ID and MeshFilter.
				for(int i=0; i < count; i++)
				{
					loader = m_AsyncMeshesList[i];

					if(loader.m_ObjectName.CompareTo (m_InstanceOfObjectCreated.name) == 0)
					{
						loader.m_UniqueID = m_AsyncMeshesUniqueID;
						m_AsyncMeshesUniqueID++;

						loader.m_MeshFilterReference = m_InstanceOfObjectCreated.GetComponent<MeshFilter> ();

						if(m_bLoadMeshInstantly == true)
						{
							m_SectionManager.m_MeshesManager.RequestAsset (loader, true);
						}

						break;
					}
				}

				//Bar to update
				cGameInit gameInit = cGameInit.m_Instance;
				if(gameInit)
				{
					// Each child adds 0.03 divided by the child count, so the whole stage adds
					// 0.03; with 6 children each adds 0.005.
					gameInit.UpdateLoadingProgress(0.03f/(float)m_SectionMeshes.transform.childCount);
				}

				m_ObjectCreationIterator++;
			}
			else
			{
				// The instant flag applies only while the meshes are walked; later requests in
				// IN_GAME_START pass false.
				m_bLoadMeshInstantly = false;

				m_LoadingProgress = eProgress.PRE_GAME_LIGHTS;
				m_ObjectCreationIterator = 0;
			}
		}
		else if(m_LoadingProgress == eProgress.PRE_GAME_LIGHTS) //Add Lights
		{
			//Add Lights
			if(m_SectionLights != null && m_ObjectCreationIterator < m_SectionLights.transform.childCount && (cGameManager.GetInstance().m_bLowQuality == false))
			{
				// Children without a Light are skipped. A light that also has a Projector is
				// switched off; the others are kept for EnableLights. In low quality the condition
				// fails at once and the stage ends with no lights kept.
				m_InstanceOfObjectCreated = m_SectionLights.transform.GetChild(m_ObjectCreationIterator).gameObject;

				if(m_InstanceOfObjectCreated.GetComponent<Light>() != null)
				{
					m_InstanceOfObjectCreated.AddComponent<cLightSwitch>();

					if(m_InstanceOfObjectCreated.GetComponent<Projector>() != null)
					{
						m_InstanceOfObjectCreated.SetActive(false);
					}
					else
					{
						m_LightsList.Add (m_InstanceOfObjectCreated);
					}
				}

				m_ObjectCreationIterator++;
			}
			else
			{
				//Bar to update
				cGameInit gameInit = cGameInit.m_Instance;
				if(gameInit)
				{
					gameInit.UpdateLoadingProgress(0.03f);
				}

				// Runs once every child light has been taken, one a frame, or at once in low quality.
				m_LoadingProgress = eProgress.PRE_GAME_EFFECTS;
				m_ObjectCreationIterator = 0;
			}
		}
		else if(m_LoadingProgress == eProgress.PRE_GAME_EFFECTS) //Add Effects
		{
			// Finishes the stage when effects were placed earlier (a pooled reuse) or the section
			// has no effects root; otherwise it builds described effects one per frame.
			if(m_bEffectsPlaced == true || m_SectionEffects == null)
			{
				//Bar to update

				cGameInit gameInit = cGameInit.m_Instance;
				if(gameInit)
				{
					gameInit.UpdateLoadingProgress(0.03f);
				}

				m_LoadingProgress = eProgress.PRE_GAME_COMPLETE;
				m_ObjectCreationIterator = 0;
				
				// The object stays active only if it is already placed; the effects are switched
				// off until ActivateSectionEffects.
				this.gameObject.SetActive(m_bSectionPlaced);

				int count = m_EffectsList.Count;
				for(int i=0; i < count; i++)
				{
					m_EffectsList[i].SetActive(false);
				}
			}
			else if(m_bEffectsPlaced == false && m_SectionEffects != null)
			{
				//Add Here
				if(m_ObjectCreationIterator < m_SectionDescriptionEffects.Count)
				{
					// Expensive effects are skipped in low quality, but the iterator and progress
					// bar still advance for them.
					if(cGameManager.GetInstance().m_bLowQuality == true
						&& m_SectionDescriptionEffects[m_ObjectCreationIterator].tag.CompareTo ("EFFECT_EXPENSIVE") == 0)
					{
						//Do not create this
						
					}
					else
					{
						string nameForEffect = m_SectionDescriptionEffects[m_ObjectCreationIterator].name;
						// For "Fire#2" the resource loaded is Effects/Fire; a name with no '#', or
						// one starting with '#', is used whole because the index must be above 0.
						int indexOfHashtag = nameForEffect.IndexOf("#");

						if(indexOfHashtag > 0)
						{
							nameForEffect = nameForEffect.Substring(0, indexOfHashtag);
						}

						// Resources.Load returns null for a missing resource, in which case
						// nothing is created for this entry.
						m_ObjectToCreate = Resources.Load ("Effects/"+nameForEffect);
						
						if(m_ObjectToCreate != null)
						{
							// Created at the origin, then parented under the effects root so the
							// stored local rotation and position are relative to the section.
							m_InstanceOfObjectCreated = GameObject.Instantiate (m_ObjectToCreate, new Vector3(),Quaternion.Euler(new Vector3())) as GameObject;
							
							Transform parentTransform = m_InstanceOfObjectCreated.transform;
							
							parentTransform.parent = m_SectionEffects.transform;
							parentTransform.localEulerAngles = m_SectionDescriptionEffects[m_ObjectCreationIterator].localRotation;
							parentTransform.localPosition = m_SectionDescriptionEffects[m_ObjectCreationIterator].localPosition;
						}
					}
					//Bar to update
					cGameInit gameInit = cGameInit.m_Instance;
					if(gameInit)
					{
						gameInit.UpdateLoadingProgress(0.03f/(float)m_SectionDescriptionEffects.Count);
					}
					
					m_ObjectCreationIterator++;

				}
				else
				{
					// Runs after all descriptions are processed. Without includeInactive only
					// active cSectionEffect children are found; non-manual ones are registered,
					// all are switched off, and m_bEffectsPlaced sends the next frame to the
					// finishing branch.
					cSectionEffect[] effectsToCreate = m_SectionEffects.GetComponentsInChildren<cSectionEffect>();
					
					int countEffectsToCreate = effectsToCreate.Length;
					cSectionEffect currentEffect = null;

					for(int i=0; i < countEffectsToCreate; i++)
					{
						currentEffect = effectsToCreate[i];

						if(currentEffect.m_EffectType != cSectionEffect.eEffectType.TYPE_MANUAL)
						{
							AddEffect (currentEffect.gameObject);
						}

						currentEffect.gameObject.SetActive(false);
					}

					m_bEffectsPlaced = true;
				}
			}
		}
		else if(m_LoadingProgress == eProgress.PRE_GAME_COMPLETE) //Pre Init Done Wait for section to be placed, get all the sets for obstacles and gems.
		{
			// Waits here, possibly across pool reuses, until the manager marks the section placed.
			if(m_bSectionPlaced == true)
			{
				m_LoadingProgress = eProgress.IN_GAME_START;
			}
		}
		else if(m_LoadingProgress == eProgress.IN_GAME_START)
		{
			// Moves on in the same call after requesting every mesh loader without the instant
			// flag.
			m_LoadingProgress = eProgress.IN_GAME_LIGHTMAP;

			int count = m_AsyncMeshesList.Count;

			//Build first instance!
			for(int i=0; i < count; i++)
			{
				m_SectionManager.m_MeshesManager.RequestAsset (m_AsyncMeshesList[i], false);
			}
		}
		else if(m_LoadingProgress == eProgress.IN_GAME_LIGHTMAP)
		{
			// The start section uses lightmap 0; any other uses its environment value plus one, so
			// an environment whose value is 2 gets index 3.
			int lightMapIndex = 0;

			if(m_SectionNumberFromName != (int)cSectionsManager.eSectionType.SECTION_START)
			{
				lightMapIndex = ((int)m_EnvironmentType)+1;
			}

			
			//Position Setting
			int countRenderer = m_SectionRenderers.Count;
			Renderer cachedRenderer = null;
			
			for(int i=0; i <  countRenderer; i++)
			{
				cachedRenderer = m_SectionRenderers[i];
				
				cachedRenderer.lightmapIndex = lightMapIndex;
            }

			// The renderers are handled in one frame, unlike the other stages.
			m_LoadingProgress = eProgress.IN_GAME_OBSTACLES;
			m_ObjectCreationIterator = 0;
		}
		else if(m_LoadingProgress == eProgress.IN_GAME_OBSTACLES) //Add Obstacles first, then wait for obstacles to be added
		{
			// The set is chosen only on the first frame of the stage: the tutorial set, the
			// transition set, or a random set for this section number.
			if(m_ObjectCreationIterator == 0)
            {
				cTutorialManager tutorialManager = cGameManager.GetInstance().m_TutorialManager;

				if(tutorialManager.m_bTutorialEnabled == true && tutorialManager.m_bTutorialSectionPlacement == true)
				{
					m_SetItemsToCreate = new List<cSetItem>();
					// An empty tutorial list becomes null, so the stage ends as "no placeables";
					// tutorial placement also clears the no-obstacle flags.
					tutorialManager.GetSetItems(ref m_SetItemsToCreate, m_PlacedOnEnvironment+1);

					if(m_SetItemsToCreate.Count == 0)
					{
						m_SetItemsToCreate = null;
					}

					m_bNoCollectionSet = false;
					m_NoObstaclesUntilNextTurn = false;
					m_bNoObstacles = false;
				}
				else if(m_bTransitionToBase == true)
				{
					m_SetItemsToCreate = m_SectionManager.GetSectionSetManager().GetTransitionSection ();
				}
				else
				{
					m_CurrentSectionSet = string.Empty;
					// The set name comes back through the ref argument, cleared first so a failed
					// pick leaves it empty.
					m_SetItemsToCreate = m_SectionManager.GetSectionSetManager().GetRandomSetForSection(m_SectionNumberFromName, m_SectionAfterTurn, ref m_CurrentSectionSet);

					if(m_CurrentSectionSet.Length > 2)
					{
						// For a set named "Set_07" this stores "07".
						m_CurrentSectionSetNumber = m_CurrentSectionSet.Substring(m_CurrentSectionSet.Length-2);
					}
				}
			}

			if(m_SectionSets != null && m_SetItemsToCreate != null)
			{
				// Marks an empty set; the count test below then fails and the stage finishes.
				if(m_SetItemsToCreate.Count == 0)
				{
					m_ObjectCreationIterator = -1;
				}

				// Items are placed only from the third placed section on and when no collection
				// set is blocked; if either fails the stage finishes with the items unused.
				if(m_SetItemsToCreate.Count > 0
					&& m_SetItemsToCreate.Count > m_ObjectCreationIterator
					&& m_SectionsPlacedBefore > 1 
					&& m_bNoCollectionSet == false)
				{
					//Create the object Here!
					if(m_SetItemsToCreate[m_ObjectCreationIterator] != null)
					{
						//Redraw Backs				
						if(m_SetItemsToCreate[m_ObjectCreationIterator].GetSetObjectType() == cSectionSetManager.eSetObjectType.OBJECT_GEM)
						{
							//WE_2023 - to improve the redraw for the gems, gathering all and creating them after done!
							m_Gems.Add(m_SetItemsToCreate[m_ObjectCreationIterator].GetPrefabPos());
						}
						else
						{
							m_InstanceOfObjectCreated = null;

							cSectionSetManager.eSetObjectType type = m_SetItemsToCreate[m_ObjectCreationIterator].GetSetObjectType();
							// Returns null for gadgets and when obstacles are off, the distance
							// rule holds back slides, or the pool has none.
							m_InstanceOfObjectCreated = GetSetObjectToPlace(type);
	
							if (m_InstanceOfObjectCreated != null)
							{
								m_InstanceOfObjectCreated.SetActive(true);
															
								m_ObjectsPooled.Add(m_InstanceOfObjectCreated);
								
								m_InstanceOfObjectCreated.transform.parent = m_SectionSets.transform;
								// Slide obstacles keep the section's rotation and mark the
								// section; every other object is turned 180 degrees around Y.
								if (type == cSectionSetManager.eSetObjectType.OBJECT_SLIDE)
								{
									m_InstanceOfObjectCreated.transform.eulerAngles = m_SectionSets.transform.eulerAngles;
									m_bFallingObstacleOnThisSection = true;
								}
								else
								{
									m_InstanceOfObjectCreated.transform.eulerAngles = m_SectionSets.transform.eulerAngles + Vector3.up * 180;
								}
								
								m_InstanceOfObjectCreated.transform.localPosition = m_SetItemsToCreate[m_ObjectCreationIterator].GetPrefabPos();
							}
							else if (type == cSectionSetManager.eSetObjectType.OBJECT_GADGET
								&& m_bNoObstacles == false 
								&& m_bNoCollectionSet == false
								&& cGameManager.GetInstance().m_bStartInAirDrop == false
								&& m_NoObstaclesUntilNextTurn == false
								&& ((cGameManager.GetInstance().m_BoostsManager.IsBoostActive (cBoostsManager.eBoosts.BOOST_JETPACK)) == false)
								&& TryPlacingGadget(m_SetItemsToCreate[m_ObjectCreationIterator]) == false
								&& TryPlacingDailyChallengeLetter(m_SetItemsToCreate[m_ObjectCreationIterator]) == false)
							{
								// The guards are checked in order, and the calls short-circuit: a
								// gadget is tried first, then a daily letter, and the mystery box
								// only when both returned false.
								TryPlacingMysteryBox(m_SetItemsToCreate[m_ObjectCreationIterator]);
							}
						}
					}

					// Advances even when the item was null or nothing could be placed, so each
					// item is tried once.
					m_ObjectCreationIterator++;
				}
				else
				{
					if(m_SectionSets != null)
					{
						// includeInactive is true here, so effects under the set root are
						// registered even when switched off; all are switched off until
						// activation.
						cSectionEffect[] effectsToCreate = m_SectionSets.GetComponentsInChildren<cSectionEffect>(true);
						
						for(int i=0; i < effectsToCreate.Length; i++)
						{
							if(effectsToCreate[i].m_EffectType != cSectionEffect.eEffectType.TYPE_MANUAL)
							{
								AddObstacleEffect (effectsToCreate[i].gameObject);
							}
							effectsToCreate[i].gameObject.SetActive(false);
						}

						m_bEffectsActivated = false;
					}

					// Gems wait for m_bPlaceCollectionSets; the set list is dropped because the
					// positions are already copied.
					m_LoadingProgress = eProgress.IN_GAME_GEMS;
					m_ObjectCreationIterator = 0;
					m_SetItemsToCreate = null;
				}
			}
			else
			{
				// Without a set root or a set, the section completes at once and skips the gem
				// stage.
				m_ObjectCreationIterator = -1;
				m_LoadingProgress = eProgress.ALL_COMPLETE; //Section had no placables
			}

			if(m_LoadingProgress == eProgress.ALL_COMPLETE)
			{
				// Only reached via the "no placeables" path above. Sections with m_UniqueID below
				// 3 turn on their effects, and lights outside low quality, right away.
				if (m_UniqueID < 3)
				{
					ActivateSectionEffects ();
					
					if (cGameManager.GetInstance().m_bLowQuality == false)
					{
						EnableLights ();
					}
				}
			}
		}
		else if(m_LoadingProgress == eProgress.IN_GAME_GEMS
		        && m_bPlaceCollectionSets == true)
		{
			// The stage stays idle until m_bPlaceCollectionSets is set; each frame places one gem.
			if(m_ObjectCreationIterator < m_Gems.Count)
			{
				m_InstanceOfObjectCreated = GetSetObjectToPlace(cSectionSetManager.eSetObjectType.OBJECT_GEM);
				
				// Gems are placed in reverse: with 3 gems, iterations 0, 1 and 2 use indices 2, 1
				// and 0.
				int gemToPlace = (m_Gems.Count-1)-m_ObjectCreationIterator;

				// GetSetObjectToPlace has already advanced the manager's gem counter, even when
				// the pool returns nothing.
				if (m_InstanceOfObjectCreated != null && gemToPlace >= 0 && gemToPlace < m_Gems.Count)
				{
					m_InstanceOfObjectCreated.SetActive(true);

					if(cGameManager.GetInstance().m_bLowQuality == false)
					{
						if (m_InstanceOfObjectCreated.GetComponent<Animation> () != null)
						{
							m_InstanceOfObjectCreated.GetComponent<Animation> ().Play ();
						}
					}
					
					m_ObjectsPooled.Add(m_InstanceOfObjectCreated);
					
					m_InstanceOfObjectCreated.transform.parent = m_SectionSets.transform;
					m_InstanceOfObjectCreated.transform.eulerAngles = m_SectionSets.transform.eulerAngles + Vector3.up * 180;
					
					m_InstanceOfObjectCreated.transform.localPosition = m_Gems[gemToPlace];
				}
			}
			else
			{
				m_LoadingProgress = eProgress.ALL_COMPLETE;
			}

			// Also advances on the completing frame; the next stage does not read it.
			m_ObjectCreationIterator++;
		}
	}
	
	public void AddEffect(GameObject gameObjectToAdd)
	{
		m_EffectsList.Add (gameObjectToAdd);
	}

	public void AddObstacleEffect(GameObject objectToAdd)
	{
		m_EffectsListObstacles.Add (objectToAdd);
	}

	/// <summary>
	/// Steps 50 units along m_PlacementOffset from the previous section: previous at (0,0,100) with
	/// offset (0,0,1) gives (0,0,150), or (0,0,100) when m_IgnorePlacementOffset is 0.
	/// </summary>
	public void UpdatePosition()
	{
		if (m_PreviousSectionTransform)
		{
			transform.localPosition = m_PreviousSectionTransform.transform.localPosition + (50 * m_PlacementOffset) * m_IgnorePlacementOffset;
		}
	}

	public void EnableLights()
	{
		int count = m_LightsList.Count;

		for(int i=0; i < count; i++)
		{
			m_LightsList[i].SetActive (true);
		}
	}

	/// <summary>
	/// Gives nextSection to the first open exit in LINK order and closes it, counting the exits
	/// still open after it. A both-ways turn with LEFT and RIGHT open keeps the border flag after
	/// the first call (count 1) and loses it after the second (count 0); any other type loses it at
	/// once.
	/// </summary>
	public void SetNextSectionLink(cSection nextSection)
	{
		int count = 0;
		bool bFound = false;
		
		for (int i = 0; i < (int)eSectionLink.LINK_COUNT; ++i)
		{
			if (m_bNextSection[i] == true)
			{
				if (bFound == false)
				{
					m_NextSectionLink[i] = nextSection;
					m_bNextSection[i] = false;
					bFound = true;
				}
				else
				{
					//If we already found one don't find the next, fix for Two Way!
					count += 1;
				}
			}
		}

		if(m_Type != eSectionType.TYPE_TURN_BOTH || count == 0)
		{
			m_bBorderSection = false;
		}
	}

	/// <summary>
	/// Runs once per placement because it sets m_bEffectsActivated, and does nothing on a section
	/// with no sections placed before it. In low quality, objects tagged EFFECT_EXPENSIVE stay off.
	/// </summary>
	public void ActivateSectionEffects()
	{
		if(m_bEffectsActivated == true || m_SectionsPlacedBefore == 0)
		{
			return;
		}

		m_bEffectsActivated = true;

		bool isLowQuality = cGameManager.GetInstance().m_bLowQuality;

		int count = m_EffectsList.Count;
		
		for(int i=0; i < count; i++)
		{
			if (isLowQuality == false)
			{
				m_EffectsList[i].SetActive (true);
			}
			else if (m_EffectsList[i].CompareTag("EFFECT_EXPENSIVE") == false)
			{
				m_EffectsList[i].SetActive (true);
			}
		}

		count = m_EffectsListObstacles.Count;
		
		for(int i=0; i < count; i++)
		{
			if (isLowQuality == false)
			{
				m_EffectsListObstacles[i].SetActive (true);
			}
			else if (m_EffectsListObstacles[i].CompareTag("EFFECT_EXPENSIVE") == false)
			{
				m_EffectsListObstacles[i].SetActive (true);
			}
		}

		// Only the obstacle list is emptied; m_EffectsList survives because ResetSection switches
		// those same objects off for reuse.
		m_EffectsListObstacles.Clear ();
	}

	/// <summary>
	/// Nothing runs until a manager is assigned. Creation steps run until ALL_COMPLETE, while
	/// successor spawning starts once the lightmap stage is reached.
	/// </summary>
	void Update()
	{
		if(m_SectionManager == null)
		{
			return;
		}
		
		if(m_LoadingProgress != eProgress.ALL_COMPLETE)
		{
			ProcessSectionCreation ();
		}

		if (m_bBorderSection && m_LoadingProgress >= eProgress.IN_GAME_LIGHTMAP)
		{
			// Spawning waits while the manager refuses placement or the section is locked.
			if (m_SectionManager.CanSectionBePlaced() == true && m_bLockSectionPlacement == false)
			{
				if (m_NextSectionNumber == -1)
				{
					if(cGameManager.GetInstance().m_TutorialManager.WasLastSectionPlaced() == true)//WE-31 - Update
					{
						m_TransitionFromBaseStage = eTransitionFromBase.FROM_BASE_COMPLETE;
					}

					// Fills the successor number, type and transition flag through refs; the next
					// frames fetch it from the pool.
					m_SectionManager.GetRandomSection(this, ref m_NextSectionNumber, ref m_NextSectionType, ref m_bNextSectionTransition);
				}
				else
				{
					// If the pool has nothing, the same choice is retried each frame until an
					// instance comes back.
					m_SectionToPlace = m_SectionManager.GetSectionFromPool(m_NextSectionEnvironmentType, m_NextSectionType, m_NextSectionNumber, m_bNextSectionTransition);

					if (m_SectionToPlace != null)
					{
						// The successor gets no obstacles when this section says so, when it is
						// the after-turn section and a base transition may start, in town sections
						// numbered 2 or 4, or after a falling obstacle here.
						bool bNoObstacles = m_NoObstaclesUntilNextTurn;
						bNoObstacles |= (m_NextSectionNumber == (int)cSectionsManager.eSectionType.SECTION_AFTER_TURN
						                 && m_SectionManager.m_bTransitionToBaseAllowed == true
						                 && m_TransitionToBaseStage == eTransitionToBase.TO_BASE_NONE
						                 && m_EnvironmentType != cSectionsManager.eEnvironment.BASE);

						bNoObstacles |= (m_EnvironmentType == cSectionsManager.eEnvironment.TOWN
						                && (m_SectionNumberFromName == 2 || m_SectionNumberFromName == 4));

						bNoObstacles |= m_bFallingObstacleOnThisSection;

						// A transition is flagged when the next environment is the base, no
						// from-base transition is running, more than four sections were placed on
						// this environment and this section is a turn.
						bool bTransition = (m_TransitionFromBaseStage == eTransitionFromBase.FROM_BASE_NONE
						                    && m_NextSectionEnvironmentType == cSectionsManager.eEnvironment.BASE
						                    && m_PlacedOnEnvironment > 4
						                    && m_Type != eSectionType.TYPE_STRAIGHT);

						m_SectionManager.CreateSectionInstance(m_SectionToPlace.gameObject, this, bNoObstacles , bTransition);
						SetNextSectionLink(m_SectionToPlace);
						
						//After the section has been placed reset for the next in the list!.
						m_SectionToPlace = null;
						// Clearing the choice lets a both-ways turn that is still a border choose
						// a second successor.
						m_NextSectionNumber = -1;
					}
				}
			}
		}
	}

	//NOTE: This is very tricky, as the constructor and Start function are not going to be called thus causing improper behaviour, 
	//I had to comment out the editor and default call to this section in the init function of sections manager and call it only when
	//its pickedup from the pool or at the start of he game! Tentative Fix in any case!
	public void ResetSection()
	{
		transform.position = Vector3.up * -500;
		m_PreviousSectionTransform = null;

		m_bEffectsActivated = false;
		m_bFallingObstacleOnThisSection = false;
		m_bSectionPlaced = false;
		
		m_bBorderSection = false;
		
		m_bMarkForDelete = false;
		
		m_bPlaceCollectionSets = false;

		m_LoadingProgress = eProgress.PRE_GAME_COMPLETE;
		
		m_IgnorePlacementOffset = 1;
		
		m_bLockSectionPlacement = false;
		
		m_NextTurnIn = 0;
		
		m_bNoObstacles = false;
		m_bNoCollectionSet = false;
		
		m_NoObstaclesUntilNextTurn = false;
		
		m_SectionToPlace = null;
		m_NextSectionNumber = -1;
		m_bNextSectionTransition = false;
		
		m_NextSectionType = eSectionType.TYPE_STRAIGHT;
		m_DirectionOffset = eSectionDirection.DIRECTION_FORWARD;
		
		// The offset is taken from the object's current forward, so any rotation already applied
		// sets the next step's direction.
		m_PlacementOffset = transform.forward;
		m_bSectionNotCurved = false;

		m_ObjectToCreate = null;
		m_InstanceOfObjectCreated = null;
		m_ObjectCreationIterator = 0;
		m_DistanceFromRunner = null;

		// Cleared before dropping so a partly used set cannot be resumed.
		if(m_SetItemsToCreate != null)
		{
			m_SetItemsToCreate.Clear();
			m_SetItemsToCreate = null;
		}
		
		// Each successor loses its back reference too, so its UpdatePosition stops following this
		// section.
		for (int i = 0; i < (int)eSectionLink.LINK_COUNT; ++i)
		{
			if(m_NextSectionLink[i] != null)
			{
				m_NextSectionLink[i].m_PreviousSectionTransform = null;
				m_NextSectionLink[i] = null;
			}
		}
		
		// Reopens exits for the type; a both-ways turn gets LEFT and RIGHT.
		switch (m_Type)
		{
		case eSectionType.TYPE_STRAIGHT:
			m_bNextSection[(int)eSectionLink.LINK_FORWARD] = true;
			break;
			
		case eSectionType.TYPE_TURN_RIGHT:
			m_bNextSection[(int)eSectionLink.LINK_LEFT] = true;
			break;
			
		case eSectionType.TYPE_TURN_LEFT:
			m_bNextSection[(int)eSectionLink.LINK_RIGHT] = true;
			break;
			
		case eSectionType.TYPE_TURN_BOTH:
			m_bNextSection[(int)eSectionLink.LINK_LEFT] = true;
			m_bNextSection[(int)eSectionLink.LINK_RIGHT] = true;
			break;
			
		default:
			break;
		}

		//Reset any activated boosts
		if(m_bBoostOnThisSection != null)
		{
			m_bBoostOnThisSection.transform.parent = cGameManager.GetInstance().m_BoostsManager.transform;
			m_bBoostOnThisSection.gameObject.SetActive(false);

			m_bBoostOnThisSection = null;
		}

		if(m_DailychallengeLetterPlacementOnThisSection != 0)
		{
			m_SectionManager.m_DailyPlayLetters.DeactivatePlacedLetter(m_DailychallengeLetterPlacementOnThisSection);
			m_DailychallengeLetterPlacementOnThisSection = 0;
		}

		if(m_bMysteryBoxOnThisSection == true)
		{
			m_bMysteryBoxOnThisSection = false;
			m_SectionManager.m_MysteryBox.Deactivate(true);
		}
		
		// Pooled objects go back under the pool manager, switched off; without a pool manager the
		// list is only cleared below.
		if(m_SectionManager != null && m_SectionManager.m_PoolManager != null)
		{
			int count = m_ObjectsPooled.Count;
			
			for(int i=0; i < count; i++)
			{
				if(m_ObjectsPooled[i] != null)
				{
					m_ObjectsPooled[i].transform.parent = m_SectionManager.m_PoolManager.transform;
					m_ObjectsPooled[i].gameObject.SetActive(false);
					m_ObjectsPooled[i] = null;
				}
			}
		}
		
		if(m_EffectsList != null)
		{
			int count = m_EffectsList.Count;

			for(int i=0; i < count; i++)
			{
				m_EffectsList[i].SetActive (false);
			}
		}

		m_ObjectsPooled.Clear();
		m_Gems.Clear();
		
		m_TransitionFromBaseStage = cSection.eTransitionFromBase.FROM_BASE_NONE;
		m_TransitionToBaseStage = cSection.eTransitionToBase.TO_BASE_NONE;
		
		this.gameObject.SetActive(false);
	}

	//Create the list for the valid sections that this one can spawn
	void SetNextAllowedSections()
	{
		m_NextSectionsAllowed = new List<int>(m_SectionManager.m_SectionsAllowedList);		
		int count = m_NextSectionsAllowed.Count;
		
		for(int i=0; i < count; i++)
		{
			if(m_NextSectionsAllowed[i] == m_SectionNumberFromName)
			{
				m_NextSectionsAllowed.RemoveAt(i);
				break;
			}
		}
		
		if(m_EnvironmentType == cSectionsManager.eEnvironment.FOREST)
		{
			if (m_Type != eSectionType.TYPE_STRAIGHT)
			{
				m_NextSectionsAllowed.Clear();
			}
			else
			{
				if(m_SectionNumberFromName == 2
				   || m_SectionNumberFromName == 10
				   || m_SectionNumberFromName == 14)
				{
					// The index only advances when nothing is removed, because RemoveAt shifts the
					// following entries down.
					for(int i=0; i < m_NextSectionsAllowed.Count; )
					{
						if(m_NextSectionsAllowed[i] == 4
						   || m_NextSectionsAllowed[i] == 12
						   || m_NextSectionsAllowed[i] == 15)
						{
							m_NextSectionsAllowed.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
				}
				else if(m_SectionNumberFromName == 4
				        || m_SectionNumberFromName == 12
				        || m_SectionNumberFromName == 15)
				{
					for(int i=0; i < m_NextSectionsAllowed.Count; )
					{
						if(m_NextSectionsAllowed[i] == 2
						   || m_NextSectionsAllowed[i] == 10
						   || m_NextSectionsAllowed[i] == 14)
						{
							m_NextSectionsAllowed.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
				}
				else if (m_SectionNumberFromName == 11)
				{
					// Forest only: section 11 also drops 2 and 4 while fewer than five sections
					// were placed before it.
					for(int i=0; i < m_NextSectionsAllowed.Count; )
					{
						if (m_SectionsPlacedBefore < 5)
						{
							if(m_NextSectionsAllowed[i] == 2
							   || m_NextSectionsAllowed[i] == 4)
							{
								m_NextSectionsAllowed.RemoveAt(i);
								continue;
							}
						}

						i++;
					}
				}
			}
		}
		else if(m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
		{
			if (m_Type != eSectionType.TYPE_STRAIGHT)
			{
				m_NextSectionsAllowed.Clear();
			}
			else
			{
				if(m_SectionNumberFromName == 2
				   || m_SectionNumberFromName == 10
				   || m_SectionNumberFromName == 14)
				{
					for(int i=0; i < m_NextSectionsAllowed.Count; )
					{
						if(m_NextSectionsAllowed[i] == 4
						   || m_NextSectionsAllowed[i] == 12
						   || m_NextSectionsAllowed[i] == 15)
						{
							m_NextSectionsAllowed.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
				}
				else if(m_SectionNumberFromName == 4
				        || m_SectionNumberFromName == 12
				        || m_SectionNumberFromName == 15)
				{
					for(int i=0; i < m_NextSectionsAllowed.Count; )
					{
						if(m_NextSectionsAllowed[i] == 2
						   || m_NextSectionsAllowed[i] == 10
						   || m_NextSectionsAllowed[i] == 14)
						{
							m_NextSectionsAllowed.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
				}
			}
		}
		else if(m_EnvironmentType == cSectionsManager.eEnvironment.TOWN)
		{
			if (m_Type != eSectionType.TYPE_STRAIGHT)
			{
				m_NextSectionsAllowed.Clear();
			}
			else
			{
				if(m_SectionNumberFromName == 2
				   || m_SectionNumberFromName == 10
				   || m_SectionNumberFromName == 14)
				{
					for(int i=0; i < m_NextSectionsAllowed.Count; )
					{
						if(m_NextSectionsAllowed[i] == 4
						   || m_NextSectionsAllowed[i] == 12
						   || m_NextSectionsAllowed[i] == 15)
						{
							m_NextSectionsAllowed.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
				}
				else if(m_SectionNumberFromName == 4
				        || m_SectionNumberFromName == 12
				        || m_SectionNumberFromName == 15)
				{
					for(int i=0; i < m_NextSectionsAllowed.Count; )
					{
						if(m_NextSectionsAllowed[i] == 2
						   || m_NextSectionsAllowed[i] == 10
						   || m_NextSectionsAllowed[i] == 14)
						{
							m_NextSectionsAllowed.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
				}
			}
		}
		else if(m_EnvironmentType == cSectionsManager.eEnvironment.SNOW)
		{
			if (m_Type != eSectionType.TYPE_STRAIGHT)
			{
				m_NextSectionsAllowed.Clear();
			}
			else
			{
				if(m_SectionNumberFromName == 2
				   || m_SectionNumberFromName == 10
				   || m_SectionNumberFromName == 14)
				{
					for(int i=0; i < m_NextSectionsAllowed.Count; )
					{
						if(m_NextSectionsAllowed[i] == 4
						   || m_NextSectionsAllowed[i] == 12
						   || m_NextSectionsAllowed[i] == 15)
						{
							m_NextSectionsAllowed.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
				}
				else if(m_SectionNumberFromName == 4
				        || m_SectionNumberFromName == 12
				        || m_SectionNumberFromName == 15)
				{
					for(int i=0; i < m_NextSectionsAllowed.Count; )
					{
						if(m_NextSectionsAllowed[i] == 2
						   || m_NextSectionsAllowed[i] == 10
						   || m_NextSectionsAllowed[i] == 14)
						{
							m_NextSectionsAllowed.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
				}
			}			
		}
	}
	
	//Pick a random ROAD from the ones allowed
	public void GetRandomAllowedSection(out int randomSection)
	{
		m_TempAllowedSectionsList.Clear();

		int count = m_NextSectionsAllowed.Count;
		int section = 0;

		for(int i=0; i < count; i++)
		{
			section = m_NextSectionsAllowed[i];

			for(int j=0; j < m_SectionManager.m_SectionOnScene.Length; j++)
			{
				if(m_SectionManager.m_SectionOnScene[j] != null)
				{
					if(m_SectionManager.m_SectionOnScene[j].m_SectionNumberFromName == section)
					{
						section = -1;
						break;
					}
				}
			}
			
			if(section == -1)
			{
				continue;
			}

			m_TempAllowedSectionsList.Add(section);
		}

		if(m_SectionAfterTurn != 0)
		{
			m_TempAllowedSectionsList.Add((int)cSectionsManager.eSectionType.SECTION_AFTER_TURN);
		}

		if(m_TempAllowedSectionsList.Count == 0)
		{
			//No Sections to spawn, file bug!
			randomSection = (int)cSectionsManager.eSectionType.SECTION_AFTER_TURN;

			throw new System.Exception("No sections to spawn!");
		}

		// Random.Range with ints excludes the upper bound, so any index of the list can come out.
		randomSection = m_TempAllowedSectionsList[Random.Range(0, m_TempAllowedSectionsList.Count)];
	}

	/// <summary>
	/// Gets the set object to place.
	/// </summary>
	/// <returns>The set object to place.</returns>
	/// <param name="type">Type object requested from the pool!</param>
	GameObject GetSetObjectToPlace(cSectionSetManager.eSetObjectType type)
	{
		// Cleared first so types not handled below, such as gadgets, return null.
		m_PooledObject = null;

		switch(type)
		{	
		case cSectionSetManager.eSetObjectType.OBJECT_GEM:
			int difficultyLevel = cGameManager.GetInstance().m_DifficultyLevel;

			if (difficultyLevel >= cTweakables.m_DifficultyLevelForBlueGems)
			{
				// The counter lives on the manager, so the pattern runs across sections: remainder
				// 0 is blue, 1 is red, 2 and 3 are white. The fifth gem, counter 5, has remainder
				// 1 and is red.
				int gemType = (m_SectionManager.m_GemsPlaced % 4);

				if (gemType == 0)
				{
					m_PooledObject = m_SectionManager.m_PoolManager.GetGem (cGems.eGemType.BLUE);
				}
				else if (gemType == 1)
				{
					m_PooledObject = m_SectionManager.m_PoolManager.GetGem (cGems.eGemType.RED);
				}
				else
				{
					m_PooledObject = m_SectionManager.m_PoolManager.GetGem (cGems.eGemType.WHITE);
				}
			}
			else if (difficultyLevel >= cTweakables.m_DifficultyLevelForRedGems)
			{
				// Below the blue threshold, every third gem, counter 0, 3, 6 and so on, is red.
				if ((m_SectionManager.m_GemsPlaced % 3) == 0)
				{
					m_PooledObject = m_SectionManager.m_PoolManager.GetGem (cGems.eGemType.RED);
				}
				else
				{
					m_PooledObject = m_SectionManager.m_PoolManager.GetGem (cGems.eGemType.WHITE);
				}
			}
			else
			{
				m_PooledObject = m_SectionManager.m_PoolManager.GetGem (cGems.eGemType.WHITE);
			}

			m_SectionManager.m_GemsPlaced += 1;
			break;
		case cSectionSetManager.eSetObjectType.OBJECT_SLIDE:
			// Slides appear only past a run distance or during tutorial placement, and never on a
			// no-obstacle section.
			if (cGameManager.GetInstance().m_fDistancePerRun > cTweakables.m_NoFallingTreesUntil
			    || cGameManager.GetInstance().m_TutorialManager.m_bTutorialSectionPlacement == true)
			{
				if(m_bNoObstacles == false)
				{
					m_PooledObject = m_SectionManager.m_PoolManager.GetSlideObstacle(m_EnvironmentType);
				}
			}
			break;
		case cSectionSetManager.eSetObjectType.OBJECT_JUMP_1:
			if(m_bNoObstacles == false)
			{
				m_PooledObject = m_SectionManager.m_PoolManager.GetSingleLaneJump(m_EnvironmentType);
			}
			break;
		case cSectionSetManager.eSetObjectType.OBJECT_JUMP_2:
			if(m_bNoObstacles == false)
			{
				m_PooledObject = m_SectionManager.m_PoolManager.GetDoubleLaneJump (m_EnvironmentType);
			}
			break;
		case cSectionSetManager.eSetObjectType.OBJECT_JUMP_3:
			if(m_bNoObstacles == false)
			{
				m_PooledObject = m_SectionManager.m_PoolManager.GetTripleLaneJump (m_EnvironmentType);
			}
			break;
		case cSectionSetManager.eSetObjectType.OBJECT_JUMP_AND_SLIDE:
			if(m_bNoObstacles == false)
			{
				m_PooledObject = m_SectionManager.m_PoolManager.GetJumpAndSlide (m_EnvironmentType);
			}
			break;
		case cSectionSetManager.eSetObjectType.OBJECT_SLIDE_SIGN:
			if(m_bNoObstacles == false)
			{
				m_PooledObject = m_SectionManager.m_PoolManager.GetSlideSign (m_EnvironmentType);
			}
			break;
		case cSectionSetManager.eSetObjectType.OBJECT_DESTRUCTIBLE_CRATE:
			if(m_bNoObstacles == false)
			{
				m_PooledObject = m_SectionManager.m_PoolManager.GetDestructibleCrate (m_EnvironmentType);
			}
			break;
        case cSectionSetManager.eSetObjectType.OBJECT_LANE_BLOCKER:
            if (m_bNoObstacles == false)
            {
                m_PooledObject = m_SectionManager.m_PoolManager.GetLaneBlocker(m_EnvironmentType);
            }
            break;
		}

		return m_PooledObject;
	}

	/// <summary>
	/// Returns false when there is no boosts manager, this section already holds a boost, or the
	/// gadget distance has not run out outside tutorial placement. Otherwise it builds a list of
	/// boosts whose pickup is inactive and not in use, adding a perk-favoured boost twice. With
	/// three such boosts and one favoured, the list has four entries and that boost has a 2 in 4
	/// chance.
	/// </summary>
	public bool TryPlacingGadget(cSetItem setItem)
	{
		//Any Gadgets?
		m_InstanceOfObjectCreated = null;
		
		if (cGameManager.GetInstance().m_BoostsManager == null
		    || m_bBoostOnThisSection != null
		    || (cGameManager.GetInstance().m_fNextGadgetPossibleIn > 0 && cGameManager.GetInstance().m_TutorialManager.m_bTutorialSectionPlacement == false))
		{
			return false;
		}

		int availableBoosts = 0;

		for (int i = 0; i < (int)cBoostsManager.eBoosts.BOOST_COUNT; i++)
		{
			if (cGameManager.GetInstance().m_BoostsManager.m_Pickups [i].gameObject.activeSelf == false
			    && cGameManager.GetInstance().m_BoostsManager.IsBoostActive ((cBoostsManager.eBoosts)i) == false)
			{
				m_AvailableGadgetsList[availableBoosts] = (cBoostsManager.eBoosts)i;
				availableBoosts ++;

				//Chance for perk
				if (cCharacterPerkManager.GetInstance().ShouldImproveGadgetOdds((cBoostsManager.eBoosts)i))
				{
					m_AvailableGadgetsList[availableBoosts] = (cBoostsManager.eBoosts)i;
					availableBoosts ++;
				}
			}
		}

		//If no gadgets return false to continue with other cool things.
		if (availableBoosts == 0)
		{
			return false;
		}

		int randomIndex = Random.Range (0, availableBoosts);

		cBoostsManager.eBoosts indexToBoost = m_AvailableGadgetsList[randomIndex];

		//No valid index!
		if (indexToBoost < 0 || indexToBoost >= cBoostsManager.eBoosts.BOOST_COUNT)
		{
			return false;
		}

		//Hijack
		if(cGameManager.GetInstance().m_TutorialManager.m_bTutorialSectionPlacement == true)
		{
			indexToBoost = cBoostsManager.eBoosts.BOOST_SLOMO;
		}

		m_bBoostOnThisSection = cGameManager.GetInstance().m_BoostsManager.m_Pickups [(int)indexToBoost];

		// A pickup already active elsewhere is not taken, and the section keeps no boost.
		if (m_bBoostOnThisSection != null
		    && m_bBoostOnThisSection.gameObject.activeSelf == false)
		{
			if (m_bBoostOnThisSection != null
			    && m_bBoostOnThisSection.gameObject.activeSelf == false)
			{
				m_InstanceOfObjectCreated = m_bBoostOnThisSection.gameObject;
			}
		}
		else
		{
			m_bBoostOnThisSection = null;
		}

		if (m_bBoostOnThisSection != null && m_InstanceOfObjectCreated != null)
		{
			m_InstanceOfObjectCreated.SetActive (true);
			
			m_InstanceOfObjectCreated.transform.parent = m_SectionSets.transform;
			m_InstanceOfObjectCreated.transform.localEulerAngles = Vector3.zero;

			Vector3 prefabPosition = setItem.GetPrefabPos();
			// Lowered by the gadget Y offset relative to the set item's position.
			prefabPosition.y -= cTweakables.m_fGadgetYPosition;
			
			m_InstanceOfObjectCreated.transform.localPosition = prefabPosition;

			// Starts the distance before the next gadget may appear.
			cGameManager.GetInstance ().m_fNextGadgetPossibleIn = cTweakables.m_PickupSpawnDistance;
			
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns false while a letter is current, this section holds one, the letter distance has not
	/// run out, or the daily challenge is rewarded. Otherwise it asks for a placement, stores the
	/// returned value, starts the distance and returns true, so the mystery box is not tried.
	/// </summary>
	public bool TryPlacingDailyChallengeLetter(cSetItem setItem)
	{
		if (m_SectionManager.m_DailyPlayLetters.CurrentLetter != cDailyPlayLetters.eLetter.NONE
		    || m_DailychallengeLetterPlacementOnThisSection != 0
		    || cGameManager.GetInstance().m_fNextDCLetterPossibleIn > 0
		    || cSaveDataComponent_Player.GetInstance().GetSaveData().IsDailyChallengeRewarded() == true)
		{
			return false;
		}		

		cDailyPlayLetters.eLetter letter = cDailyChallengeManager.GetInstance().GetNextLetterToCollectAsEnum();

		Vector3 prefabPosition = setItem.GetPrefabPos();
		prefabPosition.y -= cTweakables.m_fGadgetYPosition;

		m_DailychallengeLetterPlacementOnThisSection = m_SectionManager.m_DailyPlayLetters.TryPositionNewLetter(prefabPosition, letter, m_SectionSets.transform);

		cGameManager.GetInstance ().m_fNextDCLetterPossibleIn = cTweakables.m_DailyLetterSpawnDistance;
		
		return true;
	}
	
	/// <summary>
	/// Only one box may be out at a time: it is refused when this section holds one, the run
	/// already had one, the distance has not run out, or the shared box is placed.
	/// </summary>
	public bool TryPlacingMysteryBox(cSetItem setItem)
	{
		if (m_bMysteryBoxOnThisSection == true
		    || cGameManager.GetInstance().m_iMysteryBoxRunCount > 0
		    || cGameManager.GetInstance().m_fNextMysteryBoxPossibleIn > 0)
		{
			return false;
		}
		
		if(m_SectionManager.m_MysteryBox.IsPlaced () == false)
		{
			Vector3 prefabPosition = setItem.GetPrefabPos();
			prefabPosition.y -= cTweakables.m_fGadgetYPosition;

			m_SectionManager.m_MysteryBox.TryPositionMysteryBox(prefabPosition, m_SectionSets.transform);

			m_bMysteryBoxOnThisSection = true;
			// Tells the game manager, which may set the run count and distance checked above.
			cGameManager.GetInstance().MysteryBoxSpawned();

			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Straight sections map their number to blocked lanes and close the turn on the blocked side;
	/// turn types block the lanes facing their turn. In the base, numbers 7 and 18 or 8 and 19 then
	/// override the lanes whatever the type.
	/// </summary>
	void SetSectionBlockedLanes()
	{
		if (m_Type == eSectionType.TYPE_STRAIGHT)
		{
			switch(m_SectionNumberFromName)
			{
			case 1:
			case 9:
				m_LaneBlocked = eLaneBlocked.LEFT;
				m_bNextTurnAllowed[(int)eTurn.LEFT] = false;
				break;
			case 2:
			case 10:
			case 14:
				m_LaneBlocked = eLaneBlocked.LEFT_AND_MIDDLE;
				m_bNextTurnAllowed[(int)eTurn.LEFT] = false;
				break;
			case 5:
			case 13:
				m_LaneBlocked = eLaneBlocked.RIGHT;
				m_bNextTurnAllowed[(int)eTurn.RIGHT] = false;
				break;
			case 4:
			case 12:
			case 15:
				m_LaneBlocked = eLaneBlocked.RIGHT_AND_MIDDLE;
				m_bNextTurnAllowed[(int)eTurn.RIGHT] = false;
				break;
			case 11:
				m_LaneBlocked = eLaneBlocked.MIDDLE;
				break;
			default:
				m_LaneBlocked = eLaneBlocked.NONE;
				break;
			}
		}
		else if (m_Type == eSectionType.TYPE_TURN_BOTH)
		{
			m_LaneBlocked = eLaneBlocked.MIDDLE;
		}
		else if (m_Type == eSectionType.TYPE_TURN_LEFT)
		{
			m_LaneBlocked = eLaneBlocked.RIGHT_AND_MIDDLE;
		}
		else if (m_Type == eSectionType.TYPE_TURN_RIGHT)
		{
			m_LaneBlocked = eLaneBlocked.LEFT_AND_MIDDLE;
		}
		if (m_EnvironmentType == cSectionsManager.eEnvironment.BASE)
		{
			if (m_SectionNumberFromName == 7 || m_SectionNumberFromName == 18)
			{
				m_LaneBlocked = eLaneBlocked.LEFT_AND_MIDDLE;
			}
			else if (m_SectionNumberFromName == 8 || m_SectionNumberFromName == 19)
			{
				m_LaneBlocked = eLaneBlocked.RIGHT_AND_MIDDLE;
			}
		}
	}
	
	
	/// <summary>
	/// A lane is free unless m_LaneBlocked covers it: LEFT_AND_MIDDLE closes the left and middle
	/// lanes, MIDDLE only the middle. Lane values not listed count as free.
	/// </summary>
	public bool IsLaneFree(cCharacterController.eLane lane)
	{
		bool bFree = true;
		switch (lane)
		{
		case cCharacterController.eLane.LANE_LEFT:
			if (m_LaneBlocked == eLaneBlocked.LEFT || m_LaneBlocked == eLaneBlocked.LEFT_AND_MIDDLE)
			{
				bFree = false;
			}
			break;
		case cCharacterController.eLane.LANE_MIDDLE:
			if (m_LaneBlocked == eLaneBlocked.MIDDLE || m_LaneBlocked == eLaneBlocked.LEFT_AND_MIDDLE || m_LaneBlocked == eLaneBlocked.RIGHT_AND_MIDDLE)
			{
				bFree = false;
			}
			break;
		case cCharacterController.eLane.LANE_RIGHT:
			if (m_LaneBlocked == eLaneBlocked.RIGHT || m_LaneBlocked == eLaneBlocked.RIGHT_AND_MIDDLE)
			{
				bFree = false;
			}
			break;
		}
		return bFree;
	}
}
