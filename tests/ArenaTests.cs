using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SimpleJSON;
using Xunit;

/// <summary>The arena: its screen (entries left today, the entry price, the draft history), a round against a rival, its result, and back.</summary>
public class ArenaTests
{
	// no arena cell in this client's battle modes (its user battle mode popup is lost): the popup is opened as the lobby would
	static readonly string[] ToTheArena = { "call PopupInstance`1[Popup_Arena].Show", "wait 3" };

	// seven arena knights and three drafts (Popup_Arena's entry condition); the first of the list fights the round
	[Fact]
	public void A_round_against_the_rival_is_won_and_counted()
	{
		string output = RunWithArenaOpen(true, StartTests.NewGuest.Concat(ToTheArena).Concat(new[] {
			"screen",
			"click ArenaInBtn", "wait 3", "click CreatureListScroll/Cell_CreatureInfo", "wait 1", "screen",
			"click BattleBtn", "wait 60", "screen",
			"call Popup_ArenaBattleResult.onClickConfirm", "wait 5" }).Concat(ToTheArena).Concat(new[] { "screen" }).ToArray());
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
		string arena = screens[2].Substring(screens[2].IndexOf("popup: Popup_Arena"));
		Assert.Contains("TitleLabel: Arena", arena);
		Assert.Contains("NowArenaInCountLabel: [FFFFFF]5[-]/5", arena);   // none of the five entries of the day used
		Assert.Contains("PriceLabel: 3", arena);                           // ArenaStamina: 3 stamina
		string battle = screens[3].Substring(screens[3].IndexOf("popup: Popup_ArenaBattle"));
		Assert.Contains("TargetNameLabel: Odo", battle);
		Assert.Contains("RoundLabel: Round 1", battle);
		Assert.Contains("scene: GameScene / PlayGameScene", screens[4]);
		string result = screens[4].Substring(screens[4].IndexOf("popup: Popup_ArenaBattleResult"));
		Assert.Contains("HistoryLabel: 1  Odo  Win", result);
		Assert.Contains("RewardLabel: 10", result);
		Assert.Contains("scene: GameScene / LobbyScene", screens[5]);
		Assert.Contains("NowArenaInCountLabel: [FFFFFF]4[-]/5", screens[5]);
		Assert.Contains("MEDALLabel: 20", screens[5]);
		Assert.Contains("STAMINALabel: 27/30", screens[5]);
	}

	// the arena opens only after its tutorial (12); an entry takes an arena squad of seven, refused before the server is asked;
	// the draft history names the rivals met
	[Fact]
	public void The_arena_is_locked_before_its_tutorial_and_a_short_squad_cannot_enter()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(ToTheArena).Concat(new[] { "screen" }).ToArray());
			Assert.DoesNotContain("Popup_Arena", output.Substring(output.LastIndexOf("> screen")));
		}
		string refused = RunWithArenaOpen(false, StartTests.NewGuest.Concat(ToTheArena).Concat(new[] {
			"click ArenaInBtn", "wait 2", "screen", "click DraftRewardBtn", "wait 2", "screen" }).ToArray());
		string[] screens = refused.Split(new[] { "> screen" }, StringSplitOptions.None);
		Assert.Contains("MessageLabel: The arena squad needs seven creatures.", screens[2]);
		Assert.Contains("NowArenaInCountLabel: [FFFFFF]5[-]/5", screens[2]);
		Assert.Contains("STAMINALabel: 30/30", screens[2]);
		Assert.DoesNotContain("Popup_ArenaBattle", screens[2]);
		string history = screens[3].Substring(screens[3].IndexOf("popup: Popup_ArenaDraftResult"));
		Assert.Contains("HistoryLabel: 1  Odo  Win\n2  Runa  Lose", history.Replace("\r", ""));
	}

	// an entry takes 3 stamina and one of the five entries of the day; a result counts once for the battle entered,
	// a win moves to the next round's rival; the sixth entry is refused for free
	[Fact]
	public void Entries_are_five_a_day_and_a_result_counts_once()
	{
		using (var server = new GameServerProcess())
		{
			JSONNode login = GameRun.Post(server, "game_user/user_login.php", "user_key", "", "user_type", "4");
			string[] me = { "un", login["No"].Value, "token", login["Token"].Value, "creature_team_json", "[]" };
			Func<JSONNode> enter = () => GameRun.Post(server, "game_battle_arena/battle_arena_in.php", me);
			Func<string, JSONNode> result = win => GameRun.Post(server, "game_battle_arena/battle_arena_result.php", me.Concat(new[] { "is_win", win }).ToArray());
			const int noEntry = -40, notEntered = -21;
			Assert.Equal(notEntered, result("1")["rs"].AsInt);
			JSONNode first = enter();
			Assert.Equal("Odo", first["pvp_target"]["Nick"].Value);
			Assert.Equal(27, first["Resource"]["Stamina"].AsInt);
			JSONNode lost = result("0");
			Assert.Equal(1, lost["Arena"]["ArenaData"][1].AsInt);
			Assert.Equal(10, lost["Resource"]["Medal"].AsInt);
			Assert.Equal("Odo", enter()["pvp_target"]["Nick"].Value);
			JSONNode won = result("1");
			Assert.Equal(2, won["Arena"]["ArenaData"][1].AsInt);
			Assert.Equal(20, won["Resource"]["Medal"].AsInt);
			Assert.Equal(notEntered, result("1")["rs"].AsInt);
			Assert.Equal("Runa", enter()["pvp_target"]["Nick"].Value);
			Assert.Equal(4, enter()["Arena"]["ArenaData"][0].AsInt);
			Assert.Equal(5, enter()["Arena"]["ArenaData"][0].AsInt);
			Assert.Equal(noEntry, enter()["rs"].AsInt);
			Assert.Equal(15, GameRun.Post(server, "game_user/user_status.php", me)["Resource"]["Stamina"].AsInt);
			Assert.Equal(20, GameRun.Post(server, "game_user/user_status.php", me)["Resource"]["Medal"].AsInt);
		}
	}

	// the example against a server whose seeded player has done the arena's tutorial and, with creatures, holds ten
	// level 5 creatures: seven arena knights (team 5), three drafts (team 4) (a copy of data/)
	static string RunWithArenaOpen(bool creatures, string[] input)
	{
		string data = Path.Combine(Path.GetTempPath(), "arena-data-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		foreach (string file in Directory.GetFiles(GameRun.DataFolder)) File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
		string path = Path.Combine(data, "user.json"), user = File.ReadAllText(path).Replace("\"Tutorial\": [\"9\", \"11\"]", "\"Tutorial\": [\"9\", \"11\", \"12\"]");
		int[] kinds = { 1001, 1103, 1403, 1206 };
		string ten = string.Join(",", Enumerable.Range(0, 10).Select(i =>
			string.Format("[true, {0}, {1}, 5, 0, 3, 0, 0, 0, {{ \"{2}\": {3} }}, [1], 0, 0, 0, 0, 100]", i + 1, kinds[i % 4], i < 7 ? 5 : 4, i < 7 ? i + 1 : i - 6)));
		if (creatures) user = Regex.Replace(user, @"""Creatures"": \[.*?\]\s*\]", "\"Creatures\": [" + ten + "]", RegexOptions.Singleline);
		File.WriteAllText(path, user);
		try
		{
			using (var server = new GameServerProcess(data))
				return GameRun.Example(server, input);
		}
		finally { Directory.Delete(data, true); }
	}
}
