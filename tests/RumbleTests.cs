using System.Linq;
using Xunit;

/// <summary>The royal rumble from the lobby: the player's league and its ranks, the rivals to fight, the defender squad.</summary>
public class RumbleTests
{
	static readonly string[] OpenRumble = { "call LobbyObj.onClickUserBattle", "wait 2", "click Cell_UserBattleMode#2", "wait 3", "screen" };

	static string[] Screens(params string[] lines)
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(OpenRumble).Concat(lines).ToArray());
			return output.Split(new[] { "> screen" }, System.StringSplitOptions.None).Skip(2).ToArray();
		}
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
			"click BattleBtn", "wait 2", "screen");
		string last = screens[1];
		Assert.Contains("popup: Popup_Message", last);
		Assert.Contains("MessageLabel: Set a defender squad of five first.", last);
		Assert.DoesNotContain("Popup_RumbleBattleFight", last);
		Assert.Contains("STAMINALabel: 30/30", last);
	}
}
