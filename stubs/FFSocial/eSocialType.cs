// Stand-in for the social services a player can be known through.
namespace ElneRex.FFSocial
{
	public enum eSocialType
	{
		SOCIAL_SELF,
		SOCIAL_FACEBOOK
	}
}
