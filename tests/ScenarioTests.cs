using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The story: a scenario step due in the lobby (INFO_SCENARIO 1 step 1, talk Scenario_1_1) is read through and saved; a step with a character event shows it.</summary>
public class ScenarioTests
{
	// a second seeded case: the player stands at a later step, [1, 1] by default (data/user.json's is [1, 0], past the prologue with nothing due),
	// and has finished the given guide tutorials (data/user.json's "9", "11");
	// the server stand-in as GameServerProcess starts it, on a copy of data/ with that user.json
	sealed class ServerAtStep : IDisposable
	{
		readonly GameServerProcess server;
		public string Data { get { return server.Data; } }
		public ServerAtStep(string step = "1, 1", string tutorials = "\"9\", \"11\"")
		{
			server = new GameServerProcess(user =>
			{
				Assert.Contains("\"ScenarioData\": [1, 0]", user);
				return user.Replace("\"ScenarioData\": [1, 0]", "\"ScenarioData\": [" + step + "]").Replace("\"Tutorial\": [\"9\", \"11\"]", "\"Tutorial\": [" + tutorials + "]");
			});
		}
		public string Example(params string[] input) { return GameRun.Example(server, input); }
		public string Example(string save, params string[] input) { return GameRun.Example(save, server, input); }
		public void Dispose() { server.Dispose(); }
	}

	// the platform login keeps one account on the server, so a second run logs the same player in again
	static readonly string[] FirstLogin = new[] { "click AgreeButton", "call Intro_Animation.requestDataUser" }.Concat(StartTests.NewGuest.Skip(4)).ToArray();
	static readonly string[] NextLogin = { "click AgreeButton", "call Intro_Animation.requestDataUser", "wait 5", "screen" };

	static string Last(string screen) { return screen.Substring(screen.LastIndexOf("> screen")); }

	[Fact]
	public void The_lobby_talk_is_read_through_and_saved()
	{
		using (var at = new ServerAtStep())
		{
			string screen = at.Example(FirstLogin.Concat(new[] {
				"call ScenarioMaker.SetClickNext", "wait 2", "screen",
				"call ScenarioMaker.SetClickNext", "wait 2", "screen",
				"click FriendBtn", "wait 2", "screen" }).ToArray());   // the save goes with the next call (friend_list)
			string[] parts = screen.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("popup: ScenarioMaker", parts[1]);
			Assert.Contains("commentLabel: Welcome back to the village, [FFDF33]Hero[-].", parts[1]);
			Assert.Contains("commentLabel: The road to the first stage is open. Gather your squad!", parts[2]);
			Assert.DoesNotContain("ScenarioMaker", parts[3]);
			Assert.DoesNotContain("Popup_Prevent", parts[3]);
			Assert.Contains("popup: Popup_Friend", parts[4]);   // the lobby answers again

			string again = Last(at.Example(NextLogin));
			Assert.Contains("scene: GameScene / LobbyScene", again);
			Assert.DoesNotContain("ScenarioMaker", again);
		}
	}

	[Fact]
	public void A_talk_left_unread_is_not_saved_and_the_seeded_player_has_none_due()
	{
		using (var at = new ServerAtStep())
		{
			at.Example(FirstLogin.Concat(new[] { "click FriendBtn", "wait 2" }).ToArray());
			string again = Last(at.Example(NextLogin));
			Assert.Contains("popup: ScenarioMaker", again);
			Assert.Contains("Welcome back to the village", again);
		}
		using (var server = new GameServerProcess())
			Assert.DoesNotContain("ScenarioMaker", Last(GameRun.Example(server, FirstLogin)));
	}

