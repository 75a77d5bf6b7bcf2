using UnityEngine;

/// <summary>
/// Shows the 3D model of a gadget, loaded from Resources by its store item ID, under this object;
/// the unlock screen scales and places it with the gadget's cGadgetScaler values.
/// </summary>
public class cUpgrade3DObject : MonoBehaviour
{
	public string m_ResourcePath = "Gadgets/";
	public cGadgetScaler m_GadgetScaler;

	private GameObject m_Object;
	private string m_ItemID = string.Empty;

	void OnEnable()
	{
		if (m_Object != null)
		{
			m_Object.SetActive(true);
		}
	}

	void OnDisable()
	{
		if (m_Object != null)
		{
			m_Object.SetActive(false);
		}
	}

	public void Setup3DObject(string itemId)
	{
		// Store tiles refresh often, so the model is only rebuilt for a new item.
		if (m_Object != null && itemId == m_ItemID)
		{
			return;
		}

		if (m_Object != null)
		{
			Destroy(m_Object);
		}
		m_ItemID = itemId;

		Object prefab = Resources.Load(m_ResourcePath + itemId);
		if (prefab == null)
		{
			return;
		}
		m_Object = Instantiate(prefab) as GameObject;
		m_Object.transform.SetParent(transform, false);
		m_Object.layer = gameObject.layer;
	}

	public void Setup3DObjectForUnlockScreen(string soomlaId)
	{
		Setup3DObject(soomlaId);
		if (m_Object == null || m_GadgetScaler == null)
		{
			return;
		}

		if (soomlaId.Contains("Jetpack"))
			Place(m_GadgetScaler.m_JetpackScale, m_GadgetScaler.m_JetpackOffset);
		else if (soomlaId.Contains("Cloak"))
			Place(m_GadgetScaler.m_CloakScale, m_GadgetScaler.m_CloakOffset);
		else if (soomlaId.Contains("Magnet"))
			Place(m_GadgetScaler.m_MagnetScale, m_GadgetScaler.m_MagnetOffset);
		else if (soomlaId.Contains("Slowmo"))
			Place(m_GadgetScaler.m_SloMoScale, m_GadgetScaler.m_SloMoOffset);
		else if (soomlaId.Contains("Multiplier"))
			Place(m_GadgetScaler.m_MultiplierScale, m_GadgetScaler.m_MultiplierOffset);
	}

	private void Place(Vector3 scale, Vector3 offset)
	{
		m_Object.transform.localScale = scale;
		m_Object.transform.localPosition = offset;
	}
}
