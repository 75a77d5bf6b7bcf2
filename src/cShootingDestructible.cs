using UnityEngine;

// A tank at an enemy base: it is a shooting target while enabled and shows its wreck once shot down.
public class cShootingDestructible : MonoBehaviour
{
	public GameObject m_Intact;
	public GameObject m_Destroyed;

	void OnEnable()
	{
		SetDestroyed(false);

		if (cGameManager.GetInstance() && cGameManager.GetInstance().m_pShootingManager)
			cGameManager.GetInstance().m_pShootingManager.AddDestructibleObject(this);
	}

	void OnDisable()
	{
		if (cGameManager.GetInstance() && cGameManager.GetInstance().m_pShootingManager)
			cGameManager.GetInstance().m_pShootingManager.RemoveDestructibleObject(this);
	}

	// Called by cShootingManager, which has already taken it off its list.
	public void DestroyObject()
	{
		SetDestroyed(true);
		cAudioManager.instance.TryPlaySound((cAudioManager.eSound)((int)cAudioManager.eSound.METAL_CRASH_1 + Random.Range(0, 4)));
	}

	private void SetDestroyed(bool bDestroyed)
	{
		m_Intact.SetActive(!bDestroyed);
		m_Destroyed.SetActive(bDestroyed);
	}
}
