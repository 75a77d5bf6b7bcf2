/*
 * Suggests one character for purchase. Setup picks a random buyable runner, points the shared
 * store item at that runner's store ID and shows the runner's 3D model. The buy, success and
 * ignore handlers then pass the outcome to the store item or to analytics before closing.
 */
using UnityEngine;

public class cPopupSuggestedPurchase_Character : cPopupBase 
{
	public c3DMenuCharacter m_3DMenuCharacter;
	public cCharacterSuggestionItem	m_StoreItem;

	/// <summary>
	/// Chosen again on each UpdateContents and reused by both analytics calls, so they report the
	/// runner that is shown.
	/// </summary>
	private cCharacterManager.eRunner	m_CurrentRunner;

	public override bool SetupPopup ()
	{
		UpdateContents();
		
		return true;
	}
	
	protected override void UpdateContents()
	{
		m_CurrentRunner = cCharacterManager.GetInstance().GetRandomCharacterToBuy();
		
		if( m_StoreItem.m_SuggestedCharacterController == null)
		{
			// Linked only when unset, so an existing controller reference on the store item is
			// kept.
			m_StoreItem.m_SuggestedCharacterController = this;
		}

		m_StoreItem.ChangeSoomlaID(cCharacterManager.GetInstance().m_CharacterItemIDs[(int)m_CurrentRunner]);
		if( m_3DMenuCharacter != null)
		{
			m_3DMenuCharacter.ChangeCharacter( (int)m_CurrentRunner, force:true);
		}
	}
	
	public void BuyCharacter()
	{
        if (m_StoreItem)
		    m_StoreItem.PurchaseItem();
        else
            IgnorePurchase();
	}

	public void SuccessfulPurchase()
	{
		cAnalyticsManager.GetInstance().LogEvent( "Suggested Purchase", 
												 "Type", "Character",
												 "Purchased", "Character - " + m_CurrentRunner.ToString(),
												 "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		ClosePopup();
	}
	
	public void IgnorePurchase()
	{
		cAnalyticsManager.GetInstance().LogEvent( "Suggested Purchase", 
												 "Type", "Character",
												 "Ignored", "Character - " + m_CurrentRunner.ToString(),
												 "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BACK, null, true);
		ClosePopup();
	}
}
