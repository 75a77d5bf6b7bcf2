// Stand-in for the phone's social service manager: only its first sign-in event is used.
using System;

namespace ElneRex.FFSocial
{
	public static class cNativeSocialManager
	{
		public static Action OnFirstEverAuthenticatedSuccess = () => {};
	}
}
