-- Design data, part 2, the legend's job.

-- The legend steps (Legend.LegendData): the cash the player must have charged to reach each, and what each gives
-- (legend_data: Legend_<key> strings; beyond_time_rate is shown as a percent). The player's legend is the User JSON
-- "Legend": [legend, charged cash, free equip clears used, free equip resets used].
CREATE TABLE INFO_LEGEND (legend_no INTEGER PRIMARY KEY, legend_limit_cash INTEGER, legend_data TEXT);
INSERT INTO INFO_LEGEND VALUES
(1, 100, '{"d_stamina": 10, "extend_creature": 5}'),
(2, 500, '{"d_stamina": 20, "extend_creature": 10, "beyond_time_rate": 0.1}'),
(3, 1000, '{"d_stamina": 30, "extend_creature": 20, "beyond_time_rate": 0.2}');
