// The game server's stand-in: the arena (game_battle_arena/*). The player's arena is the User JSON "Arena"
// (User.setArenaData), set at the login from data/arena.json "start": today's entries, the round, the draft history,
// the rivals. An entry (battle_arena_in) takes the ArenaStamina price and one of the ArenaMaxCount entries of the day,
// and hands out the rival of the round (pvp_target, its arena squad); the result of that battle (battle_arena_result) goes
// into the battle history, and a win moves to the next round and gives data/arena.json "reward" medals. A battle not won
// ends the run, and so does giving up (battle_arena_end), which loses the battle entered: the reply is the run's history
// and medals, the run's battles become the draft history, marked new (IsArenaDraftHistory), the next run starts at
// round 1. Viewing the draft history (battle_arena_draft_history) takes it: no longer new.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int RsArenaNoEntry = -40;  // no arena entry left today

	void AddArenaHandlers()
	{
		handlers.Add("game_battle_arena/battle_arena_init.php", p => new JObject { { "Arena", MyArena().DeepClone() } });
		handlers.Add("game_battle_arena/battle_arena_draft_history.php", p => { MyArena()["IsArenaDraftHistory"] = 0; return new JObject { { "Arena", MyArena().DeepClone() } }; });
		handlers.Add("game_battle_arena/battle_arena_in.php", ArenaIn);
		handlers.Add("game_battle_arena/battle_arena_result.php", ArenaResult);
		handlers.Add("game_battle_arena/battle_arena_end.php", ArenaEnd);
	}

	JToken arenaRival;               // the rival of the battle entered, until its result

	JObject MyArena()
	{
		if (user["Arena"] == null) user["Arena"] = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "arena.json")))["start"];
		return (JObject)user["Arena"];
	}

	// creature_team_json: the entry of the day is counted, the stamina taken, the rival of the round handed out
	JObject ArenaIn(Dictionary<string, string> p)
	{
		JObject arena = MyArena();
		JArray counts = (JArray)arena["ArenaData"], rivals = (JArray)arena["UserList"];
		if ((int)counts[0] >= int.Parse(ClientValue("ArenaMaxCount")))
			return new JObject { { "rs", RsArenaNoEntry } };
		JArray price = JArray.Parse(ClientValue("ArenaStamina"));
		if (!SpendStamina((int)price[1] + (int)price[2] * (int)user["Level"]["Level"]))
			return new JObject { { "rs", RsNoStamina } };
		counts[0] = (int)counts[0] + 1;
		arenaRival = rivals[((int)counts[1] - 1) % rivals.Count];
		return new JObject { { "pvp_target", arenaRival.DeepClone() }, { "Arena", arena.DeepClone() }, { "Resource", user["Resource"].DeepClone() } };
	}

	// is_win (1 won, 2 draw): the battle entered goes into the history; a win moves to the next round and gives its medals,
	// anything else ends the run
	JObject ArenaResult(Dictionary<string, string> p)
	{
		if (arenaRival == null)
			return new JObject { { "rs", RsNoBattle } };
		JObject arena = MyArena(), res = (JObject)user["Resource"];
		JArray counts = (JArray)arena["ArenaData"];
		bool won = Get(p, "is_win") == "1";
		((JArray)arena["Arena_Battle_History"]).Add(new JArray(arenaRival["No"], won ? 1 : 0, counts[1], DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
		arenaRival = null;
		if (won)
		{
			int medals = (int)JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "arena.json")))["reward"];
			counts[1] = (int)counts[1] + 1;
			arena["ArenaBattleReward"] = (int)(arena["ArenaBattleReward"] ?? 0) + medals;
			res["Medal"] = (int)res["Medal"] + medals;
		}
		return new JObject { { "Arena", won ? arena.DeepClone() : EndArenaRun(arena) }, { "Resource", res.DeepClone() } };
	}

	// giving up ends the run, the battle entered lost
	JObject ArenaEnd(Dictionary<string, string> p)
	{
		if (arenaRival != null) return ArenaResult(new Dictionary<string, string> { { "is_win", "0" } });
		return new JObject { { "Arena", EndArenaRun(MyArena()) }, { "Resource", user["Resource"].DeepClone() } };
	}

	// the run's battles become the draft history, marked new; answered: the run (its history and medals); the next run from round 1
	JObject EndArenaRun(JObject arena)
	{
		arena["Arena_Draft_History"] = arena["Arena_Battle_History"].DeepClone();
		arena["IsArenaDraftHistory"] = 1;
		var run = (JObject)arena.DeepClone();
		arena["ArenaData"][1] = 1;
		arena["Arena_Battle_History"] = new JArray();
		arena["ArenaBattleReward"] = 0;
		return run;
	}
}
