using System;
using System.Linq;
using Xunit;

/// <summary>Stages and battles: from the lobby to the world map, a stage of area 1, the battle, its result, and back.</summary>
public class BattleTests
{
	// the seeded player is at stage 1-3 (4 stamina; a goblin, then the orc boss), with 5,000 gold, 100 cash and 30 stamina
	[Fact]
	public void The_player_wins_stage_1_3_and_the_next_stage_opens()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2",
				"click Area1/MapWidget", "wait 3", "screen",
				"click StageInBtn", "wait 2",
				"click BattleStartBtn", "wait 60", "screen",
				"call Popup_StageResult.onClickHome", "wait 5", "screen",
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area1/MapWidget", "wait 3", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("popup: Popup_StageInfo", screens[2]);
			Assert.Contains("StageNameBg: 1-3 Orc Fort", screens[2]);
			string result = screens[3].Substring(screens[3].IndexOf("popup: Popup_StageResult"));
			Assert.Contains("scene: GameScene / PlayGameScene", screens[3]);
			Assert.Contains("resultLabel: Victory", result);
			Assert.Contains("ExpValueLabel: +40", result);
			Assert.Contains("GoldValueLabel: +200", result);
			Assert.Contains("UILabel: X5", result);              // the clear reward, Iron Ore x5, with the drops
			Assert.Contains("expLabel: +60", result);
			Assert.Contains("scene: GameScene / LobbyScene", screens[4]);
			Assert.Contains("GOLDLabel: 5,200", screens[4]);
			Assert.Contains("CASHLabel: 105", screens[4]);       // all three stars, the first time
			Assert.Contains("STAMINALabel: 26/30", screens[4]);
			Assert.Contains("StageNameBg: 1-4 Orc Gate", screens[5]);
		}
	}

	// stage 1-4 shows in the list but is not open yet: the server refuses it, no stamina is taken and no battle starts
	[Fact]
	public void A_stage_not_yet_open_is_refused()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area1/MapWidget", "wait 3",
				"click Cell_StageInfo/Button", "wait 1", "screen",      // the list's last cell: 1-4
				"click StageInBtn", "wait 2", "click BattleStartBtn", "wait 5", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("StageNameBg: 1-4 Orc Gate", screens[2]);
			Assert.Contains("scene: GameScene / WorldMapScene", screens[3]);
			Assert.Contains("popup: Popup_Message", screens[3]);
			Assert.Contains("MessageLabel: A data error occurred.", screens[3]);
			Assert.Contains("STAMINALabel: 30/30", screens[3]);
		}
	}
}
