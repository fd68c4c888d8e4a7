using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SimpleJSON;
using Xunit;

/// <summary>The giant battle: from the lobby's battle modes to the giant, three squads against it, its result, and back.</summary>
public class GiantTests
{
	static readonly string[] ToTheGiant = { "call LobbyObj.onClickBattleMode", "wait 2", "click Cell_battleMode#1", "wait 3" };

	// the giant battle takes three full squads of different creatures (Popup_GiantBattle: nine); this player has them, at level 5
	[Fact]
	public void Three_squads_bring_the_giant_down_and_it_stays_down()
	{
		string output = RunWithNineCreatures(StartTests.NewGuest.Concat(ToTheGiant).Concat(new[] {
			"screen",
			"click BattleStartBtn", "wait 60", "screen",
			"call Popup_GiantBattleResult.ClickExitButton", "wait 5", "screen",
			"click BattleStartBtn", "wait 2", "screen",
		}).ToArray());
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
		string giant = screens[2].Substring(screens[2].IndexOf("popup: Popup_GiantBattle"));
		Assert.Contains("Label_GiantName: Stein", giant);
		Assert.Contains("TargetGiantHpLabel: 7200/7200", giant);
		Assert.Contains("PriceLabel: 5", giant);
		Assert.Contains("UILabel: X10", giant);              // the kill reward: 10 garnets, 30 giant points
		string result = screens[3].Substring(screens[3].IndexOf("popup: Popup_GiantBattleResult"));
		Assert.Contains("scene: GameScene / PlayGameScene", screens[3]);
		Assert.Contains("giantHpLeftLabel: 0", result);
		Assert.Contains("rewardGiantValueLabel: 102", result);   // 72 for 7,200 damage, 30 for the kill
		Assert.Contains("rewardGarnetValueLabel: 10", result);
		Assert.Contains("scene: GameScene / LobbyScene", screens[4]);
		Assert.Contains("TargetGiantHpLabel: 0/7200", screens[4]);
		Assert.Contains("STAMINALabel: 25/30", screens[4]);
		Assert.Contains("MessageLabel: The giant has fallen.", screens[5]);
		Assert.Contains("STAMINALabel: 25/30", screens[5]);
	}

	// the seeded player has one squad: the giant shows, but the battle is refused before anything is asked of the server
	[Fact]
	public void Without_three_squads_the_battle_is_refused()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(ToTheGiant).Concat(new[] { "click BattleStartBtn", "wait 2", "screen" }).ToArray());
			string last = output.Substring(output.LastIndexOf("> screen"));
			Assert.Contains("popup: Popup_GiantBattle", last);
			Assert.Contains("MessageLabel: Every squad needs a creature.", last);
			Assert.Contains("STAMINALabel: 30/30", last);
			Assert.DoesNotContain("PlayGameScene", last);
		}
	}

	[Fact]
	public void The_end_counts_once_for_a_battle_entered_and_never_heals_the_giant()
	{
		using (var server = new GameServerProcess())
		{
			JSONNode login = GameRun.Post(server, "game_user/user_login.php", "user_key", "", "user_type", "4");
			string[] me = { "un", login["No"].Value, "token", login["Token"].Value };
			Func<string, string[], JSONNode> post = (api, p) => GameRun.Post(server, api, me.Concat(p).ToArray());
			Func<JSONNode> enter = () => post("game_battle_giant/battle_giant_battle.php", new[] { "buff_list", "[]" });
			Func<string, JSONNode> end = hp => post("game_battle_giant/battle_giant_end.php", new[] { "giant_now_hp", hp, "stage_datas", "{}" });
			const int notEntered = -21, gone = -30, noStamina = 4;
			Assert.Equal(7200, login["BattleGiant"]["giant_now_hp"].AsInt);

			Assert.Equal(notEntered, end("0")["rs"].AsInt);
			JSONNode battle = enter();
			Assert.Equal(25, battle["Resource"]["Stamina"].AsInt);
			Assert.Equal(901, battle["stage"]["stages"][0][0][2].AsInt);
			Assert.Equal(-1, battle["stage"]["stages"][0][0][5].AsInt);       // at full hp
			JSONNode hit = end("5000");
			Assert.Equal(22, hit["Resource"]["GiantPoint"].AsInt);              // 2,200 damage
			Assert.Equal(0, hit["Resource"]["Garnet"].AsInt);
			Assert.Equal(notEntered, end("0")["rs"].AsInt);                      // once

			Assert.Equal(5000, enter()["stage"]["stages"][0][0][5].AsInt);      // the next battle starts at the hp left
			JSONNode healed = end("9999");
			Assert.Equal(5000, healed["BattleGiant"]["giant_now_hp"].AsInt);
			Assert.Equal(22, healed["Resource"]["GiantPoint"].AsInt);

			enter();
			JSONNode killed = end("0");
			Assert.Equal(102, killed["Resource"]["GiantPoint"].AsInt);          // 50 for 5,000 damage, 30 for the kill
			Assert.Equal(10, killed["Resource"]["Garnet"].AsInt);
			JSONNode refused = enter();
			Assert.Equal(gone, refused["rs"].AsInt);
			Assert.Equal(15, post("game_user/user_status.php", new string[0])["Resource"]["Stamina"].AsInt);   // three entries of 5, none for the refusal
			Assert.NotEqual(noStamina, refused["rs"].AsInt);
		}
	}

	// the example against a server whose seeded player holds nine level 5 creatures in three full squads (a copy of data/)
	static string RunWithNineCreatures(string[] input)
	{
		string data = Path.Combine(Path.GetTempPath(), "giant-data-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		foreach (string file in Directory.GetFiles(GameRun.DataFolder)) File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
		int[] kinds = { 1001, 1103, 1403, 1206 };
		string creatures = string.Join(",", Enumerable.Range(0, 9).Select(i =>
			string.Format("[true, {0}, {1}, 5, 0, 3, 0, 0, 0, {{ \"{2}\": {3} }}, [1], 0, 0, 0, 0, 100]", i + 1, kinds[i % 4], i / 3, i % 3 + 1)));
		string user = File.ReadAllText(Path.Combine(data, "user.json"));
		File.WriteAllText(Path.Combine(data, "user.json"), Regex.Replace(user, @"""Creatures"": \[.*?\]\s*\]", "\"Creatures\": [" + creatures + "]", RegexOptions.Singleline));
		try
		{
			using (var server = new GameServerProcess(data))
				return GameRun.Example(server, input);
		}
		finally { Directory.Delete(data, true); }
	}
}
