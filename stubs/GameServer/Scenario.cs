// The game server's stand-in: the story's progress (the User JSON's "ScenarioData" [scenario_no, step]). A call that carries
// "scenario_no" (ScenarioManager.CheckNetworkScenarioData adds it after a step with a save point) saves the player at the
// first save point of that scenario from the step they stood on (INFO_SCENARIO scenario_condition of data/info_db_*.sql), and the reply hands the
// new ScenarioData back. A scenario_no other than the player's own moves nothing.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	void AddScenarioHandlers()
	{
		handlers.Add("game_scenario/scenario_update.php", p => new JObject());   // a "network" step: the save goes with scenario_no
	}

	JObject SaveScenario(Dictionary<string, string> p, JObject reply)
	{
		JArray at = (JArray)user["ScenarioData"];
		if (Get(p, "scenario_no") != (string)at[0] || (reply["rs"] != null && (int)reply["rs"] != 0))
			return reply;
		Dictionary<string, string> row = InfoRows("INFO_SCENARIO").FirstOrDefault(r => r["scenario_no"] == (string)at[0]);
		JToken step = row == null ? null : JArray.Parse(row["scenario_condition"]).Where(s => (int)s["step"] >= (int)at[1] && s["save_point"] != null)
			.OrderBy(s => (int)s["step"]).FirstOrDefault();   // the steps before it are played on the client alone (the prologue's battle)
		if (step == null)
			return reply;
		user["ScenarioData"] = step["save_point"].DeepClone();
		reply["ScenarioData"] = step["save_point"].DeepClone();
		return reply;
	}
}
