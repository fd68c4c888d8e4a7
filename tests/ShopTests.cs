using System;
using System.Linq;
using Xunit;

/// <summary>The shop (from the navigation's resource counters), the summons and the markets.</summary>
public class ShopTests
{
	/// <summary>
	/// One server serves the whole input. The split keeps the text before the first "&gt; screen"
	/// at [0], so the lobby from NewGuest is [1] and a test's first screen is [2]. Each part runs
	/// to the next "&gt; screen", commands included.
	/// </summary>
	static string[] Screens(params string[] lines)
	{
		using (var server = new GameServerProcess())
			return GameRun.Example(server, StartTests.NewGuest.Concat(lines).ToArray()).Split(new[] { "> screen" }, StringSplitOptions.None);
	}

	static string Popup(string screen, string name)
	{
		// The "\n" stops a name from matching a longer one, so Popup_Shop does not match
		// Popup_ShopBuyResult.
		int at = screen.IndexOf("popup: " + name + "\n", StringComparison.Ordinal);
		Assert.True(at >= 0, name + " is not open");
		// Searching from at + 1 skips the popup just found. Its section ends at the next popup or
		// at the end of the screen.
		int next = screen.IndexOf("popup: ", at + 1, StringComparison.Ordinal);
		return next < 0 ? screen.Substring(at) : screen.Substring(at, next - at);
	}

	// the player (5,000 gold, 100 gems) taps the gold counter (the navigation's counters open the shop on their tab) and buys the last gold pack: 6,000 gold for 50 gems
	[Fact]
	public void The_player_buys_gold_with_gems_in_the_shop()
	{
		string[] screens = Screens("click GOLD", "screen", "click Cell_Shop", "screen",
			"call Popup_ShopBuyResult.onClickExit", "call Popup_Shop.onClickExit", "wait 2", "screen", "click STAMINA", "screen");
		string shop = Popup(screens[2], "Popup_Shop");
		Assert.Contains("ItemNameLabel: 1,000 Gold", shop);
		Assert.Contains("ItemNameLabel: 6,000 Gold", shop);
		Assert.Contains("PriceLabel: 50", shop);
		Assert.Contains("CommentLabel: You bought 6,000 Gold.", Popup(screens[3], "Popup_ShopBuyResult"));
		// Gold goes 5,000 + 6,000 = 11,000, and gems go 100 - 50 = 50.
		Assert.Contains("GOLDLabel: 11,000", screens[3]);
		// The "\n" limits this check to Popup_Shop, so an open Popup_ShopBuyResult does not count.
		Assert.DoesNotContain("popup: Popup_Shop\n", screens[4]);
		Assert.Contains("GOLDLabel: 11,000", screens[4]);
		Assert.Contains("CASHLabel: 50", screens[4]);
		Assert.Contains("ItemNameLabel: 30 Stamina", Popup(screens[5], "Popup_Shop"));   // the stamina counter opens its tab
	}

	// gems for real money (the gem counter opens the shop on its gems): the store answers unpaid, the player sees the failure and gets nothing (the server's gems are
	// still 100: two gold packs take them all); with no gems left the shop refuses before asking the server
	[Fact]
	public void Gems_for_money_are_not_given_unpaid_and_a_pack_needs_enough_gems()
	{
		string[] screens = Screens("click CASH", "click Cell_Shop", "wait 2", "screen",
			"call Popup_Message.onClickConfirm", "click GoldTab", "click Cell_Shop", "call Popup_ShopBuyResult.onClickExit",
			"click Cell_Shop", "call Popup_ShopBuyResult.onClickExit", "click Cell_Shop", "screen");
		Assert.Contains("ItemNameLabel: 100 Gems", Popup(screens[2], "Popup_Shop"));
		Assert.Contains("MessageLabel: The payment failed.", Popup(screens[2], "Popup_Message"));
		Assert.DoesNotContain("popup: Popup_ShopBuyResult", screens[2]);
		// Gems are still 100 after the failed payment, so the unpaid pack gave nothing.
		Assert.Contains("CASHLabel: 100", screens[2]);
		Assert.Contains("MessageLabel: Not enough cash.", Popup(screens[3], "Popup_Message"));
		Assert.DoesNotContain("popup: Popup_ShopBuyResult", screens[3]);
		// Two packs of 6,000 gold for 50 gems each: 5,000 + 2 × 6,000 = 17,000 gold and 100 - 2 ×
		// 50 = 0 gems, so the third click is refused.
		Assert.Contains("GOLDLabel: 17,000", screens[3]);
		Assert.Contains("CASHLabel: 0", screens[3]);
	}

