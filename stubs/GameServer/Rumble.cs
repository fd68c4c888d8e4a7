// The game server's stand-in: the royal rumble (game_royal_rumble/*) and saving squads (game_creature/creature_team.php).
// The player's league, rank and points are the User JSON "RoyalRumble" (RoyalRumble.setJsonData), set on the first view
// from data/rumble.json "start"; the other players of the leagues are that file's "players". A squad is the team positions
// of the bag's creatures (Creatures[i][9] = {team type: position from 1}).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	JObject rumble;                  // data/rumble.json, read once

	void AddRumbleHandlers()
	{
		rumble = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "rumble.json")));
		handlers.Add("game_royal_rumble/royal_rumble_view.php", RumbleView);
		handlers.Add("game_royal_rumble/royal_rumble_target_squad.php", p => new JObject { { "target_user", RumbleRivals().FirstOrDefault(r => (string)r["No"] == Get(p, "target_user_no")) } });
		handlers.Add("game_creature/creature_team.php", CreatureTeam);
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
}
