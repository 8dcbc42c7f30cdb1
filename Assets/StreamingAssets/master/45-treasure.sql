-- Treasure chests on map_1100 (invented, for the host example): a row of five chests north of the region
-- point, each opened once with Interaction like GMK_0602; each gives one thing (the blacksmith's four
-- materials, the teleport feather) and a 500-gold bag, enough for the feather, the blacksmith, ink and the inn.
-- The first four also give a weapon through their script (event/OBJ/LUA_GMK_450x.luac: UnlockWeapon): the great
-- sword, the dagger, the twin axes (past the climbing wall GMK_0604, which needs them) and the shield sword.
-- The village region point, whose teleport start point the feather can take the player to once visited.
INSERT INTO MasterItem (Id, Prefab, Name, Icon, HP, Stamina, Gold, BuyPrice, SellPrice, EXP, Description, TypeName, DropSource, DropLocation,
 AutoConsume, MaxOwn, MaxHPBonus, MaxStaminaBonus, ATK, DEF, BadStatus, EffectDuration, Immune, EffectPrefab, IsTeleport, CanSell, CanEquip) VALUES
 ('ITEM_4501', 'Item/gold_CollectibleItem', 'ITEMNAME_4501', 'gold', 0, 0, 500, 0, 0, 0, '', 'Gold', '', '', 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO MasterDropData (Id, ItemId, Quantity, Probability) VALUES
 ('DRD_4501', 'MAT_0001', 3, 100),
 ('DRD_4502', 'MAT_0002', 1, 100),
 ('DRD_4503', 'MAT_0003', 1, 100),
 ('DRD_4504', 'MAT_0004', 1, 100),
 ('DRD_4505', 'ITEM_0006', 1, 100),
 ('DRD_4506', 'ITEM_4501', 500, 100);
INSERT INTO MasterEnemyDrop (Id, GroupProbability, DropId) VALUES
 ('EDP_4501', 0, 'DRD_4501'),
 ('EDP_4502', 0, 'DRD_4502'),
 ('EDP_4503', 0, 'DRD_4503'),
 ('EDP_4504', 0, 'DRD_4504'),
 ('EDP_4505', 0, 'DRD_4505'),
 ('EDP_4506', 0, 'DRD_4506');
INSERT INTO MasterGimmick (Id, Type, Prefab, Script, Active, ColliderType, CenterX, CenterY, CenterZ, SizeX, SizeY, SizeZ, Radius,
 DropId, GoldDrop, RespawnTime, Durability, Damage, DestroySFX, IsEventObject) VALUES
 ('GMK_4501', 2, 'gm_GimmickView', 'LUA_GMK_4501', 1, 'SPHERE', 0, 0.5, 0, 0, 0, 0, 1.5, 'EDP_4501', 'EDP_4506', -1, 1, 0, '', 0),
 ('GMK_4502', 2, 'gm_GimmickView', 'LUA_GMK_4502', 1, 'SPHERE', 0, 0.5, 0, 0, 0, 0, 1.5, 'EDP_4502', 'EDP_4506', -1, 1, 0, '', 0),
 ('GMK_4503', 2, 'gm_GimmickView', 'LUA_GMK_4503', 1, 'SPHERE', 0, 0.5, 0, 0, 0, 0, 1.5, 'EDP_4503', 'EDP_4506', -1, 1, 0, '', 0),
 ('GMK_4504', 2, 'gm_GimmickView', 'LUA_GMK_4504', 1, 'SPHERE', 0, 0.5, 0, 0, 0, 0, 1.5, 'EDP_4504', 'EDP_4506', -1, 1, 0, '', 0),
 ('GMK_4505', 2, 'gm_GimmickView', '', 1, 'SPHERE', 0, 0.5, 0, 0, 0, 0, 1.5, 'EDP_4505', 'EDP_4506', -1, 1, 0, '', 0);
INSERT INTO MasterSpawnPoint (Id, MapId, ObjectId, PosX, PosY, PosZ, RotY, PointType) VALUES
 ('SP_4501', 'map_1100', 'GMK_4501', 4.0, 0.0, 33.0, 0.0, 3),
 ('SP_4502', 'map_1100', 'GMK_4502', 7.0, 0.0, 33.0, 0.0, 3),
 ('SP_4503', 'map_1100', 'GMK_4503', 10.0, 0.0, 33.0, 0.0, 3),
 ('SP_4504', 'map_1100', 'GMK_4504', 13.0, 0.0, 33.0, 0.0, 3),
 ('SP_4505', 'map_1100', 'GMK_4505', 16.0, 0.0, 33.0, 0.0, 3),
 ('SP_4510', 'map_1100', 'REG_1100_Village', 60.0, 0.0, 80.0, 0.0, 10);
INSERT OR IGNORE INTO MasterCommonMessage (Id, JP, EN) VALUES ('ITEMNAME_4501', '金貨袋', 'Gold Bag'),
 ('TXT_GET_WEA_0002', '大剣を手に入れた。', 'Found the Great Sword.'), ('TXT_GET_WEA_0003', '短剣を手に入れた。', 'Found the Dagger.'),
 ('TXT_GET_WEA_0004', '双斧を手に入れた。', 'Found the Twin Axes.'), ('TXT_GET_WEA_0005', '盾剣を手に入れた。', 'Found the Shield Sword.');
-- The fourth material's name and description, which 40-camp.sql's messages lack (its row names MATNAME_0004).
INSERT OR IGNORE INTO MasterCommonMessage (Id, JP, EN) VALUES ('MATNAME_0004', '堅木', 'Hardwood'), ('MATDESC_0004', '硬い木材。', 'A hard timber.');
