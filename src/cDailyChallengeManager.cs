// The daily challenge word. Daily play is disabled (cDailyPlayManager.IsDisabled), so there is no letter to collect.
public class cDailyChallengeManager
{
	private static cDailyChallengeManager m_Instance = new cDailyChallengeManager();

	public static cDailyChallengeManager GetInstance()
	{
		return m_Instance;
	}

	public cDailyPlayLetters.eLetter GetNextLetterToCollectAsEnum()
	{
		return cDailyPlayLetters.eLetter.NONE;
	}
}
