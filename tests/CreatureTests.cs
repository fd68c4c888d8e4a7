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
		using (var server = new GameServerProcess())
			return GameRun.Example(server, StartTests.NewGuest.Concat(OpenGoblin).Concat(lines).ToArray());
	}

	static string Screen(string output, int fromEnd = 0)
	{
		string[] screens = output.Split(new[] { "> screen" }, System.StringSplitOptions.None);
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
		Assert.Contains("CreatureLevelHaveTicketCountLabel: 2", levelUp);
		string sold = Screen(output);
		Assert.DoesNotContain("popup: Popup_CreatureInfo", sold);
		Assert.Contains("SquadCreatureCountLabel: 3/50", sold);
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
		Assert.Contains("StatusAttLabel: 960\n", takenOff.Replace("\r", ""));
		Assert.Contains("EquipMainOptionValueLabel: 33", takenOff);   // back in the list of weapons to equip, upgraded
		string squad = Screen(output);
		Assert.Contains("GOLDLabel: 4,640", squad);   // 360 gold for the upgrade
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
		Assert.Single(chosen.Split('\n'), l => l.StartsWith("  LevelLabel:"));   // the Goblin alone: the three heroes are in the squad
		Assert.Contains("LevelLabel: Lv 1", chosen);
		Assert.Contains("PriceLabel: 100", chosen);
		string sold = SellPopup(Screen(output));
		Assert.DoesNotContain("\n  LevelLabel:", sold);
		Assert.Contains("GOLDLabel: 5,100", sold);
	}

	static string SellPopup(string screen)
	{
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
}
