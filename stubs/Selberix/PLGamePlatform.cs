// Stand-in for Selberix's game-platform sign-in (Google Play Games / Game Center wrapper): init, signIn, signOut, IsLoggedIn, user.
// Plain: sign-in succeeds at once with a fixed local test user and calls back, so the game's login path runs.
using System;

namespace Selberix
{
	public class PLGamePlatform
	{
		public class LocalUser
		{
			public string id = "";
			public string userName = "";
		}

		/// <summary>The id every sign-in answers with.</summary>
		public static string TestUserId = "local-player-1";

		public readonly LocalUser user = new LocalUser();
		public bool IsLoggedIn { get; private set; }
		public bool IsDebug { get; private set; }

		public void init(bool debug) { IsDebug = debug; }

		public void signIn(Action onSuccess, Action onFail) {
			user.id = TestUserId;
			user.userName = TestUserId;
			IsLoggedIn = true;
			if (onSuccess != null) onSuccess();
		}

		public void signOut() {
			IsLoggedIn = false;
			user.id = "";
			user.userName = "";
		}
	}
}
