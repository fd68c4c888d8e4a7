/*
 * Drives the game client through guild scripts against a local game server and checks the screens
 * it prints. Screens and InIronhold each start their own server for one run and split its output
 * on the "> screen" marker, so each test reads the screens it asked for by index. MakeGuild and
 * InfoTab are command sequences that tests prepend or append to reach a state: a new guild made
 * with its first attendance paid, or the guild info tab open. InIronhold seeds the player into a
 * prepared guild by editing the copied data files before the server starts, which the master,
 * member, close, vote and great battle tests rely on.
 */
using System.Linq;
using Xunit;

/// <summary>Guilds, from the lobby's guild door (LobbyDoorButton): the list, making a guild, its lobby (LobbyBtn the guild's info,
/// LeftBtns 0 donation, 1 shop, 3 squad, GuildExChangeButton the exchange, the page arrows), attendance, donation.</summary>
public class GuildTests
{
	/// <summary>
	/// Each call runs one fresh server, so every test starts from the seeded data. Each piece of
	/// the split holds one screen's dump followed by the log of every command up to the next
	/// screen; the tests read the first screen of their own lines at index 2.
	/// </summary>
	static string[] Screens(params string[] lines)
	{
		using (var server = new GameServerProcess())
			return GameRun.Example(server, StartTests.NewGuest.Concat(lines).ToArray()).Split(new[] { "> screen" }, System.StringSplitOptions.None);
	}

	// Popup_GuildReady's create button, a name, the create button of Cell_GuildCreate (2,000 gold); day 1's attendance (200 gold)
	static readonly string[] MakeGuild = {
		"click LobbyDoorButton", "click GuildCreateButton", "type _Input Hero Guild", "click _CreateButton", "wait 2", "screen",
		"call Popup_GuildAttendReward.onClickExit",
	};

	/// <summary>
	/// The door and join list give screens 2 and 3, MakeGuild gives 4, and the info tab, the
	/// donation and the return to the lobby give 5 to 7.
	/// </summary>
	[Fact]
	public void A_player_sees_the_guilds_makes_one_sees_its_members_donates_and_goes_back_to_the_lobby()
	{
		// The slider at 0.5 donates 1,000 gold, half of the 2,000 that a slider at 1 gives in the
		// daily donation test.
		string[] screens = Screens(new[] { "click LobbyDoorButton", "screen", "click GuildJoinButton", "wait 1", "screen", "call Popup_GuildNew.onClickExit" }
			.Concat(MakeGuild).Concat(new[] {
				"click GuildLobbyScene/LobbyBtn", "wait 2", "click _guildInfoTab", "wait 1", "screen", "call Popup_GuildShow.onClickExit", "wait 1",
				"click LeftBtns0", "wait 1", "call Popup_GuildDonation.onGoldSlideValueChange 0.5", "click goldDonationBtn", "screen",
				"call Popup_GuildDonation.onClickExit", "wait 1", "call GuildLobbyObj.OnClickToLobby", "wait 2", "screen",
			}).ToArray());
		Assert.Contains("popup: Popup_GuildReady", screens[2]);
		Assert.Contains("GuildName: Dawnguard", screens[3]);          // the seeded guilds, by points
		Assert.Contains("GuildName: Moonfall", screens[3]);
		Assert.Contains("GuildMasterNickLabel: Valka", screens[3]);
		Assert.Contains("scene: GameScene / GuildLobbyScene", screens[4]);
		Assert.Contains("popup: Popup_GuildAttendReward", screens[4]);
		Assert.Contains("AttendDayLabel: Day 1", screens[4]);
		Assert.Contains("GOLDLabel: 3,200", screens[4]);              // 5,000 - 2,000 + 200
		Assert.Contains("guileTitle: Hero Guild", screens[5]);        // the guild's info tab: the player is its master and one member
		Assert.Contains("_MasterNick: Hero", screens[5]);
		Assert.Contains("NickLabel: Hero", screens[5]);
		Assert.Contains("_GuildRankLabel: 3", screens[5]);
		Assert.Contains("guildPointLabel: 10pt", screens[6]);         // 1,000 gold donated: 10 units of 100
		// 3,200 from screen 4 less the 1,000 donated.
		Assert.Contains("GOLDLabel: 2,200", screens[6]);
		Assert.Contains("scene: GameScene / LobbyScene", screens[7]);
		// Going back to the main lobby leaves the gold as it was after the donation.
		Assert.Contains("GOLDLabel: 2,200", screens[7]);
	}

