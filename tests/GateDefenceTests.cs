using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Gate defence from the lobby's battle modes: the gate to hold and its reward, the battle, its result, and back.</summary>
public class GateDefenceTests
{
	static readonly string[] ToTheGate = { "call LobbyObj.onClickBattleMode", "wait 2", "click Cell_battleMode#2", "wait 3", "screen" };

	// the seeded player's squad holds gate 1 of 3: its 300 gold, one gate held this week, gate 2 next
	[Fact]
	public void The_first_gate_is_held_for_its_reward_and_the_next_gate_follows()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(ToTheGate).Concat(new[] {
				"click BattleStartBtn", "wait 60", "screen", "call Popup_GateDefenseResult.ClickExitButton", "wait 5", "screen" }).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			string gate = screens[2].Substring(screens[2].IndexOf("popup: Popup_GateDefence"));
			Assert.Contains("GateLabel: 1/3", gate);
			Assert.Contains("WeekCountLabel: Gates held this week: 0", gate);
			Assert.Contains("UILabel: X300", gate);   // gate 1's reward: 300 gold
			Assert.Contains("scene: GameScene / PlayGameScene", screens[3]);
			Assert.Contains("popup: Popup_GateDefenseResult", screens[3]);
			string back = screens[4].Substring(screens[4].IndexOf("popup: Popup_GateDefence"));
			Assert.Contains("scene: GameScene / LobbyScene", screens[4]);
			Assert.Contains("GateLabel: 2/3", back);
			Assert.Contains("WeekCountLabel: Gates held this week: 1", back);
			Assert.Contains("UILabel: X5", back);     // gate 2's reward: 5 cash
			Assert.Contains("GOLDLabel: 5,300", back);
		}
	}

	// a player with no creature in the squad: the battle is refused before the server is asked
	[Fact]
	public void An_empty_squad_cannot_defend_the_gate()
	{
		using (var server = new GameServerProcess(user => string.Join("{}", user.Split(new[] { "{ \"0\": 1 }", "{ \"0\": 2 }", "{ \"0\": 3 }" }, StringSplitOptions.None))))
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(ToTheGate).Concat(new[] { "click BattleStartBtn", "wait 2", "screen" }).ToArray());
			string last = output.Substring(output.LastIndexOf("> screen"));
			Assert.Contains("MessageLabel: The squad needs a creature.", last);
			Assert.Contains("GateLabel: 1/3", last);
			Assert.DoesNotContain("PlayGameScene", last);
		}
	}
}
