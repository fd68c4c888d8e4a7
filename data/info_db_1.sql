-- Design data, part 1 (gamedata/load_info_db.php info_no=1): creatures, the tables ClientDataManager.getCreatureData joins.
-- 1001, 1103, 1403: the seeded player's heroes; 1206, 2402: the monsters of stages 1-1 .. 1-3.
-- creature_type: ENUM_CREATURE_TYPE (0 tanker, 1 melee dealer, 3 buffer, 2 ranged dealer); creature_attribute: 0 fire, 1 water, 2 earth;
-- creature_enable: 1 enabled; creature_info_json: per attack/action/skill timing and damage (CreatureInfoJsonParse).

CREATE TABLE INFO_CREATURE (creature_no INTEGER PRIMARY KEY, creature_type INTEGER, creature_book INTEGER, creature_rarity INTEGER, creature_attribute INTEGER, creature_stage_prevent INTEGER, creature_enable INTEGER, creature_enable_dup INTEGER, creature_info_json TEXT);
INSERT INTO INFO_CREATURE VALUES
(1001, 0, 1, 3, 0, 0, 1, 0, '{"attack":{"animation_duration":0.8,"damage_rate":1.0,"cooldown":1.0},"skill":{"animation_duration":1.5,"damage_rate":2.0,"cooldown":12,"soul":100}}'),
(1103, 1, 2, 3, 1, 0, 1, 0, '{"attack":{"animation_duration":0.7,"damage_rate":1.1,"cooldown":1.0},"skill":{"animation_duration":1.5,"damage_rate":2.5,"cooldown":12,"soul":100}}'),
(1403, 3, 3, 3, 2, 0, 1, 0, '{"attack":{"animation_duration":0.9,"damage_rate":0.8,"cooldown":1.2},"skill":{"animation_duration":1.5,"damage_rate":1.5,"cooldown":14,"soul":100}}'),
(1206, 2, 4, 1, 2, 0, 1, 0, '{"attack":{"animation_duration":0.8,"damage_rate":1.0,"cooldown":1.2},"skill":{"animation_duration":1.2,"damage_rate":1.5,"cooldown":15,"soul":100}}'),
(2402, 1, 5, 2, 0, 0, 1, 0, '{"attack":{"animation_duration":1.0,"damage_rate":1.2,"cooldown":1.5},"skill":{"animation_duration":1.6,"damage_rate":2.0,"cooldown":15,"soul":100}}'),
(901, 5, 0, 5, 0, 0, 1, 0, '{"attack":{"animation_duration":1.2,"damage_rate":1.5,"cooldown":2.0},"skill":{"animation_duration":2.0,"damage_rate":3.0,"cooldown":20,"soul":100}}');
INSERT INTO INFO_CREATURE VALUES
(902, 5, 0, 5, 1, 0, 1, 0, '{"attack":{"animation_duration":1.2,"damage_rate":1.5,"cooldown":2.0},"skill":{"animation_duration":2.0,"damage_rate":3.0,"cooldown":18,"soul":100}}');
-- the prologue's battle (ScenarioManager.CheckTutorialStart): the player's 4, 5, 3006 (BattleStageManager.CharacterReadyAbility),
-- the monsters 3003 and the boss 3, the rival giant 902 (CharacterEnter); not enabled: no summon or book has them
INSERT INTO INFO_CREATURE VALUES
(4, 0, 0, 4, 0, 0, 0, 0, '{"attack":{"animation_duration":0.8,"damage_rate":1.0,"cooldown":1.0},"skill":{"animation_duration":1.5,"damage_rate":2.0,"cooldown":10,"soul":100}}'),
(5, 2, 0, 4, 2, 0, 0, 0, '{"attack":{"animation_duration":0.9,"damage_rate":1.1,"cooldown":1.2},"skill":{"animation_duration":1.5,"damage_rate":2.0,"cooldown":10,"soul":100}}'),
(3006, 1, 0, 4, 1, 0, 0, 0, '{"attack":{"animation_duration":0.7,"damage_rate":1.2,"cooldown":1.0},"skill":{"animation_duration":1.5,"damage_rate":2.5,"cooldown":8,"soul":100}}'),
(3003, 1, 0, 1, 0, 0, 0, 0, '{"attack":{"animation_duration":0.8,"damage_rate":1.0,"cooldown":1.2},"skill":{"animation_duration":1.2,"damage_rate":1.5,"cooldown":15,"soul":100}}'),
(3, 1, 0, 3, 0, 0, 0, 0, '{"attack":{"animation_duration":1.0,"damage_rate":1.5,"cooldown":1.5},"skill":{"animation_duration":1.6,"damage_rate":2.0,"cooldown":15,"soul":100}}');
INSERT OR IGNORE INTO INFO_CREATURE VALUES
(1002, 0, 0, 1, 0, 0, 0, 0, '{"attack":{"animation_duration":0.8,"damage_rate":1.0,"cooldown":1.0},"skill":{"animation_duration":1.5,"damage_rate":1.0,"cooldown":12,"soul":100}}');

