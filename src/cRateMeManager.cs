using System;
using UnityEngine;
using UnityEngine.Events;
using ElneRex;

/// <summary>
/// Runs the rate-me rules on this GameObject. Each run that reaches the results page raises
/// m_OnRunEnded, which the scene wires to the rules' run and score counters. While the results or the
/// hub page shows, the rules for the current request are asked, and when they pass the popup
/// m_PopupName opens once; after that only a re-request can show it, until the player rates the game.
/// A new app version asks again.
/// </summary>
public class cRateMeManager : MonoBehaviour
{
	enum eRequest
	{
		FIRST_REQUEST,
		NEW_VERSION_REQUEST,
		RE_REQUEST,
		RATED
	}

	public string m_PopupName = "popup_rate_me";
	public UnityEvent m_OnRunEnded = new UnityEvent();

	private const string m_RequestKey = "RateMeManagerRequest";
	private const string m_LastAskedKey = "RateMeManagerLastAsked";
	private const string m_VersionKey = "RateMeManagerVersion";

	private static cRateMeManager m_Instance = null;
	private cRateMeRules m_Rules;
	private bool m_bResultsVisible;

	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
			m_Rules = GetComponent<cRateMeRules>();
			if (cGameInit.m_Instance) cGameInit.m_Instance.UpdateLoadingProgress();
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	void Start()
	{
		m_Rules.SetupRules();

		int version = FatApp.GetInstance().GetP4Version();
		if (PlayerPrefs.HasKey(m_VersionKey) && PlayerPrefs.GetInt(m_VersionKey) != version)
		{
			m_Rules.OnVersionUpgraded();
			PlayerPrefs.SetInt(m_RequestKey, (int)eRequest.NEW_VERSION_REQUEST);
		}
		PlayerPrefs.SetInt(m_VersionKey, version);
	}

	public static cRateMeManager GetInstance()
	{
		return m_Instance;
	}

	public bool IsWaitingToBeAsked()
	{
		eRequest request = GetRequest();
		return request == eRequest.FIRST_REQUEST || request == eRequest.NEW_VERSION_REQUEST;
	}

	public int GetTimeSinceLastAsked()
	{
		return (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - PlayerPrefs.GetInt(m_LastAskedKey));
	}

	/// <summary>
	/// For the popup's rate button: opens the store page and stops asking until the next version.
	/// </summary>
	public void RateApp()
	{
		PlayerPrefs.SetInt(m_RequestKey, (int)eRequest.RATED);
		Application.OpenURL(FatApp.GetInstance().RATE_APP_URL);
	}

	void Update()
	{
		if (cUIManager.GetInstance() == null || cPopupManager.GetInstance() == null || !cPopupManager.GetInstance().m_PopupsInitialised)
		{
			return;
		}

		bool bResultsVisible = cUIManager.GetInstance().IsPageVisible("Results_Results");
		if (bResultsVisible && !m_bResultsVisible)
		{
			m_OnRunEnded.Invoke();
		}
		m_bResultsVisible = bResultsVisible;

		if ((bResultsVisible || cUIManager.GetInstance().IsPageVisible("HUB")) && PassRulesForRequest())
		{
			cPopupManager.GetInstance().OpenPopup(m_PopupName);
			PlayerPrefs.SetInt(m_RequestKey, (int)eRequest.RE_REQUEST);
			PlayerPrefs.SetInt(m_LastAskedKey, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		}
	}

	bool PassRulesForRequest()
	{
		switch (GetRequest())
		{
			case eRequest.FIRST_REQUEST:
				return m_Rules.PassRulesForFirstRequest();
			case eRequest.NEW_VERSION_REQUEST:
				return m_Rules.PassRulesForNewVersionRequest();
			case eRequest.RE_REQUEST:
				return m_Rules.PassRulesForReRequest();
		}
		return false;
	}

	eRequest GetRequest()
	{
		return (eRequest)PlayerPrefs.GetInt(m_RequestKey);
	}
}
