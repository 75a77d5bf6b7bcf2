using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Soomla.Store;

/// <summary>
/// In-game notifications (a money reward, a completed mission set) shown one after another on the
/// m_Banner object, each for m_DisplayTime seconds of unscaled time.
/// </summary>
public class cNotificationManager : MonoBehaviour
{
	public GameObject m_Banner;
	public TextMeshProUGUI m_TitleText;
	public TextMeshProUGUI m_SubtitleText;
	public TextMeshProUGUI m_ValueText;
	public float m_DisplayTime = 3.0f;

	private static cNotificationManager m_Instance = null;
	private Queue<string[]> m_Notifications = new Queue<string[]>();
	private float m_fTimeLeft;

	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
			if (cGameInit.m_Instance) cGameInit.m_Instance.UpdateLoadingProgress();
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	void Start()
	{
		m_Banner.SetActive(false);
	}

	public static cNotificationManager GetInstance()
	{
		return m_Instance;
	}

	/// <summary>
	/// Shows "+amount" with the currency's store name, e.g. "+25" and "Gems".
	/// </summary>
	public void AddNewMoneyRewardPopup(string currencyId, int amount)
	{
		VirtualItem currency = StoreInfo.GetItemByItemId(currencyId);
		m_Notifications.Enqueue(new string[] { "+" + amount.ToString("#,##0"), currency != null ? currency.Name : currencyId, string.Empty });
	}

	public void AddNewMissionSetCompletePopup(string title, string subtitle, string multiplierText)
	{
		m_Notifications.Enqueue(new string[] { title, subtitle, multiplierText });
	}

	void Update()
	{
		if (m_fTimeLeft > 0.0f)
		{
			m_fTimeLeft -= Time.unscaledDeltaTime;
			if (m_fTimeLeft > 0.0f)
			{
				return;
			}
			m_Banner.SetActive(false);
		}

		if (m_Notifications.Count > 0)
		{
			string[] notification = m_Notifications.Dequeue();
			m_TitleText.text = notification[0];
			m_SubtitleText.text = notification[1];
			m_ValueText.text = notification[2];
			m_Banner.SetActive(true);
			m_fTimeLeft = m_DisplayTime;
		}
	}
}
