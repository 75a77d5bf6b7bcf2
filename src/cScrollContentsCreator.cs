using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates one entry in the character scroll for each scroll character of cCharacterManager and
/// keeps the outfit picked for each.
/// </summary>
public class cScrollContentsCreator : MonoBehaviour
{
	public class cScrollCharacter
	{
		public cCharacterManager.eRunner m_OutfitRunner;
	}

	public cScrollBoxSnap m_ScrollSnap;
	public GameObject m_EntryPrefab;

	private List<cScrollCharacter> m_ScrollCharacters = new List<cScrollCharacter>();

	// Awake, so the snap positions exist before any Start moves the scroll.
	private void Awake()
	{
		cCharacterManager characterManager = cCharacterManager.GetInstance();
		int count = characterManager.GetScrollCharactersCount(false);

		for (int i = 0; i < count; ++i)
		{
			cScrollCharacter scrollCharacter = new cScrollCharacter();
			scrollCharacter.m_OutfitRunner = characterManager.Characters[i].m_Type;
			m_ScrollCharacters.Add(scrollCharacter);

			GameObject entry = Instantiate(m_EntryPrefab);
			entry.name = scrollCharacter.m_OutfitRunner.ToString();
			entry.transform.parent = m_ScrollSnap.m_ScreensContainer;
		}

		m_ScrollSnap.Start();
		m_ScrollSnap.ResetToDefault(count);
	}

	public cScrollCharacter GetCurrentScrollCharacter()
	{
		return m_ScrollCharacters[m_ScrollSnap.GetCurrentScreen()];
	}

	/// <summary>
	/// Picks the outfit shown by that button of that screen; false when the character has no such
	/// outfit.
	/// </summary>
	public bool OutfitButtonClicked(int screenIndex, int buttonIndex)
	{
		cCharacterManager.cCharacter character = cCharacterManager.GetInstance().Characters[screenIndex];

		if (buttonIndex >= character.m_Outfits.Length)
		{
			return false;
		}

		m_ScrollCharacters[screenIndex].m_OutfitRunner = character.m_Outfits[buttonIndex].m_Runner;
		return true;
	}
}