-- Base power and attack/defence/hp rates, critical and block rates (%).
CREATE TABLE INFO_CREATURE_STATUS (creature_no INTEGER PRIMARY KEY, creature_power INTEGER, creature_att_rate REAL, creature_def_rate REAL, creature_hp_rate REAL, creature_critical_rate INTEGER, creature_block_rate INTEGER);
INSERT INTO INFO_CREATURE_STATUS VALUES
(1001, 1000, 0.8, 1.2, 6.0, 5, 20),
(1103, 1000, 1.3, 0.8, 4.0, 15, 5),
(1403, 1000, 0.9, 0.9, 4.5, 5, 5),
(1206, 600, 1.0, 0.8, 3.5, 5, 0),
(2402, 900, 1.2, 1.0, 5.0, 5, 10),
(901, 1000, 1.5, 1.2, 8.0, 5, 10);
INSERT INTO INFO_CREATURE_STATUS VALUES
(902, 1000, 1.3, 1.4, 9.0, 5, 10);
INSERT OR IGNORE INTO INFO_CREATURE_STATUS VALUES
(4, 1000, 0.2, 1.2, 6.0, 5, 20),
(5, 1000, 0.2, 0.8, 4.0, 10, 5),
(3006, 1000, 0.2, 0.9, 4.5, 15, 5),
(3003, 500, 0.8, 0.8, 3.0, 5, 0),
(3, 800, 1.0, 1.0, 8.0, 5, 10);
INSERT OR IGNORE INTO INFO_CREATURE_STATUS VALUES
(1002, 1000, 0.8, 1.2, 6.0, 0, 0);

-- Skill image number.
CREATE TABLE INFO_CREATURE_SKILL (creature_no INTEGER PRIMARY KEY, skill_type INTEGER);
INSERT INTO INFO_CREATURE_SKILL VALUES
(1001, 1001), (1103, 1103), (1403, 1403), (1206, 1206), (2402, 2402), (901, 901);
INSERT INTO INFO_CREATURE_SKILL VALUES (902, 902);
INSERT INTO INFO_CREATURE_SKILL VALUES
(4, 4), (5, 5), (3006, 3006), (3003, 3003), (3, 3);
INSERT OR IGNORE INTO INFO_CREATURE_SKILL VALUES
(1002, 1001);

-- Slide actions, passives and combination passives; none.
CREATE TABLE INFO_CREATURE_ACTION (creature_no INTEGER, action_kind INTEGER, action_type INTEGER, action_interface_text TEXT);
INSERT INTO INFO_CREATURE_ACTION VALUES
(1001, 1, 1001, ''), (1103, 1, 1103, ''), (1403, 1, 1403, ''), (1206, 1, 1206, ''), (901, 1, 901, ''), (901, 2, 902, '');
INSERT INTO INFO_CREATURE_ACTION VALUES (902, 1, 903, ''), (902, 2, 904, '');
INSERT INTO INFO_CREATURE_ACTION VALUES
(4, 1, 4, ''), (5, 1, 5, ''), (3006, 1, 3006, ''), (3003, 1, 3003, ''), (3, 1, 3, '');
INSERT OR IGNORE INTO INFO_CREATURE_ACTION VALUES
(2402, 1, 2402, '');
CREATE TABLE INFO_CREATURE_PASSIVE (creature_no INTEGER, creature_passive_no INTEGER, creature_passive_type INTEGER);
INSERT INTO INFO_CREATURE_PASSIVE VALUES (901, 1, 901), (902, 1, 902);
CREATE TABLE INFO_CREATURE_COMBI (creature_no INTEGER, creature_combi_no INTEGER);
