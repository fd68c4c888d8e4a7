// Stand-in for Selberix's Facebook SDK wrapper: init, signIn, signOut, IsLoggedIn, UserId, activateApp.
// Plain: init completes at once; sign-in succeeds at once with a fixed local test user and calls back.
using System;

namespace Selberix
{
	public class PLFacebook
	{
		/// <summary>The id every sign-in answers with.</summary>
		public static string TestUserId = "local-facebook-1";

		public bool IsInitialized { get; private set; }
		public bool IsLoggedIn { get; private set; }
		public string UserId { get; private set; }
		public bool AppActivated { get; private set; }

		public void init(Action onInitComplete, Action<bool> onHideUnity, string authResponse) {
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public void activateApp() { AppActivated = true; }

		public void signIn(Action onSuccess, Action onFail, Action onCancel) {
			UserId = TestUserId;
			IsLoggedIn = true;
			if (onSuccess != null) onSuccess();
		}

		public void signOut() {
			IsLoggedIn = false;
			UserId = null;
		}
	}
}
