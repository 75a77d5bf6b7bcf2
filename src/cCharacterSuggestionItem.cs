/// <summary>
/// Store tile of the suggested character popup; a purchase is reported back to the popup.
/// </summary>
public class cCharacterSuggestionItem : cStoreItem
{
	[UnityEngine.HideInInspector]
	public cPopupSuggestedPurchase_Character m_SuggestedCharacterController;

	public void ChangeSoomlaID(string soomlaId)
	{
		CreateStoreItem(soomlaId);
	}

	public override void OnPurchaseSuccess()
	{
		base.OnPurchaseSuccess();
		cSaveDataComponent_Stats.GetInstance().SetStatAllPeriods(cStatsEnum.eIntStats.INTSTAT_RUNS_SINCE_CHARACTER_BOUGHT, 0);
		m_SuggestedCharacterController.SuccessfulPurchase();
	}
}
