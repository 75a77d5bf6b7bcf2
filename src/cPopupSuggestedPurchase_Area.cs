using UnityEngine;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// Popup that offers one starting area other than the one the player currently starts in, and swaps
/// the area's name into the body text.
/// </summary>
public class cPopupSuggestedPurchase_Area : cPopupBase 
{
	public cStartingAreaItem[] 					m_StartingAreaOptions;
	public TextMeshProUGUI m_Text;
	
	/// <summary>
	/// Filled once from m_StartingAreaOptions in the same order, so index i here matches option i
	/// there.
	/// </summary>
	private List<cSectionsManager.eEnvironment> m_Environments				= new List<cSectionsManager.eEnvironment>();
	public string								m_StringToReplace			= string.Empty;

	/// <summary>
	/// Holds the text as it was before the area name was swapped in, so OnDisable can put the
	/// placeholder back for the next showing.
	/// </summary>
	private string								m_OriginalString			= string.Empty;
	private string								m_AreaString				= string.Empty;

	private void OnDisable()
	{
		//Disable all the items if they are actually on
		if( m_StartingAreaOptions != null)
		{
			foreach( cStartingAreaItem item in m_StartingAreaOptions)
			{
				if( item.gameObject != null)
				{
					item.gameObject.SetActive(false);
				}
			}
		}

		if( m_Text != null && m_OriginalString.Length > 0)
		{
			// Restoring the text keeps m_StringToReplace present, so the next UpdateContents can
			// find and replace it again.
			m_Text.text = m_OriginalString;
		}
	}
	
	public override bool SetupPopup ()
	{
		UpdateContents();
		
		return true;
	}
	
	protected override void UpdateContents()
	{
		//We make this class wakeup by checking the environment and removing the item that holds the environment we are currently in
		if( cGameManager.GetInstance() == null)
		{
			return;
		}
		cSectionsManager.eEnvironment currentEnv = cGameManager.GetInstance().GetCurrentStartSection();
		
		bool forceRefresh = false;
		
		//Go through all the options and turn them off if it is the same as what you currently have
		//This happens once when we first wake it up
		if( m_Environments.Count == 0)
		{
			forceRefresh = true;
			
			foreach( cStartingAreaItem item in m_StartingAreaOptions)
			{
				item.gameObject.SetActive(true);
				m_Environments.Add(item.GetStartAreaEnvironmentForItem());
			}
		}
		
		bool hasChosenOption = false;
		int maxTries = 10;
		int chosenIndex = 0;
		// Up to 10 random picks, skipping any option whose environment equals the current start
		// section.
		for( int intTries = 0; !hasChosenOption && intTries < maxTries; ++intTries)
		{
			//Try to find one that always works
			int intChoice = Random.Range(0, m_StartingAreaOptions.Length);
			if( m_StartingAreaOptions[intChoice].GetStartAreaEnvironmentForItem() !=  currentEnv)
			{
				chosenIndex = intChoice;
				hasChosenOption = true;
				break;
			}
		}
		
		//If we failed 10 times, do a restriced array search
		if( !hasChosenOption)
		{
			// This linear fallback picks the first cached environment that differs from the
			// current one; if every option matches, chosenIndex stays 0.
			for( int i = 0; i < m_StartingAreaOptions.Length; ++i)
			{
				//Try to find an element in it we aren't already using
				if( m_Environments[i] != currentEnv)
				{
					chosenIndex = i;
					hasChosenOption = true;
					break;
				}
			}
		}
		
		//Actually disable all of the options that can't happen
		m_AreaString = string.Empty;
		// Only the chosen option stays active, which is how PurchaseArea later knows what to buy.
		for( int i = 0; i < m_StartingAreaOptions.Length; ++i)
		{
			if( i == chosenIndex)
			{
				m_AreaString = m_StartingAreaOptions[i].GetItemName();
				m_StartingAreaOptions[i].gameObject.SetActive(true);
				if( forceRefresh)
				{
					m_StartingAreaOptions[i].Refresh();
				}
			}
			else
			{
				m_StartingAreaOptions[i].gameObject.SetActive(false);
			}
		}

		if( m_Text != null)
		{
			// The text is captured before replacement so the placeholder survives; ForceMeshUpdate
			// makes TextMesh Pro rebuild the mesh for the new string at once.
			m_OriginalString = m_Text.text;
			if( !string.IsNullOrEmpty(m_StringToReplace) && m_Text.text.Contains(m_StringToReplace))
			{
				m_Text.text = m_Text.text.Replace(m_StringToReplace, m_AreaString);
				m_Text.ForceMeshUpdate();
			}
		}
	}

	public void PurchaseArea()
	{
		// Buys every active option; after UpdateContents exactly one is active.
		for( int i = 0; i < m_StartingAreaOptions.Length; ++i)
		{
			if( m_StartingAreaOptions[i].gameObject.activeSelf)
			{
				m_StartingAreaOptions[i].PurchaseItem();
			}
		}
	}

	public void SuccessfulPurchase()
	{	
		cAnalyticsManager.GetInstance().LogEvent( "Suggested Purchase", 
												 "Type", "Area",
												 "Purchased", "Area - " + m_AreaString,
												 "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		ClosePopup();
	}
	
	public void IgnorePurchase()
	{		
		cAnalyticsManager.GetInstance().LogEvent( "Suggested Purchase", 
												 "Type", "Area",
												 "Ignored", "Area - " + m_AreaString,
												 "Time", cSaveDataComponent_Stats.GetInstance().GetTimePlayedCategory());
		cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BACK, null, true);
		ClosePopup();
	}
}
