using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the obstacle and gem sets. Each child is a set: a cSectionSetHelper saying where it may
/// go, whose own children are its placements, each named after its eSetObjectType and placed at
/// its local position. The set number is the last two characters of the set's name.
/// </summary>
public class cSectionSetManager : MonoBehaviour
{
	public enum eSetObjectType
	{
		OBJECT_GEM,
		OBJECT_SLIDE,
		OBJECT_GADGET,
		OBJECT_JUMP_1,
		OBJECT_JUMP_2,
		OBJECT_JUMP_3,
		OBJECT_JUMP_AND_SLIDE,
		OBJECT_SLIDE_SIGN,
		OBJECT_DESTRUCTIBLE_CRATE,
		OBJECT_LANE_BLOCKER,
	}

	public enum eCollectionType
	{
		COLLECTION_GEMS,
		COLLECTION_OBSTACLES,
		COLLECTION_GADGETS,
	}

	private List<cSectionSetHelper>	m_Sets			= new List<cSectionSetHelper>();
	private List<List<cSetItem>>	m_SetItems		= new List<List<cSetItem>>();
	private List<int>				m_Candidates	= new List<int>();

	void Start()
	{
		foreach (cSectionSetHelper set in GetComponentsInChildren<cSectionSetHelper>(true))
		{
			List<cSetItem> items = new List<cSetItem>();
			foreach (Transform item in set.transform)
			{
				items.Add(new cSetItem((eSetObjectType)System.Enum.Parse(typeof(eSetObjectType), item.name), item.localPosition));
			}
			m_Sets.Add(set);
			m_SetItems.Add(items);
		}
		if (cGameInit.m_Instance) cGameInit.m_Instance.UpdateLoadingProgress();
	}

	// The section clears the list it is given when it is recycled, so each caller gets a copy.
	private List<cSetItem> PickCandidate(ref string setName)
	{
		if (m_Candidates.Count == 0)
		{
			return null;
		}

		int index = m_Candidates[Random.Range(0, m_Candidates.Count)];
		setName = m_Sets[index].name;
		return new List<cSetItem>(m_SetItems[index]);
	}

	public List<cSetItem> GetRandomSetForSection(int sectionNumber, int sectionAfterTurn, ref string setName)
	{
		int difficulty = cGameManager.GetInstance().m_DifficultyLevel;
		m_Candidates.Clear();

		for (int i = 0; i < m_Sets.Count; i++)
		{
			cSectionSetHelper set = m_Sets[i];

			if (set.m_TutorialSection == -1 && set.m_TransitionSection == -1 && set.m_SetDifficulty <= difficulty
				&& (set.m_SetSectionAfterTurn == -1 || set.m_SetSectionAfterTurn == sectionAfterTurn)
				&& set.m_SetsInSections.Exists(entry => entry.m_SectionInt == sectionNumber))
			{
				m_Candidates.Add(i);
			}
		}
		return PickCandidate(ref setName);
	}

	public List<cSetItem> GetTransitionSection()
	{
		string setName = string.Empty;
		m_Candidates.Clear();

		for (int i = 0; i < m_Sets.Count; i++)
		{
			if (m_Sets[i].m_TransitionSection != -1)
			{
				m_Candidates.Add(i);
			}
		}
		return PickCandidate(ref setName);
	}

	// The set marked for the given tutorial section, for the tutorial manager.
	public List<cSetItem> GetTutorialSection(int tutorialSection)
	{
		string setName = string.Empty;
		m_Candidates.Clear();

		for (int i = 0; i < m_Sets.Count; i++)
		{
			if (m_Sets[i].m_TutorialSection == tutorialSection)
			{
				m_Candidates.Add(i);
			}
		}
		return PickCandidate(ref setName);
	}
}
