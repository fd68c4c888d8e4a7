// The game server's stand-in: the giant battle (game_battle_giant/*). The giant that has come is the User JSON
// "BattleGiant" (BattleGiant.setBattleGiantData); the rules are data/giant.json. Entering takes GiantBattleStamina
// stamina (INFO_CLIENT) and hands out the giant at its hp left; the end of the battle entered takes the giant's hp
// left (giant_now_hp, never more than it had), gives giant points for the damage and, when the giant falls, the kill reward.
// The player's own giants (game_giant/*) are the User JSON "Giant": [selected giant_no, [[giant_no, [skill levels by
// Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE]], ...]]; a giant is bought for its INFO_GIANT giant_buy_piece giant points,
// a skill level costs GiantSkillPrice[level] giant points, up to GiantSkillMaxUpgrade (INFO_CLIENT).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int RsGiantGone = -30;     // no giant to fight (fallen, or gone)
	const int RsGiantBad = 99;       // not the player's giant (or already bought), or a skill level past the highest: a data error
	const int RsGiantPointLeak = 5;  // NetworkManager: MessageItemLeak

	bool giantEntered;

	void AddGiantHandlers()
	{
		Func<Dictionary<string, string>, JObject> login = handlers["game_user/user_login.php"];   // the User JSON holds the giant that has come
		handlers["game_user/user_login.php"] = p => { JObject reply = login(p); if (reply["No"] != null) reply["BattleGiant"] = TheGiant().DeepClone(); return reply; };
		handlers.Add("game_battle_giant/battle_giant_view.php", p => new JObject { { "BattleGiant", TheGiant().DeepClone() } });
		handlers.Add("game_battle_giant/battle_giant_battle.php", GiantBattle);
		handlers.Add("game_battle_giant/battle_giant_end.php", GiantBattleEnd);
		handlers.Add("game_giant/giant_select.php", GiantSelect);
		handlers.Add("game_giant/giant_buy.php", GiantBuy);
		handlers.Add("game_giant/giant_level_up.php", GiantLevelUp);
	}

	JObject GiantRules { get { return JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "giant.json"))); } }

	// the giant that has come; when it has gone, a new one comes at full hp
	JObject TheGiant()
	{
		JObject giant = user["BattleGiant"] as JObject;
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		if (giant != null && (double)giant["giant_time"] > now) return giant;
		JObject rules = GiantRules;
		int no = (int)rules["GiantNo"], hp = GiantHp(900 + no, (int)rules["BattlePoint"]);
		user["BattleGiant"] = giant = new JObject {
			{ "giant_no", no }, { "creature_no", 900 + no }, { "giant_now_hp", hp }, { "giant_max_hp", hp },
			{ "giant_battle_point", rules["BattlePoint"] }, { "giant_time", now + (int)rules["StaySeconds"] },
			{ "giant_garnet_reward", rules["KillGarnet"] }, { "giant_piece_reward", rules["KillGiantPoint"] }, { "giant_is_new", true } };
		return giant;
	}

	// the giant's full hp as the client counts it for the battle (Ability.updateStatus): its battle point x its creature's
	// creature_hp_rate (INFO_CREATURE_STATUS) x the boss's hp weight (1, the stage's "weight" below)
	int GiantHp(int creatureNo, int battlePoint)
	{
		string rate = InfoRows("INFO_CREATURE_STATUS").First(r => r["creature_no"] == creatureNo.ToString())["creature_hp_rate"];
		return (int)Math.Round(battlePoint * double.Parse(rate, System.Globalization.CultureInfo.InvariantCulture), MidpointRounding.AwayFromZero);
	}

	// buff_list: the stamina is taken and the giant handed out as the one monster of one wave, at its hp left
	JObject GiantBattle(Dictionary<string, string> p)
	{
		JObject giant = TheGiant();
		if ((int)giant["giant_now_hp"] <= 0)
			return new JObject { { "rs", RsGiantGone } };
		int stamina = ClientSettingInt("GiantBattleStamina", 5);
		if (!SpendStamina(stamina))
			return new JObject { { "rs", RsNoStamina } };
		giant["giant_is_new"] = false;
		giantEntered = true;
		int hp = (int)giant["giant_now_hp"] == (int)giant["giant_max_hp"] ? -1 : (int)giant["giant_now_hp"];
		var waves = new JArray { new JArray { new JArray(1, JValue.CreateNull(), giant["creature_no"], 1 /* ENUM_MONSTER_TYPE.BOSS */, giant["giant_battle_point"], hp) } };
		return new JObject {
			{ "stage", new JObject { { "stages", waves }, { "weight", new JArray(new JArray(1, 1, 1), new JArray(1, 1, 1), new JArray(1, 1, 1)) } } },
			{ "Resource", user["Resource"].DeepClone() }, { "BattleGiant", giant.DeepClone() },
		};
	}

	// giant_now_hp, stage_datas: the giant's hp left after the battle entered; giant points for the damage, the kill reward
	JObject GiantBattleEnd(Dictionary<string, string> p)
	{
		int left;
		if (!giantEntered || !int.TryParse(Get(p, "giant_now_hp"), out left))
			return new JObject { { "rs", RsNoBattle } };
		giantEntered = false;
		JObject giant = TheGiant(), rules = GiantRules, res = (JObject)user["Resource"];
		int before = (int)giant["giant_now_hp"];
		left = Math.Max(0, Math.Min(before, left));
		giant["giant_now_hp"] = left;
		int points = (before - left) / (int)rules["DamagePerGiantPoint"];
		if (left == 0 && before > 0)
		{
			points += (int)giant["giant_piece_reward"];
			res["Garnet"] = (int)res["Garnet"] + (int)giant["giant_garnet_reward"];
		}
		res["GiantPoint"] = (int)res["GiantPoint"] + points;
		return new JObject { { "Resource", res.DeepClone() }, { "BattleGiant", giant.DeepClone() }, { "User", new JObject { { "BattleGiant", giant.DeepClone() } } } };
	}

	JArray MyGiants { get { return (JArray)user["Giant"][1]; } }
	JArray MyGiant(string no) { return MyGiants.Cast<JArray>().FirstOrDefault(g => (string)g[0] == no); }
	JObject GiantReply() { return new JObject { { "Giant", user["Giant"].DeepClone() }, { "Resource", user["Resource"].DeepClone() } }; }

	// giant_no: one of the player's giants becomes the one that fights
	JObject GiantSelect(Dictionary<string, string> p)
	{
		JArray giant = MyGiant(Get(p, "giant_no"));
		if (giant == null)
			return new JObject { { "rs", RsGiantBad } };
		user["Giant"][0] = giant[0];
		return GiantReply();
	}

	// giant_no: a giant the player hasn't got, for its giant points; it comes with its skills at level 0
	JObject GiantBuy(Dictionary<string, string> p)
	{
		Dictionary<string, string> row = InfoRows("INFO_GIANT").FirstOrDefault(r => r["giant_no"] == Get(p, "giant_no"));
		if (row == null || MyGiant(row["giant_no"]) != null)
			return new JObject { { "rs", RsGiantBad } };
		if (!PayGiantPoints(int.Parse(row["giant_buy_piece"])))
			return new JObject { { "rs", RsGiantPointLeak } };
		MyGiants.Add(new JArray(int.Parse(row["giant_no"]), new JArray(0, 0, 0, 0, 0)));
		return GiantReply();
	}

	// giant_no, giant_skill_level {skill type: new level}: each level raised costs GiantSkillPrice[level before]
	JObject GiantLevelUp(Dictionary<string, string> p)
	{
		JArray giant = MyGiant(Get(p, "giant_no"));
		Dictionary<int, int> levels = JObject.Parse(Get(p, "giant_skill_level") ?? "{}").Properties().ToDictionary(l => int.Parse(l.Name), l => (int)l.Value);
		JArray prices = JArray.Parse(InfoRows("INFO_CLIENT").First(r => r["info_name"] == "GiantSkillPrice")["info_data"]);
		int max = ClientSettingInt("GiantSkillMaxUpgrade", 0), price = 0;
		if (giant == null || levels.Any(l => l.Key < 0 || l.Key > 4 || l.Value <= (int)giant[1][l.Key] || l.Value > max))
			return new JObject { { "rs", RsGiantBad } };
		foreach (KeyValuePair<int, int> l in levels)
			for (int level = (int)giant[1][l.Key]; level < l.Value; level++)
				price += (int)prices[Math.Min(level, prices.Count - 1)];
		if (!PayGiantPoints(price))
			return new JObject { { "rs", RsGiantPointLeak } };
		foreach (KeyValuePair<int, int> l in levels)
			giant[1][l.Key] = l.Value;
		return GiantReply();
	}

	bool PayGiantPoints(int price)
	{
		JObject res = (JObject)user["Resource"];
		if ((int)res["GiantPoint"] < price)
			return false;
		res["GiantPoint"] = (int)res["GiantPoint"] - price;
		return true;
	}
}
