using UnityEngine;
using TMPro;
using ElneRex.SaveData;
using ElneRex.Store;

/// <summary>
/// The buy and equip buttons of the character screen for the character being shown: a character
/// is bought with its currency and equipped at once; cCharacterController then swaps the runner in
/// and sets its perk.
/// </summary>
public class cCharacterStoreItemManager : MonoBehaviour
{
	public TextMeshProUGUI m_NameText;
	public TextMeshProUGUI m_PriceText;
	public GameObject m_BuyButton;
	public GameObject m_EquipButton;
	public GameObject m_EquippedObject;

	// The eRunner value of the character being shown.
	private int m_CurrentItem;

	public int GetCurrentItemIndex()
	{
		return m_CurrentItem;
	}

	public void SetCurrentItem(int item)
	{
		m_CurrentItem = item;
		cSaveDataComponent_Player.GetInstance().GetSaveData().SetCharacterSeen((cCharacterManager.eRunner)item);
		RefreshPurchaseButton(false);
	}

	public void WorkOutStartingCharacter()
	{
		m_CurrentItem = cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedCharacter();
	}

	/// <summary>
	/// justPurchased equips the shown character when it is owned.
	/// </summary>
	public void RefreshPurchaseButton(bool justPurchased)
	{
		string itemId = GetCurrentItemID();
		bool owned = cFatStoreManager.GetInstance().GetItemBalance(itemId) > 0;
		if (justPurchased && owned)
		{
			EquipCurrentCharacter();
			return;
		}

		bool equipped = owned && cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedCharacter() == m_CurrentItem;
		m_NameText.text = cFatStoreManager.GetInstance().GetItemName(itemId);
		m_PriceText.text = owned ? string.Empty : cFatStoreManager.GetInstance().GetItemCost(itemId);
		m_BuyButton.SetActive(!owned);
		m_EquipButton.SetActive(owned && !equipped);
		m_EquippedObject.SetActive(equipped);
	}

	public void PurchaseCurrentCharacter()
	{
		cFatStoreManager.GetInstance().StartPurchaseItem(GetCurrentItemID(), false, null, OnPurchaseSuccess, OnPurchaseFailed);
	}

	private void OnPurchaseSuccess()
	{
		cSaveDataComponent_Stats.GetInstance().SetStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_CHARACTER_BOUGHT, 0);
		cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_PURCHASE);
		RefreshPurchaseButton(true);
	}

	private void OnPurchaseFailed()
	{
		RefreshPurchaseButton(false);
	}

	public void EquipCurrentCharacter()
	{
		cFatStoreManager.GetInstance().EquipItem(GetCurrentItemID());
		cSaveDataComponent_Player.GetInstance().GetSaveData().SetEquippedCharacter(m_CurrentItem);
		cSaveDataComponent_Stats.GetInstance().SetStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_CHARACTER_CHANGED, 0);
		cSaveDataManager.GetInstance().SaveGame();
		RefreshPurchaseButton(false);
	}

	private string GetCurrentItemID()
	{
		return cCharacterManager.GetInstance().m_CharacterItemIDs[m_CurrentItem];
	}
}
