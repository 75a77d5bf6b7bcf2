using UnityEngine;

/// <summary>
/// Blob shadow of a menu character: stays at its own height under m_FollowPoint.
/// </summary>
public class cCharacter2DShadow : MonoBehaviour
{
	public Transform	m_FollowPoint;

	private Vector3		m_BaseScale;

	void Awake()
	{
		m_BaseScale = transform.localScale;
	}

	void LateUpdate()
	{
		if (m_FollowPoint)
		{
			transform.position = new Vector3(m_FollowPoint.position.x, transform.position.y, m_FollowPoint.position.z);
		}
	}

	public void SetScale(float fScale)
	{
		transform.localScale = m_BaseScale * fScale;
	}
}
