-- Design data of the guilds (part 2): donation limits, grade points, attendance rewards.

-- Donations (Popup_GuildDonation): donation_no 1 gold, 2 medal, 3 cash; given in units of donation_min, at most donation_max a day.
CREATE TABLE INFO_GUILD_DONATION (donation_no INTEGER PRIMARY KEY, donation_min INTEGER, donation_max INTEGER);
INSERT INTO INFO_GUILD_DONATION VALUES
(1, 100, 2000),
(2, 1, 10),
(3, 10, 100);

-- The guild points a grade needs (Guild.ENUM_GUILD_GRADE 1 bronze, 2 silver, 3 gold); a donated unit is one point.
CREATE TABLE INFO_GUILD_POINT (guild_grade_no INTEGER PRIMARY KEY, guild_upgrade_point INTEGER);
INSERT INTO INFO_GUILD_POINT VALUES
(1, 0),
(2, 100),
(3, 300);

-- Attendance rewards by guild grade, one a day in attend_no order (Popup_GuildAttendReward).
CREATE TABLE INFO_GUILD_ATTEND (attend_no INTEGER PRIMARY KEY, guild_grade_no INTEGER, attend_reward TEXT);
INSERT INTO INFO_GUILD_ATTEND VALUES
(1, 1, '["ITEM",10001,200]'),
(2, 1, '["ITEM",10001,300]'),
(3, 1, '["ITEM",10002,10]'),
(4, 2, '["ITEM",10001,400]'),
(5, 2, '["ITEM",10001,600]'),
(6, 2, '["ITEM",10002,20]'),
(7, 3, '["ITEM",10001,800]'),
(8, 3, '["ITEM",10001,1000]'),
(9, 3, '["ITEM",10002,30]');

-- The guild shop (Popup_GuildShop): guild_shop_tab a GuildShop.ENUM_GUILD_SHOP_TAB, guild_grade_count how many the player may
-- buy at guild grade 1, 2, 3. Item 71011 is a box of creature pieces (item_param pieces of item 71001) for guild coins.
CREATE TABLE INFO_GUILD_SHOP (guild_shop_no INTEGER PRIMARY KEY, guild_shop_tab TEXT, item_no INTEGER, guild_grade_count TEXT);
INSERT INTO INFO_GUILD_SHOP VALUES
(1, 'ITEM', 71011, '[5,10,20]');

-- The guild exchange (Popup_GuildExChangeShop): piece_need_count creature pieces (item 71001) make the creature piece_complete_no.
CREATE TABLE INFO_PIECE (piece_no INTEGER PRIMARY KEY, piece_type TEXT, piece_complete_no INTEGER, piece_need_count INTEGER, activated INTEGER);
INSERT INTO INFO_PIECE VALUES
(1, 'CREATURE', 1001, 20, 1);
