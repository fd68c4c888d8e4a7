/*
 * Each test starts its own GameServerProcess, feeds a list of input steps to GameRun.Example and
 * checks the text after the last "> screen" marker for the scene and label values. NewGuest, the
 * guest login through to the lobby, is also the prefix that ShopTests puts before its own steps.
 */
using System.Linq;
using Xunit;

/// <summary>The start: from IntroScene through login to the lobby, as the example host joins the game.</summary>
public class StartTests
{
	// the README's input: a new guest logs in, chooses a nickname, and reaches the lobby
	public static readonly string[] NewGuest = {
		"click AgreeButton",
		"click PlatformSwichBtn",
		"click GuestLoginBtn",
		"click ConfirmButton",
		"wait 3",
		"type Popup_UserNickName Hero",
		"call Popup_UserNickName.onClickConfirm",
		"call Popup_Confirm.onClickConfirm",
		"wait 5",
		"screen",
	};

	[Fact]
	public void A_new_guest_chooses_a_nickname_and_reaches_the_lobby()
	{
		using (var server = new GameServerProcess())
		{
			string screen = GameRun.Example(server, NewGuest);
			// Only the last screen is checked, so labels from earlier screens cannot satisfy the
			// asserts.
			string lobby = screen.Substring(screen.LastIndexOf("> screen"));
			Assert.Contains("scene: GameScene / LobbyScene", lobby);
			Assert.Contains("UserNickLabel: Hero", lobby);
			Assert.Contains("GOLDLabel: 5,000", lobby);
			Assert.Contains("STAMINALabel: 30/30", lobby);
		}
	}

	[Fact]
	public void An_empty_nickname_is_refused_and_no_request_is_made()
	{
		using (var server = new GameServerProcess())
		{
			// Take(5) keeps the steps up to "wait 3" and drops the "type" step, so the nickname is
			// still empty when it is confirmed.
			string[] input = NewGuest.Take(5).Concat(new[] { "call Popup_UserNickName.onClickConfirm", "call Popup_Confirm.onClickConfirm", "screen" }).ToArray();
			string screen = GameRun.Example(server, input);
			string last = screen.Substring(screen.LastIndexOf("> screen"));
			Assert.Contains("popup: Popup_Message", last);
			Assert.Contains("MessageLabel: Please enter a nickname.", last);
			Assert.Contains("popup: Popup_UserNickName", last);
			Assert.DoesNotContain("LobbyScene", last);
		}
	}

	[Fact]
	public void The_platform_login_signs_in_and_reaches_the_lobby()
	{
		using (var server = new GameServerProcess())
		{
			// Skip(4) drops the four guest-login clicks and keeps "wait 3" and the steps after it.
			string[] input = new[] { "click AgreeButton", "click OsLoginBtn" }.Concat(NewGuest.Skip(4)).ToArray();
			string screen = GameRun.Example(server, input);
			string lobby = screen.Substring(screen.LastIndexOf("> screen"));
			Assert.Contains("scene: GameScene / LobbyScene", lobby);
			Assert.Contains("UserNickLabel: Hero", lobby);
		}
	}
}
