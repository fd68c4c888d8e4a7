// The game server's stand-in: creature beyond (game_beyond/*, Popup_Beyond). The player's beyond slots are the User JSON
// "Beyond": [[slot 1.., creature tag (0: empty), seconds, end time, success rate]] (User.setBeyondData), BeyondCount of
// them (INFO_CLIENT). A creature at CMaxLevel goes into an empty slot for its next step's beyond_price beyond pieces
// (INFO_BEYOND); when its beyond_time hours are over (or at once for BeyondImmediateCash cash an hour left) the dice
// decide: below beyond_rate + the creature's bonus it goes up a step, else its bonus grows by beyond_add_rate.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int RsBeyondCashLeak = 2, RsBeyondPieceLeak = 5, RsBeyondBad = 99;   // NetworkManager: not enough cash / items, a data error

	readonly Random beyondDice = new Random(5);

	void AddBeyondHandlers()
	{
		handlers.Add("game_beyond/beyond_start.php", BeyondStart);
		handlers.Add("game_beyond/beyond_end.php", p => BeyondEnd(p, false));
		handlers.Add("game_beyond/beyond_immediate_end.php", p => BeyondEnd(p, true));
	}

	// the slot of beyond_pos (made empty the first time)
	JArray BeyondSlot(Dictionary<string, string> p)
	{
		if (user["Beyond"] == null)
			user["Beyond"] = new JArray(Enumerable.Range(1, ClientSettingInt("BeyondCount", 0)).Select(pos => new JArray(pos, 0, 0, 0, 0)));
		return ((JArray)user["Beyond"]).Cast<JArray>().FirstOrDefault(s => (string)s[0] == Get(p, "beyond_pos"));
	}

	Dictionary<string, string> BeyondStep(JArray creature)
	{
		return InfoRows("INFO_BEYOND").FirstOrDefault(r => r["beyond_no"] == ((int)creature[11] + 1).ToString());
	}

	// creature_no (the creature's tag), beyond_pos: the creature goes into the empty slot for its next step's price
	JObject BeyondStart(Dictionary<string, string> p)
	{
		JArray slot = BeyondSlot(p), creature = ByTag(BagCreatures, Get(p, "creature_no"));
		Dictionary<string, string> step = creature == null ? null : BeyondStep(creature);
		if (slot == null || (int)slot[1] != 0 || step == null || (int)creature[3] < ClientSettingInt("CMaxLevel", 0)
			|| ((JArray)user["Beyond"]).Any(s => (int)s[1] == (int)creature[1]))
			return new JObject { { "rs", RsBeyondBad } };
		JObject res = (JObject)user["Resource"];
		int price = int.Parse(step["beyond_price"]), seconds = int.Parse(step["beyond_time"]) * 3600;
		if ((int)res["BeyondPiece"] < price)
			return new JObject { { "rs", RsBeyondPieceLeak } };
		res["BeyondPiece"] = (int)res["BeyondPiece"] - price;
		slot[1] = creature[1];
		slot[2] = seconds;
		slot[3] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + seconds;
		slot[4] = int.Parse(step["beyond_rate"]) + (int)creature[12];
		return new JObject { { "Beyond", new JArray(slot.DeepClone()) }, { "Resource", res.DeepClone() } };
	}

	// beyond_pos: the slot's beyond ends (when its time is over, or at once for cash); the creature leaves the slot
	JObject BeyondEnd(Dictionary<string, string> p, bool immediate)
	{
		JArray slot = BeyondSlot(p), creature = slot == null ? null : ByTag(BagCreatures, (string)slot[1]);
		long left = slot == null ? 0 : (long)slot[3] - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		if (creature == null || (immediate ? left <= 0 : left > 0))
			return new JObject { { "rs", RsBeyondBad } };
		JObject res = (JObject)user["Resource"];
		if (immediate)
		{
			int cash = Math.Max(1, (int)Math.Ceiling(left / 3600.0) * ClientSettingInt("BeyondImmediateCash", 1));
			if ((int)res["Cash"] < cash)
				return new JObject { { "rs", RsBeyondCashLeak } };
			res["Cash"] = (int)res["Cash"] - cash;
		}
		if (beyondDice.Next(100) < (int)slot[4])
		{
			creature[11] = (int)creature[11] + 1;
			creature[12] = 0;
		}
		else
			creature[12] = (int)creature[12] + int.Parse(BeyondStep(creature)["beyond_add_rate"]);
		slot[1] = slot[2] = slot[3] = slot[4] = 0;
		JObject reply = BagReply("Creatures", creature.DeepClone());
		reply["Beyond"] = new JArray(slot.DeepClone());
		reply["Resource"] = res.DeepClone();
		return reply;
	}
}
