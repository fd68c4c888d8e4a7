using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The royal rumble from the lobby: the player's league and its ranks, the rivals to fight, the defender squad.</summary>
public class RumbleTests
{
	/// <summary>
	/// With Screens' Skip(2), the screen taken here is index 0 of the result.
	/// </summary>
	static readonly string[] OpenRumble = { "call LobbyObj.onClickUserBattle", "wait 2", "click Cell_UserBattleMode#2", "wait 3", "screen" };

	static string[] Screens(params string[] lines) { return Screens(false, lines); }

	// the example against the seeded player, or one whose five creatures of five kinds (level 5) are its defender squad
	// (a copy of data/)
	static string[] Screens(bool fiveDefenders, string[] lines)
	{
		int[] kinds = { 1001, 1103, 1403, 1206, 2402 };
		// One creature each for ids 1 to 5. The doubled braces are literal braces in
		// string.Format.
		string five = string.Join(",", kinds.Select((kind, i) =>
			string.Format("[true, {0}, {1}, 5, 0, 3, 0, 0, 0, {{ \"11\": {0} }}, [1], 0, 0, 0, 0, 100]", i + 1, kind)));
		// With Singleline the lazy match spans lines and stops at the first "]" followed by
		// another "]". It replaces the seeded creature list with the five.
		using (var server = new GameServerProcess(user => fiveDefenders ? Regex.Replace(user, @"""Creatures"": \[.*?\]\s*\]", "\"Creatures\": [" + five + "]", RegexOptions.Singleline) : user))
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(OpenRumble).Concat(lines).ToArray());
			// Carriage returns are removed so that the expected "\n" between labels matches
			// whatever line ending the output has.
			return output.Split(new[] { "> screen" }, StringSplitOptions.None).Skip(2).Select(x => x.Replace("\r", "")).ToArray();
		}
	}

	/// <summary>
	/// Opens the first rival's fight and leaves it with a confirm. Each one still counts as a fight
	/// of the day and costs stamina.
	/// </summary>
	static readonly string[] FightAndLeave = { "click Cell_RumbleBattleTarget/BattleBtn#1", "wait 3", "call Popup_RumbleBattleFight.onClickExit", "call Popup_Confirm.onClickConfirm", "wait 2" };

	// the player's five defenders: its power in the ranks; a fight against Garr, placed creature by creature, won for
	// points and medals; the league tabs; the five fights of the day run out
	[Fact]
	public void A_fight_is_won_for_points_and_medals_and_the_fights_of_the_day_run_out()
	{
		// The first fight is won, the next four are left, and a sixth is tried.
		string[] screens = Screens(true, new[] { "click LeagueTab2", "wait 2", "screen", "click LeagueTab1", "wait 2",
			"click Cell_RumbleBattleTarget/BattleBtn#1", "wait 3" }
			.Concat(Enumerable.Range(1, 5).SelectMany(i => new[] { "click CreatureListScroll/Cell_CreatureInfo#" + i, "wait 2" }))
			.Concat(new[] { "screen", "click Popup_RumbleBattleFight/BattleBtn", "wait 60", "screen", "call Popup_RumbleBattleResult.onClickConfirm", "wait 5", "screen" })
			.Concat(Enumerable.Range(0, 4).SelectMany(i => FightAndLeave))
			.Concat(new[] { "click Cell_RumbleBattleTarget/BattleBtn#1", "wait 2", "screen",
				"call Popup_Message.onClickExit", "call Popup_RumbleBattle.onClickExit", "wait 2", "screen" }).ToArray());
		string rumble = screens[0].Substring(screens[0].IndexOf("popup: Popup_RumbleBattle"));
		Assert.Contains("NickLabel: Garr\n  RankLabel: 1200pt", rumble);   // the rivals of league 1 to fight
		Assert.Contains("NickLabel: Hild\n  RankLabel: 900pt", rumble);
		Assert.Contains("NickLabel: Hero\n  RankLabel: 2\n  LevelLabel: Lv 5\n  BattlePointLabel: 6221", rumble);   // the power of the defender squad
		Assert.Contains("TeamBattlePoint: 6,221", rumble);
		Assert.Contains("NickLabel: Ivo\n  RankLabel: 1", screens[1]);   // league 2's ranks
		string fight = screens[2].Substring(screens[2].IndexOf("popup: Popup_RumbleBattleFight"));
		Assert.Contains("TargetNickLabel: Garr", fight);
		Assert.Contains("TargetBattlePointLabel: 2,550", fight);   // both of his creatures shown
		Assert.Contains("BattleBtnLabel: Fight", fight);
		Assert.Contains("scene: GameScene / PlayGameScene", screens[3]);
		string result = screens[3].Substring(screens[3].IndexOf("popup: Popup_RumbleBattleResult"));
		Assert.Contains("ResultLabel: Win", result);
		Assert.Contains("PointLabel: 1,020", result);   // 20 points a win
		string back = screens[4].Substring(screens[4].IndexOf("popup: Popup_RumbleBattle"));
		Assert.Contains("MyPointLabel: 1020pt", back);
		// One of the five fights of the day is used.
		Assert.Contains("DailyCountLabel: [FFFFFF]4[-]/5", back);
		Assert.Contains("STAMINALabel: 28/30", back);   // 2 stamina a fight
		Assert.Contains("MessageLabel: A data error occurred.", screens[5]);   // the sixth fight of the day: refused, nothing taken
		Assert.Contains("DailyCountLabel: [FF0000]0[-]/5", screens[5]);
		// 30 less 2 for each of the five fights.
		Assert.Contains("STAMINALabel: 20/30", screens[5]);
		Assert.DoesNotContain("Popup_RumbleBattleFight", screens[5]);
		Assert.Contains("MEDALLabel: 20", screens[6]);   // 10 medals for the win
	}

	[Fact]
	public void The_player_sees_the_league_ranks_and_sets_a_defender_squad()
	{
		string[] screens = Screens("click SquadCheckBtn", "wait 2", "screen",   // the last of the ranks, Hild: her defender squad
			"click DefenderBtn", "wait 2", "click CreatureListScroll/Cell_CreatureInfo", "wait 1", "screen",
			"click DefenderPickBtn", "wait 2", "screen");
		string rumble = screens[0].Substring(screens[0].IndexOf("popup: Popup_RumbleBattle"));
		Assert.Contains("MyRankLabel: 2", rumble);            // league 1: Garr 1200pt, Hero 1000pt, Hild 900pt
		Assert.Contains("MyPointLabel: 1000pt", rumble);
		Assert.Contains("NickLabel: Hild", rumble);
		Assert.DoesNotContain("Ivo", rumble);                 // league 2
		Assert.Contains("DailyCountLabel: [FFFFFF]5[-]/5", rumble);
		Assert.DoesNotContain("TeamBattlePoint: 600", rumble);   // no defender yet
		string squad = screens[1].Substring(screens[1].IndexOf("popup: Popup_RumbleBattleSquad"));
		Assert.Contains("LevelLabel: Lv 5", squad);           // her one creature
		string defender = screens[2].Substring(screens[2].IndexOf("popup: Popup_RumbleBattleDefender"));
		Assert.Contains("TeamBattlePoint: 600", defender);    // the last of the list (power high first): the Goblin, Lv 1
		Assert.Contains("LevelLabel: Lv 1", defender);
		string back = screens[3].Substring(screens[3].IndexOf("popup: "));
		Assert.StartsWith("popup: Popup_RumbleBattle\n", back.Replace("\r", ""));
		Assert.Contains("TeamBattlePoint: 600", back);
	}

	[Fact]
	public void A_fight_needs_a_full_defender_squad()
	{
		// one defender of the five: the fight is refused before any request
		string[] screens = Screens("click DefenderBtn", "wait 2", "click CreatureListScroll/Cell_CreatureInfo", "click DefenderPickBtn", "wait 2",
			"click Cell_RumbleBattleTarget/BattleBtn#1", "wait 2", "screen");
		string last = screens[1];
		Assert.Contains("popup: Popup_Message", last);
		Assert.Contains("MessageLabel: Set a defender squad of five first.", last);
		Assert.DoesNotContain("Popup_RumbleBattleFight", last);
		// Stamina stays full, since nothing was spent.
		Assert.Contains("STAMINALabel: 30/30", last);
	}
}
