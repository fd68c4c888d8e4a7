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
('GuildUseLimitLevel', '5'),
('GuildCreateCost', '2000'),
('MailMaxCount', '100'),
('CreatureBagMax', '200'),
('EquipBagMax', '200'),
('BagExtendStage', '2'),
('AttributeWin', '0.3'),
('CLimitBreakMaxLevel', '10'),
('EquipClearCashValue', '1'),
('EquipUpgradeValue1', '10'),
('EquipUpgradeValue2', '50'),
('StageLevel1', '0.5'),
('StageLevel2', '0.8'),
('StageLevel3', '1.0'),
('StageLevel4', '1.2'),
('StageRepeatMaxCount', '5'),
('StageBonusDropPerRate', '0.01'),
('StageBonusDropPerRateMax', '0.1'),
('StageClearAllStarReward', '["CASH",5]');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('FriendMax', '30'),
('FriendDailyRequestCount', '3'),
('FriendDailyDeleteCount', '5'),
('InviteUserReward', '["ITEM",10002,50]'),
('InviteUserLimitLevel', '10'),
('InviteUserClearLevel', '20'),
('InviteUserMax', '30'),
('InviteCouponReward', '[[["ITEM",10002,50]],[["ITEM",10002,100]],[["ITEM",10002,200],["ITEM",10001,5000]]]');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('FixedSummonItemNo', '60002'),
('SummonUnLuckyItemNo', '0'),
('SummonUnLuckyMaxCount', '10'),
('Summon10FixedRarity', '[4,1]'),
('Summon10FixedItemNo', '[]'),
('SummonEventItemNoList', '[]');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('RumbleBattleMaxCount', '5'),
('RumbleBattleStamina', '["STAMINA",2,0]');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('ArenaMaxCount', '5'),
('ArenaStamina', '["STAMINA",3,0]');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('GiantBattleStamina', '5'),
('GiantBattleKillReward', '[["ITEM",10003,10],["ITEM",10004,30]]');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('GiantSkillPrice', '[10,20,30]'),
('GiantSkillMaxUpgrade', '3');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('ServiceCenterUrl', 'https://support.example.com/'),
('OnPlayWebHomeUrl', 'https://community.example.com/en'),
('OnPlayWebHomeUrlph', 'https://community.example.com/ph');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('BeyondCount', '3'),
('BeyondImmediateCash', '5');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('CSkillMaxLevel', '[3,4,5,6,7,8]');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('CUpgradeExpValue', '100'), ('CUpgradeExpPerLevel', '0.1'), ('CUpgradeExpPerUpgrade', '0.5'), ('CUpgradeExpPerBeyond', '0.5'), ('CUpgradeBonusExp', '2'),
('CUpgradeNeedExpPerA', '1.5'), ('CUpgradeNeedExpPerB', '0'), ('CUpgradeNeedExpPerRarity', '1.5'), ('CUpgradeMedalPrice', '0.01'),
('CUpgradePriceA', '0'), ('CUpgradePriceB', '100'), ('CUpgradePriceC', '200'),
('CreatureRebirthPrice', '1000'), ('CreatureRebirthPricePerGarnet', '0'),
('CRebirthSevenTotalNeedExp', '1000'), ('CRebirthSevenMaterialBaseExp', '100'), ('CRebirthSevenWeightA', '10'), ('CRebirthSevenWeightB', '10'), ('CRebirthSevenWeightC', '10'),
('CRebirthSevenMathPow1', '2'), ('CRebirthSevenMathPow2', '2'), ('CRebirthSevenCostGold', '1000'), ('CRebirthSevenCostGarnet', '10'), ('CRebirthSevenCostMedal', '10'),
('CLimitBreakLevelUpA', '2'), ('CLimitBreakLevelUpB', '1'), ('CLimitBreakLevelUpC', '1'), ('CLimitBreakLevelPerGarnet', '0'), ('CLimitBreakLevelPerGold', '500'), ('CLimitBreakLevelPerMedal', '1');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('EquipMaxResetCount', '5'), ('EquipResetPriceA', '5'), ('EquipResetPriceB', '5');
INSERT OR IGNORE INTO INFO_CLIENT VALUES
('PvpEquipBonusDef', '0.1');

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
('Quest_daily_login_comment', 'Log in today'),
('CreatureName_901', 'Stein'),
('CreatureTitle_901', 'Giant'),
('StageName1-4', 'Orc Gate'),
('StageResultClearCount', 'Cleared {0} times'),
('StageResultBonusMessage', 'Repeat clear: rewards -{0}%'),
('StageInfoClearCount', 'Clears'),
('StageEnterLevel1', 'Easy'),
('StageEnterLevel2', 'Fair'),
('StageEnterLevel3', 'Even'),
('StageEnterLevel4', 'Hard'),
('StageEnterLevel5', 'Very hard'),
('QuestClearStageRepeatMessage', 'Clear reward: {0} x{1}'),
('QuestClearStageAllStarMessage', 'All stars! {0} jewels');
INSERT OR IGNORE INTO INFO_STRING VALUES
('Setting', 'Settings'),
('SettingInfoAccountLink', 'Linked'),
('SettingInfoAccountUnLink', 'Not linked');
INSERT OR IGNORE INTO INFO_STRING VALUES
('FriendCountValue', 'Friends {0}/{1}'),
('FriendNoFriend', 'You have no friends yet.'),
('FriendNoFriendRecommand', 'There is no one to recommend.'),
('FriendNoRequestedFriend', 'No one has asked to be your friend.'),
('FriendNoReuqestFriend', 'You have not asked anyone to be friends.'),
('FriendLastConnect', 'Last visit'),
('Day', '{0} days ago'),
('Hour', '{0} hours ago'),
('Minute', '{0} minutes ago'),
('OneMinute', 'just now'),
('FriendFriendly', 'Friendship {0}'),
('ItemCountValue', 'x{0}'),
('FriendInviteCount1', 'Friends invited: {0}'),
('FriendInviteURLCopyMessage', 'The invitation link was copied.'),
('FriendAllMedalError', 'There is no friend to give a medal to.'),
('FriendAllMedalMessage', 'You gave a medal to all your friends.'),
('FriendSearchError', 'No player has that nickname (enter 2 letters or more).'),
('FriendDailyMaxDelete', 'You can remove up to {0} friends a day.'),
('FriendDailyMaxRequest', 'You can send up to {0} friend requests a day.'),
('FriendRequestError1', 'That player already has {0} friends.'),
('FriendRequestError2', 'That player has too many friend requests.'),
('FriendRequestError3', 'You can have up to {0} friends and requests.'),
('FriendAcceptMaxMessage', 'You can have up to {0} friends.'),
('FriendAcceptAlreadyRemoveMessage', 'That request was taken back.'),
('FriendRequestAlreadyAddMessage', 'You are already friends or asked already.'),
('FriendDeleteAlreadyMessage1', 'That is no longer on your list.'),
('FriendMaxMessage', 'Your friend list is full ({0}).'),
('FriendAcceptMessage', 'Accept the friend request?'),
('FriendAccept', 'Accept'),
('FriendDeleteMessage', 'Remove from the list?'),
('FriendDelete', 'Remove'),
('FriendRequestMessage', 'Send a friend request?'),
('FriendRequest', 'Request'),
('Chat', 'Chat'),
('ChatChannel', 'Channel'),
('ChatVisibility', 'Show'),
('ChatInVisibility', 'See-through'),
('ChannelChangeFailed', 'Enter a channel number from 1 to 999.'),
('ChatFastPrevent', 'You are chatting too fast. Wait a moment.');
INSERT OR IGNORE INTO INFO_STRING VALUES
('Guild', 'Guild'),
('ConFirm', 'OK'),
('GuildMakeBasic', 'Guild name'),
('GuildNickErrorNone', 'This guild name can be used.'),
('GuildNickErrorCount', 'A guild name has 2 to 12 characters.'),
('GuildNickErrorPattern', 'The guild name has characters that cannot be used.'),
('GuildNickErrorBanName', 'This guild name cannot be used.'),
('GuildNickErrorDuplicate', 'This guild name is already taken.'),
('GuildAlreadyJoin', 'You are already in a guild.'),
('GuildNotExist', 'There is no guild yet. Make one!'),
('GuildTabTop', 'Top guilds'),
('GuildTabRequest', 'Requested'),
('GuildJoinRequestOn', 'Join'),
('GuildJoinRequestOff', 'Cancel'),
('GuildRequestJoin', 'You asked to join the guild.'),
('GuildRequestJoinCancel', 'Your request to join was taken back.'),
('GuildAlreadyRequest', 'You already asked to join this guild.'),
('GuildRequestedMax', 'This guild has too many requests.'),
('GuildUserRequestMax', 'You can ask to join up to 5 guilds.'),
('GuildDrop', 'The guild was disbanded.'),
('GuildCommonError', 'You are no longer in the guild.'),
('GuildMaster', 'Master'),
('GuildGradeName1', 'Bronze'),
('GuildGradeName2', 'Silver'),
('GuildGradeName3', 'Gold'),
('GuildDonate', 'Donation'),
('GuildDominateTip', 'Donate {0} {1} at a time, up to {2} {3} a day.'),
('GuildDonateMax', 'You have donated the most you can today.'),
('GuildDonateNoneValue', 'Choose an amount to donate.'),
('AttendDay', 'Day {0}'),
('GuildDonationWeek', 'This week'),
('GuildDonationTotal', 'In all'),
('GuildClosed', 'Disband'),
('GuildClosedCancel', 'Keep the guild'),
('GuildMasterGive', 'Hand over'),
('GuildNotice', 'Notice'),
('GuildRequestJoinUser', 'Requests'),
('GuildOut', 'Leave'),
('GOLD', 'Gold'),
('Medal', 'Medals'),
('CASH', 'Gems');
INSERT OR IGNORE INTO INFO_STRING VALUES
('Shop', 'Shop'),
('ShopModeTitle0', 'Shop'),
('ShopModeDetail0', 'Gems, gold and stamina'),
('ShopModeTitle1', 'Hero Summon'),
('ShopModeDetail1', 'Summon new heroes'),
('ShopModeTitle2', 'Equipment Summon'),
('ShopModeDetail2', 'Summon weapons, armour and accessories'),
('ShopBuyResult', 'You bought {0}.'),
('ItemName_shop_cash_1', '{0} Gems'),
('ItemName_shop_gold_1', '{0:#,0} Gold'),
('ItemName_shop_gold_2', '{0:#,0} Gold'),
('ItemName_shop_stamina_1', '{0} Stamina'),
('ItemName_summon_gold', 'Hero Summon'),
('ItemName_summon_cash', 'Premium Hero Summon'),
('SummonTitle', 'Summon'),
('SummonRarity', '{0} stars'),
('SummonRarityRange', '{0} to {1} stars'),
('SummonFreeTime', 'Free in {0}'),
('Free', 'Free'),
('Summon10PullBenefit', 'x10: at least {0} [{1}]{2}-star[-] hero'),
('SummonRetry', 'Summon x{0} again'),
('SummonGiftComment', 'A gift after {0} unlucky summons.'),
('SummonFixedError', 'The summon failed.');

