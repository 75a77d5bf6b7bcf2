using UnityEngine;

/// <summary>
/// Shows the hub-only objects while the player is in the hub, that is, before and between runs.
/// </summary>
public class cHUBActions : MonoBehaviour
{
	public GameObject[]			m_HubObjects	= new GameObject[0];
	public bool					m_bInHub		= true;

	private static cHUBActions	m_Instance		= null;

	void Awake()
	{
		m_Instance = this;
	}

	public static cHUBActions GetInstance()
	{
		return m_Instance;
	}

	void Update()
	{
		cGameManager gameManager = cGameManager.GetInstance();
		bool bInHub = !gameManager.IsRunnerMode() && !gameManager.IsIntroRunStarted() && !gameManager.m_bStartInAirDrop;

		if (bInHub != m_bInHub)
		{
			SetInHub(bInHub);
		}
	}

	private void SetInHub(bool bInHub)
	{
		m_bInHub = bInHub;
		for (int i = 0; i < m_HubObjects.Length; i++)
		{
			m_HubObjects[i].SetActive(bInHub);
		}
	}

	// Leaves the hub at once, as the tutorial starts a run without the intro.
	public void ForceNotInHub()
	{
		SetInHub(false);
	}
}