	[Fact]
	public void The_character_event_of_the_players_step_opens_with_its_talk_and_closes_after_it()
	{
		using (var at = new ServerAtStep("1, 28"))   // INFO_SCENARIO 1 step 28: ScenarioCharacterEvent_1_28
		{
			string screen = at.Example(FirstLogin.Concat(new[] { "call ScenarioMaker.SetClickNext", "wait 4", "screen" }).ToArray());
			string[] parts = screen.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("popup: ScenarioCharacterEvent_1_28", parts[1]);
			Assert.Contains("commentLabel: The beast is fleeing into the forest", parts[1]);
			Assert.DoesNotContain("ScenarioCharacterEvent", parts[2]);
			Assert.DoesNotContain("ScenarioMaker", parts[2]);
		}
	}

	[Fact]
	public void A_player_in_the_giant_tutorial_is_guided_to_the_battle_modes_once()
	{
		using (var at = new ServerAtStep("1, 0", "\"9\""))   // INFO_TUTORIAL 11 not finished
		{
			string screen = at.Example(FirstLogin.Concat(new[] { "call ScenarioMaker.SetClickNext", "wait 2", "screen",
				"click BattleBtn", "wait 3", "screen", "call ScenarioMaker.SetClickNext", "wait 2", "screen" }).ToArray());
			string[] parts = screen.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("popup: ScenarioMaker", parts[1]);
			Assert.Contains("commentLabel: Giants roam beyond the village, [FFDF33]Hero[-]. The battle modes lead to them.", parts[1]);
			Assert.Contains("popup: Popup_ScenarioFocus", parts[2]);   // the focus on the lobby's battle button
			Assert.DoesNotContain("ScenarioMaker", parts[2]);
			Assert.Contains("popup: Popup_BattleMode", parts[3]);
			Assert.Contains("popup: ScenarioMaker", parts[3]);         // the guide's last talk
			Assert.DoesNotContain("Popup_ScenarioFocus", parts[3]);
			Assert.DoesNotContain("ScenarioMaker", parts[4]);

			string again = Last(at.Example(NextLogin));                // saved by user_tutorial.php: not guided again
			Assert.Contains("scene: GameScene / LobbyScene", again);
			Assert.DoesNotContain("ScenarioMaker", again);
		}
	}

	// the server offers resource version 1: a zip of the prologue's pictures in its data's resource folder; returns the zip's path
	static string OfferResource(ServerAtStep at)
	{
		Directory.CreateDirectory(Path.Combine(at.Data, "resource"));
		string zipPath = Path.Combine(at.Data, "resource", "1.zip");
		using (var zip = new System.IO.Compression.ZipArchive(File.Create(zipPath), System.IO.Compression.ZipArchiveMode.Create))
		using (var entry = new StreamWriter(zip.CreateEntry("Prologue/Prologue_1_Atlas.txt").Open()))
			entry.Write("the prologue's pictures");
		return zipPath;
	}

	[Fact]
	public void A_resource_download_offered_at_the_start_plays_the_prologue_once()
	{
		string save = Path.Combine(Path.GetTempPath(), "scenario-save-" + Guid.NewGuid().ToString("N"));
		using (var at = new ServerAtStep("1, 0"))
		{
			at.Example(save, FirstLogin);   // nothing to download yet: the design data and their texts come in
			OfferResource(at);   // then the server offers resource version 1
			string[] parts = at.Example(save, "screen", "click ConfirmButton", "wait 2", "screen", "click PassButton", "wait 3",
				"call Intro_Animation.requestDataUser", "wait 5", "screen").Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("MessageLabel: Download 1.0MB of resources?", parts[1]);
			Assert.Contains("[PrologueMaker]", parts[2]);
			Assert.Contains("Long ago, the land was quiet.", parts[2]);
			Assert.Contains("scene: GameScene / LobbyScene", parts[3]);
			Assert.True(File.Exists(Path.Combine(save, "AssetBundle", "Prologue", "Prologue_1_Atlas.txt")));   // unzipped into the phone's storage

			string again = at.Example(save, "screen");   // version 1 is kept: nothing is offered
			Assert.DoesNotContain("Popup_Message", again);
			Assert.DoesNotContain("PrologueMaker", again);
		}
		Directory.Delete(save, true);
	}

