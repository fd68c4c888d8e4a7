using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Creatures and equipment from the lobby: the squad, a creature's info, level up, sell, equip and take off.</summary>
public class CreatureTests
{
	// the squad lists the creatures (power high first: the spare Archer Goblin, in no squad, last); its last cell opens the Goblin
	static readonly string[] OpenGoblin = {
		"call LobbyObj.onClickSquad",
		"wait 2",
		"screen",
		"click CreatureScroll/Cell_CreatureInfo",
		"wait 1",
	};

	static string Run(params string[] lines)
	{
		// Each run starts its own server, and disposing it ends that server, so no test sees
		// another's changes.
		using (var server = new GameServerProcess())
			return GameRun.Example(server, StartTests.NewGuest.Concat(OpenGoblin).Concat(lines).ToArray());
	}

	// the same on a copy of data/ whose user.json is changed by edit (another player)
	static string RunAs(Func<string, string> edit, params string[] lines)
	{
		// The edit changes only the copy, so each test gets its own player.
		using (var server = new GameServerProcess(edit))
			return GameRun.Example(server, StartTests.NewGuest.Concat(OpenGoblin).Concat(lines).ToArray());
	}

	// a player past area 2 (where the bags can be extended) whose bags are full: 4 creatures in 4 places, 1 item in 1
	static string FullBags(string user)
	{
		// Both Replace calls need exact text, or the player stays unchanged. Adding the "2" entry
		// puts the player past area 2. Maxima of 4 and 1 make the seeded 4 creatures and 1 item
		// fill both bags.
		return user.Replace("\"1\": [3, 0] }", "\"1\": [3, 0], \"2\": [0] }").Replace("\"CreatureMax\": 50, \"EquipMax\": 50", "\"CreatureMax\": 4, \"EquipMax\": 1");
	}

	// a player past the upgrade and rebirth tutorials with more creatures: Goblins of level 1 (materials), a Goblin at level 60 and
	// upgrade 5 (for a rebirth), a Lysa of rarity 6 at level 60 and one of rarity 5 (for a limit break). The squad lists the team, then
	// the rest by power: from the last Goblin, the fourth page right is the rarity 6 Lysa, the fifth the level 60 Goblin.
	static string Breeder(string user)
	{
		// {0} takes the tag and {{}} is an escaped "{}" for string.Format. The rows in "more" are
		// not formatted, so they use plain braces.
		string goblin = ", [true, {0}, 1206, 1, 0, 1, 0, 0, 0, {{}}, [1], 0, 0, 0, 0, 100]";
		// The four Goblins differ only in their tag.
		string more = string.Concat(new[] { 5, 7, 8, 9 }.Select(tag => string.Format(goblin, tag)))
			+ ", [true, 6, 1206, 60, 0, 1, 5, 0, 0, {}, [1], 0, 0, 0, 0, 100], [true, 10, 1103, 60, 0, 6, 5, 0, 0, {}, [1], 0, 0, 0, 0, 100], [true, 11, 1103, 1, 0, 5, 0, 0, 0, {}, [1], 0, 0, 0, 0, 100]";
		// Both replacements must match user.json exactly. If they don't, Replace leaves the text
		// as it is, and the tests fail later on counts rather than here. The new rows go right
		// after tag 4's row, inside the same creature list. That gives 4 + 7 = 11 creatures: 10
		// after an upgrade or a limit break uses one up, and 6 after a rebirth uses five.
		return user.Replace("\"Tutorial\": [\"9\", \"11\"]", "\"Tutorial\": [\"9\", \"11\", \"2\", \"3\"]")
			.Replace("[true, 4, 1206, 1, 0, 1, 0, 0, 0, {}, [1], 0, 0, 0, 0, 100]", "[true, 4, 1206, 1, 0, 1, 0, 0, 0, {}, [1], 0, 0, 0, 0, 100]" + more);
	}

	static string Screen(string output, int fromEnd = 0)
	{
		string[] screens = output.Split(new[] { "> screen" }, System.StringSplitOptions.None);
		// Index 0 of the split is the text before the first "> screen", so fromEnd 0 is the last
		// capture and fromEnd must stay below the number of "screen" commands. With three captures
		// there are four pieces, and fromEnd 2 picks pieces[1], the first capture. A capture runs
		// up to the next "> screen", so it also holds the output of the commands typed after it.
		return screens[screens.Length - 1 - fromEnd];
	}

