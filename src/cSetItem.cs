using UnityEngine;

/// <summary>
/// One placement of an obstacle set: what to place, and where in the section's set root.
/// </summary>
[System.Serializable]
public class cSetItem
{
	public cSectionSetManager.eSetObjectType	m_Type;
	public Vector3								m_PrefabPos;

	public cSetItem(cSectionSetManager.eSetObjectType type, Vector3 prefabPos)
	{
		m_Type = type;
		m_PrefabPos = prefabPos;
	}

	public cSectionSetManager.eSetObjectType GetSetObjectType()
	{
		return m_Type;
	}

	public Vector3 GetPrefabPos()
	{
		return m_PrefabPos;
	}
}
