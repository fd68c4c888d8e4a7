-- Design data for the shops and summons (part 2): what each shop sells and the summons' rarity ranges.
-- INFO_ITEM rows of the products are in info_db_2.sql: 50001 gems for money (pay key 1), 50011/50012 gold and 50021 stamina
-- for gems (item_param = the amount given), 60001/60002 hero summons (CREATURE_PULL, item_param = pull_no),
-- 60011 the weapon summon (EQUIP_PULL).

-- shop_data: [{"item_no": item_no or [first, last]}, ...]; shop 1 = the resource shop (Popup_Shop), 2 = the summons,
-- 3 = the black market (Popup_BlackMarket), 4 = the PX market (Popup_PxMarket).
CREATE TABLE INFO_SHOP (shop_no INTEGER PRIMARY KEY, shop_data TEXT);
INSERT INTO INFO_SHOP VALUES
(1, '[{"item_no":50001},{"item_no":[50011,50012]},{"item_no":50021}]'),
(2, '[{"item_no":60002},{"item_no":60001},{"item_no":60011}]'),
(3, '[{"item_no":40001}]'),
(4, '[{"item_no":30004}]');

-- A summon gives a creature of pull_result_type whose creature_rarity is in pull_rarity_data [min, max];
-- pull_result_type EQUIP: equipment (INFO_ITEM of item_type EQUIP) whose equip_type is pull_result_detail_type.
-- pull_free_time > 0: free once every that many seconds (User "PullData"); pull_enable_pay 1: paid with the item's price.
CREATE TABLE INFO_RARITY_PULL (pull_no INTEGER PRIMARY KEY, pull_free_time INTEGER, pull_result_type TEXT, pull_result_detail_type TEXT, pull_rarity_data TEXT, pull_enable_pay INTEGER);
INSERT INTO INFO_RARITY_PULL VALUES
(1, 86400, 'CREATURE', '', '[1,3]', 1),
(2, 0, 'CREATURE', '', '[3,4]', 1),
(3, 0, 'EQUIP', 'WEAPON', '[1,2]', 1);
