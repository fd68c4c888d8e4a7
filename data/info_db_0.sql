-- Design data, part 0 (gamedata/load_info_db.php info_no=0): client settings, texts, scenario, tutorials, quests, events, payment keys.
-- One CREATE TABLE block per table; the server stand-in sends each block as {"table", "sql"} and DBManager.setInfoData replaces the table.

-- Client settings (ClientDataManager.getClientData): times in seconds, level-up and power curves.
CREATE TABLE INFO_CLIENT (info_name TEXT PRIMARY KEY, info_data TEXT);
INSERT INTO INFO_CLIENT VALUES
('StaminaTime', '300'),
('SkillPointTime', '600'),
('UserMaxLevel', '60'),
('UserNeedExp', '100'),
('UserNeedExpPerLevelA', '1.1'),
('UserNeedExpPerLevelB', '20'),
('CMaxLevel', '60'),
('CMaxUpgrade', '5'),
('CMaxRarity', '6'),
('CNeedExp', '50'),
('CNeedExpPerLevelA', '1.1'),
('CNeedExpPerLevelB', '10'),
('CNeedExpPerRarity', '1.5'),
('CPowerPerRarity', '1.3'),
('CPowerPerLevel', '0.05'),
('CPowerPerUpgrade', '0.1'),
('RaritySellPrice', '100'),
('EquipUpgradePower', '0.1'),
('EquipMaxUpgrade', '10'),
('GuildUseLimitLevel', '20'),
('MailMaxCount', '100'),
('CreatureBagMax', '200'),
('EquipBagMax', '200'),
('BagExtendStage', '2'),
('AttributeWin', '0.3'),
('StageLevel1', '0.5'),
('StageLevel2', '0.8'),
('StageLevel3', '1.0'),
('StageLevel4', '1.2'),
('StageRepeatMaxCount', '5');

-- Texts by key (StringManager), English.
CREATE TABLE INFO_STRING (string_key TEXT PRIMARY KEY, string_value TEXT);
INSERT INTO INFO_STRING VALUES
('IntroCheckGameVersion', 'Checking the game version...'),
('IntroCheckGameVersionMessage', 'A new version is available. Update now?'),
('IntroCheckResourceVersion', 'Checking resources...'),
('IntroResourceDownloadMessage', 'Download {0}MB of resources?'),
('IntroCheckAccessTerm', 'Checking the terms of service...'),
('IntroCheckGameData', 'Loading game data...'),
('IntroGoogleLogin', 'Google'),
('IntroGuestWarningMessage', 'Guest data is lost when the game is deleted. Continue as a guest?'),
('IntroLoginMessage', 'Logging in...'),
('IntroTouchToStart', 'Touch to start'),
('IntroTouchGuestToStart', 'Touch to start as a guest'),
('ServerName0', 'Erashed'),
('ServerName1', 'Grashed'),
('ServerSelectEnable', 'Available'),
('Confirm', 'OK'),
('Cancel', 'Cancel'),
('Reconnect', 'Reconnect'),
('Quit', 'Quit'),
('Friend', 'Friends'),
('UserNickNameDetail', 'Enter a nickname of up to {0} characters.'),
('UserNickNameConfirmMessage', 'Use this nickname?'),
('UsernickNameNickError1', 'Please enter a nickname.'),
('UsernickNameNickError2', 'The nickname has characters that cannot be used.'),
('UserNickNameCountError', 'The nickname is too long or too short.'),
('UserNickNamePatternError', 'The nickname has characters that cannot be used.'),
('UserNickNameDuplicateError', 'This nickname is already taken.'),
('UserNickNameBanError', 'This nickname cannot be used.'),
('LegendLegend', 'Legend {0}'),
('GuildAbleMinLevel', 'Guilds open at level {0}.'),
('MessageNotConnect', 'Cannot connect to the server.'),
('MessageDataError', 'A data error occurred.'),
('MessageServerError', 'A server error occurred.'),
('MessageServerEnd', 'The server is closed.'),
('MessageInfoDataUpdate', 'The game data was updated. Please log in again.'),
('MessageUserTokenError', 'You were logged in elsewhere. Please log in again.'),
('MessageUserBlockError', 'This account is blocked until {0}.'),
('MessageUserDropError2', 'This account will be deleted on {0}. Cancel the deletion?'),
('MessageUserDropCancel', 'The deletion was cancelled.'),
('MessageGoldLeak', 'Not enough gold.'),
('MessageCashLeak', 'Not enough cash.'),
('MessageMedalLeak', 'Not enough medals.'),
('MessageStaminaLeak', 'Not enough stamina.'),
('MessageItemLeak', 'Not enough items.'),
('MessageBagFull', 'The equipment bag is full.'),
('MessageCreatureFull', 'The hero bag is full.'),
('PaymentFail', 'The payment failed.'),
('CreatureName_1001', 'Aren'),
('CreatureTitle_1001', 'Knight'),
('CreatureName_1103', 'Lysa'),
('CreatureTitle_1103', 'Swordswoman'),
('CreatureName_1403', 'Mira'),
('CreatureTitle_1403', 'Priestess'),
('CreatureName_1206', 'Goblin'),
('CreatureTitle_1206', 'Archer'),
('CreatureName_2402', 'Orc'),
('CreatureTitle_2402', 'Chief'),
('ItemName_sword_1', 'Iron Sword'),
('ItemName_stone_1', 'Iron Ore'),
('EquipOption0', 'Attack'),
('WorldMapArea1', 'Forest'),
('StageInfoLevel0', 'Normal'),
('StageName1-1', 'Forest Road'),
('StageName1-2', 'Goblin Camp'),
('StageName1-3', 'Orc Fort'),
('ItemName_gold', 'Gold'),
('ItemName_cash', 'Gems'),
('Mail', 'Mailbox'),
('MailNoticeMessage', 'Up to {0} mails are kept. Receive them before they expire.'),
('MailAllRecieveError', 'There is no mail to receive at once.'),
('MailAllRecieveMessage', 'All gold mail was received.'),
('Quest', 'Quests'),
('QuestIng', 'In progress'),
('QuestComplete', 'Done'),
('QuestCompleteCount', '(clear {0})'),
('QuestRewardOkMessage', 'The quest reward was received.'),
('Quest_stage_clear', 'Clear stages'),
('Quest_stage_clear_comment', 'Clear any stage {count} times'),
('Quest_level_up', 'Level up'),
('Quest_level_up_comment', 'Reach level {count}'),
('Quest_summon', 'Summon heroes'),
('Quest_summon_comment', 'Summon a hero {count} times'),
('Quest_daily_login', 'Daily visit'),
('Quest_daily_login_comment', 'Log in today');

