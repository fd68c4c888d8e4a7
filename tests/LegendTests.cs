using System;
using System.Linq;
using Xunit;

/// <summary>The legend, from the navigation's legend button: the player's legend, the cash to the next, its steps.</summary>
public class LegendTests
{
	[Fact]
	public void The_legend_shows_the_players_step_and_pages_through_the_steps()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"click LegendBtn", "wait 2", "screen", "click RightPageBtn", "screen", "click LeftPageBtn", "screen" }).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None).Skip(2)
				.Select(s => s.Substring(s.IndexOf("popup: Popup_Legend"))).ToArray();
			Assert.Contains("NowLegenLabel: Legend 0", screens[0]);    // the seeded player: no legend, no cash charged
			Assert.Contains("NextLegenLabel: Legend 1", screens[0]);
			Assert.Contains("ChargeCountLabel: 0/100", screens[0]);
			Assert.Contains("CashCountLabel: 100", screens[0]);
			Assert.Contains("TitleLabel: Legend 1 Benefits", screens[0]);
			Assert.Contains("Daily stamina +10", screens[0]);
			Assert.Contains("TitleLabel: Legend 2 Benefits", screens[1]);
			Assert.Contains("Beyond time -10%", screens[1]);
			Assert.Contains("TitleLabel: Legend 1 Benefits", screens[2]);
		}
	}
}
