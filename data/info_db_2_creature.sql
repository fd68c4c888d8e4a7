-- Design data, part 2, the creatures' job (Popup_Squad and the creature/equip popups).

-- The creature book's areas (Popup_Squad.BookTab): INFO_CREATURE.creature_book -> the cash reward for completing an area
-- (Popup_Squad shows it as a cash price); area 0 is the book's first tab, its tip.
CREATE TABLE INFO_BOOK_ETC (book_no INTEGER PRIMARY KEY, book_clear_reward INTEGER);
INSERT INTO INFO_BOOK_ETC VALUES
(0, 0), (1, 50), (2, 50), (3, 50), (4, 50), (5, 50);

-- Equipment recipes (Combine, the COMBINE items' item_param): the equipment item made, the recipe it takes, the materials [[item_no, count]].
CREATE TABLE INFO_COMBINE (combine_no INTEGER PRIMARY KEY, combine_target INTEGER, combine_recipe INTEGER, combine_material TEXT);
INSERT INTO INFO_COMBINE VALUES
(1, 30003, 41001, '[[40001,5]]');