	// the offered resource's entry is damaged: the unzip ends in the error message, and the download is offered again at the next start
	[Fact]
	public void A_damaged_resource_download_is_refused_and_offered_again()
	{
		string save = Path.Combine(Path.GetTempPath(), "scenario-save-" + Guid.NewGuid().ToString("N"));
		using (var at = new ServerAtStep("1, 0"))
		{
			at.Example(save, FirstLogin);
			string zipPath = OfferResource(at);
			byte[] bytes = File.ReadAllBytes(zipPath);
			bytes[30 + BitConverter.ToUInt16(bytes, 26) + BitConverter.ToUInt16(bytes, 28)] = 0xFF;   // the entry's first deflate block: a reserved type
			File.WriteAllBytes(zipPath, bytes);
			string[] parts = at.Example(save, "click ConfirmButton", "wait 2", "screen").Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("MessageLabel: A server error occurred.", parts[1]);

			Assert.Contains("MessageLabel: Download 1.0MB of resources?", at.Example(save, "screen"));
		}
		Directory.Delete(save, true);
	}

	[Fact]
	public void The_prologue_battle_of_a_player_at_scenario_0_runs_to_the_lobby_and_is_saved()
	{
		using (var at = new ServerAtStep("0, 0"))   // step 0 starts the battle scene, then each guide waits for its touch
		{
			string[] giantAgain = Enumerable.Repeat(new[] { "click GiantButton", "wait 2" }, 6).SelectMany(x => x).ToArray();   // its touches fill the gauge
			string[] parts = at.Example(FirstLogin.Concat(new[] { "wait 5", "screen",
				"call ScenarioMaker.SetClickNext", "wait 30", "screen", "call ScenarioMaker.SetClickNext", "wait 5", "screen",
				"click FocusPanel/skillButton", "wait 40", "screen", "call ScenarioMaker.SetClickNext", "wait 20", "screen",
				"call ScenarioMaker.SetClickNext", "wait 5", "screen", "click FocusPanel/GiantButton", "wait 25", "screen",
				"call ScenarioMaker.SetClickNext", "wait 5" }).Concat(giantAgain).Concat(new[] { "wait 5", "screen",
				"call ScenarioMaker.SetClickNext", "wait 20", "screen", "call ScenarioMaker.SetClickNext", "wait 20", "screen",
				"click FriendBtn", "wait 3" }).ToArray()).Split(new[] { "> screen" }, StringSplitOptions.None);   // the save goes with friend_list
			Assert.Contains("scene: GameScene / PlayGameScene", parts[2]);
			Assert.Contains("commentLabel: Monsters at the gate! Hold the line, [FFDF33]Hero[-]!", parts[2]);
			Assert.Contains("commentLabel: The fighter's strength is ready. Touch the skill to unleash it!", parts[3]);
			Assert.Contains("popup: Popup_ScenarioFocus", parts[4]);   // on the fighter's skill button
			Assert.Contains("commentLabel: More are coming, and their captain is with them.", parts[5]);   // wave 1 won, wave 2 begun
			Assert.Contains("commentLabel: Our giant has woken. Touch it to call it into battle!", parts[6]);
			Assert.Contains("popup: Popup_ScenarioFocus", parts[7]);   // on the giant button
			Assert.Contains("commentLabel: Their giant answers! Call ours again and stand firm!", parts[8]);   // our giant won wave 2
			Assert.Contains("commentLabel: The captain falls back into the dark.", parts[9]);   // our giant beat theirs
			Assert.Contains("commentLabel: The gate holds. Come, the village awaits you.", parts[10]);
			Assert.Contains("scene: GameScene / LobbyScene", parts[11]);
			Assert.DoesNotContain("ScenarioMaker", parts[11]);

			string again = Last(at.Example(NextLogin));   // saved at [1, 0]: no prologue
			Assert.Contains("scene: GameScene / LobbyScene", again);
			Assert.DoesNotContain("ScenarioMaker", again);
		}
	}
}
