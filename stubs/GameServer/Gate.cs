// The game server's stand-in: gate defence (game_battle_gate_defence/*). The player's gates are the User JSON
// "GateDefence" [the gate to fight, gates held this week] (User.setGateDefence), [1, 0] at first. A gate is a row of
// INFO_GATE_DEFENCE (data/info_db_2_gate.sql): its monsters and power, its reward. A battle (gate_defence_battle) hands
// out the gate's monsters (att/def/hp rates 1); its result (gate_defence_result), sent only for a gate held, holds the gate: its reward, one
// more gate held this week (with the INFO_GATE_DEFENCE_REWARD reward at that count), and with is_next the next gate to fight and its battle,
// which the run goes on to. A lost gate sends no result: nothing is given and it stays the gate to fight.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	int gateEntered;                 // the gate of the battle entered, until its result (0: none)

	void AddGateHandlers()
	{
		handlers.Add("game_battle_gate_defence/gate_defence_battle.php", GateBattle);
		handlers.Add("game_battle_gate_defence/gate_defence_result.php", GateResult);
	}

	JArray MyGates()
	{
		if (user["GateDefence"] == null) user["GateDefence"] = new JArray(1, 0);
		return (JArray)user["GateDefence"];
	}

	// creature_team_json, buff_list: the gate's monsters, in one wave [tag, item, creature_no, type, power, start hp]
	JObject GateBattle(Dictionary<string, string> p)
	{
		JArray gates = MyGates();
		Dictionary<string, string> row = InfoRows("INFO_GATE_DEFENCE").FirstOrDefault(r => r["gate_no"] == (string)gates[0]);
		if (row == null)
			return new JObject { { "rs", RsNoStage } };
		gateEntered = (int)gates[0];
		return new JObject {
			{ "stage", GateStage(row) },
			{ "GateDefence", gates.DeepClone() },
			{ "Resource", user["Resource"].DeepClone() },
		};
	}

	static JObject GateStage(Dictionary<string, string> row)
	{
		int power = int.Parse(row["gate_battle_point"]), tag = 0;
		var wave = new JArray(JArray.Parse(row["gate_monster"]).Select(no => new JArray(++tag, JValue.CreateNull(), no, 0, power, -1)));
		return new JObject { { "stages", new JArray { wave } }, { "weight", new JArray(new JArray(1, 1, 1), new JArray(1, 1, 1), new JArray(1, 1, 1)) } };
	}

	// is_next (1: a gate follows): the gate entered is held, and the run goes on to the next gate's battle, handed out here
	JObject GateResult(Dictionary<string, string> p)
	{
		if (gateEntered == 0)
			return new JObject { { "rs", RsNoBattle } };
		JArray gates = MyGates();
		var drop = new JArray();
		var changed = new HashSet<int>();
		foreach (JArray reward in JArray.Parse(InfoRows("INFO_GATE_DEFENCE").First(r => r["gate_no"] == gateEntered.ToString())["gate_reward"]))
			GiveReward(reward, drop, changed);
		gates[1] = (int)gates[1] + 1;
		foreach (Dictionary<string, string> week in InfoRows("INFO_GATE_DEFENCE_REWARD").Where(r => r["gate_reward_count"] == gates[1].ToString()))
			foreach (JArray reward in JArray.Parse(week["gate_reward"]))
				GiveReward(reward, drop, changed);
		Dictionary<string, string> next = Get(p, "is_next") == "1" ? InfoRows("INFO_GATE_DEFENCE").FirstOrDefault(r => r["gate_no"] == (gateEntered + 1).ToString()) : null;
		gateEntered = 0;
		JObject reply = RewardReply(drop, changed);
		if (next != null)
		{
			gates[0] = gateEntered = int.Parse(next["gate_no"]);
			reply["stage"] = GateStage(next);
		}
		reply["GateDefence"] = gates.DeepClone();
		return reply;
	}
}
