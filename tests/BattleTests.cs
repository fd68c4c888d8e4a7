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

	// the map's lobby spot (area 0) is open and takes the player back to the lobby
	[Fact]
	public void The_maps_lobby_spot_returns_to_the_lobby()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "screen", "click Area0/MapWidget", "wait 3", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("ActLabel: Lobby", screens[2]);
			Assert.Contains("NameLabel: Lobby", screens[2]);
			Assert.Contains("scene: GameScene / LobbyScene", screens[3]);
		}
	}

	// the result's buttons (Popup_StageResult.ClickListener): retry enters 1-3 again, next opens 1-4's entry, home the lobby
	[Fact]
	public void The_results_retry_fights_again_next_opens_the_next_stage_and_home_returns()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area1/MapWidget", "wait 3",
				"click StageInBtn", "wait 2", "click BattleStartBtn", "wait 60",
				"click RetryButton", "wait 2", "screen", "click BattleStartBtn", "wait 60", "screen",
				"click NextButton", "wait 2", "screen", "click HomeButton", "wait 5", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("TitleLabel: 1-3", screens[2].Substring(screens[2].IndexOf("popup: Popup_StageEnter")));
			Assert.Contains("Cleared 2 times", screens[3]);
			Assert.Contains("TitleLabel: 1-4", screens[4].Substring(screens[4].IndexOf("popup: Popup_StageEnter")));
			Assert.Contains("scene: GameScene / LobbyScene", screens[5]);
			Assert.Contains("GOLDLabel: 5,400", screens[5]);
			Assert.Contains("STAMINALabel: 22/30", screens[5]);
		}
	}

	// the battle's pause button: paused, the clock and the fight stand still; resume goes on; out returns to the map, no reward
	[Fact]
	public void A_paused_battle_stands_still_resumes_and_can_be_left()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area1/MapWidget", "wait 3",
				"click StageInBtn", "wait 2", "click BattleStartBtn", "wait 5",
				"click StagePause", "wait 30", "screen", "click ResumeBtn", "screen",
				"click StagePause", "click StageStopPopup/ExitBtn", "wait 5", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("popup: StageStopPopup", screens[2]);
			Assert.Contains("timeLabel: 03:00", screens[2]);
			Assert.DoesNotContain("Popup_StageResult", screens[2]);
			Assert.DoesNotContain("popup: StageStopPopup", screens[3]);
			Assert.Contains("timeLabel: 02:59", screens[3]);
			Assert.Contains("scene: GameScene / WorldMapScene", screens[4]);
			Assert.Contains("GOLDLabel: 5,000", screens[4]);
			Assert.Contains("STAMINALabel: 26/30", screens[4]);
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
