/*
 * Fills one pool per gem type and one per environment and obstacle kind when the scene starts,
 * then hands out objects through the public Get methods, each of which goes through Take. Take
 * returns the first pooled object that is inactive and still parented here, or instantiates one
 * more when none is, and re-enables every collider on it. An object goes back by being deactivated
 * and parented back to this transform; until both are true it stays taken.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools the gems and obstacles that the sections place from their sets. The prefabs are loaded
/// from Resources: "Pool/GEM_" + cGems.eGemType, and "Pool/" + environment + "/" + eKind, for
/// example "Pool/JUNGLE/SLIDE_OBSTACLE".
/// An object is free while it is inactive and parented here.
/// </summary>
public class cSectionPoolManager : MonoBehaviour
{
	private enum eKind
	{
		SLIDE_OBSTACLE,
		SINGLE_LANE_JUMP,
		DOUBLE_LANE_JUMP,
		TRIPLE_LANE_JUMP,
		JUMP_AND_SLIDE,
		SLIDE_SIGN,
		DESTRUCTIBLE_CRATE,
		LANE_BLOCKER,
		COUNT
	}

	/// <summary>
	/// One prefab and every instance made from it; the list only grows, so nothing is removed or
	/// destroyed here.
	/// </summary>
	private class cPool
	{
		public Object				m_Prefab;
		public List<GameObject>		m_Objects = new List<GameObject>();
	}

	private static readonly string[] ENVIRONMENT_NAMES = { "JUNGLE", "TOWN", "SNOW", "BASE" };

	public int			m_GemsPerType		= 40;
	public int			m_ObstaclesPerKind	= 4;
	public bool			m_bPoolLoaded		= false;

	private cPool[]		m_GemPools			= new cPool[(int)cGems.eGemType.COUNT];
	/// <summary>
	/// Indexed by the int value of cSectionsManager.eEnvironment, whose JUNGLE to BASE values 0 to
	/// 3 follow ENVIRONMENT_NAMES. With the defaults this preloads 4 × 8 × 4 = 128 obstacles, plus
	/// 40 per gem type.
	/// </summary>
	private cPool[,]	m_ObstaclePools		= new cPool[ENVIRONMENT_NAMES.Length, (int)eKind.COUNT];

	void Start()
	{
		for (int i = 0; i < m_GemPools.Length; i++)
		{
			m_GemPools[i] = CreatePool("Pool/GEM_" + (cGems.eGemType)i, m_GemsPerType);
		}

		for (int environment = 0; environment < ENVIRONMENT_NAMES.Length; environment++)
		{
			for (int kind = 0; kind < (int)eKind.COUNT; kind++)
			{
				m_ObstaclePools[environment, kind] = CreatePool("Pool/" + ENVIRONMENT_NAMES[environment] + "/" + (eKind)kind, m_ObstaclesPerKind);
			}
		}

		// Set only after every pool is filled; all loading in this Start is synchronous.
		m_bPoolLoaded = true;
		if (cGameInit.m_Instance) cGameInit.m_Instance.UpdateLoadingProgress();
	}

	private cPool CreatePool(string path, int count)
	{
		cPool pool = new cPool();
		pool.m_Prefab = Resources.Load(path);

		for (int i = 0; i < count; i++)
		{
			CreateObject(pool);
		}
		return pool;
	}

	private GameObject CreateObject(cPool pool)
	{
		GameObject created = Instantiate(pool.m_Prefab) as GameObject;
		created.transform.parent = transform;
		created.SetActive(false);
		pool.m_Objects.Add(created);
		return created;
	}

	// Runs out never: a pool grows by one when all its objects are placed.
	private GameObject Take(cPool pool)
	{
		GameObject taken = null;

		// The loop stops at the first free object, so earlier list entries are reused first.
		for (int i = 0; i < pool.m_Objects.Count && taken == null; i++)
		{
			if (!pool.m_Objects[i].activeSelf && pool.m_Objects[i].transform.parent == transform)
			{
				taken = pool.m_Objects[i];
			}
		}

		if (taken == null)
		{
			// Example: with all 4 slide obstacles of an environment taken, a fifth request adds a
			// fifth object, which stays in the pool from then on.
			taken = CreateObject(pool);
		}

		// A smashed crate comes back with its colliders switched off.
		foreach (Collider collider in taken.GetComponentsInChildren<Collider>(true))
		{
			collider.enabled = true;
		}
		return taken;
	}

	private GameObject TakeObstacle(cSectionsManager.eEnvironment environment, eKind kind)
	{
		return Take(m_ObstaclePools[(int)environment, (int)kind]);
	}

	public GameObject GetGem(cGems.eGemType type)
	{
		return Take(m_GemPools[(int)type]);
	}

	public GameObject GetSlideObstacle(cSectionsManager.eEnvironment environment)
	{
		return TakeObstacle(environment, eKind.SLIDE_OBSTACLE);
	}

	public GameObject GetSingleLaneJump(cSectionsManager.eEnvironment environment)
	{
		return TakeObstacle(environment, eKind.SINGLE_LANE_JUMP);
	}

	public GameObject GetDoubleLaneJump(cSectionsManager.eEnvironment environment)
	{
		return TakeObstacle(environment, eKind.DOUBLE_LANE_JUMP);
	}

	public GameObject GetTripleLaneJump(cSectionsManager.eEnvironment environment)
	{
		return TakeObstacle(environment, eKind.TRIPLE_LANE_JUMP);
	}

	public GameObject GetJumpAndSlide(cSectionsManager.eEnvironment environment)
	{
		return TakeObstacle(environment, eKind.JUMP_AND_SLIDE);
	}

	public GameObject GetSlideSign(cSectionsManager.eEnvironment environment)
	{
		return TakeObstacle(environment, eKind.SLIDE_SIGN);
	}

	public GameObject GetDestructibleCrate(cSectionsManager.eEnvironment environment)
	{
		return TakeObstacle(environment, eKind.DESTRUCTIBLE_CRATE);
	}

	public GameObject GetLaneBlocker(cSectionsManager.eEnvironment environment)
	{
		return TakeObstacle(environment, eKind.LANE_BLOCKER);
	}
}
