using System;
using System.Linq;
using Xunit;

/// <summary>The legend, from the navigation's legend button: the player's legend, the cash to the next, its steps, the
/// player's beyond level; creature beyond from the lobby's beyond button.</summary>
public class LegendTests
{
	/// <summary>
	/// Splitting on the screen marker leaves the text before the first screen at index 0. Skip(2)
	/// drops that text and the first screen, so index 0 here is the second screen of the run.
	/// </summary>
	static string[] Screens(string output) { return output.Split(new[] { "> screen" }, StringSplitOptions.None).Skip(2).ToArray(); }

	// the seeded player (level 5, no legend, no cash charged, scenario 1) sees the legend's steps; beyond is not open to it yet.
	// A player of legend 1 logs in to the lobby and sees its step.
	[Fact]
	public void The_legend_shows_the_players_step_and_pages_through_the_steps()
	{
		using (var server = new GameServerProcess())
		{
			string[] screens = Screens(GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"click LegendBtn", "wait 2", "screen", "click RightPageBtn", "screen", "click LeftPageBtn", "screen",
				"click BeyondTab", "screen", "call Popup_Legend.onClickExit", "click BeyondBtn", "wait 2", "screen" }).ToArray()))
				.Select(s => s.Substring(s.IndexOf("popup: "))).ToArray();
			Assert.Contains("NowLegenLabel: Legend 0", screens[0]);
			Assert.Contains("NextLegenLabel: Legend 1", screens[0]);
			Assert.Contains("ChargeCountLabel: 0/100", screens[0]);
			Assert.Contains("CashCountLabel: 100", screens[0]);
			Assert.Contains("TitleLabel: Legend 1 Benefits", screens[0]);
			Assert.Contains("Daily stamina +10", screens[0]);
			Assert.Contains("TitleLabel: Legend 2 Benefits", screens[1]);
			Assert.Contains("Beyond time -10%", screens[1]);
			Assert.Contains("TitleLabel: Legend 1 Benefits", screens[2]);
			Assert.Contains("TitleLabel: Beyond", screens[3]);
			Assert.DoesNotContain("BeyondPointLabel", screens[3]);       // not past the highest level
			Assert.Contains("MessageLabel: This opens later in the story.", screens[4]);
			Assert.DoesNotContain("Popup_Beyond", screens[4]);
		}
		// Replace needs the seeded text exactly. If it misses, the seeded player of legend 0 runs
		// and the last assertion fails.
		using (var server = new GameServerProcess(user => user.Replace("\"Legend\": [0, 0, 0, 0]", "\"Legend\": [1, 100, 0, 0]")))
		{
			string legend = Screens(GameRun.Example(server, StartTests.NewGuest.Concat(new[] { "click LegendBtn", "wait 2", "screen" }).ToArray()))[0];
			Assert.Contains("scene: GameScene / LobbyScene", legend);
			Assert.Contains("NowLegenLabel: Legend 1", legend);
		}
	}

	// a player past the highest level (62 of 60, 7 beyond points) with Aren at level 60, 40 beyond pieces, the beyond
	// tutorial done: Aren fails step 1 (30%), succeeds with the bonus (30 + 40%), is finished at once in step 2 for gems and
	// fails; the next try at step 2 is short of pieces. The server's dice are seeded.
	[Fact]
	public void A_creature_goes_beyond_from_the_lobby()
	{
		// Each edit must match data/user.json's text exactly and does nothing if it misses. The
		// tutorial "8" is put first in the finished list.
		string output = GiantTests.RunWithPlayer(user => user.Replace("\"BeyondPiece\": 0", "\"BeyondPiece\": 40").Replace("\"Tutorial\": [", "\"Tutorial\": [\"8\", ")
			.Replace("[true, 1, 1001, 5,", "[true, 1, 1001, 60,").Replace("\"Level\": 5, \"Exp\": 40, \"ChowallPoint\": 0", "\"Level\": 62, \"Exp\": 40, \"ChowallPoint\": 7"),
			StartTests.NewGuest.Concat(new[] {
			"click LegendBtn", "wait 2", "click BeyondTab", "screen", "call Popup_Legend.onClickExit",
			"click BeyondBtn", "wait 3", "click Button#1", "click CreatureListScroll/Cell_CreatureInfo", "screen", "click BeyondButton#1", "click BeyondButton#1", "wait 2", "screen",
			"call Popup_BeyondResult.onClickExit", "click Button#1", "click CreatureListScroll/Cell_CreatureInfo", "click BeyondButton#1", "click BeyondButton#1", "wait 2", "screen",
			"click Button#1", "click CreatureListScroll/Cell_CreatureInfo", "click BeyondButton#1", "click BeyondButton#1", "wait 1", "screen",
			"call Popup_Confirm.onClickConfirm", "wait 2", "screen",
			"call Popup_BeyondResult.onClickExit", "click Button#1", "click CreatureListScroll/Cell_CreatureInfo", "click BeyondButton#1", "wait 1", "screen" }).ToArray());
		string[] screens = Screens(output).Select(s => s.Substring(s.IndexOf("popup: "))).ToArray();
		Assert.Contains("BeyondLevelLabel: 2", screens[0]);
		Assert.Contains("BeyondPointLabel: Beyond points: 7", screens[0]);
		Assert.Contains("RateLabel: 30%", screens[1]);
		Assert.Contains("BeyondButtonLabel: Start", screens[1]);
		// Pieces go from 40 to 30 after the failed step 1, to 20 after the success, and to 0 after
		// step 2. So step 1 costs 10 a try and step 2 costs 20.
		Assert.Contains("BEYONDLabel: 40", screens[1]);
		Assert.Contains("ResultLabel: Failed", screens[2]);                 // step 1 is over at once
		string result = screens[2].Substring(screens[2].IndexOf("popup: Popup_BeyondResult"));
		Assert.Contains("CreatureNameLabel: Aren", result);
		// The failure's bonus: the next try at step 1 is at 30 + 40 = 70%.
		Assert.Contains("SuccessAddRateLabel: +40%", result);
		Assert.Contains("BEYONDLabel: 30", screens[2]);
		Assert.Contains("ResultLabel: Success!", screens[3]);
		Assert.Contains("BEYONDLabel: 20", screens[3]);
		Assert.Contains("BeyondButtonLabel: Finish now", screens[4]);       // step 2 takes two hours
		Assert.Contains("RateLabel: 20%", screens[4]);
		Assert.Contains("popup: Popup_Confirm", screens[4]);
		Assert.Contains("PriceLabel: 10", screens[4].Substring(screens[4].IndexOf("popup: Popup_Confirm")));   // 5 gems an hour left
		// 100 cash less the 10 gems paid to finish step 2.
		Assert.Contains("CASHLabel: 90", screens[5]);
		Assert.Contains("SuccessAddRateLabel: +30%", screens[5]);
		Assert.Contains("BEYONDLabel: 0", screens[6]);
		Assert.Contains("MessageLabel: Not enough items.", screens[6]);
		Assert.Contains("BeyondButtonLabel: Start", screens[6]);            // nothing was asked of the server
	}
}
