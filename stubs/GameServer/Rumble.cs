// The game server's stand-in: the royal rumble (game_royal_rumble/*) and saving squads (game_creature/creature_team.php).
// The player's league, rank and points are the User JSON "RoyalRumble" (RoyalRumble.setJsonData), set on the first view
// from data/rumble.json "start"; the other players of the leagues are that file's "players". A squad is the team positions
// of the bag's creatures (Creatures[i][9] = {team type: position from 1}). A player's power is the battle point of the
// defender squad (team type 11), as the client counts it (Ability.Power). A fight (royal_rumble_fight) takes the
// RumbleBattleStamina price and one of the RumbleBattleMaxCount fights of the day; its result (royal_rumble_result):
// a win gives data/rumble.json "point" points and "reward" medals.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int RsRumbleNoFight = -40; // no rumble fight left today

	JObject rumble;                  // data/rumble.json, read once
	JObject rumbleRival;             // the rival of the fight entered, until its result

	void AddRumbleHandlers()
	{
		rumble = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "rumble.json")));
		handlers.Add("game_royal_rumble/royal_rumble_view.php", RumbleView);
		handlers.Add("game_royal_rumble/royal_rumble_target_squad.php", p => new JObject { { "target_user", RumbleRivals().FirstOrDefault(r => (string)r["No"] == Get(p, "target_user_no")) } });
		handlers.Add("game_creature/creature_team.php", CreatureTeam);
		handlers.Add("game_royal_rumble/royal_rumble_fight.php", RumbleFight);
		handlers.Add("game_royal_rumble/royal_rumble_result.php", RumbleResult);
	}

	IEnumerable<JObject> RumbleRivals() { return rumble["players"].Cast<JObject>(); }

	JObject MyRumble()
	{
		if (user["RoyalRumble"] == null) user["RoyalRumble"] = rumble["start"].DeepClone();
		return (JObject)user["RoyalRumble"];
	}

	// league_no: the top ranks of that league (-1 or none: the player's); the player's own league, rank and points,
	// up to three rivals of the player's league to fight, and the medals each one gives
	JObject RumbleView(Dictionary<string, string> p)
	{
		JObject mine = MyRumble();
		int myLeague = (int)mine["league_no"], league;
		if (!int.TryParse(Get(p, "league_no"), out league) || league < 1) league = myLeague;
		var me = new JObject { { "No", user["No"] }, { "Nick", user["Nick"] }, { "Level", user["Level"] }, { "RoyalRumble", mine }, { "Bag", new JObject { { "Creatures", user["Bag"]["Creatures"] } } } };
		var all = RumbleRivals().Concat(new[] { me }).ToList();
		foreach (JObject u in all) // each one's power: the defender squad's
			u["RoyalRumble"]["power"] = u["Bag"]["Creatures"].Where(c => c[9] is JObject && c[9]["11"] != null).Sum(c => CreaturePower((JArray)c));
		// each league's players by points: their rank in it
		foreach (var inLeague in all.GroupBy(u => (int)u["RoyalRumble"]["league_no"]))
		{
			int rank = 0;
			foreach (JObject u in inLeague.OrderByDescending(u => (int)u["RoyalRumble"]["point"]))
			{
				u["RoyalRumble"]["rank"] = ++rank;
				u["RoyalRumble"]["user_count"] = inLeague.Count();
			}
		}
		var mates = all.Where(u => (int)u["RoyalRumble"]["league_no"] == myLeague).OrderBy(u => (int)u["RoyalRumble"]["rank"]).ToList();
		foreach (string key in new[] { "rank", "user_count" }) mine[key] = me["RoyalRumble"][key];
		var reply = (JObject)mine.DeepClone();
		reply["top_rank"] = new JArray(all.Where(u => (int)u["RoyalRumble"]["league_no"] == league).OrderBy(u => (int)u["RoyalRumble"]["rank"]));
		var targets = mates.Where(u => u != me).Take(3).ToList();
		reply["target"] = new JArray(targets);
		reply["reward"] = new JArray(targets.Select(u => new JArray(u["No"], rumble["reward"])));
		return new JObject { { "RoyalRumble", reply } };
	}

	// creature_team_json [{creature_team_type, creature_team "tag,tag,..." (0 = empty place)}]: the bag's creatures take those places
	JObject CreatureTeam(Dictionary<string, string> p)
	{
		JArray creatures = (JArray)user["Bag"]["Creatures"];
		foreach (JObject team in JArray.Parse(Get(p, "creature_team_json") ?? "[]"))
		{
			string type = (string)team["creature_team_type"];
			string[] tags = ((string)team["creature_team"] ?? "").Split(',');
			foreach (JArray creature in creatures)
			{
				if (!(creature[9] is JObject)) creature[9] = new JObject();
				int at = System.Array.IndexOf(tags, (string)creature[1]);
				if (at >= 0) creature[9][type] = at + 1; else ((JObject)creature[9]).Remove(type);
			}
		}
		return new JObject();
	}

	// Ability.Power: the kind's power (INFO_CREATURE_STATUS) for each rarity above the kind's own, then for level and upgrade
	int CreaturePower(JArray creature)
	{
		string no = (string)creature[2];
		float power = float.Parse(InfoRows("INFO_CREATURE_STATUS").First(r => r["creature_no"] == no)["creature_power"]);
		for (int r = int.Parse(InfoRows("INFO_CREATURE").First(c => c["creature_no"] == no)["creature_rarity"]); r < (int)creature[5]; r++)
			power *= ClientSetting("CPowerPerRarity", 1);
		power = (int)(power + 0.5f) * (1f + ClientSetting("CPowerPerLevel", 0) * ((int)creature[3] - 1));
		power *= 1f + ClientSetting("CPowerPerUpgrade", 0) * (int)creature[6];
		return (int)(power + 0.5f);
	}

	// target_user_no, a rival of the player's league: the fight of the day is counted, its stamina taken
	JObject RumbleFight(Dictionary<string, string> p)
	{
		JObject mine = MyRumble();
		rumbleRival = RumbleRivals().FirstOrDefault(r => (string)r["No"] == Get(p, "target_user_no") && (int)r["RoyalRumble"]["league_no"] == (int)mine["league_no"]);
		if (rumbleRival == null)
			return new JObject { { "rs", RsNoBattle } };
		int fights = (int)(mine["battle_count"] ?? 0);
		if (fights >= ClientSettingInt("RumbleBattleMaxCount", 5))
			return new JObject { { "rs", RsRumbleNoFight } };
		JArray price = JArray.Parse(ClientValue("RumbleBattleStamina"));
		if (!SpendStamina((int)price[1] + (int)price[2] * (int)user["Level"]["Level"]))
			return new JObject { { "rs", RsNoStamina } };
		mine["battle_count"] = fights + 1;
		return new JObject { { "RoyalRumble", mine.DeepClone() }, { "Resource", user["Resource"].DeepClone() } };
	}

	// is_win (1 won): a win gives its points and medals; the league's ranks again
	JObject RumbleResult(Dictionary<string, string> p)
	{
		if (rumbleRival == null)
			return new JObject { { "rs", RsNoBattle } };
		JObject mine = MyRumble(), res = (JObject)user["Resource"];
		if (Get(p, "is_win") == "1")
		{
			mine["point"] = (int)mine["point"] + (int)rumble["point"];
			res["Medal"] = (int)res["Medal"] + (int)rumble["reward"];
		}
		rumbleRival = null;
		RumbleView(new Dictionary<string, string>());
		return new JObject { { "RoyalRumble", mine.DeepClone() }, { "Resource", res.DeepClone() } };
	}
}