	[Fact]
	public void A_taken_name_is_refused_without_cost_and_asking_to_join_does_not_make_a_member()
	{
		// Screen 2 follows the create attempt with a taken name, 3 the join request, and 4 the
		// return to the guild door.
		string[] screens = Screens("click LobbyDoorButton", "click GuildCreateButton", "type _Input Dawnguard", "click _CreateButton", "wait 1", "screen",
			"call Popup_Message.onClickExit", "click _guildJoinTab", "wait 1", "click GuildJoinButton", "screen",
			"call Popup_Message.onClickExit", "call Popup_GuildNew.onClickExit", "click LobbyDoorButton", "wait 1", "screen");
		Assert.Contains("MessageLabel: This guild name is already taken.", screens[2]);
		// Gold still at the starting 5,000 shows the 2,000 create price was not taken when the
		// name was refused.
		Assert.Contains("GOLDLabel: 5,000", screens[2]);
		Assert.DoesNotContain("GuildLobbyScene", screens[2]);
		Assert.Contains("MessageLabel: You asked to join the guild.", screens[3]);
		Assert.Contains("GuildJoinButtonLabel: Cancel", screens[3]);  // the asked guild's button takes the request back
		Assert.Contains("popup: Popup_GuildReady", screens[4]);       // still no guild: the master has not accepted
		Assert.DoesNotContain("GuildLobbyScene", screens[4]);
	}

	[Fact]
	public void Donations_stop_at_the_daily_most_and_attendance_pays_once_a_day()
	{
		// The second donation at slider 1 is the one refused. Screen 2 is MakeGuild's, 3 follows
		// both donations, and 4 is the same day's return through the guild door.
		string[] screens = Screens(MakeGuild.Concat(new[] {
			"click LeftBtns0", "wait 1", "call Popup_GuildDonation.onGoldSlideValueChange 1", "click goldDonationBtn",
			"call Popup_GuildDonation.onGoldSlideValueChange 1", "click goldDonationBtn", "screen",
			"call Popup_Message.onClickExit", "call Popup_GuildDonation.onClickExit", "wait 1", "call GuildLobbyObj.OnClickToLobby", "wait 2",
			"click LobbyDoorButton", "wait 2", "screen",
		}).ToArray());
		Assert.Contains("MessageLabel: You have donated the most you can today.", screens[3]);
		Assert.Contains("guildPointLabel: 20pt", screens[3]);         // 2,000 gold, the day's most
		Assert.Contains("GOLDLabel: 1,200", screens[3]);
		Assert.Contains("scene: GameScene / GuildLobbyScene", screens[4]);
		// The day's attendance was already paid in MakeGuild, so a second entry the same day shows
		// no reward popup and pays nothing.
		Assert.DoesNotContain("Popup_GuildAttendReward", screens[4]);
		Assert.Contains("GOLDLabel: 1,200", screens[4]);
	}

