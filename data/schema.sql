-- Local tables of the client database, created with the database file (DBManager).
-- Key/value data the client keeps for the whole game (language, server, login type, options).
CREATE TABLE IF NOT EXISTS INFO_GAME_CLIENT (info_name TEXT PRIMARY KEY, info_data TEXT);
-- Key/value data the client keeps for the player (guest key, info update time, book marks).
CREATE TABLE IF NOT EXISTS INFO_USER_CLIENT (info_name TEXT PRIMARY KEY, info_data TEXT);
-- Client settings from the design data (replaced by gamedata/load_info_db.php).
CREATE TABLE IF NOT EXISTS INFO_CLIENT (info_name TEXT PRIMARY KEY, info_data TEXT);
-- Terms of service per language (DBManager.setAccessTerm).
CREATE TABLE IF NOT EXISTS INFO_CLIENT_ACCESS_TERMS (lang TEXT PRIMARY KEY, update_date TEXT, personal_comment TEXT, service_comment TEXT);
-- Texts by key (StringManager; replaced by gamedata/load_info_db.php).
CREATE TABLE IF NOT EXISTS INFO_STRING (string_key TEXT PRIMARY KEY, string_value TEXT);
-- The intro's texts, shipped with the client for the screens shown before the design data is loaded.
INSERT OR IGNORE INTO INFO_STRING VALUES
('Confirm', 'OK'),
('Cancel', 'Cancel'),
('IntroCheckAccessTerm', 'Checking the terms of service...'),
('IntroCheckGameData', 'Loading game data...'),
('IntroCheckGameVersion', 'Checking the game version...'),
('IntroCheckGameVersionMessage', 'A new version is available. Update now?'),
('IntroCheckResourceVersion', 'Checking resources...'),
('IntroGoogleLogin', 'Google'),
('IntroGuestWarningMessage', 'Guest data is lost when the game is deleted. Continue as a guest?'),
('IntroLoginMessage', 'Logging in...'),
('IntroResourceDownloadMessage', 'Download {0}MB of resources?'),
('IntroTouchGuestToStart', 'Touch to start as a guest'),
('IntroTouchToStart', 'Touch to start'),
('ServerName0', 'Erashed'),
('ServerName1', 'Grashed');
-- Texts of the other languages by language and key (StringManager; replaced by gamedata/load_info_db.php).
CREATE TABLE IF NOT EXISTS INFO_STRING_LANG (string_lang TEXT, string_key TEXT, string_value TEXT, PRIMARY KEY (string_lang, string_key));
