-- Design data, part 2 (gamedata/load_info_db.php info_no=2): items, equipment and the stages of area 1.
-- 30001: the seeded player's sword (item_param = its INFO_EQUIP equip_no); 40001: the material in the bag, dropped by the stages
-- and sold in the black market; 30004: a PvP sword sold in the PX market.

-- item_buy: {"count": [buy type, price]} (shop products: "default"); item_type: Item.ENUM_ITEM_TYPE name; item_name_key -> INFO_STRING ItemName_<key>.
CREATE TABLE INFO_ITEM (item_no INTEGER PRIMARY KEY, item_name_key TEXT, item_rarity INTEGER, item_buy TEXT, item_type TEXT, item_img TEXT, item_param INTEGER, item_pay_key INTEGER, item_is_event INTEGER);
INSERT INTO INFO_ITEM VALUES
(10001, 'gold', 1, '{}', 'GOLD', 'gold', 0, 0, 0),
(10002, 'cash', 1, '{}', 'CASH', 'cash', 0, 0, 0),
(10003, 'garnet', 1, '{}', 'GARNET', 'garnet', 0, 0, 0),
(10004, 'giant_point', 1, '{}', 'GIANT_POINT', 'giant_point', 0, 0, 0),
(30001, 'sword_1', 2, '{}', 'EQUIP', 'sword_1', 1, 0, 0),
(40001, 'stone_1', 1, '{"default":["GOLD",200]}', 'MATERIAL', 'stone_1', 0, 0, 0),
(20001, 'creature_exp', 1, '{}', 'CREATURE_EXP', 'creature_exp', 50, 0, 0),
(50001, 'shop_cash_1', 1, '{"default":["MONEY",0]}', 'SHOP_CASH', 'shop_cash_1', 100, 1, 0),
(50011, 'shop_gold_1', 1, '{"default":["CASH",10]}', 'SHOP_GOLD', 'shop_gold_1', 1000, 0, 0),
(50012, 'shop_gold_2', 1, '{"default":["CASH",50]}', 'SHOP_GOLD', 'shop_gold_2', 6000, 0, 0),
(50021, 'shop_stamina_1', 1, '{"default":["CASH",20]}', 'SHOP_STAMINA', 'shop_stamina_1', 30, 0, 0),
(60001, 'summon_gold', 3, '{"default":["GOLD",1000]}', 'CREATURE_PULL', 'summon_gold', 1, 0, 0),
(60002, 'summon_cash', 4, '{"default":["CASH",50]}', 'CREATURE_PULL', 'summon_cash', 2, 0, 0);
INSERT INTO INFO_ITEM VALUES
(70001, 'creature_extend', 1, '{"default":["CASH",30]}', 'CREATURE_EXTEND', 'creature_extend', 5, 0, 0),
(70002, 'equip_extend', 1, '{"default":["CASH",30]}', 'EQUIP_EXTEND', 'equip_extend', 5, 0, 0);
INSERT INTO INFO_ITEM VALUES
(30002, 'bow_1', 3, '{}', 'EQUIP', 'bow_1', 2, 0, 0);
INSERT OR IGNORE INTO INFO_ITEM VALUES
(60011, 'summon_weapon', 2, '{"default":["GOLD",2000]}', 'EQUIP_PULL', 'summon_weapon', 3, 0, 0);
INSERT INTO INFO_ITEM VALUES
(30003, 'plate_1', 3, '{}', 'EQUIP', 'plate_1', 3, 0, 0),
(41001, 'recipe_plate_1', 2, '{}', 'MATERIAL_RECIPE', 'recipe_plate_1', 0, 0, 0),
(70011, 'combine_plate_1', 3, '{}', 'COMBINE', 'combine_plate_1', 1, 0, 0);
INSERT OR IGNORE INTO INFO_ITEM VALUES
(71001, 'creature_piece', 1, '{}', 'CREATURE_PIECE', 'creature_piece', 0, 0, 0),
(71011, 'guild_piece_box', 2, '{"default":["GUILD_COIN",10]}', 'CREATURE_PIECE_BOX', 'guild_piece_box', 10, 0, 0);
INSERT INTO INFO_ITEM VALUES
(30004, 'px_sword_1', 2, '{"default":["MEDAL",5]}', 'EQUIP', 'px_sword_1', 4, 0, 0);
INSERT OR IGNORE INTO INFO_ITEM VALUES
(72001, 'buff_att', 1, '{"default":["GOLD",200]}', 'BUFF', 'buff_att', 1, 0, 0),
(72002, 'buff_def', 1, '{"default":["GOLD",200]}', 'BUFF', 'buff_def', 2, 0, 0),
(72003, 'potion_heal', 1, '{"default":["GOLD",100]}', 'BUFF', 'potion_heal', 3, 0, 0),
(72004, 'potion_revive', 1, '{"default":["GOLD",200]}', 'BUFF', 'potion_revive', 4, 0, 0);
INSERT OR IGNORE INTO INFO_ITEM VALUES
(10005, 'guild_coin', 1, '{}', 'GUILD_COIN', 'guild_coin', 0, 0, 0);

