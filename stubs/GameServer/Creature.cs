// The game server's stand-in: creatures and equipment (Popup_CreatureInfo, Popup_CreatureInfoLevelUp, Popup_CreatureInfoEquip,
// Popup_Confirm/Popup_CreatureSell/Popup_EquipSell). A creature is the User JSON row [active, tag, no, level, exp, rarity, upgrade, ...]
// of Bag.Creatures, an item [active, tag, no, main options, random options, upgrade, exp, equipped creature tag, resets] of
// Bag.Equips; a reply sends back the rows that changed, with active false for a removed one (UserBag.setCreatureList/setEquipsList).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int RsCreatureCashLeak = 2, RsCreatureItemLeak = 5, RsCreatureBad = 99;   // NetworkManager: 2 "not enough cash", 5 "not enough items", others a data error

	void AddCreatureHandlers()
	{
		handlers.Add("game_creature/creature_levelup.php", CreatureLevelUp);
		handlers.Add("game_shop/item_sell_shop.php", ItemSell);
		handlers.Add("game_creature/creature_equip.php", CreatureEquip);
		handlers.Add("game_creature/creature_equip_clear.php", CreatureEquipClear);
		handlers.Add("game_equip/equip_upgrade.php", EquipUpgrade);
		handlers.Add("game_creature/creature_lock.php", CreatureLock);
		handlers.Add("game_creature/creature_skill_level_up.php", CreatureSkillLevelUp);
		handlers.Add("game_book/book_clear.php", BookClear);
		handlers.Add("game_creature/creature_upgrade.php", CreatureUpgrade);
		handlers.Add("game_creature/creature_rebirth.php", CreatureRebirth);
		handlers.Add("game_creature/creature_limit_break.php", CreatureLimitBreak);
		handlers.Add("game_equip/equip_option_reset.php", EquipOptionReset);
		handlers.Add("game_equip/equip_make.php", EquipMake);
	}

	JArray BagCreatures { get { return (JArray)user["Bag"]["Creatures"]; } }
	JArray BagEquips { get { return (JArray)user["Bag"]["Equips"]; } }
	static JArray ByTag(JArray rows, string tag) { return rows.Cast<JArray>().FirstOrDefault(r => (bool)r[0] && (string)r[1] == tag); }

	double CreatureClient(string name)
	{
		return double.Parse(InfoRows("INFO_CLIENT").First(r => r["info_name"] == name)["info_data"], System.Globalization.CultureInfo.InvariantCulture);
	}

	JObject BagReply(string list, params JToken[] rows) { return new JObject { { "Bag", new JObject { { list, new JArray(rows) } } } }; }

	// creature_no (the creature's tag), ticket_count: spends the experience tickets; each gives the exp of the CREATURE_EXP item's
	// item_param; the creature levels up while its exp reaches the next level, up to CMaxLevel (+ its limit break)
	JObject CreatureLevelUp(Dictionary<string, string> p)
	{
		JArray creature = ByTag(BagCreatures, Get(p, "creature_no"));
		int count, maxLevel = creature == null ? 0 : (int)CreatureClient("CMaxLevel") + (int)creature[13];
		if (creature == null || !int.TryParse(Get(p, "ticket_count"), out count) || count <= 0 || (int)creature[3] >= maxLevel)
			return new JObject { { "rs", RsCreatureBad } };
		JObject res = (JObject)user["Resource"];
		if ((int)res["CreatureExpTicket"] < count)
			return new JObject { { "rs", RsCreatureItemLeak } };
		res["CreatureExpTicket"] = (int)res["CreatureExpTicket"] - count;
		int level = (int)creature[3], exp = (int)creature[4] + count * int.Parse(InfoRows("INFO_ITEM").First(r => r["item_type"] == "CREATURE_EXP")["item_param"]);
		while (level < maxLevel && exp >= CreatureNeedExp(level, (int)creature[5])) exp -= CreatureNeedExp(level++, (int)creature[5]);
		creature[3] = level;
		creature[4] = level >= maxLevel ? 0 : exp;
		JObject reply = BagReply("Creatures", creature.DeepClone());
		reply["Resource"] = new JObject { { "CreatureExpTicket", res["CreatureExpTicket"] } };
		return reply;
	}

	// item_no: a JSON array of tags, item_type CREATURE or EQUIP; removes them and gives RaritySellPrice gold per rarity.
	// A creature in a team, locked or carrying equipment, or an equipped item, is not sold.
	JObject ItemSell(Dictionary<string, string> p)
	{
		string type = Get(p, "item_type");
		JArray tags;
		try { tags = JArray.Parse(Get(p, "item_no") ?? ""); } catch (Newtonsoft.Json.JsonException) { return new JObject { { "rs", RsCreatureBad } }; }
		bool creatures = type == "CREATURE";
		if (!creatures && type != "EQUIP" || tags.Count == 0) return new JObject { { "rs", RsCreatureBad } };
		var sold = new List<JArray>();
		int gold = 0;
		foreach (JToken tag in tags)
		{
			JArray row = ByTag(creatures ? BagCreatures : BagEquips, (string)tag);
			if (row == null || sold.Contains(row)) return new JObject { { "rs", RsCreatureBad } };
			if (creatures && ((int)row[8] == 1 || ((JObject)row[9]).Properties().Any(t => (int)t.Value > 0) || BagEquips.Any(e => (bool)e[0] && (int)e[7] == (int)row[1])))
				return new JObject { { "rs", RsCreatureBad } };
			if (!creatures && (int)row[7] != 0) return new JObject { { "rs", RsCreatureBad } };
			int rarity = creatures ? (int)row[5] : int.Parse(InfoRows("INFO_ITEM").First(r => r["item_no"] == (string)row[2])["item_rarity"]);
			gold += (int)CreatureClient("RaritySellPrice") * rarity;
			sold.Add(row);
		}
		foreach (JArray row in sold) row.Remove();
		user["Resource"]["Gold"] = (int)user["Resource"]["Gold"] + gold;
		JObject reply = BagReply(creatures ? "Creatures" : "Equips", sold.Select(r => (JToken)new JArray(false, r[1])).ToArray());
		reply["Resource"] = new JObject { { "Gold", user["Resource"]["Gold"] } };
		return reply;
	}

	// equip_tag on creature_tag: an item not worn, on a slot (INFO_EQUIP equip_type) the creature has free
	JObject CreatureEquip(Dictionary<string, string> p)
	{
		JArray item = ByTag(BagEquips, Get(p, "equip_tag")), creature = ByTag(BagCreatures, Get(p, "creature_tag"));
		if (item == null || creature == null || (int)item[7] != 0) return new JObject { { "rs", RsCreatureBad } };
		string slot = EquipSlot(item);
		if (BagEquips.Cast<JArray>().Any(e => (bool)e[0] && (int)e[7] == (int)creature[1] && EquipSlot(e) == slot)) return new JObject { { "rs", RsCreatureBad } };
		item[7] = creature[1];
		return BagReply("Equips", item.DeepClone());
	}

	string EquipSlot(JArray item)
	{
		string equipNo = InfoRows("INFO_ITEM").First(r => r["item_no"] == (string)item[2])["item_param"];
		return InfoRows("INFO_EQUIP").First(r => r["equip_no"] == equipNo)["equip_type"];
	}

	// equip_tag, is_free: takes the item off its creature; unless free it costs rarity^2 * 10 / EquipClearCashValue cash (Equip.EquipClearPrice)
	JObject CreatureEquipClear(Dictionary<string, string> p)
	{
		JArray item = ByTag(BagEquips, Get(p, "equip_tag"));
		if (item == null || (int)item[7] == 0) return new JObject { { "rs", RsCreatureBad } };
		int rarity = int.Parse(InfoRows("INFO_ITEM").First(r => r["item_no"] == (string)item[2])["item_rarity"]);
		int price = (int)Math.Round(rarity * rarity * 10 / CreatureClient("EquipClearCashValue"), MidpointRounding.AwayFromZero);
		JObject res = (JObject)user["Resource"];
		if ((int)res["Cash"] < price) return new JObject { { "rs", RsCreatureCashLeak } };   // no free clears: the player has no legend grade
		res["Cash"] = (int)res["Cash"] - price;
		item[7] = 0;
		JObject reply = BagReply("Equips", item.DeepClone());
		reply["Resource"] = new JObject { { "Cash", res["Cash"] } };
		return reply;
	}

	// equip_tag: one upgrade step for EquipUpgradeValue1 * g^2 + EquipUpgradeValue2 * g gold, g = 2 (rarity - 1) + 1 + equip_group % 2
	// (Equip.EquipUpgradeExpValue); "error" at EquipMaxUpgrade, as Popup_EquipUpgrade reads it
	JObject EquipUpgrade(Dictionary<string, string> p)
	{
		JArray item = ByTag(BagEquips, Get(p, "equip_tag"));
		if (item == null) return new JObject { { "rs", RsCreatureBad } };
		if ((int)item[5] >= (int)CreatureClient("EquipMaxUpgrade")) return new JObject { { "error", "max_upgrade" } };
		Dictionary<string, string> info = InfoRows("INFO_ITEM").First(r => r["item_no"] == (string)item[2]);
		int g = 2 * (int.Parse(info["item_rarity"]) - 1) + 1 + int.Parse(InfoRows("INFO_EQUIP").First(r => r["equip_no"] == info["item_param"])["equip_group"]) % 2;
		int price = (int)Math.Round(CreatureClient("EquipUpgradeValue1") * g * g + CreatureClient("EquipUpgradeValue2") * g, MidpointRounding.AwayFromZero);
		JObject res = (JObject)user["Resource"];
		if ((int)res["Gold"] < price) return new JObject { { "rs", 1 } };   // "not enough gold"
		res["Gold"] = (int)res["Gold"] - price;
		item[5] = (int)item[5] + 1;
		JObject reply = BagReply("Equips", item.DeepClone());
		reply["Resource"] = new JObject { { "Gold", res["Gold"] } };
		return reply;
	}

	// creature_no (tag), is_lock 1/0: the creature's lock (row[8], Ability.IsLock); a locked creature is not sold
	JObject CreatureLock(Dictionary<string, string> p)
	{
		JArray creature = ByTag(BagCreatures, Get(p, "creature_no"));
		string isLock = Get(p, "is_lock");
		if (creature == null || isLock != "1" && isLock != "0") return new JObject { { "rs", RsCreatureBad } };
		creature[8] = int.Parse(isLock);
		return BagReply("Creatures", creature.DeepClone());
	}

	// a CREATURE_EXTEND / EQUIP_EXTEND item (Popup_Squad, Cell_Equip, Popup_SlotFull): its price, then item_param more places
	// in the bag per count, up to CreatureBagMax / EquipBagMax
	JObject BuyBagExtend(JArray item, int count)
	{
		bool creatures = (string)item[4] == "CREATURE_EXTEND";
		string key = creatures ? "CreatureMax" : "EquipMax";
		int max = (int)CreatureClient(creatures ? "CreatureBagMax" : "EquipBagMax"), now = (int)user["Bag"][key];
		JToken buy = JObject.Parse((string)item[3])["default"];
		string buyType = (string)buy[0];
		int price = (int)buy[1] * count;
		JObject res = (JObject)user["Resource"];
		if (now >= max || !ResourceKeys.ContainsKey(buyType)) return new JObject { { "rs", RsCreatureBad } };
		if ((int)res[ResourceKeys[buyType]] < price) return new JObject { { "rs", LeakCodes.ContainsKey(buyType) ? LeakCodes[buyType] : RsItemLeak } };
		res[ResourceKeys[buyType]] = (int)res[ResourceKeys[buyType]] - price;
		user["Bag"][key] = Math.Min(max, now + (int)item[6] * count);
		return new JObject { { "Resource", new JObject { { ResourceKeys[buyType], res[ResourceKeys[buyType]] } } }, { "Bag", new JObject { { key, user["Bag"][key] } } } };
	}

	// creature_no (tag), skill_type 0 the skill / 1 the action (row[10] [skill, action levels]): one skill point for one level, up to
	// CSkillMaxLevel by the creature's rarity. Resource "Skill" is [points, when they are full again, max], one point back every
	// SkillPointTime seconds (User.SkillPoint)
	JObject CreatureSkillLevelUp(Dictionary<string, string> p)
	{
		JArray creature = ByTag(BagCreatures, Get(p, "creature_no"));
		int type;
		if (creature == null || !int.TryParse(Get(p, "skill_type"), out type) || type < 0 || type > 1) return new JObject { { "rs", RsCreatureBad } };
		JArray levels = (JArray)creature[10], maxLevels = JArray.Parse(InfoRows("INFO_CLIENT").First(r => r["info_name"] == "CSkillMaxLevel")["info_data"]);
		int rarity = (int)creature[5] > 0 ? (int)creature[5] : int.Parse(InfoRows("INFO_CREATURE").First(r => r["creature_no"] == (string)creature[2])["creature_rarity"]);
		while (levels.Count <= type) levels.Add(0);
		if ((int)levels[type] >= (int)maxLevels[Math.Min(Math.Max(rarity - 1, 0), maxLevels.Count - 1)]) return new JObject { { "rs", RsCreatureBad } };
		JArray skill = (JArray)user["Resource"]["Skill"];
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		int have = (int)skill[0], max = (int)skill[2], per = ClientSettingInt("SkillPointTime", 600);
		double full = (double)skill[1];
		if (full > 0) have += ((max - have) * per - (int)Math.Max(0, full - now)) / per;
		if (have < 1) return new JObject { { "rs", RsCreatureItemLeak } };
		if (full <= now) full = now;
		skill[0] = have - 1;
		skill[1] = full + per;
		levels[type] = (int)levels[type] + 1;
		JObject reply = BagReply("Creatures", creature.DeepClone());
		reply["Resource"] = new JObject { { "Skill", skill.DeepClone() } };
		return reply;
	}

	// book_no: once every creature of the book's area (INFO_CREATURE creature_book, creature_type < 5) is in the player's
	// "Book" "book", its book_clear_reward (INFO_BOOK_ETC) in cash, once; the area goes to "Book" "clear"
	JObject BookClear(Dictionary<string, string> p)
	{
		string no = Get(p, "book_no");
		JObject book = (JObject)user["Book"];
		Dictionary<string, string> area = InfoRows("INFO_BOOK_ETC").FirstOrDefault(r => r["book_no"] == no);
		if (area == null || book == null || ((JArray)book["clear"]).Any(c => (string)c == no)) return new JObject { { "rs", RsCreatureBad } };
		var seen = new HashSet<string>(((JArray)book["book"]).Select(c => (string)c));
		if (!InfoRows("INFO_CREATURE").Where(c => c["creature_book"] == no && int.Parse(c["creature_type"]) < 5).All(c => seen.Contains(c["creature_no"])))
			return new JObject { { "rs", RsCreatureBad } };
		((JArray)book["clear"]).Add(int.Parse(no));
		int cash = int.Parse(area["book_clear_reward"]);
		user["Resource"]["Cash"] = (int)user["Resource"]["Cash"] + cash;
		JArray item = DesignRows("INFO_ITEM").First(r => (string)r[4] == "CASH");
		return new JObject {
			{ "Resource", new JObject { { "Cash", user["Resource"]["Cash"] } } },
			{ "Book", new JObject { { "clear", new JArray(int.Parse(no)) } } },
			{ "Bag", new JObject { { "Drop", new JArray { new JArray("ITEM", item[0], cash) } } } } };
	}

	#region upgrade, rebirth, limit break (Cell_CreatureUpgrade, Cell_CreatureRebirth, Cell_CreatureUpgradeLimit count the same)
	Dictionary<string, string> CreatureInfo(JArray creature) { return InfoRows("INFO_CREATURE").First(r => r["creature_no"] == (string)creature[2]); }
	int CreatureRarity(JArray creature) { return (int)creature[5] > 0 ? (int)creature[5] : int.Parse(CreatureInfo(creature)["creature_rarity"]); }

	// creature_no (tag), material_tags "tag,tag,...": the target and its materials, none of them in a team or locked; null if not so
	List<JArray> CreatureAndMaterials(Dictionary<string, string> p)
	{
		JArray creature = ByTag(BagCreatures, Get(p, "creature_no"));
		var list = new List<JArray> { creature };
		foreach (string tag in (Get(p, "material_tags") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			list.Add(ByTag(BagCreatures, tag.Trim()));
		if (list.Count < 2 || list.Any(c => c == null) || list.Distinct().Count() != list.Count) return null;
		if (list.Skip(1).Any(c => (int)c[8] == 1 || ((JObject)c[9]).Properties().Any(t => (int)t.Value > 0))) return null;
		return list;
	}

	// takes each price (resource key, amount) if all are there: null, or the rs of the first that is short
	JObject TakePrices(params KeyValuePair<string, int>[] prices)
	{
		JObject res = (JObject)user["Resource"];
		foreach (KeyValuePair<string, int> price in prices)
			if ((int)res[ResourceKeys[price.Key]] < price.Value) return new JObject { { "rs", LeakCodes.ContainsKey(price.Key) ? LeakCodes[price.Key] : RsItemLeak } };
		foreach (KeyValuePair<string, int> price in prices)
			res[ResourceKeys[price.Key]] = (int)res[ResourceKeys[price.Key]] - price.Value;
		return null;
	}

	// the materials leave the bag, the items they wore stay in it; the reply has the target's row, the removed ones, those items and the resources
	JObject CreatureResultReply(List<JArray> list)
	{
		var freed = BagEquips.Cast<JArray>().Where(e => (bool)e[0] && list.Skip(1).Any(m => (int)m[1] == (int)e[7])).ToList();
		foreach (JArray item in freed) item[7] = 0;
		foreach (JArray material in list.Skip(1)) material.Remove();
		JObject reply = BagReply("Creatures", new JToken[] { list[0].DeepClone() }.Concat(list.Skip(1).Select(m => (JToken)new JArray(false, m[1]))).ToArray());
		if (freed.Count > 0) reply["Bag"]["Equips"] = new JArray(freed.Select(e => e.DeepClone()));
		reply["Resource"] = user["Resource"].DeepClone();
		return reply;
	}

	// upgrade exp of rarity r: CUpgradeExpValue * CUpgradeNeedExpPerRarity^(r-1)
	double UpgradeBase(int rarity) { double d = CreatureClient("CUpgradeExpValue"); for (int i = 1; i < rarity; i++) d *= CreatureClient("CUpgradeNeedExpPerRarity"); return d; }

	// each material gives its exp (by rarity, level, upgrade, beyond; EXP_BONUS creatures CUpgradeBonusExp times); the target's upgrade rises
	// while the exp reaches the next (base * A + B per upgrade), up to CMaxUpgrade; per material rarity * C - A * rarity^2 + B gold and
	// CUpgradeMedalPrice of that in medals
	JObject CreatureUpgrade(Dictionary<string, string> p)
	{
		List<JArray> list = CreatureAndMaterials(p);
		int max = (int)CreatureClient("CMaxUpgrade");
		if (list == null || (int)list[0][6] >= max || list.Skip(1).Any(m => CreatureInfo(m)["creature_type"] == "8")) return new JObject { { "rs", RsCreatureBad } };
		int exp = (int)list[0][7], gold = 0;
		foreach (JArray m in list.Skip(1))
		{
			int r = CreatureRarity(m);
			double d = UpgradeBase(r);
			int e = (int)Math.Floor(d + d * ((int)m[3] - 1) * CreatureClient("CUpgradeExpPerLevel") + d * (int)m[6] * CreatureClient("CUpgradeExpPerUpgrade") + d * (int)m[11] * CreatureClient("CUpgradeExpPerBeyond"));
			exp += CreatureInfo(m)["creature_type"] == "7" ? e * (int)CreatureClient("CUpgradeBonusExp") : e;
			gold += r * (int)CreatureClient("CUpgradePriceC") - (int)CreatureClient("CUpgradePriceA") * r * r + (int)CreatureClient("CUpgradePriceB");
		}
		JObject leak = TakePrices(new KeyValuePair<string, int>("GOLD", gold), new KeyValuePair<string, int>("MEDAL", (int)Math.Floor(gold * CreatureClient("CUpgradeMedalPrice"))));
		if (leak != null) return leak;
		int upgrade = (int)list[0][6];
		Func<int, int> need = u => { double d = UpgradeBase(CreatureRarity(list[0])); for (int i = 0; i < u; i++) d = d * CreatureClient("CUpgradeNeedExpPerA") + CreatureClient("CUpgradeNeedExpPerB"); return (int)Math.Floor(d); };
		while (upgrade < max && exp >= need(upgrade)) exp -= need(upgrade++);
		list[0][6] = upgrade;
		list[0][7] = exp;
		return CreatureResultReply(list);
	}

	// five materials of the target's rarity for a target at CMaxLevel and CMaxUpgrade, below CMaxRarity: its rarity rises by one and it
	// starts again at level 1, upgrade 0; CreatureRebirthPrice * rarity gold and CreatureRebirthPricePerGarnet of that in garnets
	JObject CreatureRebirth(Dictionary<string, string> p)
	{
		List<JArray> list = CreatureAndMaterials(p);
		if (list == null || list.Count != 6) return new JObject { { "rs", RsCreatureBad } };
		int rarity = CreatureRarity(list[0]);
		if (rarity >= (int)CreatureClient("CMaxRarity") || (int)list[0][3] < (int)CreatureClient("CMaxLevel") || (int)list[0][6] < (int)CreatureClient("CMaxUpgrade")
			|| list.Skip(1).Any(m => CreatureRarity(m) != rarity || CreatureInfo(m)["creature_type"] == "8"))
			return new JObject { { "rs", RsCreatureBad } };
		int gold = (int)CreatureClient("CreatureRebirthPrice") * rarity;
		JObject leak = TakePrices(new KeyValuePair<string, int>("GOLD", gold), new KeyValuePair<string, int>("GARNET", (int)Math.Floor(gold * CreatureClient("CreatureRebirthPricePerGarnet"))));
		if (leak != null) return leak;
		list[0][5] = rarity + 1;
		list[0][3] = 1;
		list[0][4] = 0;
		list[0][6] = 0;
		list[0][7] = 0;
		return CreatureResultReply(list);
	}

	// for a target of rarity 6 or more at CMaxLevel: each material of rarity 5 or more, the same creature (CLimitBreakLevelUpA levels) or a
	// LIMIT_BREAK one (B, or C when the target is not creature_enable_dup), raises the level limit up to CLimitBreakMaxLevel; per level
	// CLimitBreakLevelPerGold gold, ...PerMedal medals and ...PerGarnet garnets
	JObject CreatureLimitBreak(Dictionary<string, string> p)
	{
		List<JArray> list = CreatureAndMaterials(p);
		if (list == null || CreatureRarity(list[0]) < 6 || (int)list[0][3] < (int)CreatureClient("CMaxLevel")) return new JObject { { "rs", RsCreatureBad } };
		int levels = 0;
		foreach (JArray m in list.Skip(1))
		{
			if (CreatureRarity(m) <= 4) return new JObject { { "rs", RsCreatureBad } };
			if ((string)m[2] == (string)list[0][2]) levels += (int)CreatureClient("CLimitBreakLevelUpA");
			else if (CreatureInfo(m)["creature_type"] == "8") levels += (int)CreatureClient(CreatureInfo(list[0])["creature_enable_dup"] == "1" ? "CLimitBreakLevelUpB" : "CLimitBreakLevelUpC");
			else return new JObject { { "rs", RsCreatureBad } };
		}
		levels = Math.Min(levels, (int)CreatureClient("CLimitBreakMaxLevel") - (int)list[0][13]);
		if (levels <= 0) return new JObject { { "rs", RsCreatureBad } };
		JObject leak = TakePrices(new KeyValuePair<string, int>("GOLD", levels * (int)CreatureClient("CLimitBreakLevelPerGold")),
			new KeyValuePair<string, int>("MEDAL", levels * (int)CreatureClient("CLimitBreakLevelPerMedal")), new KeyValuePair<string, int>("GARNET", levels * (int)CreatureClient("CLimitBreakLevelPerGarnet")));
		if (leak != null) return leak;
		list[0][13] = (int)list[0][13] + levels;
		return CreatureResultReply(list);
	}
	#endregion

	readonly Random optionDice = new Random(11);

	// equip_tag, is_free: the item's random options (row[4] [[option index, value index], ...], INFO_EQUIP equip_rand_option_count of
	// the equip_rand_option list) are rolled again, EquipMaxResetCount times at most (row[8] counts them); the price is
	// EquipResetPriceA * rarity^2 + EquipResetPriceB * rarity * resets so far in cash (no free resets: the player has no legend grade)
	JObject EquipOptionReset(Dictionary<string, string> p)
	{
		JArray item = ByTag(BagEquips, Get(p, "equip_tag"));
		if (item == null || Get(p, "is_free") == "1" || (int)item[8] >= (int)CreatureClient("EquipMaxResetCount")) return new JObject { { "rs", RsCreatureBad } };
		Dictionary<string, string> info = InfoRows("INFO_ITEM").First(r => r["item_no"] == (string)item[2]);
		Dictionary<string, string> equip = InfoRows("INFO_EQUIP").First(r => r["equip_no"] == info["item_param"]);
		JArray options = JArray.Parse(equip["equip_rand_option"]);
		int rarity = int.Parse(info["item_rarity"]), count = Math.Min(int.Parse(equip["equip_rand_option_count"]), options.Count);
		if (count == 0) return new JObject { { "rs", RsCreatureBad } };
		JObject leak = TakePrices(new KeyValuePair<string, int>("CASH", (int)CreatureClient("EquipResetPriceA") * rarity * rarity + (int)CreatureClient("EquipResetPriceB") * rarity * (int)item[8]));
		if (leak != null) return leak;
		item[4] = RollOptions(options, count);
		item[8] = (int)item[8] + 1;
		JObject reply = BagReply("Equips", item.DeepClone());
		reply["Resource"] = new JObject { { "Cash", user["Resource"]["Cash"] } };
		return reply;
	}

	// count of the options (INFO_EQUIP [option, "+"/"%", values]), each once: [[option index, value index], ...]
	JArray RollOptions(JArray options, int count)
	{
		var rolled = new JArray();
		foreach (int index in Enumerable.Range(0, options.Count).OrderBy(i => optionDice.Next()).Take(count).OrderBy(i => i))
			rolled.Add(new JArray(index, optionDice.Next(((JArray)options[index][2]).Count)));
		return rolled;
	}

	// combine_no (INFO_COMBINE): takes one recipe and the materials from the bag and makes the equipment item, its main option and
	// equip_rand_option_count random options rolled; the reply's Drop shows it (Popup_EquipMakeEffect)
	JObject EquipMake(Dictionary<string, string> p)
	{
		Dictionary<string, string> combine = InfoRows("INFO_COMBINE").FirstOrDefault(r => r["combine_no"] == Get(p, "combine_no"));
		if (combine == null) return new JObject { { "rs", RsCreatureBad } };
		var need = new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(int.Parse(combine["combine_recipe"]), 1) };
		need.AddRange(JArray.Parse(combine["combine_material"]).Select(m => new KeyValuePair<int, int>((int)m[0], (int)m[1])));
		var materials = (JArray)user["Bag"]["Materials"];
		if (need.Any(n => !materials.Any(m => (int)m[0] == n.Key && (int)m[1] >= n.Value))) return new JObject { { "rs", RsCreatureItemLeak } };
		if (BagEquips.Count >= (int)user["Bag"]["EquipMax"]) return new JObject { { "rs", RsEquipFull } };
		var changed = new JArray();
		foreach (KeyValuePair<int, int> n in need)
		{
			JToken have = materials.First(m => (int)m[0] == n.Key);
			have[1] = (int)have[1] - n.Value;
			changed.Add(have.DeepClone());
			if ((int)have[1] == 0) have.Remove();
		}
		Dictionary<string, string> equip = InfoRows("INFO_EQUIP").First(r => r["equip_no"] == InfoRows("INFO_ITEM").First(i => i["item_no"] == combine["combine_target"])["item_param"]);
		JArray main = JArray.Parse(equip["equip_main_option"]), random = JArray.Parse(equip["equip_rand_option"]);
		int tag = BagEquips.Select(e => (int)e[1]).DefaultIfEmpty(0).Max() + 1;
		var item = new JArray(true, tag, int.Parse(combine["combine_target"]), RollOptions(main, Math.Min(1, main.Count)),
			RollOptions(random, Math.Min(int.Parse(equip["equip_rand_option_count"]), random.Count)), 0, 0, 0, 0);
		BagEquips.Add(item);
		return new JObject { { "Bag", new JObject { { "Materials", changed }, { "Equips", new JArray { item.DeepClone() } }, { "Drop", new JArray { new JArray("EQUIP", tag, 1) } } } } };
	}
}
