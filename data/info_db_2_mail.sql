-- Design data for the mailbox (part 2): mail texts by mail type and language (ClientDataManager.getMailMessage, Mail.UpdateMailMessage).
-- A mail of the User JSON is [exists, mail_no, sender user_no, reward ["ITEM", item_no, count], expire time, mail_type_no, [params]];
-- in mail_message {u} = the sender's nick, {r} = the reward's name, {p} = the next param.
CREATE TABLE INFO_MAIL (mail_type_no INTEGER, mail_lang TEXT, mail_message TEXT, mail_update_time INTEGER);
INSERT INTO INFO_MAIL VALUES
(1, 'en', 'A welcome gift: {r}', 0),
(2, 'en', 'Reward of the {p} event', 0);
INSERT INTO INFO_MAIL VALUES
(3, 'en', 'Coupon reward: {r}', 0);
