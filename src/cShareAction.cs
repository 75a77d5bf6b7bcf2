using UnityEngine;

using Soomla.Store;

using ElneRex;
using ElneRex.FFSocial;

public class cShareAction : MonoBehaviour
{
	///The story that will be shared when OnShare is called
	[UnityEngine.Serialization.FormerlySerializedAs("m_StoryID")]
	public string m_HighscoreStoryID = string.Empty;
	public string m_StandardStoryID = string.Empty;
	public string m_UnlockedStoryID = string.Empty;


	///Bool which works out if we share a highscore.
	private bool m_ShareHighscore;
	private bool m_ShareCharacterUnlock;

	///Score which will be shared
	private string m_ScoreToShare = string.Empty;
	private string m_CharacterName = string.Empty;	
	private string m_CharacterSoomlaID = string.Empty;	

	//Lifetime of this object
	void OnDisable ()
	{
		// Only the score setters subscribe to the share event, so only a score share unsubscribes.
		if(!m_ShareCharacterUnlock)
		{
			cFacebookManager.OnShareStorySuccess -= ShareCompleted;
		}
	}

	///Called from prefab creator. 
	public void SetScoreShareDetails (bool isHighscore, int score)
	{
		//NOTE: cFacebook manager lasts for the entire life of game world, so it will never be destroyed
		// A setter called again subscribes once only.
		cFacebookManager.OnShareStorySuccess -= ShareCompleted;
		cFacebookManager.OnShareStorySuccess += ShareCompleted;

		m_ShareHighscore = isHighscore;
		// The format inserts group separators, e.g. 12345 becomes "12,345".
		m_ScoreToShare = score.ToString("#,##0");
		m_ShareCharacterUnlock = false;
	}

	public void SetScoreShareDetails (bool isHighscore, string score)
	{
		//NOTE: cFacebook manager lasts for the entire life of game world, so it will never be destroyed
		// A setter called again subscribes once only.
		cFacebookManager.OnShareStorySuccess -= ShareCompleted;
		cFacebookManager.OnShareStorySuccess += ShareCompleted;
		
		m_ShareHighscore = isHighscore;
		m_ScoreToShare = score;
		m_ShareCharacterUnlock = false;
	}

	public void SetCharacterUnlockShareDetails(string characterName, string characterSoomlaId)
	{
		cFacebookManager.OnShareStorySuccess -= ShareCompleted;
		m_ShareHighscore = false;
		m_ScoreToShare = string.Empty;
		m_ShareCharacterUnlock = true;

		m_CharacterName = characterName;
		m_CharacterSoomlaID = characterSoomlaId;
	}

	//Call share
	public void OnShare ()
	{
		// A character unlock comes first, then a highscore; anything else shares the standard
		// story.
		if(m_ShareCharacterUnlock)
		{
            if (!string.IsNullOrEmpty(m_UnlockedStoryID))
			{
				//HACK to get around bad character skin in this current build. Will fix in the next version
				if(string.Compare(m_CharacterName, "Riley")==0)
				{
					// This changes the serialized story ID for the rest of this object's life.
					m_UnlockedStoryID = "character_unlock_riley";
				}

                // The result of ShareStory is ignored; mission progress comes only through
                // ShareCompleted.
                if (cSocialPlayerManager.GetInstance().ShareStory(m_UnlockedStoryID, "[unlock]", m_CharacterName, m_CharacterSoomlaID))
				{
				}
			}
		}
		else if(m_ShareHighscore)
		{
			if(!string.IsNullOrEmpty(m_HighscoreStoryID))
			{
                if (cSocialPlayerManager.GetInstance().ShareStory(m_HighscoreStoryID, "[score]", m_ScoreToShare, "share_highscore"))
				{
				}
			}
		}
		else
		{
			if(!string.IsNullOrEmpty(m_StandardStoryID))
			{
                if (cSocialPlayerManager.GetInstance().ShareStory(m_StandardStoryID, "[score]", m_ScoreToShare, "share_score"))
				{
				}
			}
		}
	}

	public void ShareCompleted()
	{
		//Complete the mission. 
		cMissionManager.GetInstance().OnEvent(cMissionTypes.eMissionEventTypes.MISSION_EVENT_SHARE_A_HIGHSCORE);
	}
}
