// The game server's stand-in: the adventure's stages and battles (game_battle/*). A stage is a row of INFO_STAGE_DATA
// (data/info_db_2*.sql); the player's progress is the User JSON "Stage" {"Stage": {area: [open stage_sub_no, level]}}.
// Entering takes the stage's stamina and hands out its waves (boss last); a clear is accepted only for the stage entered,
// with every monster handed out cleared, and gives the rewards of data/battle.json, the drops and, at the stage's
// clear count, its clear reward, and opens the next stage. The entry's buffs are paid in gold (or used from the bag), an
// auto-repeat's entry is counted (Stage.RepeatCount); the champion list ranks the champion level's best clears.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int RsNoStage = -20;       // no such stage, or not open to the player
	const int RsNoStamina = 4;       // NetworkManager: not enough stamina
	const int RsBuffNoGold = 1;      // NetworkManager: not enough gold (the buffs' price)
	const int RsNoBattle = -21;      // a clear of a battle that was not entered (or of monsters not handed out)

	JObject battle;                  // the battle entered: {main, sub, level, tags[], items[], team[]}

	void AddBattleHandlers()
	{
		handlers.Add("game_battle/battle_champion_list.php", ChampionList);
		handlers.Add("game_battle/battle_stage.php", BattleStage);
		handlers.Add("game_battle/battle_stage_end.php", BattleStageEnd);
	}

	const int ChampionLevel = 3;     // Stage.IsChampionLevel: above VERYHARD
	readonly JArray championClears = new JArray();   // the player's clears at the champion level [No, main, sub, clear_time]

	// area_no: the best record of each champion-level stage of the area, from the other players' (battle.json) and the player's
	// clears: [season, [[main, sub, "mm:ss" left, the recorder's User JSON (Nick, Bag.Creatures)]]]
	JObject ChampionList(Dictionary<string, string> p)
	{
		var best = new JArray();
		JArray players = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "friend.json")))["players"];
		IEnumerable<JToken> records = ((JArray)BattleRules["ChampionRecords"]).Concat(championClears);
		foreach (Dictionary<string, string> row in InfoRows("INFO_STAGE_DATA").Where(r => r["stage_main_no"] == Get(p, "area_no") && r["stage_level"] == ChampionLevel.ToString()))
		{
			JToken top = records.Where(r => (string)r[1] == row["stage_main_no"] && (string)r[2] == row["stage_sub_no"]).OrderByDescending(r => (int)r[3]).FirstOrDefault();
			if (top == null) continue;
			JToken who = (int)top[0] == (int)user["No"] ? user : players.First(pl => (int)pl["No"] == (int)top[0]);
			best.Add(new JArray(top[1], top[2], string.Format("{0:00}:{1:00}", (int)top[3] / 60, (int)top[3] % 60),
				new JObject { { "Nick", who["Nick"] }, { "Bag", new JObject { { "Creatures", who["Bag"]["Creatures"].DeepClone() } } } }));
		}
		return new JObject { { "stage_champion", new JArray(1, best) } };
	}

	JObject BattleRules { get { return JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "battle.json"))); } }

	// the INFO_STAGE_DATA row of a stage, as column -> value
	Dictionary<string, string> StageRow(int main, int sub, int level)
	{
		foreach (Dictionary<string, string> row in InfoRows("INFO_STAGE_DATA"))
			if (row["stage_main_no"] == main.ToString() && row["stage_sub_no"] == sub.ToString() && row["stage_level"] == level.ToString())
				return row;
		return null;
	}

	// the rows of a design table, from the INSERTs in data/info_db_*.sql (values: numbers, 'text', NULL)
	IEnumerable<Dictionary<string, string>> InfoRows(string table)
	{
		foreach (string path in Directory.GetFiles(dataDir, "info_db_*.sql"))
			foreach (KeyValuePair<string, string> block in SplitTables(File.ReadAllText(path)))
			{
				if (block.Key != table) continue;
				string sql = block.Value;
				int open = sql.IndexOf('(', System.Text.RegularExpressions.Regex.Match(sql, @"^\s*CREATE\s+TABLE", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase).Index);
				string[] columns = sql.Substring(open + 1, sql.IndexOf(')', open) - open - 1).Split(',').Select(c => c.Trim().Split(' ')[0]).ToArray();
				int at = sql.IndexOf("VALUES", open, StringComparison.OrdinalIgnoreCase);
				while (at >= 0 && (at = sql.IndexOf('(', at)) >= 0)
				{
					var values = new List<string>();
					int i = at + 1;
					while (true)
					{
						while (sql[i] == ' ') i++;
						int start = i;
						if (sql[i] == '\'') { i = sql.IndexOf('\'', i + 1); while (sql[i + 1] == '\'') i = sql.IndexOf('\'', i + 2); values.Add(sql.Substring(start + 1, i - start - 1).Replace("''", "'")); i++; }
						else { while (sql[i] != ',' && sql[i] != ')') i++; string v = sql.Substring(start, i - start).Trim(); values.Add(v == "NULL" ? null : v); }
						while (sql[i] == ' ') i++;
						if (sql[i++] == ')') break;
					}
					yield return columns.Zip(values, (c, v) => new KeyValuePair<string, string>(c, v)).ToDictionary(kv => kv.Key, kv => kv.Value);
					at = i;
					while (at < sql.Length && sql[at] != '(' && sql[at] != ';') at++;
					if (at < sql.Length && sql[at] == ';') at = sql.IndexOf("VALUES", at, StringComparison.OrdinalIgnoreCase);   // the block's next INSERT
					if (at < 0 || at >= sql.Length) break;
				}
			}
	}

	JArray StageProgress(int main)
	{
		return (JArray)user["Stage"]["Stage"][main.ToString()];
	}

	// a stage is open when its area is, and it is at or below the area's open stage and level (Stage.IsOpen)
	bool StageOpen(int main, int sub, int level)
	{
		JArray progress = StageProgress(main);
		if (progress == null) return main == 1 && sub == 1 && level == 0;
		return level < (int)progress[1] || level == (int)progress[1] && sub <= (int)progress[0];
	}

	// stage_main_no, stage_sub_no, stage_level, creature_team_json: the stage's stamina is taken, the waves handed out
	JObject BattleStage(Dictionary<string, string> p)
	{
		int main, sub, level;
		int.TryParse(Get(p, "stage_main_no"), out main);
		int.TryParse(Get(p, "stage_sub_no"), out sub);
		int.TryParse(Get(p, "stage_level"), out level);
		Dictionary<string, string> row = StageRow(main, sub, level);
		if (row == null || row["stage_type"] != "IN" || !StageOpen(main, sub, level))
			return new JObject { { "rs", RsNoStage } };
		int stamina = int.Parse(row["stage_stamina"]);
		// buff_list [item_no..]: a buff the bag holds is used up, the others are bought with gold at the stage's price level
		var bagBuffs = (JArray)(user["Bag"]["Buff"] ?? (user["Bag"]["Buff"] = new JArray()));
		var buffs = JArray.Parse(Get(p, "buff_list") ?? "[]").Select(t => (int)t).ToList();
		int buffPrice = 0, priceLevel = Math.Max(main - 2, 0) + main + level;
		foreach (int no in buffs.Where(no => !bagBuffs.Any(b => (int)b[0] == no && (int)b[1] > 0)))
		{
			Dictionary<string, string> item = InfoRows("INFO_ITEM").First(r => r["item_no"] == no.ToString() && r["item_type"] == "BUFF");
			buffPrice += (int)JObject.Parse(item["item_buy"])["default"][1] + int.Parse(InfoRows("INFO_BUFF").First(r => r["buff_no"] == item["item_param"])["buff_increase_price"]) * priceLevel;
		}
		if ((int)user["Resource"]["Gold"] < buffPrice)
			return new JObject { { "rs", RsBuffNoGold } };
		if (!SpendStamina(stamina))
			return new JObject { { "rs", RsNoStamina } };
		user["Resource"]["Gold"] = (int)user["Resource"]["Gold"] - buffPrice;
		foreach (JToken held in bagBuffs.Where(b => buffs.Contains((int)b[0]) && (int)b[1] > 0)) held[1] = (int)held[1] - 1;

		// the normal monsters in waves of up to three, the minions with the first, the boss alone in the last wave; each monster
		// [tag, the item it carries, creature_no, ENUM_MONSTER_TYPE, power: a third of the stage's battle point, start hp -1 = full]
		var drops = JArray.Parse(row["stage_drop"] ?? "[]");
		var waves = new JArray();
		var tags = new JArray();
		var items = new JArray();
		int power = int.Parse(row["stage_battle_point"]);
		Action<JArray, int, int> add = (wave, no, type) => {
			int tag = tags.Count + 1;
			tags.Add(tag);
			JToken item = drops.Count > 0 ? (JToken)new JArray("ITEM", (int)drops[(tag - 1) % drops.Count], 1) : JValue.CreateNull();
			items.Add(item);
			wave.Add(new JArray(tag, item, no, type, power / 3, -1));
		};
		List<int> normal = JArray.Parse(row["stage_normal"] ?? "[]").Select(t => (int)t).ToList();
		for (int i = 0; i < normal.Count; i += 3)
		{
			var wave = new JArray();
			foreach (int no in normal.Skip(i).Take(3)) add(wave, no, 0);
			waves.Add(wave);
		}
		if (waves.Count == 0) waves.Add(new JArray());
		foreach (int no in JArray.Parse(row["stage_minion"] ?? "[]").Select(t => (int)t)) add((JArray)waves[0], no, 0);
		int boss = int.Parse(row["stage_boss"]);
		if (boss != 0) { var wave = new JArray(); add(wave, boss, 1); waves.Add(wave); }

		// the team that fights: creature_team_json [{"creature_team_type", "creature_team": "tag,tag,tag"}]
		var team = new JArray();
		foreach (JObject t in JArray.Parse(Get(p, "creature_team_json") ?? "[]"))
			foreach (string tag in ((string)t["creature_team"]).Split(',').Where(tag => tag != "0")) team.Add(int.Parse(tag));
		if (Get(p, "stage_auto") == "1")   // an auto-repeat's entry counts
			user["Stage"]["RepeatCount"] = (int)user["Stage"]["RepeatCount"] + 1;
		battle = new JObject { { "main", main }, { "sub", sub }, { "level", level }, { "tags", tags }, { "items", items }, { "team", team } };
		return new JObject {
			{ "stage", new JObject { { "stages", waves }, { "weight", new JArray(new JArray(1, 1, 1), new JArray(1, 1, 1), new JArray(1, 1, 1)) } } },
			{ "Resource", user["Resource"].DeepClone() },
			{ "Bag", new JObject { { "Buff", bagBuffs.DeepClone() } } },
			{ "Stage", new JObject { { "RepeatCount", user["Stage"]["RepeatCount"] } } },
		};   // weight: the att/def/hp rates by monster type (BattleStageManager.responseBattleData)
	}

	// stage_datas {"clear_time", "clear_monsters": [tag..], "clear_grade"}: the clear of the battle entered; the rewards
	// (user and team exp, gold, what the monsters carried, the clear reward at the clear count, the all-star cash) and the next stage
	JObject BattleStageEnd(Dictionary<string, string> p)
	{
		JObject data;
		try { data = JObject.Parse(Get(p, "stage_datas") ?? ""); } catch (Exception) { data = null; }
		if (battle == null || data == null)
			return new JObject { { "rs", RsNoBattle } };
		var cleared = ((JArray)data["clear_monsters"] ?? new JArray()).Select(t => (int)t).ToList();
		var handed = battle["tags"].Select(t => (int)t).ToList();
		if (cleared.Count != handed.Count || cleared.Except(handed).Any())
			return new JObject { { "rs", RsNoBattle } };
		int main = (int)battle["main"], sub = (int)battle["sub"], level = (int)battle["level"];
		JArray items = (JArray)battle["items"];
		var fought = battle["team"].Select(t => (int)t).ToList();
		battle = null;
		Dictionary<string, string> row = StageRow(main, sub, level);
		int stamina = int.Parse(row["stage_stamina"]);
		JObject rules = BattleRules;

		var drop = new JArray();
		var changed = new HashSet<int>();
		JObject res = (JObject)user["Resource"];
		int gold = stamina * (int)rules["GoldPerStamina"];
		res["Gold"] = (int)res["Gold"] + gold;
		foreach (JToken item in items.Where(i => i.Type == JTokenType.Array))   // what the monsters carried (all cleared)
			GiveReward((JArray)item.DeepClone(), drop, changed);
		// the stage's history [level-main-sub, clears, clear rewards given, stars]; the clear reward at the clear count, once
		if (user["StageHistory"] == null) user["StageHistory"] = new JArray();
		string key = level + "-" + main + "-" + sub;
		JToken history = user["StageHistory"].FirstOrDefault(h => (string)h[0] == key);
		if (history == null) ((JArray)user["StageHistory"]).Add(history = new JArray(key, 0, 0, 0));
		history[1] = (int)history[1] + 1;
		if (level == ChampionLevel)
			championClears.Add(new JArray(user["No"], main, sub, (int)data["clear_time"]));
		int stars = Math.Min(3, ((JArray)data["clear_grade"] ?? new JArray()).Count);
		if ((int)history[3] < 3 && stars == 3)   // all the stars, the first time: StageClearAllStarReward ["CASH", count]
			res["Cash"] = (int)res["Cash"] + (int)JArray.Parse(InfoRows("INFO_CLIENT").First(r => r["info_name"] == "StageClearAllStarReward")["info_data"])[1];
		history[3] = Math.Max((int)history[3], stars);
		if ((int)history[2] == 0 && (int)history[1] >= int.Parse(row["stage_clear_count"]) && row["stage_clear_reward"] != null)
		{
			GiveReward(JArray.Parse(row["stage_clear_reward"]), drop, changed);
			history[2] = 1;
		}

		// the player's exp and level (User: UserNeedExp + level * PerLevelA + level^2 * PerLevelB)
		JObject lv = (JObject)user["Level"];
		int exp = (int)lv["Exp"] + stamina * (int)rules["UserExpPerStamina"];
		int userLevel = (int)lv["Level"];
		for (int need = UserNeedExp(userLevel); exp >= need && userLevel < ClientSettingInt("UserMaxLevel", 99); need = UserNeedExp(userLevel)) { exp -= need; userLevel++; }
		lv["Level"] = userLevel;
		lv["Exp"] = exp;

		// the team that fought (creature_team_json of the entry) gets exp
		var team = new JArray();
		int creatureExp = stamina * (int)rules["CreatureExpPerStamina"];
		foreach (JArray creature in ((JArray)user["Bag"]["Creatures"]).Cast<JArray>().Where(c => fought.Contains((int)c[1])))
		{
			int cLevel = (int)creature[3], cExp = (int)creature[4] + creatureExp;
			for (int need = CreatureNeedExp(cLevel, (int)creature[5]); cExp >= need && cLevel < ClientSettingInt("CMaxLevel", 99); need = CreatureNeedExp(cLevel, (int)creature[5])) { cExp -= need; cLevel++; }
			creature[3] = cLevel;
			creature[4] = cExp;
			team.Add(creature.DeepClone());
		}

		// the next stage opens: the area's next stage, else the next level from stage 1; the last normal stage opens the next area
		JArray progress = StageProgress(main);
		if (progress != null && level == (int)progress[1] && sub == (int)progress[0])
		{
			if (StageRow(main, sub + 1, level) != null) progress[0] = sub + 1;
			else if (StageRow(main, 1, level + 1) != null) { progress[0] = 1; progress[1] = level + 1; }
			if (level == 0 && StageRow(main, sub + 1, 0) == null && StageRow(main + 1, 1, 0) != null && StageProgress(main + 1) == null)
				user["Stage"]["Stage"][(main + 1).ToString()] = new JArray(1, 0);
		}

		// the stage-clear quests count the clear, the level quests the player's level
		var quests = CountQuests("STAGE_CLEAR", 1);
		foreach (JToken reached in CountQuests("USER_LEVEL", userLevel, true)) quests.Add(reached);

		JObject reply = RewardReply(drop, changed);
		((JObject)reply["Bag"])["Creatures"] = team;
		reply["Quest"] = quests;
		reply["Level"] = lv.DeepClone();
		reply["Stage"] = user["Stage"].DeepClone();
		reply["StageHistory"] = new JArray(history.DeepClone());
		return reply;
	}

	float ClientSetting(string name, float otherwise)
	{
		string value = InfoRows("INFO_CLIENT").Where(r => r["info_name"] == name).Select(r => r["info_data"]).FirstOrDefault();
		float v;
		return float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : otherwise;
	}

	int ClientSettingInt(string name, int otherwise) { return (int)ClientSetting(name, otherwise); }

	// User.getNeedExp: from UserNeedExp, each level after the first * PerLevelA + PerLevelB
	int UserNeedExp(int level)
	{
		float need = ClientSetting("UserNeedExp", 100);
		for (int i = 1; i < level; i++) need = need * ClientSetting("UserNeedExpPerLevelA", 1) + ClientSetting("UserNeedExpPerLevelB", 0);
		return (int)Math.Round(need, MidpointRounding.AwayFromZero);
	}

	// Ability.getMaxExp: CNeedExp * PerRarity for each rarity above 1, then each level after the first * PerLevelA + PerLevelB
	int CreatureNeedExp(int level, int rarity)
	{
		float need = ClientSetting("CNeedExp", 100);
		for (int i = 1; i < rarity; i++) need *= ClientSetting("CNeedExpPerRarity", 1);
		for (int i = 1; i < level; i++) need = need * ClientSetting("CNeedExpPerLevelA", 1) + ClientSetting("CNeedExpPerLevelB", 0);
		return (int)Math.Round(need, MidpointRounding.AwayFromZero);
	}

	// the stamina as the client counts it (User.Stamina): "StaminaTime" is when it is full again, one point every StaminaTime
	// seconds; false when there is not enough
	bool SpendStamina(int stamina)
	{
		JObject res = (JObject)user["Resource"];
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		double full = (double)res["StaminaTime"];
		int have = (int)res["Stamina"], max = (int)res["StaminaMax"], per = ClientSettingInt("StaminaTime", 300);
		if (full > 0) have += ((max - have) * per - (int)Math.Max(0, full - now)) / per;
		if (have < stamina)
			return false;
		if (full <= now) { res["Stamina"] = have; full = now; }
		res["Stamina"] = (int)res["Stamina"] - stamina;
		res["StaminaTime"] = full + stamina * per;
		return true;
	}
}