	// the hero summon is free once a day, then costs 1,000 gold; each summon puts a creature into the bag and shows it
	[Fact]
	public void A_hero_summon_is_free_once_then_paid_with_gold()
	{
		string[] screens = Screens("call LobbyObj.onClickShop", "wait 2", "click Cell_ShopMode#2", "screen",
			"click Cell_SummonItem/SummonBtn", "click Popup_SummonConfirm/SummonBtn", "wait 3", "screen",
			"click Popup_SummonResult/ConfirmButton", "click Cell_SummonItem/SummonBtn", "click Popup_SummonConfirm/SummonBtn", "wait 3", "screen");
		string summon = Popup(screens[2], "Popup_SummonCreature");
		Assert.Contains("NameLabel: Hero Summon", summon);
		Assert.Contains("PriceLabel: Free", summon);
		string first = Popup(screens[3], "Popup_SummonResult");
		// The summoned hero is random. The pattern accepts any hero of the pool, and "\n" marks
		// the end of the name.
		Assert.Matches("NameLabel: (Aren|Lysa|Mira|Goblin|Orc)\n", first);
		// Only the start of the countdown text is checked.
		Assert.Contains("FreeTimeLabel: Free in 2", Popup(screens[3], "Popup_SummonCreature"));
		Assert.Contains("GOLDLabel: 5,000", screens[3]);
		Assert.Matches("NameLabel: (Aren|Lysa|Mira|Goblin|Orc)\n", Popup(screens[4], "Popup_SummonResult"));
		// The first summon is free, so gold stays at 5,000. The second costs 1,000, leaving 4,000.
		Assert.Contains("GOLDLabel: 4,000", screens[4]);
	}

	// the weapon summon (2,000 gold) gives a weapon, twice; the third is refused: 1,000 gold left is short
	[Fact]
	public void A_weapon_summon_gives_equipment_for_gold_until_the_gold_is_short()
	{
		// Each round closes the result, so the next round starts from the summon popup.
		string[] summon = { "click Cell_SummonItem/SummonBtn", "click Popup_SummonConfirm/SummonBtn", "wait 3", "screen", "click Popup_SummonResult/ConfirmButton" };
		string[] screens = Screens(new[] { "call LobbyObj.onClickShop", "wait 2", "click Cell_ShopMode#3", "screen" }.Concat(summon).Concat(summon)
			.Concat(new[] { "click Cell_SummonItem/SummonBtn", "click Popup_SummonConfirm/SummonBtn", "wait 2", "screen" }).ToArray());
		Assert.Contains("NameLabel: Weapon Summon", Popup(screens[2], "Popup_SummonEquip"));
		Assert.Contains("PriceLabel: 2,000", Popup(screens[2], "Popup_SummonEquip"));
		Assert.Matches("NameLabel: (Iron|Arena) Sword", Popup(screens[3], "Popup_SummonResult"));   // a weapon of 1 to 2 stars
		Assert.Contains("GOLDLabel: 3,000", screens[3]);
		Assert.Matches("NameLabel: (Iron|Arena) Sword", Popup(screens[4], "Popup_SummonResult"));
		// 5,000 - 2 × 2,000 = 1,000, which is short of the 2,000 price for the third summon.
		Assert.Contains("GOLDLabel: 1,000", screens[4]);
		Assert.Contains("MessageLabel: Not enough gold.", screens[5]);
		Assert.DoesNotContain("popup: Popup_SummonResult", screens[5]);
		Assert.Contains("GOLDLabel: 1,000", screens[5]);
	}

