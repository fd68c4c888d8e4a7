-- Design data, part 2, creature beyond (Popup_Beyond, server stand-in stubs/GameServer/Beyond.cs).

-- The beyond steps (Beyond.BeyondInfoData): a creature at CMaxLevel takes step beyond_no = its beyond + 1 for
-- beyond_price beyond pieces; after beyond_time hours it succeeds below beyond_rate (%) + its bonus, else its bonus
-- grows by beyond_add_rate (%). The first step is over at once.
CREATE TABLE INFO_BEYOND (beyond_no INTEGER PRIMARY KEY, beyond_rate INTEGER, beyond_price INTEGER, beyond_add_rate INTEGER, beyond_time INTEGER);
INSERT INTO INFO_BEYOND VALUES
(1, 30, 10, 40, 0),
(2, 20, 20, 30, 2),
(3, 10, 40, 20, 4);
