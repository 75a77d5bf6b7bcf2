using TMPro;
using UnityEngine;

/// <summary>
/// Fits the width of its TextMesh Pro text's rect to the text after a change, so the text stays
/// centred on the rect's pivot (and in a layout beside its icon).
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class cUITextMeshProCenter : MonoBehaviour
{
	private bool m_bDirty = true;

	public void SetDirty()
	{
		m_bDirty = true;
	}

	private void LateUpdate()
	{
		if (m_bDirty)
		{
			m_bDirty = false;

			TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
			RectTransform rect = GetComponent<RectTransform>();
			text.ForceMeshUpdate();
			rect.sizeDelta = new Vector2(text.preferredWidth, rect.sizeDelta.y);
		}
	}
}
