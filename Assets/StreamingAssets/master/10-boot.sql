-- Rows the boot reads: music and sounds of the title, the knockback table.
-- Music and sounds
INSERT INTO MasterBGM (Id, File, Volume) VALUES ('BGM_MENU_THEME', 'Sound/BGM/menu_theme', 1.0);
INSERT INTO MasterSFX (Id, File, Volume, Loop, ThreeD) VALUES ('SFX_ENTER', 'Sound/SFX/enter', 1.0, 0, 0), ('SFX_CANCEL', 'Sound/SFX/cancel', 1.0, 0, 0);
-- Knockback table: per enemy size, the force of each weapon's combo 1-3 and power attack (5 or more staggers)
INSERT INTO CustomCombatData VALUES ('S_SMALL', '', 1, 1, 2, 6, 2, 2, 3, 7, 1, 1, 1, 5, 1, 2, 3, 6, 1, 1, 2, 5);
INSERT INTO CustomCombatData VALUES ('S_MEDIUM', '', 0, 1, 1, 5, 1, 2, 2, 6, 0, 0, 1, 1, 1, 1, 2, 5, 0, 1, 1, 2);
INSERT INTO CustomCombatData VALUES ('S_LARGE', '', 0, 0, 1, 1, 0, 1, 1, 2, 0, 0, 0, 1, 0, 1, 1, 2, 0, 0, 1, 1);
INSERT INTO CustomCombatData VALUES ('S_BOSS', '', 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 0, 0, 0, 0, 1, 1, 0, 0, 0, 1);
