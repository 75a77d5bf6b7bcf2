using UnityEngine;
using System.Collections.Generic;
using ElneRex.Store;

/// <summary>
/// The runners. eRunner is the saved equipped character, the index of m_CharacterItemIDs and the
/// name of the runner prefab "Characters/" + eRunner. Characters lists the characters of the
/// character-select scroll in order, each with its outfits (one runner each).
/// </summary>
public class cCharacterManager : MonoBehaviour
{
	public enum eRunner
	{
		AgentDash,
		AgentDash_Groovy,
		AgentDash_Tuxedo,
		AgentDash_Tacticalturtleneck,
		AgentDash_Gold,
		AgentDash_blocky,
		AgentDash_Swimsuit,
		JoannaGoodtug,
		JoannaGoodtug_flying,
		JoannaGoodtug_catsuit,
		JoannaGoodtug_groovy,
		JoannaGoodtug_swimsuit,
		JoannaGoodtug_gold,
		DrQuantumFinger,
		ViscountVoodoo,
		Bobajob,
		Bobajob_Formal,
		JawBone,
		JawBone_Wrestler,
		TheQueen,
		DashJr,
		DashJr_kungfu,
		DashJr_future,
		AgentRiley,
		AgentRiley_camo,
		AgentRiley_retro,
		AgentRiley_blocky,
		Santa,
	}

	[System.Serializable]
	public class cOutfit
	{
		public eRunner	m_Runner;
		public Color	m_PrimaryColour		= Color.white;
		public Color	m_SecondaryColour	= Color.white;
	}

	[System.Serializable]
	public class cCharacter
	{
		public eRunner		m_Type;
		public cOutfit[]	m_Outfits		= new cOutfit[0];
	}

	public cCharacter[]		Characters			= new cCharacter[0];
	// Store item of each runner, in eRunner order.
	public string[]			m_CharacterItemIDs	= System.Enum.GetNames(typeof(eRunner));

	private cCharacterChangeController		m_CharacterChangeController;
	private static cCharacterManager		m_Instance			= null;

	void Awake()
	{
		if (m_Instance == null)
		{
			DontDestroyOnLoad(gameObject);
			m_Instance = this;
			if (cGameInit.m_Instance) cGameInit.m_Instance.UpdateLoadingProgress();
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	public static cCharacterManager GetInstance()
	{
		return m_Instance;
	}

	public void SetCharacterChangeController(cCharacterChangeController controller)
	{
		m_CharacterChangeController = controller;
	}

	private bool IsOwned(eRunner runner)
	{
		return cFatStoreManager.GetInstance().GetItemBalance(m_CharacterItemIDs[(int)runner]) > 0;
	}

	// The first scroll character is the one every player starts with.
	public void CheckUnlockableCharacters()
	{
		cFatStoreManager.GetInstance().GiveItemForFreeIfNotOwned(m_CharacterItemIDs[(int)Characters[0].m_Type], "Default character");
	}

	public int GetScrollIndex(eRunner runner)
	{
		for (int i = 0; i < Characters.Length; i++)
		{
			if (FindOutfit(Characters[i], runner) >= 0)
			{
				return i;
			}
		}
		return 0;
	}

	private int FindOutfit(cCharacter character, eRunner runner)
	{
		for (int i = 0; i < character.m_Outfits.Length; i++)
		{
			if (character.m_Outfits[i].m_Runner == runner)
			{
				return i;
			}
		}
		return -1;
	}

	public int GetOutfitIndex(eRunner runner)
	{
		return FindOutfit(Characters[GetScrollIndex(runner)], runner);
	}

	public int GetOutfitCount(eRunner runner)
	{
		return Characters[GetScrollIndex(runner)].m_Outfits.Length;
	}

	public int GetScrollCharactersCount(bool bOwnedOnly)
	{
		int count = 0;
		for (int i = 0; i < Characters.Length; i++)
		{
			if (!bOwnedOnly || IsOwned(Characters[i].m_Type))
			{
				count++;
			}
		}
		return count;
	}

	public eRunner GetScrollCharacterFromIndex(int index)
	{
		return Characters[index].m_Type;
	}

	public eRunner GetCharacterFromSoomlaID(string itemID)
	{
		return (eRunner)System.Array.IndexOf(m_CharacterItemIDs, itemID);
	}

	// A random runner the player does not own yet; the first runner when all are owned.
	public eRunner GetRandomCharacterToBuy()
	{
		List<eRunner> notOwned = new List<eRunner>();
		for (int i = 0; i < m_CharacterItemIDs.Length; i++)
		{
			if (!IsOwned((eRunner)i))
			{
				notOwned.Add((eRunner)i);
			}
		}
		return notOwned.Count > 0 ? notOwned[Random.Range(0, notOwned.Count)] : (eRunner)0;
	}

	// Owning any runner but the one every player starts with.
	public bool IsACharacterOwned()
	{
		for (int i = 0; i < m_CharacterItemIDs.Length; i++)
		{
			if ((eRunner)i != Characters[0].m_Type && IsOwned((eRunner)i))
			{
				return true;
			}
		}
		return false;
	}

	public bool AreAllMainCharactersOwned()
	{
		for (int i = 0; i < Characters.Length; i++)
		{
			if (!IsOwned(Characters[i].m_Type))
			{
				return false;
			}
		}
		return true;
	}
}