-- Options: [option, "+" or "%", values by option grade]; equip_group > 1 is PvP equipment.
CREATE TABLE INFO_EQUIP (equip_no INTEGER PRIMARY KEY, equip_type TEXT, equip_detail_type TEXT, equip_group INTEGER, equip_rand_option_count INTEGER, equip_main_option TEXT, equip_rand_option TEXT);
INSERT INTO INFO_EQUIP VALUES
(1, 'WEAPON', 'SWORD', 1, 0, '[["ATT","+",[30,40,50]]]', '[]');
INSERT INTO INFO_EQUIP VALUES
(2, 'WEAPON', 'BOW', 1, 2, '[["ATT","+",[40,50,60]]]', '[["CRI","%",[1,2,3]],["HP","%",[2,4,6]],["ATT","%",[2,4,6]]]');
INSERT INTO INFO_EQUIP VALUES
(3, 'ARMOR', 'PLATE', 1, 1, '[["DEF","+",[30,40,50]]]', '[["HP","%",[2,4,6]],["BLOCK","%",[1,2,3]]]');
INSERT INTO INFO_EQUIP VALUES
(4, 'WEAPON', 'SWORD', 2, 0, '[["ATT","+",[40,50,60]]]', '[]');

-- Stages by area (stage_main_no) and number (stage_sub_no).
CREATE TABLE INFO_STAGE (stage_main_no INTEGER, stage_sub_no INTEGER, stage_area_info TEXT);
INSERT INTO INFO_STAGE VALUES
(1, 1, '1'),
(1, 2, '1'),
(1, 3, '1'),
(1, 4, '1'),
(2, 1, '2'),
(2, 2, '2');

-- A stage at a level (DUNGEON_LEVEL, 0 normal): map "world_map", stamina, clears for the clear reward, monsters (creature_no), drops (item_no),
-- clear reward ["ITEM", item_no, count]; stage_limit_scenario NULL = no scenario limit.
CREATE TABLE INFO_STAGE_DATA (stage_main_no INTEGER, stage_sub_no INTEGER, stage_level INTEGER, stage_map TEXT, stage_stamina INTEGER, stage_clear_count INTEGER, stage_limit_power INTEGER, stage_battle_point INTEGER, stage_limit_scenario TEXT, stage_type TEXT, stage_bonus_type TEXT, stage_boss INTEGER, stage_normal TEXT, stage_minion TEXT, stage_drop TEXT, stage_clear_reward TEXT);
INSERT INTO INFO_STAGE_DATA VALUES
(1, 1, 0, '1_1', 3, 10, 0, 1500, NULL, 'IN', 'NONE', 0, '[1206]', '[]', '[40001]', '["ITEM",40001,3]'),
(1, 2, 0, '1_1', 3, 10, 0, 2000, NULL, 'IN', 'NONE', 0, '[1206]', '[]', '[40001]', '["ITEM",40001,3]'),
(1, 3, 0, '1_2', 4, 1, 0, 2500, NULL, 'IN', 'NONE', 2402, '[1206]', '[]', '[40001]', '["ITEM",40001,5]'),
(1, 4, 0, '1_2', 4, 10, 0, 3000, NULL, 'IN', 'NONE', 2402, '[1206,1206]', '[]', '[40001]', '["ITEM",40001,5]'),
(2, 1, 0, '1_1', 3, 10, 0, 1500, NULL, 'IN', 'NONE', 0, '[1206]', '[]', '[40001]', '["ITEM",40001,3]'),
(2, 2, 0, '1_2', 3, 10, 0, 2000, NULL, 'IN', 'NONE', 2402, '[1206]', '[]', '[40001]', '["ITEM",40001,3]'),
(2, 1, 1, '1_1', 3, 10, 0, 2000, NULL, 'IN', 'NONE', 0, '[1206]', '[]', '[40001]', '["ITEM",40001,3]'),
(2, 2, 1, '1_2', 3, 10, 0, 2500, NULL, 'IN', 'NONE', 2402, '[1206]', '[]', '[40001]', '["ITEM",40001,3]'),
(2, 1, 3, '1_1', 3, 10, 0, 3000, NULL, 'IN', 'NONE', 0, '[1206]', '[]', '[]', NULL),
(2, 2, 3, '1_2', 3, 10, 0, 3500, NULL, 'IN', 'NONE', 2402, '[1206]', '[]', '[]', NULL);
