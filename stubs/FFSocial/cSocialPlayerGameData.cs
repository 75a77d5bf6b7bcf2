// Stand-in for the game data the social service keeps for a player.
namespace ElneRex.FFSocial
{
	public class cSocialPlayerGameData
	{
		public enum eUpdateDataRules
		{
			ALWAYS
		}

		int m_HighestLevel;

		public void UpdateHighestLevel(int level, eUpdateDataRules rule)
		{
			m_HighestLevel = level;
		}
	}
}