INSERT OR IGNORE INTO INFO_STRING VALUES
('SquadTitle', 'Squad'),
('SquadCreatureAttributeWin', 'Attribute advantage: +{0}% damage'),
('SortBPHigh', 'Power: high'), ('SortBPLow', 'Power: low'), ('SortRarityHigh', 'Rarity: high'), ('SortRarityLow', 'Rarity: low'),
('SortLevelHigh', 'Level: high'), ('SortLevelLow', 'Level: low'), ('SortGainHigh', 'Newest'), ('SortGainLow', 'Oldest'),
('EquipOption1', 'Attack'), ('EquipOption4', 'Defence'), ('EquipOption5', 'HP'), ('BattlePoint', 'Power'),
('ConfirmSell', 'Sell it?'), ('ConfirmEquipped', 'Equip it?'), ('Equipped', 'Equip'), ('Upgrade', 'Upgrade'), ('LevelUp', 'Level up'),
('CreatureInfoEquipGuideWeapon', 'No weapon this creature can use.'), ('CreatureInfoEquipGuideArmor', 'No armour this creature can use.'),
('CreatureInfoEquipGuideAcc', 'No accessory this creature can use.'),
('CreatureInfoEquipEquippedClear', 'Take it off?'), ('CreatureInfoEquipEquippedClearBtn', 'Take off'),
('CreatureInfoSellError', 'A creature in a squad cannot be sold.'), ('CreatureInfoSellError2', 'A locked creature cannot be sold.'),
('TANKER', 'Tanker'), ('MILLE_DEALER', 'Melee Dealer'), ('RANGE_DEALER', 'Ranged Dealer'), ('SUPPORTER_BUFFER', 'Buffer'), ('SUPPORTER_DEBUFFER', 'Debuffer'),
('GIANT', 'Giant'), ('MINION', 'Minion'), ('EXP_BONUS', 'Experience'), ('LIMIT_BREAK', 'Limit Break'), ('FRONTER', 'Vanguard'),
('TANKERComment', 'Tanker: stands in front and takes the blows.'), ('MILLE_DEALERComment', 'Melee dealer: deals heavy blows up close.'),
('RANGE_DEALERComment', 'Ranged dealer: strikes from the back line.'), ('SUPPORTER_BUFFERComment', 'Buffer: heals and strengthens the squad.'),
('SUPPORTER_DEBUFFERComment', 'Debuffer: weakens the enemy.'), ('GIANTComment', 'Giant: summoned in battle when its gauge is full.'),
('MINIONComment', 'Minion: a soldier of the enemy''s ranks.'), ('EXP_BONUSComment', 'Experience: gives more experience when used to upgrade.'),
('LIMIT_BREAKComment', 'Limit Break: used to break a creature''s level limit.'), ('FRONTERComment', 'Vanguard: fights in the front line.'),
('CreatureInfoRandLevelUpMsg', 'Use the experience tickets to level up?'), ('CreatureInfoTicketUseError1', 'Choose how many tickets to use.'),
('MessageLevelUpError', 'The creature is at its highest level.'), ('ItemName_creature_exp', 'Experience Ticket'),
('CreatureSellTitle', 'Sell Creatures'), ('SellRarity', 'Rarity {0}'), ('CreatureSellMessage', 'Sell the chosen creatures?'),
('ConfirmSellWarningCreature', 'Creatures of rarity {0} or more are chosen. Sell them?'),
('RumbleBattleTitle', 'Royal Rumble'), ('RumbleBattleBattleRank', 'Rankings'), ('RumbleBattleBattleTarget', 'Opponents'), ('RankTopRate', 'Top'), ('Ranking', 'Rank {0}'),
('RumbleBattleNeedDefender', 'Set a defender squad of five first.'), ('RumbleBattleSeasonEndMessage', 'The season has ended.'), ('RumbleBattleDailyEndMessage', 'No battles left today. Fight for cash?'),
('ArenaTitle', 'Arena'), ('Win', 'Win'), ('Lose', 'Lose'), ('ArenaKnightCountError', 'The arena squad needs seven creatures.'), ('ArenaDraftCountError', 'Pick your draft squad first.'), ('ArenaNoUserMessage', 'No rival found. Try again later.'), ('ArenaRound', 'Round {0}'), ('ArenaBattleTeamError', 'Pick the creatures for this round first.'), ('ArenaWinCount', 'Wins: {0}');
INSERT OR IGNORE INTO INFO_STRING VALUES
('BattleModeTitle', 'Battle'), ('BattleModeTitle0', 'Giant Battle'), ('BattleModeTitle1', 'Gate Defence'),
('BattleModeDetail0', 'Three squads against the giant.'), ('BattleModeDetail1', 'Hold the gate.'),
('GiantBattleTeamError1', 'Every squad needs a creature.'), ('GiantBattleTeamError2', 'A creature can fight in one squad only.'),
('GiantBattleGiantError', 'The giant has fallen.'), ('GiantBattleNewGiantNoti', 'The giant has gone. A new giant comes.');
INSERT OR IGNORE INTO INFO_STRING VALUES
('WorldMapAreaNotOpen', 'This area is not open yet.'),
('SquadSettingExcludeError', 'A squad needs at least one creature.'), ('SquadSettingAlreadyCreatureError', 'This creature is already in the squad.'),
('EquipAllSellComment', 'Sell {0} items?'),
('CreatureInfoEquipGuideArmorMessage', 'Make armour or buy it in the PX market.'),
('CreatureInfoEquipGuideAccMessage', 'Get an accessory from the equipment summon or the PX market.'),
('CreatureInfoEquipGuideArmorCallback1', 'Equipment Make'), ('CreatureInfoEquipGuideArmorCallback2', 'PX Market'),
('CreatureInfoEquipGuideAccCallback1', 'Equipment Summon'), ('CreatureInfoEquipGuideAccCallback2', 'PX Market');
INSERT OR IGNORE INTO INFO_STRING VALUES
('CreatureInfoLock', 'Lock this creature? A locked creature cannot be sold.'), ('CreatureInfoUnLock', 'Unlock this creature?');
INSERT OR IGNORE INTO INFO_STRING VALUES
('ItemName_creature_extend', 'Creature Slots +5'), ('ItemName_equip_extend', 'Equipment Slots +5'),
('ConfirmBuyExtend', 'Extend the bag? It holds up to {0}.'), ('MessageBagExtend', 'Clear area {0} to extend the bag.'),
('SquadBagMaxMessage', 'The creature bag is at its largest.'), ('EquipBagMaxMessage', 'The equipment bag is at its largest.'),
('ItemName_bow_1', 'Hunting Bow'), ('EquipOption2', 'Critical'), ('EquipOption3', 'Block'), ('EquipTitle', 'Equipment'),
('Buy', 'Buy'), ('SlotFullCreature', 'The creature bag is full ({0}/{1}).'), ('SlotFullEquip', 'The equipment bag is full ({0}/{1}).');
INSERT OR IGNORE INTO INFO_STRING VALUES
('SummonEquipTitle', 'Equipment Summon'), ('ItemName_summon_weapon', 'Weapon Summon');
INSERT OR IGNORE INTO INFO_STRING VALUES
('LegendRarity', 'Legend {0}'), ('LegendTitle', 'Legend {0} Benefits'),
('Legend_d_stamina', 'Daily stamina +{0}'), ('Legend_extend_creature', 'Creature slots +{0}'), ('Legend_beyond_time_rate', 'Beyond time -{0}%');
INSERT OR IGNORE INTO INFO_STRING VALUES
('Giant', 'Giant'), ('GiantSelectTitle', 'Giants'), ('GiantBuyMessage', 'Call this giant with giant points?'),
('CoolTime', 'Cool time'), ('Sec', '{0} sec'), ('GiantInfoSkillLevelUpError', 'This skill is at its highest upgrade.'),
('GiantInfoSummonTimeName', 'Summon Time'), ('GiantInfoSummonTimeComment', 'Stays {0} seconds on the field.'),
('GiantInfoSummonGaugeName', 'Summon Gauge'), ('GiantInfoSummonGaugeComment', 'The summon gauge fills {0}% faster.'),
('GiantInfoSummonBattlePointName', 'Battle Point'), ('GiantInfoSummonBattlePointComment', 'Fights with {0}% of the squad''s battle point.'),
('CreatureName_902', 'Brom'), ('CreatureTitle_902', 'Sea Giant'),
('CreatureSkillName_901', 'Earthquake'), ('CreatureSkillComment_901', 'Shakes the ground under every enemy.'),
('CreatureSkillName_902', 'Tidal Wave'), ('CreatureSkillComment_902', 'Sweeps the enemy line.'),
('CreaturePassiveName_901-1', 'Stone Skin'), ('CreaturePassiveComment_901-1', 'The little giant gathers soul as it follows.'),
('CreaturePassiveName_902-1', 'Salt Blood'), ('CreaturePassiveComment_902-1', 'The little giant gathers soul as it follows.'),
('ContentLimitCommentTest', 'This opens later in the story.');
INSERT OR IGNORE INTO INFO_STRING VALUES
('ItemGetMail', 'Sent to your mailbox'), ('CouponKeyError', 'This coupon code is not valid.'), ('CouponAlreadyUsed', 'This coupon has already been used.'),
('SettingDropMessage', 'Delete this account? Logging in again before the deletion date cancels it.'),
('SettingInfoServiceCenter', 'Customer support'), ('SettingCopyUniqueCode', 'Your user code was copied.'),
('SettingLangWarningMessage', 'The game logs out to change the language. Continue?'), ('ConfirmLogOut', 'Log out?'),
('SettingOsLinkUserMessage', 'Link this account to Google?'), ('SettingFacebookLinkUserMessage', 'Link this account to Facebook?'),
('SettingLoginUserMessage', 'An account exists for it. Log in to that account?'), ('SettingPlatformLinkError', 'That account is already linked.');
INSERT OR IGNORE INTO INFO_STRING VALUES
('Beyond', 'Beyond'), ('BeyondNullMessage', 'Creatures of level {0} can go beyond.'), ('BeyondStartError', 'Put a creature in first.'),
('Beyond_WAITING', 'Empty'), ('Beyond_BEYOND_START', 'Start'), ('Beyond_BEYOND_IMMEDIATE', 'Finish now'), ('Beyond_BEYOND_END', 'Finish'),
('BeyondImmediateMessage', 'Finish the beyond now with gems?'), ('BeyondSuccess', 'Success!'), ('BeyondFail', 'Failed'),
('UserBeyond', 'Beyond'), ('UserBeyondPoint', 'Beyond points: {0}');
INSERT OR IGNORE INTO INFO_STRING VALUES
('CreatureSkillPointError', 'No skill points left.'),
('CreatureSkillName_1001', 'Shield Bash'), ('CreatureSkillName_1103', 'Blade Storm'), ('CreatureSkillName_1403', 'Healing Light'), ('CreatureSkillName_1206', 'Arrow Rain'),
('CreatureActionName_1001-1', 'Guard'), ('CreatureActionName_1103-1', 'Dash'), ('CreatureActionName_1403-1', 'Blessing'), ('CreatureActionName_1206-1', 'Quick Shot');
INSERT OR IGNORE INTO INFO_STRING VALUES
('BookName0', 'All'), ('BookName1', 'Knights'), ('BookName2', 'Blades'), ('BookName3', 'Healers'), ('BookName4', 'Goblins'), ('BookName5', 'Orcs'),
('TargetArea', 'Area {0}'), ('BookComplete', '{0}: complete'), ('BookCompleteError', 'Collect every creature of the area first.'),
('CreatureBookHave', 'Collected');
INSERT OR IGNORE INTO INFO_STRING VALUES
('EquipUpgradeNowUpgrade', 'Upgrade {0}'), ('EquipUpgradeUpgradeResult', 'After'), ('EquipUpgradeMaxUpgrade', 'Max {0}'), ('Rebirth', 'Rebirth'), ('UpgradeLimit', 'Limit Break'),
('CreatureUpgradeMaterialNull', 'Choose the creatures to use first.'), ('CreatureRebirthMaterialNull', 'Choose five creatures of the same rarity first.'),
('CreatureUpgradeNeedHero', '{0} creatures of the same rarity'), ('CreatureUpgradeRebirthTip', 'The creature is born again one rarity higher, at level 1.'),
('CreatureInfoRebirthMax', 'The creature is at the highest rarity.'), ('CreatureInfoRebirthLimit', 'Rebirth needs level {0} and upgrade {1}.'),
('CreatureInfoUpgradeError', 'The creature is fully upgraded.'), ('CreatureUpgradeUpgradeMax', 'These are enough for the last upgrade.'), ('UpgradeLimitReachMax', 'The level limit is at its highest.'),
('ContentLimitComment', 'This opens once stage {1} is cleared.');
INSERT OR IGNORE INTO INFO_STRING VALUES
('EquipOptionResetRemainCount', 'Resets left: {0}'), ('EquipOptionResetComment', 'The {1} options are rolled again from these {0}.'),
('EquipOptionResetCountLeak', 'This item has no resets left.'), ('CountFree', 'Free ({0})');
INSERT OR IGNORE INTO INFO_STRING VALUES
('ItemName_plate_1', 'Iron Plate'), ('ItemName_recipe_plate_1', 'Iron Plate Recipe'), ('ItemName_combine_plate_1', 'Iron Plate'),
('EquipMakeTitle', 'Equipment Make'), ('EquipMakeRandOptionComment', 'Random options: {0} kinds.'), ('EquipMakeMakeError', 'The recipe and every material are needed.');
INSERT OR IGNORE INTO INFO_STRING VALUES
('ItemName_creature_piece', 'Creature Piece'), ('ItemName_guild_piece_box', 'Box of 10 Creature Pieces'),
('GuildShop', 'Guild Shop'), ('ShopEnableBuyCount', 'Left to buy'), ('ConfirmBuy', 'Buy it?'), ('ShopEnableBuyCountZero', 'You can buy no more of it.'),
('GuildShopGradeError1', 'Your guild''s grade is too low for it.'), ('GuildExchabgeShop', 'Guild Exchange'),
('GuildExchangeShopConfirmTitle', 'Exchange creature pieces for {0}?'),
('GuildRequestUserNone', 'No one has asked to join.'), ('GuildRequestAcceptError4', 'The guild is full.'),
('GuildSubMasterPromoteSuccess', '{0} is now a sub-master.'), ('GuildSubMasterDemoteSuccess', '{0} is no longer a sub-master.'),
('GuildWeekDonate', 'Donated this week'), ('GuildVisit', 'Visit'), ('GuildBan', 'Remove'), ('GuildNominateSubMaster', 'Make sub-master'),
('GuildNominateSubMasterOut', 'End sub-master'), ('GuildMemberBanNoneType', 'Choose a reason.'),
('GuildBanNoti', 'You were removed from {0}.'), ('GuildBanReason1', 'Not active'), ('GuildBanReason2', 'Did not donate'),
('GuildBanReason3', 'Bad manners'), ('GuildBanReason4', 'Other'),
('GuildCloseMessage', 'Close the guild? Its members vote on it for 7 days.'), ('GuildCloseVote', 'The master wants to close the guild in {0} days. Do you agree?'),
('GuildCloseRemainDate', 'The guild closes in {0} days'), ('GuildCloseCencel', 'Keep the guild?'), ('GuildClosedContent', 'The guild is closing.'),
('GuildNotMaster', 'Only the guild master can do that.'), ('GuildOutConfirm', 'Leave the guild?'), ('GuildOutDisableBoss', 'The master cannot leave the guild.'),
('GuildMasterTransferError', 'There is no member to hand the guild to.'),
('GuildClassChange1', 'You are now the guild master.'), ('GuildClassChange2', 'You are now a sub-master.'), ('GuildClassChange3', 'You are now a member.'),
('GuildJoinGreatBattleReConfirm', 'Sign up for the great battle with this squad?'), ('GuildJoinGreatBattle', 'You signed up for the great battle.');
INSERT OR IGNORE INTO INFO_STRING VALUES
('UserBattleModeTitle', 'User Battle'), ('UserBattleModeTitle0', 'Arena'), ('UserBattleModeTitle1', 'Royal Rumble'),
('UserBattleModeDetail0', 'Seven knights, round after round.'), ('UserBattleModeDetail1', 'Climb the league.'),
('RumbleBattleBattleExit', 'Leave the battle? It counts as a loss.'),
('RumbleBattleWait', 'Wait'), ('RumbleBattleFight', 'Fight'), ('RumbleBattleFightError', 'Place a creature against each of the rival''s.'),
('RumbleBattleTeamErrorMessage', 'This creature is already placed.'), ('RumbleBattleBeforeBatchError1', 'No squad from the last fight.'), ('RumbleBattleBeforeBatchError2', 'Only before the first place is set.'),
('GateDefenceTitle', 'Gate Defence'), ('GateDefenceWeekCount', 'Gates held this week: {0}'), ('GateDefenceTeamError', 'The squad needs a creature.'),
('GateDefenceEnterError', 'The gate cannot be entered now.'), ('GateDefenceDailyRessetErrorMessage', 'The gates were reset. Try again.'), ('RewardItemNotExist', 'No reward.');
INSERT OR IGNORE INTO INFO_STRING VALUES
('PxMarketTitle', 'PX Market'), ('PxMarketPvpEquipBonusDef', 'PvP equipment: +{0}% defence against players.'), ('ItemName_px_sword_1', 'Arena Sword'), ('PxMarketEquipRandOption', 'Random options: {0}'),
('BlackMarketTitle', 'Black Market'), ('CreatureInfoEquipGuideWeaponMessage', 'Get a weapon:'),
('CreatureInfoEquipGuideWeaponCallback1', 'Equipment Summon'), ('CreatureInfoEquipGuideWeaponCallback2', 'PX Market'),
('FixedSummonDetail', 'Featured: a {0}-star hero guaranteed.'), ('FixedSummonChangeError', 'The featured hero has changed.');
INSERT OR IGNORE INTO INFO_STRING VALUES
('WorldMapArea0', 'Lobby'), ('BattleWin', 'Victory'), ('BattleLose', 'Defeat'),
('StageFailBeginerMessage', 'Defeated! Level up your creatures and equip them, then try again.'),
('StageFailGiantMessage', 'Defeated! Summon your giant in battle when its gauge is full.'),
('StageFailGuideTitle_BATTLE', 'Grow stronger'), ('StageFailGuideMessage_BATTLE', 'Win other battles to raise your creatures.'),
('StageFailGuideTitle_SUMMON', 'New creatures'), ('StageFailGuideMessage_SUMMON', 'Summon stronger creatures in the shop.'),
('StageFailGuideTitle_USER_BATTLE', 'Fight players'), ('StageFailGuideMessage_USER_BATTLE', 'The arena and the rumble reward you with creatures and gear.'),
('CreatureName_1002', 'Dummy'),
('ItemName_buff_att', 'Attack Up'), ('ItemName_buff_def', 'Defence Up'), ('ItemName_potion_heal', 'Heal Potion'), ('ItemName_potion_revive', 'Revive Potion'),
('WorldMapArea2', 'Plains'), ('StageName2-1', 'Plain Road'), ('StageName2-2', 'Orc Camp'), ('StageInfoLevel1', 'Hard'),
('StageInfoLevelOpen', '{0} open'), ('PlayGameAutoStop', 'Stop'), ('PlayStageRepeatMessage', 'Stop repeating this stage after this battle?'),
('StageRepeatRepeatCountComplete', 'The auto-repeat stops: the repeat count is used up.'), ('GiantLimitComment', 'The giant cannot be summoned in this battle.'),
('StageRepeatMaxLevelComplete', 'The auto-repeat stops: every creature of the squad is at its highest level.'),
('StageRepeatRepeatRewardComplete', 'The auto-repeat stops: the stage''s repeat reward has been taken.'), ('GiantLimitBattleModeComment', 'The giant cannot be summoned in this battle mode.'),
('CreatureRareDungeon', 'Found in {0}'),
('CreatureBookNotHave', 'Not collected yet'), ('CreatureSkillName_2402', 'Orc Smash'), ('CreatureActionName_2402-1', 'Charge'),
('StageInfoLevel2', 'Very hard'), ('StageInfoLevel3', 'Champion'),
('CreatureActionName_901-1', 'Stomp'), ('CreatureActionName_901-2', 'Sweep'),
('WorldMapAreaClearMessage', 'Clear Act.{0} {1} at [{2}]{3}[-] to open this area.');

