-- Design data, part 2, the stages' and battles' job.

-- The giants (Giant.GiantInfoData): the giant's creature (900 + giant_no), summon time and gauge, its battle point as a
-- rate of the team's; the player's selected giant fights in every stage battle (CharacterEnter).
CREATE TABLE INFO_GIANT (giant_no INTEGER PRIMARY KEY, giant_creature_no INTEGER, giant_buy_piece INTEGER, giant_summon_time REAL, giant_summon_time_per_level REAL, giant_gauge_reduce_per_level REAL, giant_battle_point_rate REAL, giant_battle_point_rate_per_level REAL, giant_is_updated INTEGER);
INSERT INTO INFO_GIANT VALUES
(1, 901, 0, 10.0, 0.5, 1.0, 0.5, 0.05, 0);
INSERT INTO INFO_GIANT VALUES
(2, 902, 50, 12.0, 0.5, 1.0, 0.6, 0.05, 0);

-- The battle buffs and potions (Buff.BuffInfoData; their INFO_ITEM rows 72001.., item_type BUFF, item_param = buff_no): value in %,
-- the price added at each stage price level (Popup_StageEnter: area + level), uses in one battle.
CREATE TABLE INFO_BUFF (buff_no INTEGER PRIMARY KEY, buff_type TEXT, buff_detail_type TEXT, buff_value INTEGER, buff_increase_price INTEGER, buff_count INTEGER);
INSERT INTO INFO_BUFF VALUES
(1, 'ATT_UP', 'BUFF', 10, 100, 1),
(2, 'DEF_UP', 'BUFF', 10, 100, 1),
(3, 'HP_POTION', 'POTION', 10, 50, 3),
(4, 'REVIVE_POTION', 'POTION', 0, 100, 1);
