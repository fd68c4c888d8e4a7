using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The mailbox and the quests, from the lobby's navigation (MailBtn, QuestBtn), and the daily attendance at login.</summary>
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
			// Nothing is skipped here: index 0 is the text before any screen, and index 2 is the
			// first screen of the steps above.
			string[] screens = output.Split(new[] { "> screen" }, System.StringSplitOptions.None);
			Assert.Contains("MailCountLabel: 4/100", screens[2]);
			Assert.Contains("DetailLabel: A welcome gift: Iron Ore", screens[2]);
			Assert.Contains("DetailLabel: Reward of the Spring event", screens[2]);
			Assert.Contains("ItemNameLabel: Iron Ore", screens[3]);
			Assert.Contains("MailCountLabel: 3/100", screens[3]);
			Assert.DoesNotContain("RewardLabel: Iron Ore", screens[3]);
			Assert.Contains("MailLabel: All gold mail was received.", screens[4]);
			Assert.Contains("MailCountLabel: 1/100", screens[4]);
			// The 5,000 held plus the gold mails of 1,000 and 500.
			Assert.Contains("GOLDLabel: 6,500", screens[4]);
			Assert.Contains("RewardLabel: Gems", screens[4]);
			string lobby = screens[5];
			Assert.DoesNotContain("popup: Popup_Mail", lobby);
			Assert.Contains("GOLDLabel: 6,500", lobby);
			// The 100 held plus the 50 gems of the last mail, taken by itself after receive all.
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
			// The 5,000 held plus quest 1001's 500.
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
			// The second receive all finds no gold mail left and answers with this message.
			Assert.Contains("MessageLabel: There is no mail to receive at once.", screens[2]);
			Assert.Contains("MailCountLabel: 2/100", screens[2]);
			Assert.Contains("RewardLabel: Iron Ore", screens[2]);
			Assert.Contains("RewardLabel: Gems", screens[2]);
			Assert.Contains("GOLDLabel: 6,500", screens[2]);
			Assert.Contains("CASHLabel: 100", screens[2]);
			// The second click finds the reward button inactive, which the run records in its
			// output. Gold is 6,500 plus the one 500 reward.
			Assert.Contains("nothing active at Cell_Quest/RewardBtn", output);
			Assert.Contains("GOLDLabel: 7,000", screens[3]);
			Assert.DoesNotContain("popup: Popup_ItemGet", screens[3]);
		}
	}

	// runs of the example against one server whose seeded player is data/user.json changed by edit (a copy of data/)
	static string[] RunWithUser(Func<string, string> edit, params string[][] runs)
	{
		// Every run goes to the same server, so a later run sees what earlier ones saved. ToArray
		// runs them all before the server is disposed; a lazy Select would run them after.
		using (var server = new GameServerProcess(edit))
			return runs.Select(run => GameRun.Example(server, run)).ToArray();
	}

	// a mail with an Iron Sword: received, the sword is shown and is the second in the knight's list of weapons
	[Fact]
	public void An_equipment_mail_puts_the_item_into_the_bag()
	{
		// The new mail goes first in MailList. With the four seeded ones, 4 remain once it is
		// received.
		string output = RunWithUser(user => user.Replace("\"MailList\": [", "\"MailList\": [[true, 5, 0, [\"ITEM\", 30001, 1], 1999999999, 1, []],"),
			StartTests.NewGuest.Concat(new[] { "click MailBtn", "wait 2", "click Cell_Mail/RewardBtn#1", "wait 1", "screen",
			"call Popup_SummonResult.onClickExit", "call Popup_Mail.onClickExit", "call LobbyObj.onClickSquad", "wait 2",
			"click CreatureScroll/Cell_CreatureInfo", "wait 1", "click RightPageBtn", "click EquipWEAPON", "wait 1", "screen" }).ToArray())[0];
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
		Assert.Contains("MailCountLabel: 4/100", screens[2]);
		Assert.Contains("popup: Popup_SummonResult\n  NameLabel: Iron Sword", screens[2]);
		string list = screens[3].Substring(screens[3].IndexOf("popup: Popup_CreatureInfoEquip"));
		// Splitting on the label gives one piece more than the label occurs, hence the minus one:
		// exactly two Iron Swords are listed.
		Assert.Equal(2, list.Split(new[] { "EquipNameLabel: Iron Sword" }, StringSplitOptions.None).Length - 1);
	}

	// two hero summons (the free one, then 1,000 gold) are counted for the daily quest "Summon a hero 2 times"
	[Fact]
	public void Hero_summons_advance_the_daily_summon_quest()
	{
		// One summon: open it, confirm, wait for the result and close it. It is done twice, the
		// first time being the free one.
		string[] summon = { "click Cell_SummonItem/SummonBtn", "click Popup_SummonConfirm/SummonBtn", "wait 3", "click Popup_SummonResult/ConfirmButton" };
		string output;
		using (var server = new GameServerProcess())
			output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] { "click QuestBtn", "wait 2", "click PeriodRequestTab", "screen",
				"call Popup_Quest.onClickExit", "call LobbyObj.onClickShop", "wait 2", "click Cell_ShopMode#2" }).Concat(summon).Concat(summon)
				.Concat(new[] { "call Popup_SummonCreature.onClickExit", "call Popup_ShopMode.onClickExit", "wait 1", "click QuestBtn", "wait 2", "click PeriodRequestTab", "screen" }).ToArray());
		string[] screens = output.Split(new[] { "> screen" }, StringSplitOptions.None);
		Assert.Contains("CommentLabel: [FFC000]Summon a hero 2 times[-] ([FF0000]0[-]/2)\n  MarkBg: In progress", screens[2]);
		Assert.Contains("CommentLabel: [FFC000]Summon a hero 2 times[-] ([FF0000]2[-]/2)", screens[3]);
		Assert.DoesNotContain("MarkBg: In progress", screens[3].Substring(screens[3].IndexOf("popup: Popup_Quest")));
	}

	// the seeded player attended yesterday (day 1) and summoned twice: today's first login gives day 2 (1,000 gold) and shows
	// it, and the daily summon quest starts again; a second login gives nothing
	[Fact]
	public void Attendance_gives_the_days_reward_once_a_day()
	{
		string[] login = { "click AgreeButton", "call Intro_Animation.requestDataUser" };
		// The Attend entry is put just before the Quest key, and quest 2002's seeded entry is
		// changed. The first run logs in in place of NewGuest's first four steps; the second run
		// only logs in again.
		string[] outputs = RunWithUser(user => user.Replace("\"Quest\": [", "\"Attend\": [false, 1], \"Quest\": [").Replace("[2002, 0, 0]", "[2002, 2, 1]"),
			login.Concat(StartTests.NewGuest.Skip(4)).Concat(new[] { "click AttendReward/Button#2", "wait 2", "screen", "call Popup_ItemGet.onClickExit",
				"call Popup_AttendReward.onClickExit", "click QuestBtn", "wait 2", "click PeriodRequestTab", "screen" }).ToArray(),
			login.Concat(new[] { "wait 5", "screen" }).ToArray());
		string[] first = outputs[0].Split(new[] { "> screen" }, StringSplitOptions.None);
		Assert.Contains("AttendDayLabel: Day 2", first[1]);
		// The 5,000 held plus day 2's 1,000.
		Assert.Contains("GOLDLabel: 6,000", first[1]);
		Assert.Contains("popup: Popup_ItemGet\n  ItemNameLabel: Gold", first[2]);
		Assert.Contains("Summon a hero 2 times[-] ([FF0000]0[-]/2)\n  MarkBg: In progress", first[3]);
		string again = outputs[1].Substring(outputs[1].LastIndexOf("> screen"));
		Assert.Contains("scene: GameScene / LobbyScene", again);
		Assert.DoesNotContain("Popup_AttendReward", again);
		// Unchanged from the first run: the second login gives no reward.
		Assert.Contains("GOLDLabel: 6,000", again);
	}
}