-- Scenario steps by scenario (ScenarioManager.initDatas). The player is past the tutorial battle (ScenarioData [0, 11]); no steps are played.
CREATE TABLE INFO_SCENARIO (scenario_no INTEGER PRIMARY KEY, scenario_level INTEGER, scenario_condition TEXT);

-- Guide tutorials (TutorialManager, ClientDataManager.getTutorialDicData); none.
CREATE TABLE INFO_TUTORIAL (tutorial_no INTEGER PRIMARY KEY, tutorial_limit_key TEXT, tutorial_key TEXT, tutorial_target_data TEXT, tutorial_order INTEGER, tutorial_execute_battle_result INTEGER, tutorial_focus_target TEXT);

-- Quests (ClientDataManager.QuestList, read at login by AccountManager.initDB): titles/comments are INFO_STRING Quest_<key> ({count} = the count to reach),
-- quest_count [count per step], quest_reward [reward per step]; the player's progress is the User JSON's "Quest": [[quest_no, count, step]].
CREATE TABLE INFO_QUEST (quest_no INTEGER PRIMARY KEY, quest_active INTEGER, quest_title TEXT, quest_comment TEXT, quest_type TEXT, quest_detail_type TEXT, quest_target_type TEXT, quest_count TEXT, quest_special_target TEXT, quest_reward TEXT);
INSERT INTO INFO_QUEST VALUES
(1001, 1, '["stage_clear"]', '["stage_clear_comment"]', 'NORMAL', 'NORMAL', 'STAGE_CLEAR', '[3]', '[]', '[["ITEM",10001,500]]'),
(1002, 1, '["level_up"]', '["level_up_comment"]', 'NORMAL', 'NORMAL', 'USER_LEVEL', '[10]', '[]', '[["ITEM",10002,20]]'),
(2001, 1, '["daily_login"]', '["daily_login_comment"]', 'REPEAT', 'DAILY', 'LOGIN', '[1]', '[]', '[["ITEM",40001,2]]'),
(2002, 1, '["summon"]', '["summon_comment"]', 'REPEAT', 'DAILY', 'SUMMON', '[2]', '[]', '[["ITEM",10001,300]]');

-- Timed events (UserEventManager, ClientDataManager.getEventData); none.
CREATE TABLE INFO_EVENT (event_name TEXT PRIMARY KEY, event_data TEXT);

-- Store product keys by store (PLServiceManager.InitInAppProduct; pay_platform = GameManager.ENUM_STORE_PLATFORM, 0 = Google).
CREATE TABLE INFO_PAYMENT_KEY (pay_key_no INTEGER, pay_platform INTEGER, pay_key TEXT);
INSERT INTO INFO_PAYMENT_KEY VALUES
(1, 0, 'cash_100');