	[Fact]
	public void The_guild_lobby_arrows_turn_to_the_battle_page_and_back_and_its_left_menu_opens_the_squad()
	{
		// Each arrow is clicked twice; the log of the second click lands in the piece after the
		// screen before it.
		string[] screens = Screens(MakeGuild.Concat(new[] {
			"click RightPageBtn", "wait 2", "click RightPageBtn", "screen", "click LeftPageBtn", "wait 2", "click LeftPageBtn", "screen",
			"click LeftBtns3", "wait 2", "screen",
		}).ToArray());
		// the right arrow turns to the battle page, which has no page to its right; the left arrow turns back to the first page
		Assert.Equal(new[] { "RightPageBtn", "LeftPageBtn" }, System.Text.RegularExpressions.Regex.Matches(screens[2] + screens[3], "nothing active at (\\w+)").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value));
		Assert.Contains("popup: Popup_Squad", screens[5]);
		Assert.Contains("SquadCreatureCountLabel: 4/50", screens[5]);
	}

	[Fact]
	public void Guild_chat_goes_to_the_guild_tab_and_the_player_keeps_the_guild()
	{
		string[] screens = Screens(MakeGuild.Concat(new[] {
			"click ChatBtn", "type Popup_Chat Hello guild", "call Popup_Chat.InputEnter", "wait 1", "screen", "click ChanelTab", "screen",
			"call Popup_Chat.onClickExit", "wait 1", "call GuildLobbyObj.OnClickToLobby", "wait 2", "click LobbyDoorButton", "wait 2", "screen",
		}).ToArray());
		Assert.Contains("_nickLabel: Hero :", screens[3]);             // the guild tab opens first in the guild lobby
		Assert.Contains("_textLabel: Hello guild", screens[3]);
		Assert.DoesNotContain("Hello guild", screens[4]);              // not in the channel's list
		Assert.Contains("scene: GameScene / GuildLobbyScene", screens[5]);
		Assert.Contains("guileTitle: Hero Guild", screens[5]);
	}

	/// <summary>
	/// The exchange is tried first with no pieces, then two boxes are bought and a third refused,
	/// then the exchange is tried again. The screens are 3 to 6 in that order, after MakeGuild's
	/// screen at 2.
	/// </summary>
	[Fact]
	public void The_guild_shop_sells_piece_boxes_for_guild_coins_and_the_exchange_turns_pieces_into_a_creature()
	{
		string[] screens;
		using (var server = new GameServerProcess(user => user.Replace("\"GuildCoin\": 0", "\"GuildCoin\": 25")))   // a player with 25 guild coins
			screens = GameRun.Example(server, StartTests.NewGuest.Concat(MakeGuild).Concat(new[] {
				"click GuildExChangeButton", "wait 2", "click Cell_GuildExchangeShopCatTap/Button#2", "click Cell_GuildExchangeShop/Button", "call Popup_Confirm.onClickConfirm", "wait 1", "screen",
				"call Popup_Message.onClickExit", "call Popup_GuildExChangeShop.onClickExit", "wait 1", "click LeftBtns1", "wait 2",
				"click Cell_GuildShopItem/Button", "call Popup_Confirm.onClickConfirm", "wait 1", "click Cell_GuildShopItem/Button", "call Popup_Confirm.onClickConfirm", "wait 1", "screen",
				"click Cell_GuildShopItem/Button", "call Popup_Confirm.onClickConfirm", "wait 1", "screen",
				"call Popup_Message.onClickExit", "call Popup_GuildShop.onClickExit", "wait 1", "click GuildExChangeButton", "wait 2",
				"click Cell_GuildExchangeShopCatTap/Button#2", "click Cell_GuildExchangeShop/Button", "call Popup_Confirm.onClickConfirm", "wait 2", "screen",
			}).ToArray()).Split(new[] { "> screen" }, System.StringSplitOptions.None);
		Assert.Contains("MessageLabel: Not enough items.", screens[3]);     // no pieces yet: 20 make Aren
		Assert.Contains("GUILD_COINLabel: 5", screens[4]);                  // two boxes of 10 pieces, 10 coins each
		Assert.Contains("RestBuyCountLabel: Left to buy:3", screens[4]);    // a bronze guild's member buys 5 a week
		// Three buys are still left, but 5 coins are short of the 10 a box costs, and the coin
		// count stays at 5.
		Assert.Contains("MessageLabel: Not enough items.", screens[5]);     // a third is refused: 5 coins
		Assert.Contains("GUILD_COINLabel: 5", screens[5]);
		Assert.Contains("pieceCountLabel: 0", screens[6]);                  // 20 pieces made Aren
		Assert.Contains("popup: Popup_SummonResult", screens[6]);
		Assert.Contains("NameLabel: Aren", screens[6]);
	}

	// the example against a copy of data/ where the new player (user No 2) is in Ironhold with the given class, beside the given
	// members (guild_class 1 master, 2 sub-master, 3 member), with Dax and Eni asking to join; extra fields for the guild and the player's entry
	static string[] InIronhold(int myClass, string members, string guildExtra, string[] lines, System.Func<string, string> userEdit = null, string myExtra = "")
	{
		// Every run begins with the guild door and a screen, so index 2 is that first look and the
		// given lines' screens start at 3.
		using (var server = new GameServerProcess(data =>
		{
			// With myClass 0 the guild data stays as seeded, so the player has no guild unless the
			// lines make one.
			if (myClass > 0)
				GameRun.Edit(data, "guild.json", guilds => guilds.Replace("\"guilds\": [", "\"guilds\": [ { \"guild_no\": 3, \"guild_name\": \"Ironhold\", \"guild_notice\": \"Hold fast.\", \"guild_grade\": 1, \"guild_point\": 10, " +
				"\"guild_coin\": 0, \"guild_nantoo_rank\": 0, \"region_main\": 1, \"region_sub\": 1, \"emblem\": [1, 1, 1], \"guild_closed\": false, \"requests\": [401, 402], " + guildExtra +
				"\"members\": [ { \"No\": 2, " + myExtra + "\"guild_class\": " + myClass + " }, " + members + " ] },"));
			// The player's own data is edited after the guild data, in user.json.
			if (userEdit != null) GameRun.Edit(data, "user.json", userEdit);
		}))
			return GameRun.Example(server, StartTests.NewGuest.Concat(new[] { "click LobbyDoorButton", "wait 2", "screen" }).Concat(lines).ToArray()).Split(new[] { "> screen" }, System.StringSplitOptions.None);
	}

	/// <summary>
	/// Level is 30 less the last digit of the number: 301 gives 29, 302 gives 28, and the members
	/// 500 to 528 range from 30 down to 21.
	/// </summary>
	static string Member(int no, string nick, int cls) { return "{ \"No\": " + no + ", \"Nick\": \"" + nick + "\", \"Level\": { \"Level\": " + (30 - no % 10) + " }, \"guild_class\": " + cls + " }"; }

	/// <summary>
	/// On entering the guild lobby the member gets the attendance popup, which is closed before the
	/// guild's info tab is opened.
	/// </summary>
	static readonly string[] InfoTab = { "call Popup_GuildAttendReward.onClickExit", "click GuildLobbyScene/LobbyBtn", "wait 2", "click _guildInfoTab", "wait 1" };

	[Fact]
	public void The_master_writes_the_notice_answers_requests_promotes_demotes_sets_the_emblem_removes_hands_over_and_leaves()
	{
		// Screen 3 follows the notice and both join answers, 4 the promotion, 5 the demotion, 6
		// the emblem, 7 the removal of Cora, 8 the hand-over and 9 the guild door after leaving.
		// Bram is made sub-master again before the emblem change and stays one through the removal
		// and the hand-over.
		string[] screens = InIronhold(1, Member(301, "Bram", 3) + ", " + Member(302, "Cora", 3), "", InfoTab.Concat(new[] {
			"click GuildNotice", "type Popup_GuildNotice/_Input War on Friday", "click Popup_GuildNotice/_ConfirmButton", "wait 2",
			"click GuildRequestJoinUser", "wait 1", "click _ConfirmButton#1", "wait 1", "click _CancelButton#1", "wait 1", "click GuildRequestJoinUser", "wait 1", "screen",
			"call Popup_Message.onClickExit", "click CellButton#2", "wait 1", "click GuildNominateSubMaster", "wait 1", "screen",
			"call Popup_Message.onClickExit", "click CellButton#2", "wait 1", "click GuildNominateSubMasterOut", "wait 1", "screen",
			"call Popup_Message.onClickExit", "click CellButton#2", "wait 1", "click GuildNominateSubMaster", "wait 1", "call Popup_Message.onClickExit",
			"click _SymbolFixButton", "wait 1", "click _EmblemGrid/5", "click Popup_GuildEmblemCustom/_ConfirmButton", "wait 2", "screen",
			"call Popup_Message.onClickExit", "click CellButton#3", "wait 1", "click GuildBan", "wait 1", "click _CheckBoxButton2", "click Popup_GuildMemberBan/_ConfirmButton", "wait 2", "screen",
			"click GuildMasterGive", "wait 1", "click Popup_GuildTransferMaster/_UltimateScroll/Cell_GuildMemberSmallData/CellButton#1", "click Popup_GuildTransferMaster/_ConfirmButton", "wait 2", "screen",
			"click GuildOut", "call Popup_Message.onClickConfirm", "wait 3", "click LobbyDoorButton", "wait 2", "screen",
		}).ToArray());
		Assert.Contains("_GuildNotiLabel: War on Friday", screens[3]);
		Assert.Contains("NickLabel: Dax", screens[3]);                           // Dax accepted, Eni rejected: no one asks any more
		Assert.DoesNotContain("NickLabel: Eni", screens[3]);
		Assert.Contains("MessageLabel: No one has asked to join.", screens[3]);
		Assert.Contains("MessageLabel: Bram is now a sub-master.", screens[4]);
		Assert.Contains("MessageLabel: Bram is no longer a sub-master.", screens[5]);
		// Once the emblem is confirmed its popup closes with no message shown.
		Assert.DoesNotContain("Popup_GuildEmblemCustom", screens[6]);             // the new emblem taken
		Assert.DoesNotContain("MessageLabel", screens[6]);
		Assert.DoesNotContain("NickLabel: Cora", screens[7]);                    // removed
		Assert.Contains("_MasterNick: Bram", screens[8]);                         // handed over: the player is a member, who may only leave
		Assert.Contains("_ButtonLabelArr0: Leave", screens[8]);
		Assert.Contains("popup: Popup_GuildReady", screens[9]);                  // left: no guild
	}

	[Fact]
	public void A_full_guild_refuses_a_new_member_and_only_the_master_may_disband_or_hand_over()
	{
		// 29 members and the player make 30, which humanLabel shows as the limit, so accepting Dax
		// is refused.
		string[] full = InIronhold(1, string.Join(", ", Enumerable.Range(0, 29).Select(i => Member(500 + i, "M" + i, 3))), "", InfoTab.Concat(new[] {
			"click GuildRequestJoinUser", "wait 1", "click _ConfirmButton#1", "wait 1", "screen" }).ToArray());
		Assert.Contains("MessageLabel: The guild is full.", full[3]);
		Assert.Contains("humanLabel: [FFF001]30[-]/30", full[3]);
		// Here the player joins as a plain member (class 3), with Bram as master (class 1).
		string[] member = InIronhold(3, Member(301, "Bram", 1), "", InfoTab.Concat(new[] { "screen" }).ToArray());
		Assert.Contains("_ButtonLabelArr0: Leave", member[3]);                   // a member's one button
		Assert.DoesNotContain("Disband", member[3]);
	}

	[Fact]
	public void A_guild_of_one_disbands_at_once_a_bigger_one_closes_in_seven_days_unless_kept()
	{
		// A guild made by the player alone has one member, so closing it ends the membership at
		// once and the guild door shows Popup_GuildReady again.
		string[] screens = Screens(MakeGuild.Concat(new[] { "click GuildLobbyScene/LobbyBtn", "wait 2", "click _guildInfoTab", "wait 1",
			"click GuildClosed", "click Popup_GuildClose/ConfirmButton", "wait 2", "screen", "call Popup_Message.onClickConfirm", "wait 2", "click LobbyDoorButton", "wait 2", "screen" }).ToArray());
		Assert.Contains("MessageLabel: You are no longer in the guild.", screens[3]);
		Assert.Contains("popup: Popup_GuildReady", screens[4]);
		// With Bram as a second member, closing only sets a date. Screen 3 shows the countdown,
		// and screen 4, after the close is cancelled and the guild popup is shut, shows no close
		// label.
		string[] big = InIronhold(1, Member(301, "Bram", 3), "", InfoTab.Concat(new[] {
			"click GuildClosed", "click Popup_GuildClose/ConfirmButton", "wait 2", "screen", "click _guildRankTab", "wait 1", "click _guildInfoTab", "wait 1",
			"click GuildClosedCancel", "call Popup_Message.onClickConfirm", "wait 2", "call Popup_GuildShow.onClickExit", "wait 2", "screen" }).ToArray());
		Assert.Contains("GuilcCloseLabel: The guild closes in 6 days", big[3]);
		Assert.DoesNotContain("GuilcCloseLabel", big[4]);
	}

	[Fact]
	public void A_member_votes_on_closing_the_guild_and_a_removed_player_is_told_why()
	{
		// closed_date three days ahead with no votes puts the closing to a vote. The question is
		// looked for in screens 2 and 3 together, since it may show on entry or after the
		// attendance popup closes.
		string[] vote = InIronhold(3, Member(301, "Bram", 1), "\"closed_date\": \"" + System.DateTime.Now.AddDays(3).ToString("yyyy-MM-dd HH:mm:ss") + "\", \"votes\": {}, ",
			new[] { "call Popup_GuildAttendReward.onClickExit", "wait 1", "screen", "click Popup_GuildCloseAgree/DisagreeButton", "wait 2", "call GuildLobbyObj.OnClickToLobby", "wait 2", "click LobbyDoorButton", "wait 2", "screen" });
		Assert.Contains("The master wants to close the guild in 3 days. Do you agree?", vote[2] + vote[3]);
		Assert.DoesNotContain("Popup_GuildCloseAgree", vote[4]);                 // voted down by one of two: the guild stays
		Assert.DoesNotContain("GuilcCloseLabel", vote[4]);
		// With myClass 0 the player is in no guild; a GuildBan entry is written into each player
		// record before its Nick key, and the guild door reports the removal at once.
		string[] banned = InIronhold(0, "", "", new string[0], u => u.Replace("\"Nick\":", "\"GuildBan\": [2, \"Dawnguard\"], \"Nick\":"));
		Assert.Contains("MessageLabel: You were removed from Dawnguard.", banned[2]);
		Assert.Contains("ReasonLabel: Did not donate", banned[2]);
	}

	[Fact]
	public void The_battle_page_gate_signs_the_player_up_for_the_great_battle_with_a_squad_of_five()
	{
		// The player makes its own guild, then opens the battle page's gate. Screens 4 to 7 are
		// the gate, the sign-up, the gate again and the tip. The user edit puts a fifth creature
		// first in the list, so five cells can be picked.
		string[] screens = InIronhold(0, "", "", MakeGuild.Concat(new[] { "click RightPageBtn", "wait 2", "click GateButton", "wait 2", "screen" })
			.Concat(Enumerable.Range(1, 5).Select(i => "click ulScrollView2/Cell_CreatureInfo#" + i)).Concat(new[] {
			"click joinButton", "wait 1", "call Popup_Confirm.onClickConfirm", "wait 2", "screen", "call Popup_Message.onClickExit", "call Popup_GuildGreatBattleSquad.onClickExit", "wait 1",
			"click GateButton", "wait 2", "screen", "call Popup_GuildGreatBattleSquad.onClickExit", "wait 1", "click TipButton", "wait 1", "screen" }).ToArray(),
			u => u.Replace("\"Creatures\": [", "\"Creatures\": [ [true, 5, 2402, 3, 0, 3, 0, 0, 0, {}, [1], 0, 0, 0, 0, 100],"));   // a fifth kind of creature
		Assert.Contains("popup: Popup_GuildGreatBattleSquad", screens[4]);    // sign-up time: the squad
		Assert.Contains("joinMemberLabel: [FCFB75]0[-]/30", screens[4]);
		Assert.Contains("MessageLabel: You signed up for the great battle.", screens[5]);
		Assert.Contains("joinMemberLabel: [FCFB75]1[-]/30", screens[5]);
		Assert.Contains("battlePowerLabel: 5,387", screens[6]);               // the squad kept on the server
		Assert.Contains("joinMemberLabel: [FCFB75]1[-]/30", screens[6]);
		Assert.Contains("popup: Popup_GuildGreatBattleTip", screens[7]);
	}

	[Fact]
	public void A_great_battle_fight_takes_a_rivals_badge_to_its_result_and_back_and_a_player_with_no_attacks_left_is_refused()
	{
		// The same command opens the rival's defender list both before and after the fight.
		string rival = "click ulScrollView2/Cell_GuildGreatBattleBasic/cellButton";
		// The nantoo end is one day ahead, so the great battle is still on, and a_count in the
		// player's own entry leaves one attack. Screens 3 to 7 are the gate, the rival, the fight
		// result, the return and the second try at the rival.
		string[] screens = InIronhold(1, "", "\"nantoo\": { \"target\": 1, \"end\": \"" + System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss") + "\" }, ", new[] {
			"call Popup_GuildAttendReward.onClickExit", "click RightPageBtn", "wait 2", "click GateButton", "wait 3", "screen", rival, "wait 2", "screen",
			"click autoSquadButton", "wait 1", "click startBattleButton", "wait 60", "screen", "click resultOkButton", "wait 3", "screen", rival, "wait 1", "screen" },
			u => u.Replace("\"Creatures\": [", "\"Creatures\": [ [true, 5, 2402, 3, 0, 3, 0, 0, 0, {}, [1], 0, 0, 0, 0, 100],").Replace("{ \"0\": 1 }", "{ \"0\": 1, \"9\": 1 }"),
			"\"nantoo\": { \"a_count\": 1 }, ");   // Ironhold against Dawnguard till tomorrow; the player signed up, one attack left
		Assert.Contains("popup: Popup_GuildGreatBattle", screens[3]);        // the battle screen: both guilds, their fighters, Dawnguard's record 4-2
		// Carriage returns are dropped so the multi-line expectation matches whatever line ending
		// the output uses.
		Assert.Contains("guildNameLabel2: Dawnguard\n  recordsParent1_0: 0\n  recordsParent1_2: 0\n  recordsParent2_0: 4\n  recordsParent2_2: 2", screens[3].Replace("\r", ""));
		Assert.Contains("NickLabel: Valka", screens[3]);
		Assert.Contains("remainAttackCountLabel: 1", screens[3]);
		Assert.Contains("popup: Popup_GuildGreatBattleReady", screens[4]);   // Valka's defender squad
		Assert.Contains("battlePowerLabel2: 5,184", screens[4]);
		Assert.Contains("scene: GameScene / PlayGameScene", screens[5]);     // won: a badge and two guild points, ten guild coins
		Assert.Contains("resultRewardLabel1: +1", screens[5]);
		Assert.Contains("resultGuildPointLabel1: +2", screens[5]);
		Assert.Contains("GUILD_COINLabel: 10", screens[5]);
		Assert.Contains("scene: GameScene / GuildLobbyScene", screens[6]);   // back: the badge counted, no attack left
		Assert.Contains("badgeCountLabel1: 1", screens[6]);
		Assert.Contains("remainAttackCountLabel: 0", screens[6]);
		Assert.Contains("MessageLabel: You have no attacks left.", screens[7]);
		Assert.DoesNotContain("Popup_GuildGreatBattleReady", screens[7]);
	}

	[Fact]
	public void After_the_great_battle_the_gate_shows_its_result_and_pays_its_guild_coins_once()
	{
		// An end date in the past makes the battle over on entry. Screen 3 is the first gate
		// visit, which pays the reward, and screen 4 is the second, which must show the same coin
		// count.
		string[] screens = InIronhold(1, "", "\"nantoo\": { \"target\": 1, \"end\": \"2020-01-01 00:00:00\", \"point\": 3 }, ", new[] {
			"call Popup_GuildAttendReward.onClickExit", "click RightPageBtn", "wait 2", "click GateButton", "wait 5", "screen",
			"call Popup_GuildGreatBattle.onClickExit", "wait 2", "click GateButton", "wait 5", "screen" },
			u => u.Replace("{ \"0\": 1 }", "{ \"0\": 1, \"9\": 1 }"));   // the battle is over: Ironhold took three badges, Dawnguard none
		Assert.Contains("badgeCountLabel1: 3", screens[3]);
		Assert.Contains("resultMoneyLabel: x 30", screens[3]);            // won: 30 guild coins
		Assert.Contains("GUILD_COINLabel: 30", screens[3]);
		Assert.Contains("popup: Popup_GuildGreatBattle", screens[4]);
		Assert.Contains("GUILD_COINLabel: 30", screens[4]);                // not paid again
	}
}

