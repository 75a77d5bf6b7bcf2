using TMPro;
using UnityEngine;

/// <summary>
/// Holds a TextMesh Pro text for a store tile; its text can be kept centred by a
/// cUITextMeshProCenter.
/// </summary>
public class cTemporaryTextHolder : MonoBehaviour
{
	public TextMeshProUGUI m_TextMeshPro;

	private cUITextMeshProCenter m_AutoCenter;

	public string text
	{
		set
		{
			if (m_TextMeshPro != null)
			{
				m_TextMeshPro.text = value;
			}

			if (m_AutoCenter != null)
			{
				m_AutoCenter.SetDirty();
			}
		}
	}

	public void SetupAutoCenterComponent()
	{
		if (m_TextMeshPro != null)
		{
			m_AutoCenter = m_TextMeshPro.GetComponent<cUITextMeshProCenter>();

			if (m_AutoCenter == null)
			{
				m_AutoCenter = m_TextMeshPro.gameObject.AddComponent<cUITextMeshProCenter>();
			}
		}
	}
}
