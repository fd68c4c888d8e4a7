using System;
using System.IO;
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
			// screens[2] is this input's first screen, as in the other tests.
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
			// 5,000 + 200 won.
			Assert.Contains("GOLDLabel: 5,200", screens[4]);
			// 100 + 5.
			Assert.Contains("CASHLabel: 105", screens[4]);       // all three stars, the first time
			// 1-3 costs 4 stamina: 30 - 4 = 26.
			Assert.Contains("STAMINALabel: 26/30", screens[4]);
			Assert.Contains("StageNameBg: 1-4 Orc Gate", screens[5]);
		}
	}

	// the map's lobby spot (area 0) is open and takes the player back to the lobby; a battle after it still returns home
	[Fact]
	public void The_maps_lobby_spot_returns_to_the_lobby()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "screen", "click Area0/MapWidget", "wait 3", "screen",
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area1/MapWidget", "wait 3", "click StageInBtn", "wait 2",
				"click BattleStartBtn", "wait 60", "call Popup_StageResult.onClickHome", "wait 5", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("ActLabel: Lobby", screens[2]);
			Assert.Contains("NameLabel: Lobby", screens[2]);
			Assert.Contains("scene: GameScene / LobbyScene", screens[3]);
			Assert.Contains("scene: GameScene / LobbyScene", screens[4]);   // the lobby stands twice in the scene list
			// One win of 1-3: 5,000 + 200.
			Assert.Contains("GOLDLabel: 5,200", screens[4]);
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
			// The retry's win is the second clear of 1-3.
			Assert.Contains("Cleared 2 times", screens[3]);
			Assert.Contains("TitleLabel: 1-4", screens[4].Substring(screens[4].IndexOf("popup: Popup_StageEnter")));
			Assert.Contains("scene: GameScene / LobbyScene", screens[5]);
			// Two wins of 1-3 give 5,000 + 2 × 200 = 5,400 gold and 30 - 2 × 4 = 22 stamina.
			// Opening 1-4's entry takes nothing.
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
			// Thirty seconds paused leave the clock where the pause found it.
			Assert.Contains("timeLabel: 03:00", screens[2]);
			Assert.DoesNotContain("Popup_StageResult", screens[2]);
			Assert.DoesNotContain("popup: StageStopPopup", screens[3]);
			Assert.Contains("timeLabel: 02:59", screens[3]);
			Assert.Contains("scene: GameScene / WorldMapScene", screens[4]);
			// Left through the pause there is no gold, but the entry's 4 stamina are gone.
			Assert.Contains("GOLDLabel: 5,000", screens[4]);
			Assert.Contains("STAMINALabel: 26/30", screens[4]);
		}
	}

	// the server stand-in on a copy of data/ whose seeded player (user.json) is changed, each from into its to
	static GameServerProcess ServerWith(params string[] fromTo)
	{
		return new GameServerProcess(user =>
		{
			// fromTo holds pairs, so an odd count throws on fromTo[i + 1]. Each pair works on the
			// text the earlier pairs left. The assert fails the test at once if the seeded file no
			// longer holds a from.
			for (int i = 0; i < fromTo.Length; i += 2)
			{
				Assert.Contains(fromTo[i], user);
				user = user.Replace(fromTo[i], fromTo[i + 1]);
			}
			return user;
		});
	}

	// the entry's team tabs: team 2 (the goblin alone) is rated from its own power and is the one that fights
	[Fact]
	public void The_team_chosen_in_the_stage_entry_is_rated_and_fights()
	{
		// Creature 4 (kind 1206) gets { "1": 1 }, the TeamTab2 team, where it stands alone.
		using (var at = ServerWith("[true, 4, 1206, 1, 0, 1, 0, 0, 0, {}", "[true, 4, 1206, 1, 0, 1, 0, 0, 0, { \"1\": 1 }"))
		{
			string output = GameRun.Example(at, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area1/MapWidget", "wait 3",
				"click StageInBtn", "wait 2", "screen", "click TeamTab2", "screen", "click BattleStartBtn", "wait 60", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			// The default team's power first, then the goblin's alone; the weaker team gets the
			// harder rating.
			Assert.Contains("TeamBattlePoint: 3,500", screens[2]);
			Assert.Contains("StageLevelLabel: Fair", screens[2]);
			Assert.Contains("TeamBattlePoint: 600", screens[3]);
			Assert.Contains("StageLevelLabel: Very hard", screens[3]);
			string result = screens[4].Substring(screens[4].IndexOf("popup: Popup_StageResult"));
			Assert.Contains("levelLabel: Lv.1", result);
			// Only the goblin's level shows, so no other creature fought.
			Assert.DoesNotContain("levelLabel: Lv.5", result);
		}
	}

	// a lost stage: the goblin (level 3, team 2) falls; no exp, gold or clear, the stamina is spent, the beginner's fail message
	[Fact]
	public void A_lost_stage_gives_nothing_and_shows_the_fail_message()
	{
		// The same change as above, with the goblin's level raised from 1 to 3.
		using (var at = ServerWith("[true, 4, 1206, 1, 0, 1, 0, 0, 0, {}", "[true, 4, 1206, 3, 0, 1, 0, 0, 0, { \"1\": 1 }"))
		{
			string output = GameRun.Example(at, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area1/MapWidget", "wait 3",
				"click StageInBtn", "wait 2", "click TeamTab2", "click BattleStartBtn", "wait 60", "screen",
				"click Popup_StageFailBeginer/ConfirmButton", "click HomeButton", "wait 5", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			string result = screens[2].Substring(screens[2].IndexOf("popup: Popup_StageResult"));
			Assert.Contains("resultLabel: Defeat", result);
			Assert.Contains("levelLabel: Lv.3", result);
			Assert.Contains("expLabel: +0", result);
			Assert.Contains("GoldValueLabel: +0", result);
			Assert.Contains("Cleared 0 times", result);
			Assert.Contains("MessageLabel: Defeated! Level up your creatures", screens[2]);
			Assert.Contains("GOLDLabel: 5,000", screens[3]);
			// Nothing is gained, but the 4 stamina are spent.
			Assert.Contains("STAMINALabel: 26/30", screens[3]);
		}
	}

	// creature info -> TestBtn: the creature fights the demo dummies on its ground; the pause button (exit here) goes back
	[Fact]
	public void The_creature_demo_battle_runs_and_returns_to_the_creature()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickSquad", "wait 2", "click CreatureScroll/Cell_CreatureInfo", "wait 1",
				"click TestBtn", "wait 10", "screen", "click StagePause", "wait 5", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("scene: GameScene / PlayGameScene", screens[2]);
			Assert.Contains("demoCreatureInfoLabel: Goblin", screens[2]);
			Assert.Contains("timeLabel: 02:55", screens[2]);
			Assert.DoesNotContain("popup: Popup_Prevent", screens[2]);
			Assert.Contains("scene: GameScene / LobbyScene", screens[3]);
			Assert.Contains("popup: Popup_CreatureInfo", screens[3]);
		}
	}

	// the entry's buffs and potions: at 1-4 a revive potion (300 gold at its price level) is bought; team 2's goblin falls first
	// and a tap on its interface revives it; left through the pause button, the gold shows the price taken
	[Fact]
	public void A_bought_revive_potion_revives_a_fallen_creature()
	{
		// Area 1 is moved to [4, 0], so 1-4 is entered. Creature 3 (kind 1403) joins the goblin's
		// team as { "1": 2 }.
		using (var at = ServerWith("\"1\": [3, 0]", "\"1\": [4, 0]", "[true, 4, 1206, 1, 0, 1, 0, 0, 0, {}", "[true, 4, 1206, 1, 0, 1, 0, 0, 0, { \"1\": 1 }",
			"[true, 3, 1403, 4, 0, 3, 0, 0, 0, { \"0\": 3 }", "[true, 3, 1403, 4, 0, 3, 0, 0, 0, { \"0\": 3, \"1\": 2 }"))
		{
			var input = StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area1/MapWidget", "wait 3", "click StageInBtn", "wait 2", "screen",
				"click TeamTab2", "click PotionBg/Cell_BattleBuff/Button#2", "click BattleStartBtn", "wait 5", "screen",
			}).ToList();
			for (int i = 0; i < 4; i++)   // taps the team's two creatures: the one that has fallen is revived
				input.AddRange(new[] { "click InterfaceArea0/InterfaceCreature/reviveButton#1", "click InterfaceArea0/InterfaceCreature/reviveButton#2" });
			input.AddRange(new[] { "screen", "click StagePause", "click StageStopPopup/ExitBtn", "wait 5", "screen" });
			string[] screens = GameRun.Example(at, input.ToArray()).Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("NameLabel: Revive Potion", screens[2]);
			Assert.Contains("PriceLabel: 300", screens[2]);
			Assert.Contains("NameLabel: Attack Up", screens[2]);
			// The one potion bought, then used by the revive.
			Assert.Contains("revivePotionLabel: x 1", screens[3]);
			Assert.Contains("revivePotionLabel: x 0", screens[4]);
			// 5,000 - 300 for the potion.
			Assert.Contains("GOLDLabel: 4,700", screens[5]);
			Assert.Contains("STAMINALabel: 26/30", screens[5]);
		}
	}

	// a buff the player can't pay for: the entry refuses it with the gold message, no battle, nothing taken
	[Fact]
	public void A_buff_short_of_gold_is_refused()
	{
		// Gold is 250, below the buff's price.
		using (var at = ServerWith("\"Gold\": 5000", "\"Gold\": 250"))
		{
			string output = GameRun.Example(at, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area1/MapWidget", "wait 3", "click StageInBtn", "wait 2",
				"click PotionBg/Cell_BattleBuff/Button#2", "click BattleStartBtn", "wait 3", "screen",
			}).ToArray());
			string last = output.Substring(output.LastIndexOf("> screen"));
			Assert.Contains("scene: GameScene / WorldMapScene", last);
			Assert.Contains("popup: Popup_Message", last);
			Assert.Contains("GOLDLabel: 250", last);
			// No entry happened, so stamina stays full.
			Assert.Contains("STAMINALabel: 30/30", last);
		}
	}

	// a player at area 2's hard level with 2-1 (hard) cleared with all stars: the gate of the auto-repeat lets it through
	static GameServerProcess AtArea2(int stamina)
	{
		// Each missing point takes 300 s. With 9 stamina, full is 21 × 300 = 6,300 s from now;
		// with 30, it is now.
		long full = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (30 - stamina) * 300;   // User.Stamina: full again at StaminaTime
		return ServerWith("\"Stamina\": 30,", "\"Stamina\": " + stamina + ",", "\"StaminaTime\": 0,", "\"StaminaTime\": " + full + ",",
			"\"Stage\": { \"Stage\": { \"1\": [3, 0] }, \"RepeatCount\": 0 },", "\"Stage\": { \"Stage\": { \"1\": [4, 0], \"2\": [1, 1] }, \"RepeatCount\": 0 }, \"StageHistory\": [[\"1-2-1\", 1, 1, 3]],");
	}

	/// <summary>
	/// The repeat popup is this input's screen, screens[2]; StartBtn starts the run.
	/// </summary>
	static readonly string[] StartRepeat = { "call LobbyObj.onClickWorldMap", "wait 2", "click Area2/MapWidget", "wait 3", "click StageInBtn", "wait 2",
		"click StageRepeatBtn", "wait 1", "screen", "click StartBtn" };

	// the auto-repeat enters 2-1 again by itself (the server counts its entries); the battle's stop button ends the run
	[Fact]
	public void The_auto_repeat_enters_again_until_its_stop_button()
	{
		using (var at = AtArea2(30))
		{
			string output = GameRun.Example(at, StartTests.NewGuest.Concat(StartRepeat).Concat(new[] {
				"wait 30", "screen", "wait 5", "click StageAutoRepeatButton", "call Popup_Confirm.onClickConfirm", "wait 40", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("popup: Popup_StageRepeat", screens[2]);
			Assert.Contains("StageRepeatCountLabel: ([FFFFFF]2[-]/5)", screens[3]);   // the second entry, by itself
			Assert.Contains("Label: Stop", screens[3]);
			Assert.Contains("popup: Popup_StageResult", screens[4]);
			Assert.DoesNotContain("Popup_StageEnter", screens[4]);   // no third entry
			Assert.DoesNotContain("StageRepeatCountLabel", screens[4]);   // the stop button is gone
		}
	}

	// with 9 stamina the run enters 2-1 (3 stamina) three times, then stops with the stamina message
	[Fact]
	public void The_auto_repeat_stops_when_the_stamina_runs_out()
	{
		using (var at = AtArea2(9))
		{
			// 9 stamina at 3 per entry allow three entries, then stamina is 0.
			string output = GameRun.Example(at, StartTests.NewGuest.Concat(StartRepeat).Concat(new[] { "wait 120", "screen" }).ToArray());
			string last = output.Substring(output.LastIndexOf("> screen"));
			Assert.Contains("MessageLabel: Not enough stamina.", last);
			Assert.Contains("STAMINALabel: 0/30", last);
			Assert.Contains("StageRepeatCountLabel: ([FFFFFF]3[-]/5)", last);
		}
	}

	// area 1's rare monsters (the login's StageRareMonster): the map shows their drop rate; the orc's cell opens its info, and
	// its book button the creature book
	[Fact]
	public void The_maps_rare_monster_shows_its_info_and_book()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "screen", "click Area1/RareDropBg/Cell_ItemDefault#1", "wait 1", "screen",
				"click BookButton", "wait 2", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("DropPercentLabel: 1.50%", screens[2]);
			string rare = screens[3].Substring(screens[3].IndexOf("popup: Popup_CreatureRare"));
			Assert.Contains("NameLabel: Orc", rare);
			Assert.Contains("DungeonLabel: Found in Forest", rare);
			string book = screens[4].Substring(screens[4].IndexOf("popup: Popup_CreatureBook"));
			Assert.Contains("NameLabel: Orc", book);
			Assert.Contains("SkillNameLabel: [b]Orc Smash[/b]", book);
			Assert.Contains("CollectLabel: Not collected yet", book);
		}
	}

	// area 2's champion level: the stage info shows the best record the server ranks from its players (Dorn, 2:45 left); the
	// player's faster clear then takes the first place
	[Fact]
	public void The_champion_level_shows_the_best_record_and_a_faster_clear_takes_it()
	{
		using (var at = ServerWith("\"Stage\": { \"Stage\": { \"1\": [3, 0] }", "\"Stage\": { \"Stage\": { \"1\": [4, 0], \"2\": [1, 3] }"))
		{
			string output = GameRun.Example(at, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area2/MapWidget", "wait 3", "screen",
				"click StageInBtn", "wait 2", "click BattleStartBtn", "wait 60", "screen", "click ExitButton", "wait 5",
				"click Area2/MapWidget", "wait 3", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("StageLevelLabel: Champion", screens[2]);
			Assert.Contains("StageNameBg: 2-1 Plain Road", screens[2]);
			Assert.Contains("BestRecordNickLabel: Dorn", screens[2]);
			Assert.Contains("BestRecordTimeLabel: 02:45", screens[2]);
			// The five characters after the result's "TimeLabel: TIME " are the time left as
			// mm:ss. The map's best record must show the same.
			string left = screens[3].Substring(screens[3].IndexOf("TimeLabel: TIME ") + "TimeLabel: TIME ".Length, 5);
			Assert.Contains("BestRecordNickLabel: Hero", screens[4]);
			Assert.Contains("BestRecordTimeLabel: " + left, screens[4]);
		}
	}

	// past scenario step 33 the giant fights in stage battles: taps on its button fill its gauge and summon it (its summon scene
	// plays to its Spine events), its skill shows, and its action (Stomp) is used
	[Fact]
	public void Past_step_33_the_giant_is_summoned_in_a_stage_battle_and_acts()
	{
		// Scenario step 33 and area 1 at [4, 0], so the battle is 1-4.
		using (var at = ServerWith("\"ScenarioData\": [1, 0]", "\"ScenarioData\": [1, 33]", "\"Stage\": { \"Stage\": { \"1\": [3, 0] }", "\"Stage\": { \"Stage\": { \"1\": [4, 0] }"))
		{
			var input = StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area1/MapWidget", "wait 3", "click StageInBtn", "wait 2", "click BattleStartBtn", "wait 4",
			}).Concat(Enumerable.Repeat("click GiantButton", 30)).Concat(new[] {
				"wait 1", "screen", "call InterfaceGiantArea.ClickGiantSkill ActionButton1", "screen", "wait 40", "screen",
			});
			string[] screens = GameRun.Example(at, input.ToArray()).Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("skillCoolDownLabel: 20", screens[2]);   // the giant's skill, on its interface
			Assert.Contains("nowLabel: Stomp", screens[3]);
			Assert.Contains("resultLabel: Victory", screens[4]);
		}
	}

	// back on the map from a won 1-3 (the result's exit), the stage list shows its three stars and its clear at once
	[Fact]
	public void The_stage_list_shows_the_new_clear_on_return_from_the_battle()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickWorldMap", "wait 2", "click Area1/MapWidget", "wait 3", "screen",
				"click StageInBtn", "wait 2", "click BattleStartBtn", "wait 60", "click ExitButton", "wait 5", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
			Assert.Contains("ClearCountLabel: Clears: 0/1", screens[2]);
			// Before the clear, no three-star label shows.
			Assert.DoesNotContain("StarLabel: 3", screens[2]);
			string list = screens[3].Substring(screens[3].IndexOf("popup: Popup_StageInfo"));
			Assert.Contains("scene: GameScene / WorldMapScene", screens[3]);
			// The star label is the line right after Orc Fort's name, so the stars are that
			// stage's.
			Assert.Contains("StageNameLabel: Orc Fort\n  StarLabel: 3", list);
			Assert.Contains("ClearCountLabel: Clears: 1/1", list);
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
			// The stage is refused, so the 30 stamina stay.
			Assert.Contains("STAMINALabel: 30/30", screens[3]);
		}
	}
}
