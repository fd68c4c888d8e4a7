using System;
using System.IO;
using SimpleJSON;
using UnityEngine;
using Xunit;

/// <summary>The rules the start rests on: the client's encrypted requests and replies, the server's error codes, and an API it has no handler for.</summary>
public class ServerReplyTests
{
	[Fact]
	public void Replies_are_decrypted_and_an_error_code_reaches_its_message_popup()
	{
		using (var server = new GameServerProcess())
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
			// A new folder under the temp path for each run, so no save from an earlier run is
			// read. "N" writes the Guid as 32 hex digits without dashes.
			EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-save-" + Guid.NewGuid().ToString("N"));
			EngineHost.ResourcesPath = GameRun.DataFolder;
			Program.SetUpHost();
			UnityEngine.SceneManagement.SceneManager.LoadScene("IntroScene");
			EngineHost.Run(1f);

			// the request goes out encrypted and the server's encrypted reply comes back readable
			JSONNode reply = null;
			SingleInstance<NetworkManager>.Instance.requestApi("gamedata/check_version.php", null, data => reply = data);
			// The result of RunUntil is asserted, so a reply that never arrives fails the test
			// after 30 seconds.
			Assert.True(EngineHost.RunUntil(() => reply != null, 30f));
			Assert.Equal(0, reply["rs"].AsInt);
			Assert.True(reply["ti"].AsDouble > 0);

			// an API the server has no handler for answers an error, never an empty success: no callback, the data-error message
			bool called = false;
			SingleInstance<NetworkManager>.Instance.requestApi("game_user/user_unknown.php", null, data => called = true);
			// Nothing signals a callback that never comes, so the test waits a fixed 3 seconds
			// before checking that it stayed unset.
			EngineHost.Run(3f);
			Assert.False(called);
			Assert.Equal(SingleInstance<StringManager>.Instance.getString("MessageDataError"), PopupInstance<Popup_Message>.Popup().MessageLabel.text);

			// a call that needs a login answers rs -3: no callback, the token message instead
			SingleInstance<NetworkManager>.Instance.requestApi("game_user/user_status.php", null, data => called = true);
			// The flag called is reused. It was false at the check above, so true here means a
			// callback came after that check.
			EngineHost.Run(3f);
			Assert.False(called);
			Popup_Message popup = PopupInstance<Popup_Message>.Popup();
			Assert.True(popup.gameObject.activeInHierarchy);
			Assert.Equal(SingleInstance<StringManager>.Instance.getString("MessageUserTokenError"), popup.MessageLabel.text);
			EngineHost.Reset();
		}
	}
}
