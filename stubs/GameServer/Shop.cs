// The game server's stand-in: the shops and summons (game_shop/item_buy_shop.php) and the store payments (game_payment/*).
// What a shop sells is INFO_SHOP, a product's price INFO_ITEM.item_buy {"default": [buy type, price]}, a summon's rarity
// range and free time INFO_RARITY_PULL (data/info_db_2*.sql). A product paid with money goes through the store: the
// stand-in hands out a payload, but it has no store to check a receipt with, so it never gives a paid product.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int RsNoProduct = -30;     // not sold in that shop, or not for game money (MessageDataError)
	const int RsItemLeak = 5;        // NetworkManager: MessageItemLeak (a free summon that is not free yet)
	const int RsCreatureFull = 7;    // NetworkManager: MessageCreatureFull

	readonly Random summonDice = new Random(7);
	readonly Dictionary<string, int> payments = new Dictionary<string, int>();   // payload -> item_no of a started payment

	void AddShopHandlers()
	{
		handlers.Add("game_shop/item_buy_shop.php", BuyShopItem);
		handlers.Add("game_payment/payment_start.php", PaymentStart);
		handlers.Add("game_payment/payment_complete.php", PaymentComplete);
	}

	// the items of a shop (INFO_SHOP.shop_data: item_no or [first, last])
	List<int> ShopItems(int shopNo)
	{
		JArray row = DesignRows("INFO_SHOP").FirstOrDefault(r => (int)r[0] == shopNo);
		var nos = new List<int>();
		if (row != null)
			foreach (JToken entry in JArray.Parse((string)row[1]))
			{
				JToken no = entry["item_no"];
				if (no is JArray) for (int i = (int)no[0]; i <= (int)no[1]; i++) nos.Add(i);
				else nos.Add((int)no);
			}
		return nos;
	}

	static readonly Dictionary<string, string> ResourceKeys = new Dictionary<string, string> {
		{ "GOLD", "Gold" }, { "CASH", "Cash" }, { "MEDAL", "Medal" }, { "STAMINA", "Stamina" }, { "GARNET", "Garnet" } };
	static readonly Dictionary<string, int> LeakCodes = new Dictionary<string, int> { { "GOLD", 1 }, { "CASH", 2 }, { "MEDAL", 3 }, { "STAMINA", 4 } };

	// item_no, item_type, buy_count, shop_no, is_ticket (+ is_free for a free summon): the price is taken (none for a free
	// summon, which then waits its free time again) and the product given: SHOP_<resource> adds item_param of it per count,
	// CREATURE_PULL puts count new creatures of its rarity range into the bag, EQUIP_PULL count new equipment of its
	// rarity range and equip_type (the reply's Drop lists them); a market's EQUIP or MATERIAL goes into the bag
	JObject BuyShopItem(Dictionary<string, string> p)
	{
		int no, count, shopNo;
		int.TryParse(Get(p, "item_no"), out no);
		int.TryParse(Get(p, "shop_no"), out shopNo);
		if (!int.TryParse(Get(p, "buy_count"), out count) || count < 1 || count > 10) count = 0;
		if (DesignRows("INFO_GUILD_SHOP").Any(r => (int)r[2] == no)) return BuyGuildShopItem(no, count);   // the guild shop's (Guild.cs)
		JArray item = DesignRows("INFO_ITEM").FirstOrDefault(r => (int)r[0] == no);
		if (item != null && count > 0 && ((string)item[4]).EndsWith("_EXTEND")) return BuyBagExtend(item, count);   // sold outside the shops (Creature.cs)
		if (item == null || count == 0 || !ShopItems(shopNo).Contains(no))
			return new JObject { { "rs", RsNoProduct } };
		string type = (string)item[4];
		JToken buy = JObject.Parse((string)item[3])["default"];
		string buyType = (string)buy[0];
		int price = (int)buy[1] * count;
		JObject res = (JObject)user["Resource"], bag = (JObject)user["Bag"];

		JArray pull = type.EndsWith("_PULL") ? DesignRows("INFO_RARITY_PULL").FirstOrDefault(r => (int)r[0] == (int)item[6]) : null;
		bool free = Get(p, "is_ticket") == "1", bagItem = type == "EQUIP" || type == "MATERIAL";
		if (type.EndsWith("_PULL") ? pull == null : !bagItem && (!type.StartsWith("SHOP_") || !ResourceKeys.ContainsKey(type.Substring(5))))
			return new JObject { { "rs", RsNoProduct } };
		if (free && (pull == null || (int)pull[1] <= 0 || count != 1 || FreeSummonTime(no) > Now))
			return new JObject { { "rs", RsItemLeak } };
		if (!free && (!ResourceKeys.ContainsKey(buyType) || pull != null && (int)pull[5] != 1))
			return new JObject { { "rs", RsNoProduct } };
		if (!free && (int)res[ResourceKeys[buyType]] < price)
			return new JObject { { "rs", LeakCodes.ContainsKey(buyType) ? LeakCodes[buyType] : RsItemLeak } };
		var creatures = (JArray)bag["Creatures"];
		if (type == "CREATURE_PULL" && creatures.Count + count > (int)bag["CreatureMax"])
			return new JObject { { "rs", RsCreatureFull } };
		if ((type == "EQUIP_PULL" || type == "EQUIP") && ((JArray)bag["Equips"]).Count + count > (int)bag["EquipMax"])
			return new JObject { { "rs", RsEquipFull } };
		JArray rarity = pull == null ? null : JArray.Parse((string)pull[4]);
		// equipment of the summon's equip_type (INFO_EQUIP of the item's item_param) and a rarity in the range
		var equipPool = type != "EQUIP_PULL" ? null : DesignRows("INFO_ITEM").Where(i => (string)i[4] == "EQUIP" && (int)i[2] >= (int)rarity[0] && (int)i[2] <= (int)rarity[rarity.Count - 1]
			&& DesignRows("INFO_EQUIP").Any(e => (int)e[0] == (int)i[6] && (string)e[1] == (string)pull[3])).ToList();
		if (equipPool != null && equipPool.Count == 0)
			return new JObject { { "rs", RsNoProduct } };
		// the featured summon (User "SummonFixed" [creature_no, end time], INFO_CLIENT FixedSummonItemNo) gives its creature until
		// its end; is_fixed_check is the creature the player saw, refused when it is no longer the featured one
		JToken featured = user["SummonFixed"];
		if (featured != null && ((long)featured[1] <= Now || no != ClientSettingInt("FixedSummonItemNo", 0))) featured = null;
		if (Get(p, "is_fixed_check") != null && (featured == null || Get(p, "is_fixed_check") != (string)featured[0]))
			return new JObject { { "error", "summon_fixed_change" } };

		if (free) SetFreeSummonTime(no, Now + (int)pull[1]);
		else res[ResourceKeys[buyType]] = (int)res[ResourceKeys[buyType]] - price;
		var given = new JArray();
		var drop = new JArray();
		var changed = new HashSet<int>();
		if (equipPool != null || bagItem)
		{
			for (int i = 0; i < (bagItem ? 1 : count); i++)
				GiveReward(new JArray("ITEM", bagItem ? no : equipPool[summonDice.Next(equipPool.Count)][0], bagItem ? count : 1), drop, changed);
			return RewardReply(drop, changed);
		}
		if (pull == null)
		{
			string key = ResourceKeys[type.Substring(5)];
			res[key] = (int)res[key] + (int)item[6] * count;
		}
		else
		{
			int min = (int)rarity[0], max = (int)rarity[rarity.Count - 1];
			// enabled creatures (not giants, minions or the exp/limit-break ones) of a rarity in the range
			var pool = DesignRows("INFO_CREATURE").Where(c => (int)c[6] == 1 && ((int)c[1] < 5 || (int)c[1] == 9) && (int)c[3] >= min && (int)c[3] <= max).ToList();
			if (pool.Count == 0) return new JObject { { "rs", RsNoProduct } };
			for (int i = 0; i < count; i++)
			{
				int tag = creatures.Select(c => (int)c[1]).DefaultIfEmpty(0).Max() + 1;
				var creature = new JArray(true, tag, featured != null ? featured[0] : pool[summonDice.Next(pool.Count)][0], 1, 0, 0, 0, 0, 0, new JObject(), new JArray(1), 0, 0, 0, 0, 100);
				creatures.Add(creature);
				given.Add(creature.DeepClone());
				drop.Add(new JArray("CREATURE", tag, 1));
			}
		}
		var reply = new JObject { { "Resource", res.DeepClone() }, { "Bag", new JObject { { "Creatures", given }, { "Drop", drop } } } };
		if (pull != null) reply["Quest"] = CountQuests("SUMMON", count);   // "Summon a hero {count} times"
		if (user["PullData"] != null) reply["PullData"] = user["PullData"].DeepClone();
		return reply;
	}

	static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

	// User "PullData": [unlucky count, [[item_no, time the next free summon is possible], ...]]
	long FreeSummonTime(int itemNo)
	{
		JToken entry = user["PullData"] == null ? null : user["PullData"][1].FirstOrDefault(e => (int)e[0] == itemNo);
		return entry == null ? 0 : (long)entry[1];
	}

	void SetFreeSummonTime(int itemNo, long time)
	{
		if (user["PullData"] == null) user["PullData"] = new JArray(0, new JArray());
		JToken entry = user["PullData"][1].FirstOrDefault(e => (int)e[0] == itemNo);
		if (entry == null) ((JArray)user["PullData"][1]).Add(new JArray(itemNo, time));
		else entry[1] = time;
	}

	// item_no, pay_key: a payment of a product sold for money starts; the payload names it in the store's receipt
	JObject PaymentStart(Dictionary<string, string> p)
	{
		int no;
		int.TryParse(Get(p, "item_no"), out no);
		JArray item = DesignRows("INFO_ITEM").FirstOrDefault(r => (int)r[0] == no);
		bool money = item != null && (string)JObject.Parse((string)item[3])["default"][0] == "MONEY";
		if (!money || !DesignRows("INFO_PAYMENT_KEY").Any(k => (int)k[0] == (int)item[7] && (string)k[2] == Get(p, "pay_key")))
			return new JObject { { "error", "no_product" } };
		string payload = NewKey();
		payments[payload] = no;
		return new JObject { { "payload", payload } };
	}

	// payload, receipt, signature: the stand-in has no store to check a receipt with, so no payment completes and nothing is given
	JObject PaymentComplete(Dictionary<string, string> p)
	{
		payments.Remove(Get(p, "payload") ?? "");
		return new JObject { { "error", "receipt_not_verified" } };
	}
}