	// the knight's weapon guide leads to the PX market: the Arena Sword for 5 medals (the player has 10), bought twice, then refused;
	// the armour and accessory tabs, which the market has nothing for, list nothing
	[Fact]
	public void The_px_market_sells_a_pvp_sword_for_medals()
	{
		string[] buy = { "click Cell_PxMarket/Button", "call Popup_Confirm.onClickConfirm", "wait 2", "screen", "click Popup_SummonResult/ConfirmButton" };
		// The third buy uses Take(4) because no result opens to be closed. Medals go 10 - 5 - 5 =
		// 0. Screens [6] and [7] are the armour and accessory tabs.
		string[] screens = Screens(new[] { "call LobbyObj.onClickSquad", "wait 2", "click CreatureScroll/Cell_CreatureInfo", "wait 1", "click RightPageBtn",
			"click EquipWEAPON", "wait 1", "click GuideBtn", "click GuideButton#2", "wait 1", "screen" }.Concat(buy).Concat(buy).Concat(buy.Take(4))
			.Concat(new[] { "click TabArmor", "wait 1", "screen", "click TabAcc", "wait 1", "screen" }).ToArray());
		string market = Popup(screens[2], "Popup_PxMarket");
		// The "\n  " ties the price to the line right after the item's name, so the price checked
		// belongs to this item.
		Assert.Contains("ItemNameLabel: Arena Sword\n  PriceLabel: 5", market);
		Assert.Contains("TipLabel: PvP equipment: +10% defence against players.", market);
		Assert.Contains("NameLabel: Arena Sword", Popup(screens[3], "Popup_SummonResult"));
		Assert.Contains("MEDALLabel: 5", screens[3]);
		Assert.Contains("MEDALLabel: 0", screens[4]);
		Assert.Contains("MessageLabel: Not enough medals.", screens[5]);
		Assert.DoesNotContain("popup: Popup_SummonResult", screens[5]);
		Assert.DoesNotContain("Arena Sword", Popup(screens[6], "Popup_PxMarket"));
		Assert.DoesNotContain("Arena Sword", Popup(screens[7], "Popup_PxMarket"));
	}

	// the battle modes' shop button opens the black market: Iron Ore for 200 gold, into the bag
	[Fact]
	public void The_black_market_sells_iron_ore_for_gold()
	{
		string[] screens = Screens("call LobbyObj.onClickBattleMode", "wait 2", "click ShopBtn", "wait 1", "screen",
			"click Cell_Market/Button", "call Popup_Confirm.onClickConfirm", "wait 2", "screen");
		Assert.Contains("ItemNameLabel: Iron Ore\n  PriceLabel: 200", Popup(screens[2], "Popup_BlackMarket"));
		Assert.Contains("ItemNameLabel: Iron Ore", Popup(screens[3], "Popup_ItemGet"));
		// Gold goes 5,000 - 200 = 4,800.
		Assert.Contains("GOLDLabel: 4,800", screens[3]);
	}

	// the premium summon (50 gems) features Mira (the seeded "SummonFixed") until the feature ends: each summon gives her
	[Fact]
	public void The_featured_summon_gives_its_hero()
	{
		string[] summon = { "click Cell_SummonItem/SummonBtn#1", "click Popup_SummonConfirm/SummonBtn", "wait 3", "screen", "click Popup_SummonResult/ConfirmButton" };
		string[] screens = Screens(new[] { "call LobbyObj.onClickShop", "wait 2", "click Cell_ShopMode#2", "screen" }.Concat(summon).Concat(summon).ToArray());
		string shop = Popup(screens[2], "Popup_SummonCreature");
		Assert.Contains("NameLabel: Premium Hero Summon\n  RarityLabel: 3 to 4 stars\n  PriceLabel: 50\n  FixedCreatureLabel: Featured: a 3-star hero guaranteed.", shop);
		// A free price right before the featured line would put the feature on the gold summon.
		Assert.DoesNotContain("PriceLabel: Free\n  FixedCreatureLabel", shop);   // not the gold summon
		Assert.Contains("NameLabel: Mira", Popup(screens[3], "Popup_SummonResult"));
		Assert.Contains("CASHLabel: 50", screens[3]);
		Assert.Contains("NameLabel: Mira", Popup(screens[4], "Popup_SummonResult"));
		// Gems go 100 - 50 - 50 = 0 over the two summons.
		Assert.Contains("CASHLabel: 0", screens[4]);
	}
}
