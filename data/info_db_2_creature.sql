-- Design data, part 2, the creatures' job (Popup_Squad and the creature/equip popups).

-- The creature book's areas (Popup_Squad.BookTab): INFO_CREATURE.creature_book -> reward item on completing an area.
CREATE TABLE INFO_BOOK_ETC (book_no INTEGER PRIMARY KEY, book_clear_reward INTEGER);
INSERT INTO INFO_BOOK_ETC VALUES
(1, 10001), (2, 10001), (3, 10001), (4, 10001), (5, 10001);
