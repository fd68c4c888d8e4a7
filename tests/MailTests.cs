using System.Linq;
using Xunit;

/// <summary>The mailbox and the quests, from the lobby's navigation (MailBtn, QuestBtn).</summary>
public class MailTests
{
	static string Last(string output) { return output.Substring(output.LastIndexOf("> screen")); }

	// the seeded mails: Iron Ore x3, Gold 1000, Gems 50, Gold 500; the player holds 5,000 gold and 100 cash
	[Fact]
	public void The_player_receives_mail_one_by_one_and_all_gold_at_once()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"click MailBtn", "wait 2", "screen",
				"click Cell_Mail/RewardBtn", "screen",          // the last cell: the oldest mail, Iron Ore
				"call Popup_ItemGet.onClickExit", "click AllRecieveBtn", "screen",
				"call Popup_ItemGet.onClickExit", "click Cell_Mail/RewardBtn", "call Popup_ItemGet.onClickExit",
				"call Popup_Mail.onClickExit", "wait 2", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, System.StringSplitOptions.None);
			Assert.Contains("MailCountLabel: 4/100", screens[2]);
			Assert.Contains("DetailLabel: A welcome gift: Iron Ore", screens[2]);
			Assert.Contains("DetailLabel: Reward of the Spring event", screens[2]);
			Assert.Contains("ItemNameLabel: Iron Ore", screens[3]);
			Assert.Contains("MailCountLabel: 3/100", screens[3]);
			Assert.DoesNotContain("RewardLabel: Iron Ore", screens[3]);
			Assert.Contains("MailLabel: All gold mail was received.", screens[4]);
			Assert.Contains("MailCountLabel: 1/100", screens[4]);
			Assert.Contains("GOLDLabel: 6,500", screens[4]);
			Assert.Contains("RewardLabel: Gems", screens[4]);
			string lobby = screens[5];
			Assert.DoesNotContain("popup: Popup_Mail", lobby);
			Assert.Contains("GOLDLabel: 6,500", lobby);
			Assert.Contains("CASHLabel: 150", lobby);
		}
	}

	// quests 1001 (3/3, 500 gold) is cleared, 1002 (level 5 of 10) is not; the daily ones are on the period tab
	[Fact]
	public void The_player_takes_a_cleared_quests_reward()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"click QuestBtn", "wait 2", "screen",
				"click Cell_Quest/RewardBtn", "screen",
				"call Popup_ItemGet.onClickExit", "call Popup_Quest.onClickExit", "wait 2", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, System.StringSplitOptions.None);
			Assert.Contains("TitleLabel: Clear stages", screens[2]);
			Assert.Contains("CommentLabel: [FFC000]Clear any stage 3 times[-]", screens[2]);
			Assert.Contains("MarkBg: In progress", screens[2]);
			Assert.DoesNotContain("MarkBg: Done", screens[2]);
			Assert.Contains("ItemNameLabel: Gold", screens[3]);
			Assert.Contains("MarkBg: Done", screens[3]);
			Assert.Contains("GOLDLabel: 5,500", screens[3]);
			Assert.DoesNotContain("popup: Popup_Quest", screens[4]);
			Assert.Contains("GOLDLabel: 5,500", screens[4]);
		}
	}

	// receive all takes only gold mail and, with none left, refuses without a request; a quest's reward is taken once,
	// and a quest in progress offers none
	[Fact]
	public void Only_gold_is_received_at_once_and_a_quest_reward_only_once()
	{
		using (var server = new GameServerProcess())
		{
			string output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"click MailBtn", "wait 2", "click AllRecieveBtn", "call Popup_ItemGet.onClickExit", "click AllRecieveBtn", "screen",
				"call Popup_Message.onClickExit", "call Popup_Mail.onClickExit", "wait 2",
				"click QuestBtn", "wait 2", "click Cell_Quest/RewardBtn", "call Popup_ItemGet.onClickExit",
				"click Cell_Quest/RewardBtn", "screen",
			}).ToArray());
			string[] screens = output.Split(new[] { "> screen" }, System.StringSplitOptions.None);
			Assert.Contains("MessageLabel: There is no mail to receive at once.", screens[2]);
			Assert.Contains("MailCountLabel: 2/100", screens[2]);
			Assert.Contains("RewardLabel: Iron Ore", screens[2]);
			Assert.Contains("RewardLabel: Gems", screens[2]);
			Assert.Contains("GOLDLabel: 6,500", screens[2]);
			Assert.Contains("CASHLabel: 100", screens[2]);
			Assert.Contains("nothing active at Cell_Quest/RewardBtn", output);
			Assert.Contains("GOLDLabel: 7,000", screens[3]);
			Assert.DoesNotContain("popup: Popup_ItemGet", screens[3]);
		}
	}
}
