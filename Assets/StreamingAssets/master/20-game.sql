-- Rows a new game reads: the player, the level chain, the first weapons, the names and the start point of map_1100.
INSERT INTO MasterPlayer (Id, Prefab) VALUES ('PLY_0001', 'cp_PlayerView');
INSERT INTO MasterPlayerLV (Id, Level, NextLevel, HpMax, Atk, Def, StaminaMax, StaminaRegen, StaminaDelayRegen, ExpNeed) VALUES
 ('LV_001', 1, 'LV_002', 100, 10, 5, 50, 10, 1, 100),
 ('LV_002', 2, 'LV_003', 120, 12, 6, 55, 11, 1, 250),
 ('LV_003', 3, 'LV_004', 140, 14, 7, 60, 12, 1, 450),
 ('LV_004', 4, 'LV_005', 160, 16, 8, 65, 13, 1, 700),
 ('LV_005', 5, '', 180, 18, 9, 70, 14, 1, 0);
INSERT INTO MasterWeapon (Id, WeaponType, Prefab, AtkComboOne, AtkComboTwo, AtkComboThree, AtkPower, StaminaCostOne, StaminaCostTwo, StaminaCostThree, ExpPerKill, PlaceWeapon, IconType, SwordType) VALUES
 ('WEA_0001', 1, 'Weapon/wp_katana', 1.0, 1.1, 1.3, 2.0, 5, 6, 8, 10, 'RightHand', 'katana', 0),
 ('WEA_0002', 2, 'Weapon/wp_greatsword', 1.2, 1.4, 1.6, 2.5, 8, 9, 12, 10, 'RightHand', 'greatsword', 0);
INSERT INTO MasterCommonMessage (Id, JP, EN) VALUES
 ('PLAYER', 'ヒーロー', 'Hero'),
 ('REGIONNAME_1100_FirstRegion', 'はじまりの草原', 'First Meadow');
INSERT INTO MasterSpawnPoint (Id, MapId, ObjectId, PosX, PosY, PosZ, RotY, PointType) VALUES
 ('SP_1100_START', 'map_1100', '', 10.0, 0.0, 20.0, 90.0, 1);
