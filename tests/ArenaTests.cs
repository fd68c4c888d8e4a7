using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The arena from the lobby's user battle modes: its screen (entries left today, the entry price), the draft, the tip,
/// a round against a rival, its result, giving up, and back.</summary>
public class ArenaTests
{
	/// <summary>
	/// From the lobby into the arena's mode; the tests read its screen as screens[2], the mode
	/// list.
	/// </summary>
	static readonly string[] ToTheArena = { "call LobbyObj.onClickUserBattle", "wait 2", "screen", "click Cell_UserBattleMode#1", "wait 3" };
	/// <summary>
	/// One entry and its exit without a fight. Each use still spends one of the day's five entries
	/// and 3 stamina.
	/// </summary>
	static readonly string[] EnterAndLeave = { "click ArenaInBtn", "wait 2", "call Popup_ArenaBattle.onClickExit", "wait 1" };

	// seven arena knights and three drafts (Popup_Arena's entry condition); the first of the list fights the round;
	// after a win the player gives up the next round, which ends the run: its battles are the draft history; the five entries
	// of the day run out
	[Fact]
	public void A_round_is_won_the_next_given_up_and_the_entries_of_the_day_run_out()
	{
		string output = RunWithArenaOpen(true, StartTests.NewGuest.Concat(ToTheArena).Concat(new[] {
			"screen", "click DraftBtn", "wait 2", "screen", "click Popup_ArenaDraft/ConfirmButton", "click ArenaTipBtn", "wait 1", "screen", "click Popup_ArenaTip/CloseButton",
			"click ArenaInBtn", "wait 3", "click CreatureListScroll/Cell_CreatureInfo", "wait 1", "screen",
			"click BattleBtn", "wait 60", "screen",
			"call Popup_ArenaBattleResult.onClickConfirm", "wait 5", "screen",
			"click ArenaInBtn", "wait 3", "click CreatureListScroll/Cell_CreatureInfo", "wait 1", "click BattleBtn", "wait 8",
			"click StagePause", "click StageStopPopup/ExitBtn", "call Popup_Confirm.onClickConfirm", "wait 3", "screen",
			"call Popup_ArenaBattleResult.onClickConfirm", "wait 5", "click ArenaInBtn", "wait 2", "screen", "call Popup_ArenaBattle.onClickExit", "wait 1" })
			.Concat(EnterAndLeave).Concat(EnterAndLeave).Concat(new[] { "click ArenaInBtn", "wait 2", "screen",
			"call Popup_Message.onClickExit", "click DraftRewardBtn", "wait 2", "screen" }).ToArray());
		// Each "> screen" starts a block, so screens[0] is the output before the first one.
		// Dropping "\r" lets the "\n" in the history asserts match on either line ending.
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None).Select(x => x.Replace("\r", "")).ToArray();
		string modes = screens[2].Substring(screens[2].IndexOf("popup: Popup_UserBattleMode"));
		Assert.Contains("ModeTitle: Arena", modes);
		Assert.Contains("ModeTitle: Royal Rumble", modes);
		string arena = screens[3].Substring(screens[3].IndexOf("popup: Popup_Arena"));
		Assert.Contains("TitleLabel: Arena", arena);
		Assert.Contains("NowArenaInCountLabel: [FFFFFF]5[-]/5", arena);   // none of the five entries of the day used
		Assert.Contains("PriceLabel: 3", arena);                           // ArenaStamina: 3 stamina
		Assert.Contains("CreatureCountLabel: 3/50", screens[4].Substring(screens[4].IndexOf("popup: Popup_ArenaDraft")));   // the three not among the seven
		Assert.Contains("popup: Popup_ArenaTip", screens[5]);
		string battle = screens[6].Substring(screens[6].IndexOf("popup: Popup_ArenaBattle"));
		Assert.Contains("TargetNameLabel: Odo", battle);
		Assert.Contains("RoundLabel: Round 1", battle);
		Assert.Contains("scene: GameScene / PlayGameScene", screens[7]);
		string result = screens[7].Substring(screens[7].IndexOf("popup: Popup_ArenaBattleResult"));
		Assert.Contains("HistoryLabel: 1  Odo  Win", result);
		Assert.Contains("RewardLabel: 10", result);
		Assert.Contains("scene: GameScene / LobbyScene", screens[8]);
		Assert.DoesNotContain("Popup_ArenaBattle", screens[8]);
		// One entry taken: 5 - 1 = 4. Its 3 stamina, checked below, leave 30 - 3 = 27.
		Assert.Contains("NowArenaInCountLabel: [FFFFFF]4[-]/5", screens[8]);
		Assert.Contains("MEDALLabel: 20", screens[8]);
		Assert.Contains("STAMINALabel: 27/30", screens[8]);
		string givenUp = screens[9].Substring(screens[9].IndexOf("popup: Popup_ArenaBattleResult"));   // round 2, Runa: given up, lost
		Assert.Contains("HistoryLabel: 1  Odo  Win\n2  Runa  Lose", givenUp);
		Assert.Contains("WinCountLabel: Wins: 1", givenUp);
		string again = screens[10].Substring(screens[10].IndexOf("popup: Popup_ArenaBattle"));   // a new run: round 1 again
		Assert.Contains("TargetNameLabel: Odo", again);
		Assert.Contains("RoundLabel: Round 1", again);
		// Entries so far are round 1, round 2 and this one: 5 - 3 = 2.
		Assert.Contains("NowArenaInCountLabel: [FFFFFF]2[-]/5", screens[10]);
		Assert.Contains("MessageLabel: A data error occurred.", screens[11]);   // the sixth entry: refused, nothing taken
		// Two more enter-and-leave runs: 2 - 2 = 0, shown in red.
		Assert.Contains("NowArenaInCountLabel: [FF0000]0[-]/5", screens[11]);
		// Five entries at 3 stamina each give 30 - 15 = 15; the refused sixth takes none.
		Assert.Contains("STAMINALabel: 15/30", screens[11]);
		Assert.DoesNotContain("popup: Popup_ArenaBattle", screens[11]);
		Assert.Contains("HistoryLabel: 1  Odo  Win\n2  Runa  Lose", screens[12].Substring(screens[12].IndexOf("popup: Popup_ArenaDraftResult")));   // the run given up
	}

	// the arena opens only after its tutorial (12); an entry takes an arena squad of seven, refused before the server is asked;
	// the draft history names the rivals met (data/arena.json's seeded run)
	[Fact]
	public void The_arena_is_locked_before_its_tutorial_and_a_short_squad_cannot_enter()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(ToTheArena).Concat(new[] { "screen" }).ToArray());
			// Only the output after the last screen is searched: the mode list, reached without
			// tutorial 12.
			Assert.DoesNotContain("Popup_Arena", output.Substring(output.LastIndexOf("> screen")));
		}
		string refused = RunWithArenaOpen(false, StartTests.NewGuest.Concat(ToTheArena).Concat(new[] {
			"click ArenaInBtn", "wait 2", "screen", "click DraftRewardBtn", "wait 2", "screen" }).ToArray());
		string[] screens = refused.Split(new[] { "> screen" }, StringSplitOptions.None);
		Assert.Contains("MessageLabel: The arena squad needs seven creatures.", screens[3]);
		Assert.Contains("NowArenaInCountLabel: [FFFFFF]5[-]/5", screens[3]);
		// The entry is refused before the server is asked, so no entry and no stamina are spent.
		Assert.Contains("STAMINALabel: 30/30", screens[3]);
		Assert.DoesNotContain("Popup_ArenaBattle", screens[3]);
		string history = screens[4].Substring(screens[4].IndexOf("popup: Popup_ArenaDraftResult"));
		// These screens keep their "\r", so it is dropped here before the "\n" is matched.
		Assert.Contains("HistoryLabel: 1  Odo  Win\n2  Runa  Win\n3  Odo  Lose", history.Replace("\r", ""));
	}

	// the example against a server whose seeded player has done the arena's tutorial and, with creatures, holds ten
	// level 5 creatures: seven arena knights (team 5), three drafts (team 4) (a copy of data/)
	static string RunWithArenaOpen(bool creatures, string[] input)
	{
		// Creature i (0 to 9) gets id i + 1, kind kinds[i % 4] and level 5. The first seven get
		// team key 5 with slot i + 1, the last three key 4 with slot i - 6. For example, i = 8
		// gives id 9, kind 1001, { "4": 2 }. The doubled braces are string.Format's literal
		// braces.
		int[] kinds = { 1001, 1103, 1403, 1206 };
		string ten = string.Join(",", Enumerable.Range(0, 10).Select(i =>
			string.Format("[true, {0}, {1}, 5, 0, 3, 0, 0, 0, {{ \"{2}\": {3} }}, [1], 0, 0, 0, 0, 100]", i + 1, kinds[i % 4], i < 7 ? 5 : 4, i < 7 ? i + 1 : i - 6)));
		using (var server = new GameServerProcess(player =>
		{
			// Adds tutorial 12, which opens the arena. The text must match the seeded file
			// exactly, or nothing is replaced.
			string user = player.Replace("\"Tutorial\": [\"9\", \"11\"]", "\"Tutorial\": [\"9\", \"11\", \"12\"]");
			// Lazy up to the first "]" followed by whitespace and "]", which closes the last
			// creature and the list. Singleline lets "." cross lines. The whole list is replaced
			// by the ten.
			return creatures ? Regex.Replace(user, @"""Creatures"": \[.*?\]\s*\]", "\"Creatures\": [" + ten + "]", RegexOptions.Singleline) : user;
		}))
			return GameRun.Example(server, input);
	}
}