-- the prologue movie's lines (PrologueMaker, StringManager.getPrologueString) and its download progress
INSERT OR IGNORE INTO INFO_STRING VALUES
('Prologue_comment1', 'Long ago, the land was quiet.'),
('Prologue_comment2', 'Villages stood by the rivers,'),
('Prologue_comment3', 'and their people worked the fields'),
('Prologue_comment4', 'under a gentle sky.'),
('Prologue_comment5', 'Then the giants woke.'),
('Prologue_comment6', 'They came down from the mountains'),
('Prologue_comment7', 'and the ground shook under their feet.'),
('Prologue_comment8', 'Walls fell. Fields burned.'),
('Prologue_comment9', 'The people fled to the old keep,'),
('Prologue_comment10', 'and the keep held, for a while.'),
('Prologue_comment11', 'But the giants did not tire.'),
('Prologue_comment12', 'One night a light fell from the sky.'),
('Prologue_comment13', 'Where it touched the earth, heroes rose.'),
('Prologue_comment14', 'They were few, but they did not run.'),
('Prologue_comment15', 'A butcher with a cleaver,'),
('Prologue_comment16', 'a forester with a bow,'),
('Prologue_comment17', 'and a fighter who feared nothing.'),
('Prologue_comment18', 'They stood at the gate of the keep.'),
('Prologue_comment19', 'The giants laughed at them.'),
('Prologue_comment20', 'The heroes answered with steel.'),
('Prologue_comment21', 'The first giant fell before dawn.'),
('Prologue_comment22', 'The people came out of the keep'),
('Prologue_comment23', 'and looked at the broken giant.'),
('Prologue_comment24', 'Hope had come back to the land.'),
('Prologue_comment25', 'But far away, in the mountains,'),
('Prologue_comment26', 'a greater giant opened its eyes.'),
('Prologue_comment27', 'It called its kin to war.'),
('Prologue_comment28', 'The heroes knew the fight had only begun.'),
('Prologue_comment29', 'They needed more hands.'),
('Prologue_comment30', 'They needed a leader.'),
('Prologue_comment31', 'The elder of the village spoke:'),
('Prologue_comment32', '"One will come who calls the giants of our own."'),
('Prologue_comment33', '"One who leads heroes and giants alike."'),
('Prologue_comment34', 'The heroes waited.'),
('Prologue_comment35', 'Days passed, and the giants gathered.'),
('Prologue_comment36', 'Their drums sounded in the valleys.'),
('Prologue_comment37', 'The sky turned red over the mountains.'),
('Prologue_comment38', 'The rivers ran dark.'),
('Prologue_comment39', 'Scouts returned with grim news:'),
('Prologue_comment40', 'an army of monsters marched ahead of the giants.'),
('Prologue_comment41', 'Their captain was cruel and strong.'),
('Prologue_comment42', 'He would reach the village by nightfall.'),
('Prologue_comment43', 'The heroes readied their arms.'),
('Prologue_comment44', 'The villagers lit the beacons.'),
('Prologue_comment45', 'Every hand held a weapon.'),
('Prologue_comment46', 'Then, from the road, a stranger came.'),
('Prologue_comment47', 'The heroes turned to look.'),
('Prologue_comment48', 'The elder smiled.'),
('Prologue_comment49', '"You have come."'),
('Prologue_comment50', 'The stranger said nothing,'),
('Prologue_comment51', 'and walked to the gate.'),
('Prologue_comment52', 'The monsters'' drums grew louder.'),
('Prologue_comment53', 'The first torches appeared on the hill.'),
('Prologue_comment54', 'The heroes stood beside the stranger.'),
('Prologue_comment55', '"Lead us," they said.'),
('Prologue_comment56', 'And the stranger drew a sword.'),
('Prologue_comment57', 'The battle for the land'),
('Prologue_comment58', 'begins now.'),
('Prologue_comment59', 'Your story starts here.'),
('Prologue_comment60', 'Commander,'),
('Prologue_comment61', 'the heroes await your word.'),
('PrologueProgress1', 'Downloading {0}/{1} ({2}%)'), ('PrologueProgress2', 'Download complete'),
('GuildGreatBattleTitle', 'Great Battle'), ('GuildGreatBattleResult', 'Battle Result'), ('GuildGreatBattleTitle1', 'Battle ends in'), ('GuildGreatBattleTitle2', 'Battle starts in'),
('GuildGreatBattleRemainReadyTime', 'Time to get ready'), ('GuildGreatBattleReadyTimeOut', 'Your time to get ready is over.'), ('GuildGreatBattleFinish', 'The great battle is over.'),
('GuildGreatBattleNoAttackCount', 'You have no attacks left.'), ('GUildGreatBattleNotReady', 'The great battle has not started yet.'),
('GuildGreatBattleUserNotReady', 'This member is already in a fight.'), ('GuildGreatBattleVSUserNoLife', 'This member has no badges left.'),
('GuildGreatBattleUserSquadNotFull', 'Put five creatures in your squad.'), ('GuildGreatBattleNoPreSquad', 'You have no previous squad.'), ('GuildBattleTimeOut', 'The time to fight is over.'),
('GuildGreatBattleError_AlreadyBattleUser', 'Someone else is fighting this member.'), ('GuildGreatBattleError_BattleAttackCountLeak', 'You have no attacks left.'),
('GuildGreatBattleError_NoBattleStatus', 'The great battle is not on.'), ('GuildGreatBattleError_GuildDrop', 'You are no longer in the guild.'),
('GuildGreatBattleError_NoBattleRecord', 'You did not take part in the great battle.'),
('GuildGreatBattleJoinEndMessage', 'The sign-up is over.'), ('GuildGreatBattleNoneMessage', 'There is no great battle now.'),
('GuildGreatBattleJoinFailMessage', 'Your guild could not join the great battle.'), ('GuildGreatBattlePlayEndMessage', 'The great battle is over. The result comes soon.'),
('GuildGreatBattleWeakTip', 'A weak point adds to your attacks.'), ('GuildGreatBattleWeakButtonTip', 'weak points'), ('GuildGreatBattleWeakResultTip', 'weak points'),
('GuildRemainUpdragePoint', 'To the next grade');
-- Scenario steps by scenario (ScenarioManager.initDatas). The player is past the prologue battle (ScenarioData [1, 0]: scenario 0 is the prologue, which the battle code treats apart); no step is due for it.
CREATE TABLE INFO_SCENARIO (scenario_no INTEGER PRIMARY KEY, scenario_level INTEGER, scenario_condition TEXT);
-- scenario_condition: the steps [{"step", "scene", "talk" (ScenarioMaker's Scenario_<talk>_Scenario_<lang>/Scenario_<talk> in data/), "save_point" [no, step] (the server's
-- ScenarioData once the step is played; sent as scenario_no with the next call), "condition" "<mode>/<trigger>/<wave>" (SceneControl.CheckBattleScenarioInfo;
-- "always" any trigger, wave 0 any wave)}]. 0 = the prologue (played in battle while ScenarioData is [0, x]): step 0 starts the battle scene
-- (scene_start), 1 and 2 guide the fighter's skill in wave 1, 6 and 7 the giant in wave 2 (SceneControl.ScenarioFinishExecuteInfo), 8 to 10 the rival giant and the way home;
-- 3 to 5 (the burning guide) are passed over by step 2, but ScenarioManager.IncreaseStep counts the steps; 8 comes when wave 2 is won, 9 when our giant
-- beats the rival, 10 takes the player home, and its save point [1, 0] goes with the lobby's next call;
-- 1 = chapter 1: the seeded player [1, 0] has no step due; step 1 is a talk in the lobby; step 28 a lobby talk with its character event (ScenarioCharacterEvent_1_28).
INSERT INTO INFO_SCENARIO VALUES
(0, 1, '[{"step":0,"scene":"PlayGameScene","condition":"adventure/scene_start/1"},{"step":1,"scene":"PlayGameScene","condition":"adventure/always/1","talk":"0_1"},{"step":2,"scene":"PlayGameScene","condition":"adventure/always/1","talk":"0_2"},{"step":3,"scene":"PlayGameScene","condition":"adventure/always/1"},{"step":4,"scene":"PlayGameScene","condition":"adventure/always/1"},{"step":5,"scene":"PlayGameScene","condition":"adventure/always/1"},{"step":6,"scene":"PlayGameScene","condition":"adventure/always/2","talk":"0_6"},{"step":7,"scene":"PlayGameScene","condition":"adventure/always/2","talk":"0_7"},{"step":8,"scene":"PlayGameScene","condition":"adventure/always/2","talk":"0_8"},{"step":9,"scene":"PlayGameScene","condition":"adventure/always/2","talk":"0_9"},{"step":10,"scene":"PlayGameScene","condition":"adventure/always/2","talk":"0_10","save_point":[1,0]}]'),
(1, 1, '[{"step":1,"scene":"LobbyScene","talk":"1_1","save_point":[1,2]},{"step":28,"scene":"LobbyScene","talk":"1_28","save_point":[1,29]}]');

