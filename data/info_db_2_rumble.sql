-- Royal rumble leagues (RoyalRumble.RoyalRumbleLeague): league 1 is the lowest; at the season's end the ranks up to
-- league_up_count go up a league, those past league_down_count go down.
CREATE TABLE INFO_RUMBLE_BATTLE (league_no INTEGER PRIMARY KEY, league_up_count INTEGER, league_down_count INTEGER);
INSERT INTO INFO_RUMBLE_BATTLE VALUES (1, 10, 0), (2, 10, 50), (3, 10, 50), (4, 5, 30), (5, 0, 20);