	[Fact]
	public void A_creature_levels_up_with_tickets_and_is_sold_for_gold()
	{
		string output = Run(
			"click LevelUpBtn",
			"call Popup_CreatureInfoLevelUp.onClickLevelUpTicketCount 1",   // holds the + button: 8 of the 10 tickets
			"call Popup_CreatureInfoLevelUp.onUnPressCount",
			"click CreatureUseTicketBtn",
			"call Popup_Confirm.onClickConfirm",
			"wait 3",
			"screen",
			"click SellBtn",
			"call Popup_Confirm.onClickConfirm",
			"wait 2",
			"screen");
		string squad = Screen(output, 2);
		Assert.Contains("popup: Popup_Squad", squad);
		Assert.Contains("SquadCreatureCountLabel: 4/50", squad);
		string levelUp = Screen(output, 1);
		Assert.Contains("NameLabel: Archer Goblin", levelUp);
		Assert.Contains("LevelLabel: Lv 5", levelUp);
		// 10 - 8 = 2 tickets are left.
		Assert.Contains("CreatureLevelHaveTicketCountLabel: 2", levelUp);
		string sold = Screen(output);
		Assert.DoesNotContain("popup: Popup_CreatureInfo", sold);
		Assert.Contains("SquadCreatureCountLabel: 3/50", sold);
		// The seeded 5,000 gold plus 100.
		Assert.Contains("GOLDLabel: 5,100", sold);   // 100 gold for a creature of rarity 1
	}

	[Fact]
	public void The_sword_is_equipped_on_the_knight_upgraded_and_taken_off()
	{
		string output = Run(
			"click RightPageBtn",   // past the last creature: the first, Knight Aren
			"click EquipWEAPON",
			"wait 1",
			"click EquipScroll/Cell_CreatureInfoEquip",
			"call Popup_Confirm.onClickConfirm",
			"wait 1",
			"screen",
			"click EquipWEAPON/UpgradeBtn",
			"click Popup_EquipUpgrade/UpgradeBtn",
			"wait 2",
			"screen",
			"call Popup_EquipUpgradeResult.onClickExit",
			"click ClearBtn",
			"call Popup_Confirm.onClickConfirm",
			"wait 1",
			"screen",
			"call Popup_CreatureInfo.onClickExit",
			"wait 1",
			"screen");
		string equipped = Screen(output, 3);
		Assert.Contains("NameLabel: Knight Aren", equipped);
		Assert.Contains("StatusAttLabel: 990[92D718](+30)[-]", equipped);
		string upgraded = Screen(output, 2);
		Assert.Contains("popup: Popup_EquipUpgradeResult", upgraded);
		Assert.Contains("UpgradeAdd: (+3)", upgraded);
		Assert.Contains("StatusAttLabel: 993[92D718](+33)[-]", upgraded);
		string takenOff = Screen(output, 1);
		// The trailing "\n" checks the attack is exactly 960, with no "(+...)" bonus left after
		// the item is taken off.
		Assert.Contains("StatusAttLabel: 960\n", takenOff.Replace("\r", ""));
		Assert.Contains("EquipMainOptionValueLabel: 33", takenOff);   // back in the list of weapons to equip, upgraded
		string squad = Screen(output);
		// 5,000 - 360 = 4,640.
		Assert.Contains("GOLDLabel: 4,640", squad);   // 360 gold for the upgrade
		// 100 - 40 = 60.
		Assert.Contains("CASHLabel: 60", squad);   // 40 gems to take off an item of rarity 2
	}

