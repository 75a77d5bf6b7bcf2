using UnityEngine;

/// <summary>
/// On a runner prefab: shows its guns while the runner stands in a menu, hides them again after.
/// </summary>
public class cCharacterSelectGunManager : MonoBehaviour
{
	public GameObject[] m_Guns = new GameObject[0];

	public void SetupGuns()
	{
		foreach (GameObject gun in m_Guns)
		{
			gun.SetActive(true);
		}
	}

	public void ResetGuns()
	{
		foreach (GameObject gun in m_Guns)
		{
			gun.SetActive(false);
		}
	}
}
