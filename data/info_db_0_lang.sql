-- Design data, part 0: the texts of the languages other than the default (StringManager: INFO_STRING holds the English
-- texts, these rows replace them in the chosen GameLanguage; a key with no row here keeps its English text).
-- ph (Filipino), the second language of the settings' language buttons: the start and settings screens.
CREATE TABLE INFO_STRING_LANG (string_lang TEXT, string_key TEXT, string_value TEXT, PRIMARY KEY (string_lang, string_key));
INSERT INTO INFO_STRING_LANG VALUES
('ph', 'IntroCheckGameVersion', 'Sinusuri ang bersyon ng laro...'),
('ph', 'IntroCheckGameVersionMessage', 'May bagong bersyon. I-update ngayon?'),
('ph', 'IntroCheckResourceVersion', 'Sinusuri ang mga resource...'),
('ph', 'IntroResourceDownloadMessage', 'I-download ang {0}MB na resource?'),
('ph', 'IntroCheckAccessTerm', 'Sinusuri ang mga tuntunin ng serbisyo...'),
('ph', 'IntroCheckGameData', 'Nilo-load ang data ng laro...'),
('ph', 'IntroLoginMessage', 'Nagla-log in...'),
('ph', 'IntroTouchToStart', 'Pindutin para magsimula'),
('ph', 'IntroTouchGuestToStart', 'Pindutin para magsimula bilang guest'),
('ph', 'IntroGuestWarningMessage', 'Mawawala ang data ng guest kapag binura ang laro. Magpatuloy bilang guest?'),
('ph', 'Confirm', 'OK'),
('ph', 'Cancel', 'Kanselahin'),
('ph', 'Setting', 'Mga Setting'),
('ph', 'SettingInfoAccountLink', 'Naka-link'),
('ph', 'SettingInfoAccountUnLink', 'Hindi naka-link'),
('ph', 'SettingLangWarningMessage', 'Magla-log out ang laro para palitan ang wika. Magpatuloy?'),
('ph', 'SettingDropMessage', 'Burahin ang account na ito? Makakansela ito kung mag-log in ka bago ang petsa ng pagbura.'),
('ph', 'SettingCopyUniqueCode', 'Nakopya ang iyong user code.'),
('ph', 'SettingInfoServiceCenter', 'Suporta sa customer'),
('ph', 'ConfirmLogOut', 'Mag-log out?'),
('ph', 'SettingOsLinkUserMessage', 'I-link ang account na ito sa Google?'),
('ph', 'SettingFacebookLinkUserMessage', 'I-link ang account na ito sa Facebook?'),
('ph', 'SettingLoginUserMessage', 'May account na para dito. Mag-log in dito?'),
('ph', 'SettingPlatformLinkError', 'Naka-link na ang account na ito.');