	[Fact]
	public void The_sell_screen_lists_only_the_creatures_in_no_squad_and_sells_the_chosen()
	{
		string output;
		using (var server = new GameServerProcess())
			output = GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"call LobbyObj.onClickSquad", "wait 2", "click CreatureSellBtn", "wait 1",
				"click CreatureScroll/Cell_CreatureSell", "screen",
				"click Popup_CreatureSell/SellBtn", "call Popup_Confirm.onClickConfirm", "wait 2", "screen" }).ToArray());
		string chosen = SellPopup(Screen(output, 1));
		// Rows of the sell popup are indented two spaces. Exactly one level label means exactly
		// one creature is offered.
		Assert.Single(chosen.Split('\n'), l => l.StartsWith("  LevelLabel:"));   // the Goblin alone: the three heroes are in the squad
		Assert.Contains("LevelLabel: Lv 1", chosen);
		Assert.Contains("PriceLabel: 100", chosen);
		string sold = SellPopup(Screen(output));
		// The leading "\n" and the indent match only a row of the popup, not other text that
		// contains "LevelLabel:".
		Assert.DoesNotContain("\n  LevelLabel:", sold);
		Assert.Contains("GOLDLabel: 5,100", sold);
	}

	static string SellPopup(string screen)
	{
		// The + 1 starts the copy past the "p" of this popup's own header, so the search for
		// "popup: " below finds the next popup rather than this one.
		string popup = screen.Substring(screen.IndexOf("popup: Popup_CreatureSell") + 1);
		int next = popup.IndexOf("popup: ");
		return next < 0 ? popup : popup.Substring(0, next);
	}

	[Fact]
	public void A_creature_in_the_squad_is_not_sold_and_a_level_up_needs_tickets_chosen()
	{
		string output = Run(
			"click RightPageBtn",
			"click SellBtn",
			"screen",
			"call Popup_Message.onClickConfirm",
			"click LevelUpBtn",
			"click CreatureUseTicketBtn",
			"screen");
		string sell = Screen(output, 1);
		Assert.Contains("MessageLabel: A creature in a squad cannot be sold.", sell);
		Assert.DoesNotContain("popup: Popup_Confirm", sell);
		string levelUp = Screen(output);
		Assert.Contains("MessageLabel: Choose how many tickets to use.", levelUp);
		Assert.Contains("CreatureLevelHaveTicketCountLabel: 10", levelUp);
	}

	[Fact]
	public void A_locked_creature_is_not_sold_until_unlocked()
	{
		string output = Run(
			"click CreatureLockBtn",
			"call Popup_Confirm.onClickConfirm",
			"wait 1",
			"click SellBtn",
			"screen",
			"call Popup_Message.onClickConfirm",
			"click CreatureLockBtn",
			"screen",
			"call Popup_Confirm.onClickConfirm",
			"wait 1",
			"click SellBtn",
			"call Popup_Confirm.onClickConfirm",
			"wait 2",
			"screen");
		Assert.Contains("MessageLabel: A locked creature cannot be sold.", Screen(output, 2));
		Assert.Contains("Unlock this creature?", Screen(output, 1));
		string sold = Screen(output);
		Assert.Contains("SquadCreatureCountLabel: 3/50", sold);
		Assert.Contains("GOLDLabel: 5,100", sold);
	}

	[Fact]
	public void The_creature_and_equipment_bags_are_extended_for_gems()
	{
		string output = RunAs(FullBags,
			"call Popup_CreatureInfo.onClickExit",
			"click CreatureExtendBtn",
			"call Popup_Confirm.onClickConfirm",
			"wait 2",
			"screen",
			"click CreatureScroll/Cell_CreatureInfo",
			"wait 1",
			"click RightPageBtn",
			"click EquipARMOR",   // no armour: the guide leads to the equipment screen
			"wait 1",
			"click GuideBtn",
			"click ButtonGrid/GuideButton#1",
			"wait 1",
			"click EquipTab",
			"click EquipExtendBtn",
			"call Popup_Confirm.onClickConfirm",
			"wait 2",
			"screen");
		// The bag rises by 5, from 4 to 9, and the gems fall by 30, from 100 to 70.
		Assert.Contains("SquadCreatureCountLabel: 4/9", Screen(output, 1));   // 5 places for 30 gems
		Assert.Contains("CASHLabel: 70", Screen(output, 1));
		// The equipment bag also rises by 5, from 1 to 6, for another 30 gems: 70 - 30 = 40.
		Assert.Contains("EquipCountLabel: 1/6", Screen(output));
		Assert.Contains("CASHLabel: 40", Screen(output));
	}

	// the stage entry finds the creature bag full, then the equipment bag: each is extended from the slot-full popup, and the battle starts
	[Fact]
	public void A_full_bag_stops_the_stage_entry_until_extended()
	{
		string output = RunAs(FullBags,
			"call Popup_CreatureInfo.onClickExit",
			"call Popup_Squad.onClickExit",
			"wait 1",
			"call LobbyObj.onClickWorldMap",
			"wait 2",
			"click Area1/MapWidget",
			"wait 3",
			"click StageInBtn",
			"wait 2",
			"click BattleStartBtn",
			"screen",
			"click Popup_SlotFull/ExtendButton",
			"call Popup_Confirm.onClickConfirm",
			"wait 2",
			"click BattleStartBtn",
			"screen",
			"click Popup_SlotFull/ExtendButton",
			"call Popup_Confirm.onClickConfirm",
			"wait 2",
			"click BattleStartBtn",
			"wait 3",
			"screen");
		Assert.Contains("MessageLabel: The creature bag is full (4/4).", Screen(output, 2));
		Assert.Contains("MessageLabel: The equipment bag is full (1/1).", Screen(output, 1));
		// Only the creature bag has been extended at this point: 100 - 30 = 70.
		Assert.Contains("CASHLabel: 70", Screen(output, 1));
		Assert.Contains("scene: GameScene / PlayGameScene", Screen(output));
	}

	// the equipment screen from the guide of an empty armour slot: making waits for its tutorial; the clopedia lists the design
	// data's weapons for dealers; the bag is not extended before area 2 is cleared
	[Fact]
	public void The_equipment_clopedia_lists_the_weapons_and_the_bag_waits_for_area_2()
	{
		string output = Run(
			"click RightPageBtn",
			"click EquipARMOR",
			"wait 1",
			"click GuideBtn",
			"click ButtonGrid/GuideButton#1",
			"wait 1",
			"click Cell_EquipMakeInfo/EquipMakeBtn#1",   // the make tab: the Iron Plate's recipe, not open before its tutorial
			"screen",
			"call Popup_Message.onClickConfirm",
			"click ClopediaTab",
			"wait 1",
			"screen",
			"click EquipTab",
			"click EquipExtendBtn",
			"screen");
		Assert.Contains("MessageLabel: This opens once stage 3-3 is cleared.", Screen(output, 2));
		Assert.DoesNotContain("popup: Popup_EquipMakeDetail", Screen(output, 2));
		string clopedia = Screen(output, 1);
		Assert.Contains("NameLabel: Hunting Bow", clopedia);
		Assert.Contains("OptionLabel: Attack 40 ~ 60\nCritical 1% ~ 3%\nHP 2% ~ 6%", clopedia.Replace("\r", ""));
		Assert.DoesNotContain("Iron Sword", clopedia);   // a sword is for tankers
		Assert.Contains("MessageLabel: Clear area 2 to extend the bag.", Screen(output));
		Assert.Contains("EquipCountLabel: 1/50", Screen(output));
	}

	// the Goblin (rarity 1: skill levels up to 3) takes all five skill points; the Knight then gets none
	[Fact]
	public void Skills_level_up_for_skill_points_until_none_are_left()
	{
		string output = Run(
			"click CreatureSkillBtn",
			"wait 1",
			"click SkillUpgradeBtn", "click SkillUpgradeBtn",
			"click ActionUpgradeBtn", "click ActionUpgradeBtn", "click ActionUpgradeBtn",
			"wait 1",
			"screen",
			"click Popup_CreatureInfoSkillUpgrade/CloseButton",
			"click RightPageBtn",
			"click CreatureSkillBtn",
			"wait 1",
			"click SkillUpgradeBtn",
			"screen");
		string goblin = Screen(output, 1);
		Assert.Contains("SkillNameLabel: [b]Arrow Rain[/b]", goblin);
		Assert.Contains("SkillLevelLabel: Lv.3/3", goblin);
		Assert.Contains("ActionLevelLabel: Lv.3/3", goblin);
		Assert.Contains("SkillPointLabel: 0/5", goblin);
		string knight = Screen(output);
		Assert.Contains("SkillLevelLabel: Lv.1/5", knight);
		Assert.Contains("MessageLabel: No skill points left.", knight);
	}

	// the book opens at area 1, whose one creature (the Knight) the player has: its reward is taken once
	[Fact]
	public void The_creature_book_shows_its_creatures_and_an_area_reward_is_taken_once()
	{
		string output = Run(
			"call Popup_CreatureInfo.onClickExit",
			"click CreatureBookTab",
			"wait 1",
			"screen",
			"click BookRewardBtn",
			"wait 2",
			"screen",
			"call Popup_ItemGet.onClickExit",
			"click BookScroll/Cell_CreatureBook",
			"wait 1",
			"screen",
			"click Popup_CreatureBook/CloseButton",
			"click Cell_CreatureBookTab/Button#2",   // area 1 again
			"click BookRewardBtn",
			"screen");
		string book = Screen(output, 3);
		Assert.Contains("BookAreaLabel: Area 1", book);
		Assert.Contains("BookAreaCompleteLabel: Knights: complete", book);
		Assert.Contains("PriceLabel: 50", book);
		string reward = Screen(output, 2);
		Assert.Contains("popup: Popup_ItemGet", reward);
		Assert.Contains("UILabel: x50", reward);
		// 100 + 50 = 150.
		Assert.Contains("CASHLabel: 150", reward);
		string creature = Screen(output, 1);
		Assert.Contains("NameLabel: Aren", creature);
		Assert.Contains("SkillNameLabel: [b]Shield Bash[/b]", creature);
		// A click on a control that is not shown fails the command. That error appears only in the
		// whole output, not in a capture.
		Assert.Contains("error: System.ArgumentException: nothing active at BookRewardBtn", output);   // no reward button once taken
		Assert.Contains("CASHLabel: 150", Screen(output));
	}

	// a Goblin of level 1 gives the last Goblin its first upgrade for 300 gold and 3 medals, and leaves the bag
	[Fact]
	public void A_creature_is_upgraded_with_another_for_gold_and_medals()
	{
		string output = RunAs(Breeder,
			"click CreatureUpgradeBtn",
			"wait 1",
			"click CreatureListScroll/Cell_CreatureInfo#7",   // after the two at upgrade 5, the rarity 5 Lysa and the team: a Goblin
			"screen",
			"click Btn_Upgrade",
			"wait 8",
			"screen",
			"click Popup_CreatureUpgradeResult/ExitBtn",
			"call Popup_CreatureUpgrade.onClickExit",
			"wait 1",
			"screen",
			"call Popup_CreatureInfo.onClickExit",
			"wait 1",
			"screen");
		string chosen = Screen(output, 3);
		Assert.Contains("Label_ResultUpgrade: After :1", chosen);
		Assert.Contains("PriceLabel: 300", chosen);
		// The trailing "\n" keeps this from matching the gold price "300". Removing "\r" makes it
		// hold on either line ending.
		Assert.Contains("PriceLabel: 3\n", chosen.Replace("\r", ""));
		string result = Screen(output, 2);
		Assert.Contains("popup: Popup_CreatureUpgradeReslt", result);
		Assert.Contains("BeforeAttLabel: 600", result);
		Assert.Contains("UpgradeAdd: (+60)", result);
		Assert.Contains("UpgradeLabel: Upgrade: 1", Screen(output, 1));
		string squad = Screen(output);
		Assert.Contains("SquadCreatureCountLabel: 10/50", squad);
		// 5,000 - 300 = 4,700 gold, and 10 - 3 = 7 medals.
		Assert.Contains("GOLDLabel: 4,700", squad);
		Assert.Contains("MEDALLabel: 7", squad);
	}

	// Lysa of the team is refused (level 4); the level 60 Goblin takes the five Goblins of level 1 and 1,000 gold and is reborn at rarity 2, level 1
	[Fact]
	public void A_creature_at_its_limits_is_reborn_from_five_of_its_rarity()
	{
		string output = RunAs(Breeder,
			"click RightPageBtn", "click RightPageBtn",
			"click CreatureRebirthBtn",
			"screen",
			"call Popup_Message.onClickConfirm",
			"click RightPageBtn", "click RightPageBtn", "click RightPageBtn",
			"click CreatureRebirthBtn",
			"wait 1",
			"click CreatureListScroll/Cell_CreatureInfo#1", "click CreatureListScroll/Cell_CreatureInfo#1", "click CreatureListScroll/Cell_CreatureInfo#1",
			"click CreatureListScroll/Cell_CreatureInfo#1", "click CreatureListScroll/Cell_CreatureInfo#1",
			"screen",
			"click RebirthBtn",
			"wait 8",
			"screen",
			"click Popup_RebirthEffect/ConfirmBtn",
			"call Popup_CreatureInfo.onClickExit",
			"wait 1",
			"screen");
		Assert.Contains("MessageLabel: Rebirth needs level 60 and upgrade 5.", Screen(output, 3));
		Assert.Contains("PriceLabel: 1,000", Screen(output, 2));
		string reborn = Screen(output, 1);
		Assert.Contains("popup: Popup_RebirthEffect", reborn);
		Assert.Contains("CreatureNameLabel: Goblin", reborn);
		Assert.Contains("CreatureLevelLabel: Lv.1", reborn);
		string squad = Screen(output);
		Assert.Contains("SquadCreatureCountLabel: 6/50", squad);
		// 5,000 - 1,000 = 4,000.
		Assert.Contains("GOLDLabel: 4,000", squad);
	}

	// the rarity 6 Lysa at level 60 takes the rarity 5 Lysa: her level limit rises by 2 to 62 for 1,000 gold and 2 medals
	[Fact]
	public void A_limit_break_raises_the_level_limit_with_the_same_creature()
	{
		string output = RunAs(Breeder,
			"click RightPageBtn", "click RightPageBtn", "click RightPageBtn", "click RightPageBtn",
			"click upgradeLimitButton",
			"wait 1",
			"click CreatureListScroll/Cell_CreatureInfo#1",
			"screen",
			"click UpLimitObj/Btn_Upgrade",
			"wait 8",
			"screen",
			"click Popup_CreatureUpgradeLimitResult/ExitBtn",
			"call Popup_CreatureUpgrade.onClickExit",
			"call Popup_CreatureInfo.onClickExit",
			"wait 1",
			"screen");
		string chosen = Screen(output, 2);
		Assert.Contains("Label_NowUpgrade: Lv 60", chosen);
		Assert.Contains("Label_ResultUpgrade: Lv 62", chosen);
		Assert.Contains("PriceLabel: 1,000", chosen);
		Assert.Contains("LvLabel: Lv 62", Screen(output, 1));
		string squad = Screen(output);
		Assert.Contains("SquadCreatureCountLabel: 10/50", squad);
		Assert.Contains("GOLDLabel: 4,000", squad);
		// 10 - 2 = 8.
		Assert.Contains("MEDALLabel: 8", squad);
	}

	// the seeded player has had neither tutorial: each says where it opens
	[Fact]
	public void Upgrade_and_rebirth_wait_for_their_tutorials()
	{
		string output = Run(
			"click CreatureUpgradeBtn",
			"screen",
			"call Popup_Message.onClickConfirm",
			"click CreatureRebirthBtn",
			"screen");
		Assert.Contains("MessageLabel: This opens once stage 3-1 is cleared.", Screen(output, 1));
		Assert.DoesNotContain("popup: Popup_CreatureUpgrade", Screen(output, 1));
		Assert.Contains("MessageLabel: This opens once stage 3-2 is cleared.", Screen(output));
	}

	// a player with a Hunting Bow (Critical 1%, HP 6%): its options are rolled again for 45 gems; the next reset costs 60, more than is left
	[Fact]
	public void An_items_options_are_reset_for_gems_until_they_run_short()
	{
		string output = RunAs(user => user.Replace("[true, 1, 30001, [[0, 0]], [], 0, 0, 0, 0]", "[true, 1, 30001, [[0, 0]], [], 0, 0, 0, 0], [true, 2, 30002, [[0, 1]], [[0, 0], [1, 2]], 0, 0, 0, 0]"),
			"click RightPageBtn",
			"click EquipARMOR",
			"wait 1",
			"click GuideBtn",
			"click ButtonGrid/GuideButton#1",
			"wait 1",
			"click EquipTab",
			"wait 1",
			"click Cell_EquipInfo/EquipOptionChangeBtn#1",   // the bow, of rarity 3, before the sword
			"wait 1",
			"screen",
			"click ResetButton",
			"wait 2",
			"screen",
			"call Popup_SummonResult.onClickExit",
			"wait 1",
			"screen",
			"click ResetButton",
			"wait 2",
			"screen");
		string before = Screen(output, 3);
		Assert.Contains("PriceLabel: 45", before);
		Assert.Contains("RemainResetCountLabel: Resets left: 5", before);
		Assert.Contains("NowOptionLabels0: Critical 1%", before);
		Assert.Contains("NowOptionLabels1: HP 6%", before);
		Assert.Contains("ResetOptionLabels2: Attack 2% ~ 6%", before);
		Assert.Contains("popup: Popup_SummonResult", Screen(output, 2));
		string after = Screen(output, 1);
		// 100 - 45 = 55, and the next reset costs 60, more than the 55 left.
		Assert.Contains("CASHLabel: 55", after);
		Assert.Contains("PriceLabel: 60", after);
		Assert.Contains("RemainResetCountLabel: Resets left: 4", after);
		// Both options are joined across the newline, so the check fails only if the roll gives
		// back both old options in the same order.
		Assert.DoesNotContain("NowOptionLabels0: Critical 1%\n  NowOptionLabels1: HP 6%", after.Replace("\r", ""));   // rolled again
		Assert.Contains("MessageLabel: Not enough cash.", Screen(output));
		Assert.Contains("CASHLabel: 55", Screen(output));
	}

	// a player past the make tutorial with the Iron Plate's recipe: the plate is made from it and the five Iron Ores; then both are gone
	[Fact]
	public void Equipment_is_made_from_a_recipe_and_materials()
	{
		string output = RunAs(user => user.Replace("\"Tutorial\": [\"9\", \"11\"]", "\"Tutorial\": [\"9\", \"11\", \"5\"]").Replace("[40001, 5]", "[40001, 5], [41001, 1]"),
			"click RightPageBtn",
			"click EquipARMOR",
			"wait 1",
			"click GuideBtn",
			"click ButtonGrid/GuideButton#1",   // the equipment screen's make tab
			"wait 1",
			"click Cell_EquipMakeInfo/EquipMakeBtn#1",
			"wait 1",
			"screen",
			"click Popup_EquipMakeDetail/EquipMakeBtn",
			"wait 8",
			"screen",
			"call Popup_SummonResult.onClickExit",
			"click Popup_EquipMakeDetail/EquipMakeBtn",
			"screen",
			"call Popup_Message.onClickConfirm",
			"call Popup_EquipMakeDetail.onClickExit",
			"click EquipTab",
			"click ArmorTab",
			"wait 1",
			"screen");
		string detail = Screen(output, 3);
		Assert.Contains("EquipNameLabel: Iron Plate", detail);
		Assert.Contains("EquipOptionLabel0: Defence", detail);
		// 7 of the 5 needed, shown in white. After making the plate, 7 - 5 = 2 are left, shown in
		// red.
		Assert.Contains("ItemCountLabel: [FFFFFF]7[-]/5", detail);   // 5, and 2 of the day's attendance
		string made = Screen(output, 2);
		Assert.Contains("popup: Popup_SummonResult", made);
		// The search starts at the result popup, so the detail popup's own name label earlier in
		// the same capture cannot satisfy it.
		Assert.Contains("NameLabel: Iron Plate", made.Substring(made.IndexOf("popup: Popup_SummonResult")));
		Assert.Contains("ItemCountLabel: [FF0000]2[-]/5", made);
		Assert.Contains("MessageLabel: The recipe and every material are needed.", Screen(output, 1));
		string armour = Screen(output);
		Assert.Contains("EquipCountLabel: 2/50", armour);
		Assert.Contains("EquipNameLabel: Iron Plate", armour);
	}
}
