/*
 * Runs the example host against a fresh game server for each scripted list of input lines and
 * checks the text it printed for friend and chat screens. Screens prefixes the new-guest steps, so
 * each script starts in the lobby. It returns the part of the output belonging to each "screen"
 * command. The last test does not use Screens: it also opens a raw TCP connection to the server's
 * port, joins the chat as a second player and sends it messages.
 */
using System.Linq;
using Xunit;

/// <summary>Friends (Popup_Friend, a friend's lobby) and chat (Popup_Chat over the chat socket), from the lobby.</summary>
public class FriendTests
{
	// what each "screen" of the input printed, in order (the lobby's is the first)
	static string[] Screens(params string[] input)
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(input).ToArray());
			// Skip(1) drops what came before the first marker, and each remaining part is cut at
			// the next "\n> " prompt echo. For example, "pre> screen\nA\n> click B> screen\nC"
			// gives "\nA" and "\nC".
			return output.Split(new[] { "> screen" }, System.StringSplitOptions.None).Skip(1).Select(s => s.Split(new[] { "\n> " }, System.StringSplitOptions.None)[0]).ToArray();
		}
	}

	[Fact]
	public void The_player_accepts_a_friend_visits_the_friends_lobby_and_comes_back()
	{
		// The screens here are indexed 1 for the opened popup, 2 after accepting a request, 3 in
		// the visited lobby and 4 after both exits.
		string[] screens = Screens("click FriendBtn", "screen",
			"click TabFriendSign", "click Accept", "call Popup_Confirm.onClickConfirm", "click TabFriendGame", "screen",
			"click Visit", "wait 2", "screen",
			"click ExitBtn", "wait 2", "click ExitBtn", "wait 2", "screen");
		Assert.Contains("popup: Popup_Friend", screens[1]);
		Assert.Contains("Label_FriendCount: Friends 2/30", screens[1]);
		Assert.Contains("LabelNickName: Aria", screens[1]);
		Assert.DoesNotContain("LabelNickName: Cyra", screens[1]);
		// Accepting Cyra's request raises the count from 2 to 3 and adds her to the game tab.
		Assert.Contains("Label_FriendCount: Friends 3/30", screens[2]);
		Assert.Contains("LabelNickName: Cyra", screens[2]);
		Assert.Contains("scene: GameScene / FriendLobbyScene", screens[3]);
		Assert.Contains("UserNickLabel: Cyra", screens[3]);
		Assert.Contains("scene: GameScene / LobbyScene", screens[4]);
		Assert.Contains("UserNickLabel: Hero", screens[4]);
		// Leaving through two ExitBtn clicks returns to the player's own lobby with the friend
		// popup closed.
		Assert.DoesNotContain("Popup_Friend", screens[4]);
	}

	[Fact]
	public void A_chat_message_comes_back_into_the_list_and_the_channel_changes()
	{
		// The same ChannelButton flow runs twice, once with a valid number and once with "abc".
		string[] screens = Screens("click ChatBtn", "screen",
			"type Popup_Chat Hello there", "call Popup_Chat.InputEnter", "wait 1", "screen",
			"click ChannelButton", "type Popup_ChannelChange 7", "click ButtonOk", "wait 1", "screen",
			"click ChannelButton", "type Popup_ChannelChange abc", "click ButtonOk", "wait 1", "screen");
		Assert.Contains("ChannelLabel: Channel 1", screens[1]);
		Assert.Contains("_nickLabel: Hero :", screens[2]);
		Assert.Contains("_textLabel: Hello there", screens[2]);
		Assert.Contains("ChannelLabel: Channel 7", screens[3]);
		// After the move to channel 7, the earlier message no longer shows in the list.
		Assert.DoesNotContain("Hello there", screens[3]);
		// a channel that is not a number 1..999 is refused: the player stays where they were
		Assert.Contains("Enter a channel number from 1 to 999.", screens[4]);
		Assert.Contains("ChannelLabel: Channel 7", screens[4]);
	}

	[Fact]
	public void Medals_go_once_a_day_and_friend_requests_are_limited_a_day()
	{
		// The second MedalAllBtn click is refused because every friend already got a medal that
		// day.
		string[] screens = Screens("click FriendBtn", "click Medal", "click MedalAllBtn", "screen", "click MedalAllBtn", "screen",
			"click TabFriendRecommand",
			"click Request", "call Popup_Confirm.onClickConfirm", "click Request", "call Popup_Confirm.onClickConfirm", "click Request", "call Popup_Confirm.onClickConfirm",
			"click TabFriendSign", "click TabRequestWait", "click Delete", "call Popup_Confirm.onClickConfirm",
			"click TabFriendRecommand", "click Request", "call Popup_Confirm.onClickConfirm", "screen",
			"click TabFriendSign", "click TabRequestWait", "screen");
		Assert.Contains("You gave a medal to all your friends.", screens[1]);
		Assert.Contains("There is no friend to give a medal to.", screens[2]);
		// three requests sent, one taken back (Dorn): a fourth the same day is refused
		Assert.Contains("You can send up to 3 friend requests a day.", screens[3]);
		Assert.Contains("LabelNickName: Dorn", screens[3]);
		// The request-wait tab lists only the requests still out once Dorn's has been deleted.
		Assert.Contains("LabelNickName: Fenna", screens[4]);
		Assert.Contains("LabelNickName: Elwin", screens[4]);
		Assert.DoesNotContain("LabelNickName: Dorn", screens[4]);
	}

	[Fact]
	public void Another_players_chat_line_shows_as_a_notice_in_the_lobby_and_touching_it_opens_the_chat()
	{
		string save = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-save-" + System.Guid.NewGuid().ToString("N"));
		using (var server = new GameServerProcess())
		using (var other = new System.Net.Sockets.TcpClient("127.0.0.1", new System.Uri(server.Url).Port))   // another player on the chat, in channel 1
		using (var example = GameRun.Mono("Example.exe", "--server " + server.Url + " --data \"" + GameRun.DataFolder + "\" --save \"" + save + "\""))
		{
			var talk = new System.IO.StreamWriter(other.GetStream()) { AutoFlush = true };
			talk.WriteLine("[\"join\",{\"user_no\":\"9\",\"user_nick\":\"Cyra\"}]");
			foreach (string line in StartTests.NewGuest) example.StandardInput.WriteLine(line);
			example.StandardInput.Flush();
			// This reads up to the new guest's first "> screen" line, so those lines are gone from
			// the output before the later split.
			while (!example.StandardOutput.ReadLine().StartsWith("> screen")) { }   // in the lobby, the chat connected
			// The 300 ms pause gives each message time to reach the host before its "wait 1" lets
			// the lobby run.
			for (int i = 0; i < 3; i++)   // the other player talks while the player's lobby runs
			{
				talk.WriteLine("[\"msg\",{\"msg\":\"Anyone for a raid?\"}]");
				System.Threading.Thread.Sleep(300);
				example.StandardInput.WriteLine("wait 1");
				example.StandardInput.Flush();
			}
			foreach (string line in new[] { "screen", "click ChatNoti/textButton", "wait 1", "screen" }) example.StandardInput.WriteLine(line);
			example.StandardInput.Close();
			// The first part is what follows the lobby's marker already read, so the parts at 1
			// and 2 belong to the two screens sent here.
			string[] screens = example.StandardOutput.ReadToEnd().Split(new[] { "> screen" }, System.StringSplitOptions.None);
			example.WaitForExit();
			// The save folder is removed before the asserts, so a failing assertion does not leave
			// it behind.
			System.IO.Directory.Delete(save, true);
			Assert.Contains("textLabel: Cyra : Anyone for a raid?", screens[1]);
			Assert.DoesNotContain("popup: Popup_Chat", screens[1]);
			Assert.Contains("popup: Popup_Chat", screens[2]);
			Assert.Contains("_nickLabel: Cyra :", screens[2]);
		}
	}
}
