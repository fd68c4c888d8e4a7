-- Gate defence (GateDefence, GateDefenceReward; server: stubs/GameServer/Gate.cs). A gate: its monsters (at least four, the
-- battle sends the first four again), each one's power, and the reward for holding it. A week's reward: at that many gates held.
CREATE TABLE INFO_GATE_DEFENCE (gate_no INTEGER PRIMARY KEY, gate_reward TEXT, gate_monster TEXT, gate_battle_point INTEGER);
INSERT INTO INFO_GATE_DEFENCE VALUES
(1, '[["ITEM",10001,300]]', '[1206,1206,1206,1206]', 300),
(2, '[["ITEM",10002,5]]', '[1206,1206,2402,1206]', 400),
(3, '[["ITEM",40001,2]]', '[2402,1206,2402,1206]', 500);

CREATE TABLE INFO_GATE_DEFENCE_REWARD (gate_reward_count INTEGER PRIMARY KEY, gate_reward TEXT);
INSERT INTO INFO_GATE_DEFENCE_REWARD VALUES (1, '[["ITEM",40001,1]]'), (3, '[["ITEM",10002,10]]');
