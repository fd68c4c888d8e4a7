using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Gate defence from the lobby's battle modes: the gate to hold and its reward, the battle, its result, and back.</summary>
public class GateDefenceTests
{
	static readonly string[] ToTheGate = { "call LobbyObj.onClickBattleMode", "wait 2", "click Cell_battleMode#2", "wait 3", "screen" };

	// a run of gates in one go: gates 1 and 2 held (300 gold, 5 cash, two gates held this week), gate 3 made far too strong
	// and lost: the result lists the two gates held, gate 3 gives nothing and stays the gate to fight
	[Fact]
	public void A_run_goes_on_through_the_gates_held_and_ends_at_the_gate_lost()
	{
		// Replace changes every row with this exact text, so the text must belong only to the gate
		// meant. Its last number goes from 500 to 30000.
		string output = GateRun("'[2402,1206,2402,1206]', 500)", "'[2402,1206,2402,1206]', 30000)");
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
		// Cut from the popup on, so the lobby's labels behind it don't match. If the popup is
		// missing, IndexOf gives -1 and Substring throws.
		string gate = screens[2].Substring(screens[2].IndexOf("popup: Popup_GateDefence"));
		Assert.Contains("GateLabel: 1/3", gate);
		Assert.Contains("WeekCountLabel: Gates held this week: 0", gate);
		Assert.Contains("UILabel: X300", gate);   // gate 1's reward: 300 gold
		string result = screens[3].Substring(screens[3].IndexOf("popup: Popup_GateDefenseResult"));
		Assert.Contains("UILabel: X300", result);
		Assert.Contains("UILabel: X5", result);   // gate 2's reward: 5 cash
		Assert.DoesNotContain("UILabel: X2", result);   // gate 3's, not held
		string back = screens[4].Substring(screens[4].IndexOf("popup: Popup_GateDefence"));
		Assert.Contains("scene: GameScene / LobbyScene", screens[4]);
		Assert.Contains("GateLabel: 3/3", back);
		Assert.Contains("WeekCountLabel: Gates held this week: 2", back);
		// 5,000 + 300 from gate 1; the cash 105 is 100 + 5 from gate 2.
		Assert.Contains("GOLDLabel: 5,300", back);
		Assert.Contains("CASHLabel: 105", back);
	}

	// gate 1 made far too strong and lost: no reward listed or given, not counted, gate 1 stays
	[Fact]
	public void A_lost_gate_gives_nothing_and_stays_the_gate_to_fight()
	{
		// The same kind of change hits gate 1's row: 300 to 30000.
		string output = GateRun("'[1206,1206,1206,1206]', 300)", "'[1206,1206,1206,1206]', 30000)");
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
		string result = screens[3].Substring(screens[3].IndexOf("popup: Popup_GateDefenseResult"));
		Assert.Contains("RewardLabel: No reward.", result);
		Assert.DoesNotContain("UILabel: X", result);
		string back = screens[4].Substring(screens[4].IndexOf("popup: Popup_GateDefence"));
		Assert.Contains("GateLabel: 1/3", back);
		Assert.Contains("WeekCountLabel: Gates held this week: 0", back);
		Assert.Contains("GOLDLabel: 5,000", back);
	}

	// the gate defence from the start, with one gate's row of data/info_db_2_gate.sql changed: the run and back to the lobby
	static string GateRun(string gateRow, string changedRow)
	{
		using (var server = new GameServerProcess(data => GameRun.Edit(data, "info_db_2_gate.sql", gates => gates.Replace(gateRow, changedRow))))
			return GameRun.Example(server, StartTests.NewGuest.Concat(ToTheGate).Concat(new[] {
				"click BattleStartBtn", "wait 200", "screen", "call Popup_GateDefenseResult.ClickExitButton", "wait 5", "screen" }).ToArray());
	}

	// a player with no creature in the squad: the battle is refused before the server is asked
	[Fact]
	public void An_empty_squad_cannot_defend_the_gate()
	{
		// Split on the three squad maps and joined with "{}": each { "0": n } becomes {}, so no
		// creature is left in a squad.
		using (var server = new GameServerProcess(user => string.Join("{}", user.Split(new[] { "{ \"0\": 1 }", "{ \"0\": 2 }", "{ \"0\": 3 }" }, StringSplitOptions.None))))
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(ToTheGate).Concat(new[] { "click BattleStartBtn", "wait 2", "screen" }).ToArray());
			// Only the last screen, after the refused start.
			string last = output.Substring(output.LastIndexOf("> screen"));
			Assert.Contains("MessageLabel: The squad needs a creature.", last);
			Assert.Contains("GateLabel: 1/3", last);
			Assert.DoesNotContain("PlayGameScene", last);
		}
	}
}