-- Guide tutorials (TutorialManager, ClientDataManager.getTutorialDicData): tutorial_key "<area>-<clear>" starts it once that stage
-- is cleared, if the player's "Tutorial" list hasn't its number (the seeded player has 9 and 11); tutorial_focus_target
-- {"focus_target": [[[ScenarioTargetObj key, index]] per focus step]}. 11: the giant battle's guide from the lobby
-- (its talks Tutorial_1_1_1, its focus the lobby's BattleBtn).
CREATE TABLE INFO_TUTORIAL (tutorial_no INTEGER PRIMARY KEY, tutorial_limit_key TEXT, tutorial_key TEXT, tutorial_target_data TEXT, tutorial_order INTEGER, tutorial_execute_battle_result INTEGER, tutorial_focus_target TEXT);
INSERT INTO INFO_TUTORIAL VALUES
(11, '', '1-3', '{}', 11, 0, '{"focus_target":[[["BattleBtn",0]]]}');
-- 2, 3, 5: creature upgrade, rebirth and equipment make open once stage 3-1 / 3-2 / 3-3 is cleared (TutorialManager.IsAbleContent; a key is one tutorial's)
INSERT OR IGNORE INTO INFO_TUTORIAL VALUES
(2, '', '3-1', '{"creature_no":1206,"material_no":1206}', 2, 0, ''),
(3, '', '3-2', '{"creature_no":1206,"material_no":1206}', 3, 0, ''),
(5, '', '3-3', '{"combine_no":1}', 5, 0, '');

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
