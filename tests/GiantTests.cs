using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The giant battle: from the lobby's battle modes to the giant, three squads against it, its result, and back;
/// the player's own giants: bought, selected and upgraded from the lobby's giant card.</summary>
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
		// Cut from the popup on, so the lobby's own labels don't count.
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
		// 30 less the price of 5 shown before the battle.
		Assert.Contains("STAMINALabel: 25/30", screens[4]);
		// A fallen giant refuses the next start, and no stamina is taken: still 25.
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

	// a player with 150 giant points who has had the giant tutorial: buys Brom (50), makes him the giant that fights, raises
	// his skill to the highest upgrade (10 + 20 + 30) and his passive twice (10 + 20); the third passive upgrade is short
	[Fact]
	public void The_player_buys_selects_and_upgrades_a_giant()
	{
		// Tutorial "7" is listed as done so the giant tutorial does not run. Each Replace needs
		// its text exactly as it stands in data/user.json.
		string output = RunWithPlayer(user => user.Replace("\"GiantPoint\": 0", "\"GiantPoint\": 150").Replace("\"Tutorial\": [", "\"Tutorial\": [\"7\", "),
			StartTests.NewGuest.Concat(new[] {
			"click GiantInfo", "wait 2", "screen",
			"click GiantBuyButton#2", "call Popup_Confirm.onClickConfirm", "wait 2", "click GiantSelectButton", "wait 2",
			"click GiantButton#2", "wait 2", "click SKILL/Button", "click SkillUpgrade", "click SkillUpgrade", "click SkillUpgrade", "click SkillUpgrade", "screen",
			"call Popup_Message.onClickExit", "click PASSIVE/Button", "click SkillUpgrade", "click SkillUpgrade", "click SkillUpgrade", "screen",
			"call Popup_Message.onClickExit", "call Popup_GiantInfo.onClickExit", "wait 2", "screen",
			"call Popup_GiantSelect.onClickExit", "wait 2", "screen" }).ToArray());
		// Skip(2) drops the text before the first screen and the lobby's screen, so screens[0] is
		// the giant card's.
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None).Skip(2).ToArray();
		Assert.Contains("GiantNeedPieceLabel: 50", screens[0]);
		Assert.Contains("GIANT_PIECELabel: 150", screens[0]);
		string info = screens[1].Substring(screens[1].IndexOf("popup: Popup_GiantInfo"));
		Assert.Contains("GiantNameLabel: Brom", info);
		Assert.Contains("GiantSkillNameLabel: Tidal Wave", info);
		// Four SkillUpgrade clicks: three reach Upgrade 3, and the fourth gets the highest-upgrade
		// message.
		Assert.Contains("SkillUpgradeLabel: Upgrade 3", info);
		Assert.Contains("MessageLabel: This skill is at its highest upgrade.", info);
		// 150 - 50 for Brom = 100; the skill's 10 + 20 + 30 = 60 leaves 40.
		Assert.Contains("GIANT_PIECELabel: 40", info);                 // 100 less what is being spent
		// The passive's 10 + 20 leaves 10, short of its third upgrade.
		Assert.Contains("MessageLabel: Not enough items.", screens[2]);
		Assert.Contains("GiantSkillNameLabel: Salt Blood", screens[2]);
		string select = screens[3].Substring(screens[3].IndexOf("popup: "));
		Assert.DoesNotContain("Popup_GiantInfo", select);               // closed on the server's answer
		// 40 - 30 for the passive = 10.
		Assert.Contains("GIANT_PIECELabel: 10", select);
		Assert.Contains("GiantNameLabel: Brom", screens[4]);            // the lobby's giant card
		Assert.DoesNotContain("Stein", screens[4]);
	}

	// a giant of 90,000 battle points (720,000 hp, its creature's hp rate being 8) outlasts the squads: the lobby shows
	// the hp it has left, and the next battle starts there
	[Fact]
	public void A_giant_left_standing_keeps_its_hp_for_the_next_battle()
	{
		string output = RunWithNineCreatures(StartTests.NewGuest.Concat(ToTheGiant).Concat(new[] {
			"click BattleStartBtn", "wait 200", "call Popup_GiantBattleResult.ClickExitButton", "wait 5", "screen",
			"click BattleStartBtn", "wait 200", "screen" }).ToArray(), giant => giant.Replace("\"BattlePoint\": 900,", "\"BattlePoint\": 90000,"));
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None).Skip(2).ToArray();
		// Pinned to /720000 (90,000 × 8). Any other maximum leaves the group empty, and int.Parse
		// throws.
		int left = int.Parse(Regex.Match(screens[0], @"TargetGiantHpLabel: (\d+)/720000").Groups[1].Value);
		Assert.InRange(left, 1, 719999);
		Assert.Contains("STAMINALabel: 25/30", screens[0]);
		Assert.Contains("giantHpRightLabel: 720000", screens[1]);
		int damage = 720000 - left;   // each battle does about the same: well under the hp left, not under a full giant's
		// Worked: 600,000 left after the first battle means 120,000 done. The second must then
		// leave at most 600,000 - 60,000 = 540,000.
		Assert.InRange(int.Parse(Regex.Match(screens[1], @"giantHpLeftLabel: (\d+)").Groups[1].Value), 0, left - damage / 2);
	}

	// the example against a server whose seeded player holds nine level 5 creatures in three full squads
	static string RunWithNineCreatures(string[] input, Func<string, string> giant = null)
	{
		int[] kinds = { 1001, 1103, 1403, 1206 };
		// Creature i: id i + 1, a kind cycling through four, level 5, and a map { squad: slot }
		// with squad i / 3 and slot i % 3 + 1. Three in a row of a four-cycle never repeat, so no
		// squad holds two of a kind. For example, i = 4 gives id 5, kind 1001, { "1": 2 }.
		string creatures = string.Join(",", Enumerable.Range(0, 9).Select(i =>
			string.Format("[true, {0}, {1}, 5, 0, 3, 0, 0, 0, {{ \"{2}\": {3} }}, [1], 0, 0, 0, 0, 100]", i + 1, kinds[i % 4], i / 3, i % 3 + 1)));
		// The lazy match ends at the first ] followed, past whitespace, by another ]. That is the
		// Creatures list's close, as long as no row inside holds such a pair.
		return RunWithPlayer(user => Regex.Replace(user, @"""Creatures"": \[.*?\]\s*\]", "\"Creatures\": [" + creatures + "]", RegexOptions.Singleline), input, giant);
	}

	// the example against a server whose seeded player is data/user.json changed so, and its giant data/giant.json (a copy of data/)
	internal static string RunWithPlayer(Func<string, string> player, string[] input, Func<string, string> giant = null)
	{
		// giant.json is changed only when an edit is given.
		using (var server = new GameServerProcess(data => { GameRun.Edit(data, "user.json", player); if (giant != null) GameRun.Edit(data, "giant.json", giant); }))
			return GameRun.Example(server, input);
	}
}
