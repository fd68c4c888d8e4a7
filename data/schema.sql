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
-- The prologue movie's lines and its download progress (PrologueMaker), shown over the resource download of a first start.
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
('PrologueProgress1', 'Downloading {0}/{1} ({2}%)'), ('PrologueProgress2', 'Download complete');
-- Texts of the other languages by language and key (StringManager; replaced by gamedata/load_info_db.php).
CREATE TABLE IF NOT EXISTS INFO_STRING_LANG (string_lang TEXT, string_key TEXT, string_value TEXT, PRIMARY KEY (string_lang, string_key));
