// The game server's stand-in: the giant battle (game_battle_giant/*). The giant that has come is the User JSON
// "BattleGiant" (BattleGiant.setBattleGiantData); the rules are data/giant.json. Entering takes GiantBattleStamina
// stamina (INFO_CLIENT) and hands out the giant at its hp left; the end of the battle entered takes the giant's hp
// left (giant_now_hp, never more than it had), gives giant points for the damage and, when the giant falls, the kill reward.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int RsGiantGone = -30;     // no giant to fight (fallen, or gone)

	bool giantEntered;

	void AddGiantHandlers()
	{
		Func<Dictionary<string, string>, JObject> login = handlers["game_user/user_login.php"];   // the User JSON holds the giant that has come
		handlers["game_user/user_login.php"] = p => { JObject reply = login(p); if (reply["No"] != null) reply["BattleGiant"] = TheGiant().DeepClone(); return reply; };
		handlers.Add("game_battle_giant/battle_giant_view.php", p => new JObject { { "BattleGiant", TheGiant().DeepClone() } });
		handlers.Add("game_battle_giant/battle_giant_battle.php", GiantBattle);
		handlers.Add("game_battle_giant/battle_giant_end.php", GiantBattleEnd);
	}

	JObject GiantRules { get { return JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "giant.json"))); } }

	// the giant that has come; when it has gone, a new one comes at full hp
	JObject TheGiant()
	{
		JObject giant = user["BattleGiant"] as JObject;
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		if (giant != null && (double)giant["giant_time"] > now) return giant;
		JObject rules = GiantRules;
		int no = (int)rules["GiantNo"];
		user["BattleGiant"] = giant = new JObject {
			{ "giant_no", no }, { "creature_no", 900 + no }, { "giant_now_hp", rules["Hp"] }, { "giant_max_hp", rules["Hp"] },
			{ "giant_battle_point", rules["BattlePoint"] }, { "giant_time", now + (int)rules["StaySeconds"] },
			{ "giant_garnet_reward", rules["KillGarnet"] }, { "giant_piece_reward", rules["KillGiantPoint"] }, { "giant_is_new", true } };
		return giant;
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
}
