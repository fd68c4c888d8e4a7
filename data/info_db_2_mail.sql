-- Design data for the mailbox (part 2): mail texts by mail type and language (ClientDataManager.getMailMessage, Mail.UpdateMailMessage).
-- A mail of the User JSON is [exists, mail_no, sender user_no, reward ["ITEM", item_no, count], expire time, mail_type_no, [params]];
-- in mail_message {u} = the sender's nick, {r} = the reward's name, {p} = the next param.
CREATE TABLE INFO_MAIL (mail_type_no INTEGER, mail_lang TEXT, mail_message TEXT, mail_update_time INTEGER);
INSERT INTO INFO_MAIL VALUES
(1, 'en', 'A welcome gift: {r}', 0),
(2, 'en', 'Reward of the {p} event', 0);
INSERT INTO INFO_MAIL VALUES
(3, 'en', 'Coupon reward: {r}', 0);

-- Attendance rewards, one a day in attend_no order, given at the day's first login (Popup_AttendReward).
CREATE TABLE INFO_ATTEND (attend_no INTEGER PRIMARY KEY, attend_reward TEXT);
INSERT INTO INFO_ATTEND VALUES
(1, '["ITEM",40001,2]'),
(2, '["ITEM",10001,1000]'),
(3, '["ITEM",10001,2000]'),
(4, '["ITEM",40001,5]'),
(5, '["ITEM",10002,30]');
