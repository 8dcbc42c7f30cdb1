-- Rows of the field and combat jobs: map_1100's objects, enemies, attacks, drops, ailments,
-- items for drops, buffs and immunities, and a second map (map_1200) reached through a map exit.
-- OR IGNORE: rows whose Id the game's code fixes (ailments by NavMesh area, immunity and dragon items, MJP_0107,
-- sounds by SoundType name) and another file may also hold are kept as that file has them.

-- map_1100: an enemy group of two kinds south of the start, a one-time group (event 8002 brings it), a breakable
-- pot, a lootable chest, thorns that hurt, a climbing wall north-east of the start, a safe zone, a region, a music
-- point, an effect point and three exits (open, locked until EBT_0602 dies, the dragon temple); map_1200's start point.
INSERT INTO MasterSpawnPoint (Id, MapId, ObjectId, PosX, PosY, PosZ, RotY, PointType) VALUES
 ('SP_0601', 'map_1100', 'EGR_0601', 10.0, 0.0, -6.0, 0.0, 0),
 ('SP_0602', 'map_1100', 'GMK_0601', 12.0, 0.0, 22.0, 0.0, 3),
 ('SP_0603', 'map_1100', 'GMK_0602', 8.0, 0.0, 22.0, 0.0, 3),
 ('SP_0604', 'map_1100', 'SFZ_0601', 6.0, 0.0, 16.0, 0.0, 6),
 ('SP_0605', 'map_1100', 'REG_0601', 10.0, 0.0, 26.0, 0.0, 10),
 ('SP_0606', 'map_1100', 'SOP_0601', 16.0, 0.0, 26.0, 0.0, 7),
 ('SP_0607', 'map_1100', 'MJP_0601', 4.0, 0.0, 20.0, 0.0, 2),
 ('SP_0608', 'map_1200', '', 30.0, 0.0, 40.0, 180.0, 1),
 ('SP_0609', 'map_1100', 'MJP_0602', 4.0, 0.0, 26.0, 0.0, 2),
 ('SP_0610', 'map_1100', 'EGR_0602', 18.0, 0.0, 14.0, 0.0, 0),
 ('SP_0611', 'map_1100', 'GMK_0603', 12.0, 0.0, 16.0, 0.0, 3),
 ('SP_0612', 'map_1100', 'SOP_0602', 16.0, 0.0, 14.0, 0.0, 7),
 ('SP_0613', 'map_1100', 'MJP_0107', 4.0, 0.0, 14.0, 0.0, 2),
 ('SP_0614', 'map_1100', 'GMK_0604', 14.0, 0.0, 28.0, 0.0, 3);

-- Enemies: a small slime (weak to GreatSword, strong against Dagger), a larger wolf that unlocks MJP_0602 and a big
-- slime (the one-time group's)
INSERT INTO MasterEnemy (Id, AttackRange, AttackRate, RestRate, Prefab, Level, Script, Hp, Damage, ExpDrop, GoldDrop, HPDrop, StaminaDrop,
 SightRange, FieldOfView, Sensitivity, RestDuration, WalkSpeed, RunSpeed, BackPercent, MaxChaseTime, CanAlert, WaitPercent, AttackCount, StareTime,
 MaterialDrop, OutOfStrengMelee, OutOfStrengRange, MeleeAttackRange, weakWeapon, strongWeapon, SizeId, UnlockMapjumpID) VALUES
 ('EBT_0601', 1.5, 1.0, 30, 'ce_EnemyView', 1, '', 60, 20, 'EDP_0602', 'EDP_0601', 'EDP_0603', '',
  8.0, 90.0, 1.0, 1.0, 1.0, 3.0, 0.2, 10.0, 1, 0.2, 2, 1.0, '', 0, 0, 1.5, 'GreatSword', 'Dagger', 'S_SMALL', ''),
 ('EBT_0602', 2.5, 1.5, 20, 'ce_EnemyView', 2, '', 150, 35, 'EDP_0602', 'EDP_0601', '', '',
  12.0, 120.0, 1.5, 1.5, 1.5, 4.5, 0.3, 15.0, 0, 0.1, 3, 1.5, '', 0, 0, 2.5, 'Katana', 'TwinAxe', 'S_MEDIUM', 'MJP_0602'),
 ('EBT_0603', 1.5, 1.0, 30, 'ce_EnemyView', 2, '', 90, 25, 'EDP_0602', 'EDP_0601', 'EDP_0603', '',
  8.0, 90.0, 1.0, 1.0, 1.0, 3.0, 0.2, 10.0, 1, 0.2, 2, 1.0, '', 0, 0, 1.5, 'GreatSword', 'Dagger', 'S_SMALL', '');
INSERT INTO MasterEnemySetting (Id, EnemyId, Quantity, Level) VALUES
 ('EST_0601', 'EBT_0601', 2, 1),
 ('EST_0602', 'EBT_0602', 1, 2),
 ('EST_0603', 'EBT_0603', 1, 2);
INSERT INTO MasterEnemyGroup (Id, EnemySettingIds, AutoSpawn, Radius, RespawnTime, OneTimes) VALUES
 ('EGR_0601', 'EST_0601,EST_0602', 1, 5.0, 30.0, 0),
 ('EGR_0602', 'EST_0603', 0, 4.0, 30.0, 1);

-- Drop tables: gold and EXP always, a potion by chance, the wolf's treasure box; the pot's and the chest's drops;
-- a gem that never drops
INSERT INTO MasterDropData (Id, ItemId, Quantity, Probability) VALUES
 ('DRD_0601', 'ITEM_0601', 30, 100),
 ('DRD_0602', 'ITEM_0602', 40, 100),
 ('DRD_0603', 'ITEM_0603', 1, 50),
 ('DRD_0604', 'ITEM_0606', 1, 100),
 ('DRD_0605', 'ITEM_0603', 2, 100),
 ('DRD_0606', 'ITEM_0601', 20, 100),
 ('DRD_0607', 'ITEM_0606', 1, 0);
INSERT INTO MasterEnemyDrop (Id, GroupProbability, DropId) VALUES
 ('EDP_0601', 0, 'DRD_0601'),
 ('EDP_0602', 0, 'DRD_0602'),
 ('EDP_0603', 0, 'DRD_0603'),
 ('EDP_0604', 100, 'DRD_0604'),
 ('EDP_0605', 0, 'DRD_0605'),
 ('EDP_0606', 0, 'DRD_0606'),
 ('EDP_0607', 0, 'DRD_0607');
INSERT INTO MasterDropGroup (Id, BoxId) VALUES ('EBT_0602', 'EDP_0604');

-- Gimmicks: a pot broken by three hits of any weapon but the dagger, a chest opened with Interaction, thorns, a wall
-- climbed with Interaction while the twin axes are held (its prefab holds the GimmickMountPoint)
INSERT INTO MasterGimmick (Id, Type, Prefab, Script, Active, ColliderType, CenterX, CenterY, CenterZ, SizeX, SizeY, SizeZ, Radius,
 DropId, GoldDrop, RespawnTime, Durability, Damage, DestroySFX, IsEventObject) VALUES
 ('GMK_0601', 1, 'gm_GimmickView', '', 1, 'CUBE', 0, 0.5, 0, 1, 1, 1, 0, 'EDP_0605', 'EDP_0606', 30, 3, 0, 'SFX_OBJ_POT_BREAK', 0),
 ('GMK_0602', 2, 'gm_GimmickView', '', 1, 'SPHERE', 0, 0.5, 0, 0, 0, 0, 1.5, 'EDP_0605', 'EDP_0606', -1, 1, 0, '', 0),
 ('GMK_0603', 0, 'gm_GimmickView', '', 1, 'SPHERE', 0, 0.5, 0, 0, 0, 0, 1.0, '', '', -1, 1, 15, '', 0),
 ('GMK_0604', 0, 'gm_ClimbWall', '', 1, 'CUBE', 0, 1.5, 0, 4, 3, 1, 0, '', '', -1, 1, 0, '', 0);

-- Zones and exits
INSERT INTO MasterSafeZone (Id, Radius, Active) VALUES ('SFZ_0601', 5.0, 1);
INSERT INTO MasterRegionPoint (Id, Rotation, SizeX, SizeY, SizeZ, RegionId, Collider, IsVillage, StartPointTeleId, MapId, WorldMapName, WorldMapPlace) VALUES
 ('REG_0601', 0, 6, 4, 6, 'REGIONNAME_1100_Forest', 1, 0, '', 'map_1100', 'Forest', 'InMap');
INSERT INTO MasterSoundPoint (Id, Rotation, SizeX, SizeY, SizeZ, SoundId, Type, Collider, AutoPlay) VALUES
 ('SOP_0601', 0, 6, 4, 6, 'BGM_FIELD_FOREST', 0, 1, 0),
 ('SOP_0602', 0, 3, 3, 3, 'SFX_FIELD_RIVER', 1, 2, 0);
INSERT INTO MasterMapJump (Id, Radius, StartPoint, AutoJump, TargetRegionId, SpecialEffect, WorldMapPlace, Active) VALUES
 ('MJP_0601', 1.5, 'SP_0608', 0, 'REGIONNAME_1200_Lake', 0, '', 1),
 ('MJP_0602', 1.5, 'SP_0608', 1, '', 0, '', 0);
INSERT OR IGNORE INTO MasterMapJump (Id, Radius, StartPoint, AutoJump, TargetRegionId, SpecialEffect, WorldMapPlace, Active) VALUES
 ('MJP_0107', 1.5, 'SP_0608', 0, '', 1, '', 0);
INSERT OR IGNORE INTO MasterCommonMessage (Id, JP, EN) VALUES
 ('REGIONNAME_1100_Forest', 'ささやきの森', 'Whispering Forest'),
 ('REGIONNAME_1200_Lake', 'しずかな湖', 'Quiet Lake'),
 ('TXT_CLIMB_VALIDATE_1', '登るには斧が要る', 'You need an axe to climb'),
 ('TXT_CLIMB_VALIDATE_2', '斧を装備しよう', 'Equip the twin axe to climb'),
 ('...', '', ''),
 ('TXT_SENT_TO_STORAGE', '倉庫へ', 'to storage'),
 ('TXT_DRAGON_TEMPLE_LOCKED_MSG', '竜の宝が足りない', 'The dragon treasures are missing'),
 ('ITEMNAME_0601', 'Gold', 'Gold'),
 ('ITEMNAME_0602', 'Soul', 'Soul'),
 ('ITEMNAME_0603', 'Potion', 'Potion'),
 ('ITEMDESC_0603', '傷を癒やす薬。', 'Heals wounds.'),
 ('ITEMDESC_0604', 'しばらく攻撃力が上がる。', 'Raises attack for a while.'),
 ('ITEMDESC_0605', 'しばらく防御力が上がる。', 'Raises defence for a while.'),
 ('ITEMDESC_0606', '狼の牙から取れた宝石。', 'A gem from a wolf.'),
 ('ITEMDESC_0611', 'しばらく最大HPが上がる。', 'Raises max HP for a while.'),
 ('ITEMDESC_0607', '麻痺を防ぐ。', 'Wards off paralysis.'),
 ('ITEMDESC_0608', '呪いを防ぐ。', 'Wards off curses.'),
 ('ITEMDESC_0609', '眠りを防ぐ。', 'Wards off sleep.'),
 ('ITEMNAME_0604', 'Power Pill', 'Power Pill'),
 ('ITEMNAME_0605', 'Iron Pill', 'Iron Pill'),
 ('ITEMNAME_0606', 'Wolf Gem', 'Wolf Gem'),
 ('ITEMNAME_0610', 'Heart', 'Heart'),
 ('ITEMNAME_0611', 'Vigor Pill', 'Vigor Pill'),
 ('ITEMNAME_0607', 'Antiparalytic', 'Antiparalytic'),
 ('ITEMNAME_0608', 'Holy Water', 'Holy Water'),
 ('ITEMNAME_0609', 'Coffee', 'Coffee'),
 ('ITEMNAME_3801', 'Dragon Scale', 'Dragon Scale'),
 ('ITEMNAME_3802', 'Dragon Claw', 'Dragon Claw'),
 ('ITEMNAME_3803', 'Dragon Fang', 'Dragon Fang'),
 ('ITEMNAME_3804', 'Dragon Eye', 'Dragon Eye'),
 ('ITEMNAME_3805', 'Dragon Heart', 'Dragon Heart');

-- Attacks: katana combo 1 (box), great sword combo 3 (circle), katana power, the enemies' bite (a strong attack that
-- poisons) and claw (it paralyses), dagger combo 1
INSERT INTO MasterAttackData (Id, Collider, PosX1, PosY1, PosZ1, SizeX1, SizeY1, SizeZ1, PosX2, PosY2, PosZ2, SizeX2, SizeY2, SizeZ2,
 AttackTime, StaminaCost, WeaponType, AttackType, AttackForce, IsChargeAttack, badStatusType, BadStatusDamage, BadStatusDuration, Propability) VALUES
 ('ATK_0601', 1, 0, 1, 0, 1, 1, 1, 0, 1, 0.5, 2, 1, 2, 0.2, 5, 1, 1, 0, 0, 0, 0, 0, 0),
 ('ATK_0602', 2, 0, 1, 1, 1, 1, 1, 0, 1, 1, 3, 3, 3, 0.3, 12, 2, 3, 0, 0, 0, 0, 0, 0),
 ('ATK_0603', 1, 0, 1, 0, 1, 1, 2, 0, 1, 0, 2, 1, 4, 0.3, 0, 1, 4, 0, 0, 0, 0, 0, 0),
 ('ATK_0604', 2, 0, 1, 1, 1, 1, 1, 0, 1, 1, 1, 1, 1, 0.2, 0, 0, 7, 20, 0, 1, 4, 6, 100),
 ('ATK_0605', 1, 0, 1, 0, 1, 1, 1, 0, 1, 0, 1, 1, 1, 0.2, 0, 0, 1, 0, 0, 5, 0, 4, 100),
 ('ATK_0606', 1, 0, 1, 0, 1, 1, 1, 0, 1, 0, 1, 1, 1, 0.15, 3, 3, 1, 0, 0, 0, 0, 0, 0);

-- Ailments: those the NavMesh areas give (ids fixed in code), poison left after area poison, and the freezing ones
INSERT OR IGNORE INTO MasterBadStatusData (Id, Type, EffectTime, Value, Propability, LifeTime, Icon) VALUES
 ('BAD_POISON', 1, 1.0, 4, 100, 6, 'Poison'),
 ('BAD_AREAPOISON', 11, 1.0, 2, 100, 1, 'Poison'),
 ('BAD_LAVA', 12, 0.5, 10, 100, 1, 'Lava'),
 ('BAD_ICE', 10, 1.0, 0, 100, 1, 'Ice'),
 ('BAD_HEAT', 9, 1.0, 0, 100, 1, 'Heat');
INSERT INTO MasterBadStatusData (Id, Type, EffectTime, Value, Propability, LifeTime, Icon) VALUES
 ('BAD_0601', 8, 1.0, 0, 100, 2, 'Stun'),
 ('BAD_0602', 6, 1.0, 0, 100, 5, 'Sleep'),
 ('BAD_0603', 5, 1.0, 0, 100, 4, 'Paralysis'),
 ('BAD_0604', 3, 1.0, 3, 100, 5, 'Burn');
INSERT INTO MasterBadStatus (Id, BadStatusId) VALUES ('BST_0601', 'BAD_POISON,BAD_0602');

-- Items: gold and EXP packs, a potion, an auto-used heart, ATK/DEF/max HP buffs, a gem; immunities and the dragon
-- items whose ids the code fixes
INSERT INTO MasterItem (Id, Prefab, Name, Icon, HP, Stamina, Gold, BuyPrice, SellPrice, EXP, Description, TypeName, DropSource, DropLocation,
 AutoConsume, MaxOwn, MaxHPBonus, MaxStaminaBonus, ATK, DEF, BadStatus, EffectDuration, Immune, EffectPrefab, IsTeleport, CanSell, CanEquip) VALUES
 ('ITEM_0601', 'Item/gold_CollectibleItem', 'ITEMNAME_0601', 'gold', 0, 0, 10, 0, 0, 0, '', 'Gold', '', '', 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
 ('ITEM_0602', 'Item/exp_CollectibleItem', 'ITEMNAME_0602', 'exp', 0, 0, 0, 0, 0, 20, '', 'EXP', '', '', 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
 ('ITEM_0603', 'Item/potion_CollectibleItem', 'ITEMNAME_0603', 'potion', 30, 0, 0, 50, 10, 0, 'ITEMDESC_0603', 'Item', '', '', 0, 3, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1),
 ('ITEM_0604', 'Item/atk_CollectibleItem', 'ITEMNAME_0604', 'atk', 0, 0, 0, 80, 20, 0, 'ITEMDESC_0604', 'Item', '', '', 0, 5, 0, 0, 50, 0, 0, 30, 0, 0, 0, 1, 1),
 ('ITEM_0605', 'Item/def_CollectibleItem', 'ITEMNAME_0605', 'def', 0, 0, 0, 80, 20, 0, 'ITEMDESC_0605', 'Item', '', '', 0, 5, 0, 0, 0, 100, 0, 30, 0, 0, 0, 1, 1),
 ('ITEM_0606', 'Item/gem_CollectibleItem', 'ITEMNAME_0606', 'gem', 0, 0, 0, 0, 100, 0, 'ITEMDESC_0606', 'Item', '', '', 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0),
 ('ITEM_0610', 'Item/heart_CollectibleItem', 'ITEMNAME_0610', 'heart', 10, 0, 0, 0, 0, 0, '', 'Item', '', '', 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
 ('ITEM_0611', 'Item/vigor_CollectibleItem', 'ITEMNAME_0611', 'vigor', 0, 0, 0, 80, 20, 0, 'ITEMDESC_0611', 'Item', '', '', 0, 5, 20, 0, 0, 0, 0, 30, 0, 0, 0, 1, 1);
INSERT OR IGNORE INTO MasterItem (Id, Prefab, Name, Icon, HP, Stamina, Gold, BuyPrice, SellPrice, EXP, Description, TypeName, DropSource, DropLocation,
 AutoConsume, MaxOwn, MaxHPBonus, MaxStaminaBonus, ATK, DEF, BadStatus, EffectDuration, Immune, EffectPrefab, IsTeleport, CanSell, CanEquip) VALUES
 ('ITEM_0607', 'Item/item_CollectibleItem', 'ITEMNAME_0607', 'immune', 0, 0, 0, 60, 15, 0, 'ITEMDESC_0607', 'Item', '', '', 0, 5, 0, 0, 0, 0, 5, 60, 1, 0, 0, 1, 1),
 ('ITEM_0608', 'Item/item_CollectibleItem', 'ITEMNAME_0608', 'immune', 0, 0, 0, 60, 15, 0, 'ITEMDESC_0608', 'Item', '', '', 0, 5, 0, 0, 0, 0, 7, 60, 1, 0, 0, 1, 1),
 ('ITEM_0609', 'Item/item_CollectibleItem', 'ITEMNAME_0609', 'immune', 0, 0, 0, 60, 15, 0, 'ITEMDESC_0609', 'Item', '', '', 0, 5, 0, 0, 0, 0, 6, 60, 1, 0, 0, 1, 1),
 ('ITEM_3801', 'Item/item_CollectibleItem', 'ITEMNAME_3801', 'dragon', 0, 0, 0, 0, 0, 0, '', 'Key', '', '', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
 ('ITEM_3802', 'Item/item_CollectibleItem', 'ITEMNAME_3802', 'dragon', 0, 0, 0, 0, 0, 0, '', 'Key', '', '', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
 ('ITEM_3803', 'Item/item_CollectibleItem', 'ITEMNAME_3803', 'dragon', 0, 0, 0, 0, 0, 0, '', 'Key', '', '', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
 ('ITEM_3804', 'Item/item_CollectibleItem', 'ITEMNAME_3804', 'dragon', 0, 0, 0, 0, 0, 0, '', 'Key', '', '', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
 ('ITEM_3805', 'Item/item_CollectibleItem', 'ITEMNAME_3805', 'dragon', 0, 0, 0, 0, 0, 0, '', 'Key', '', '', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);

-- Inks raising gold (TattooType GOLD 6) and EXP (EXP 7) picked up, and resisting burns (BURN 40) by half
INSERT INTO MasterInk (Id, Type, BuffValue, Category, Icon, DropSource, DropLocation, Price, Name, Description) VALUES
 ('INK_0601', 6, 10, 1, 'ink_yellow', '', '', 300, 'ITEMNAME_0601', ''),
 ('INK_0602', 7, 50, 1, 'ink_blue', '', '', 300, 'ITEMNAME_0602', ''),
 ('INK_0603', 40, 50, 1, 'ink_red', '', '', 300, 'ITEMNAME_0603', '');

-- Music and sounds of the field
INSERT OR IGNORE INTO MasterBGM (Id, File, Volume) VALUES ('BGM_FIELD_FOREST', 'Sound/BGM/field_forest', 0.8);
-- (effects by SoundType name: attacks, hits, ailments, pick-ups, level up, gimmicks, climbing)
INSERT OR IGNORE INTO MasterSFX (Id, File, Volume, Loop, ThreeD) VALUES
 ('SFX_BAD_BURN', 'Sound/SFX/bad_burn', 1.0, 0, 0),
 ('SFX_BAD_CURSE', 'Sound/SFX/bad_curse', 1.0, 0, 0),
 ('SFX_BAD_FROZEN', 'Sound/SFX/bad_frozen', 1.0, 0, 0),
 ('SFX_BAD_PARALYZE', 'Sound/SFX/bad_paralyze', 1.0, 0, 0),
 ('SFX_BAD_POISON', 'Sound/SFX/bad_poison', 1.0, 0, 0),
 ('SFX_BAD_SLEEP', 'Sound/SFX/bad_sleep', 1.0, 0, 0),
 ('SFX_COIN', 'Sound/SFX/coin', 1.0, 0, 0),
 ('SFX_EVT_BOSS_FINISH', 'Sound/SFX/evt_boss_finish', 1.0, 0, 0),
 ('SFX_EVT_TOUKEN_ICEBERG', 'Sound/SFX/evt_touken_iceberg', 1.0, 0, 0),
 ('SFX_FIELD_RIVER', 'Sound/SFX/field_river', 1.0, 0, 0),
 ('SFX_GOKEN_SE_BUFF_1', 'Sound/SFX/goken_se_buff_1', 1.0, 0, 0),
 ('SFX_GOKEN_SE_EXPGET_1', 'Sound/SFX/goken_se_expget_1', 1.0, 0, 0),
 ('SFX_GOKEN_SE_POT_1', 'Sound/SFX/goken_se_pot_1', 1.0, 0, 0),
 ('SFX_HP_HEAL', 'Sound/SFX/hp_heal', 1.0, 0, 0),
 ('SFX_HP_UP', 'Sound/SFX/hp_up', 1.0, 0, 0),
 ('SFX_ITEMGET', 'Sound/SFX/itemget', 1.0, 0, 0),
 ('SFX_LEVELUP', 'Sound/SFX/levelup', 1.0, 0, 0),
 ('SFX_OBJ_CRYSTAL_HIT', 'Sound/SFX/obj_crystal_hit', 1.0, 0, 0),
 ('SFX_OBJ_FLOWER_HIT', 'Sound/SFX/obj_flower_hit', 1.0, 0, 0),
 ('SFX_OBJ_ICETREE_HIT', 'Sound/SFX/obj_icetree_hit', 1.0, 0, 0),
 ('SFX_OBJ_POT_BREAK', 'Sound/SFX/obj_pot_break', 1.0, 0, 0),
 ('SFX_OBJ_TREE_HIT', 'Sound/SFX/obj_tree_hit', 1.0, 0, 0),
 ('SFX_OBJ_WALLCLIMBING', 'Sound/SFX/obj_wallclimbing', 1.0, 0, 0),
 ('SFX_OBJ_WALL_ATTACH', 'Sound/SFX/obj_wall_attach', 1.0, 0, 0),
 ('SFX_OBJ_WALL_JUMP', 'Sound/SFX/obj_wall_jump', 1.0, 0, 0),
 ('SFX_PICK_ITEM', 'Sound/SFX/pick_item', 1.0, 0, 0),
 ('SFX_PLAYER_ATTACK', 'Sound/SFX/player_attack', 1.0, 0, 0),
 ('SFX_PLAYER_CRITICAL_ATTACK', 'Sound/SFX/player_critical_attack', 1.0, 0, 0),
 ('SFX_PLAYER_DAMAGE_RECEIVE', 'Sound/SFX/player_damage_receive', 1.0, 0, 0),
 ('SFX_PLAYER_DAMAGE_RECIEVE_WITH_SHIELD', 'Sound/SFX/player_damage_recieve_with_shield', 1.0, 0, 0),
 ('SFX_PLAYER_DASH_1', 'Sound/SFX/player_dash_1', 1.0, 0, 0),
 ('SFX_PLAYER_SHIELD_ACTIVE', 'Sound/SFX/player_shield_active', 1.0, 0, 0),
 ('SFX_PLAYER_STRONG_ATTACK', 'Sound/SFX/player_strong_attack', 1.0, 0, 0),
 ('SFX_PLAYER_WEAK_ATTACK', 'Sound/SFX/player_weak_attack', 1.0, 0, 0),
 ('SFX_STAT_HEAL', 'Sound/SFX/stat_heal', 1.0, 0, 0),
 ('SFX_STA_HEAL', 'Sound/SFX/sta_heal', 1.0, 0, 0),
 ('SFX_WP0101_1', 'Sound/SFX/wp0101_1', 1.0, 0, 0),
 ('SFX_WP0101_3', 'Sound/SFX/wp0101_3', 1.0, 0, 0),
 ('SFX_WP0101_POWER', 'Sound/SFX/wp0101_power', 1.0, 0, 0),
 ('SFX_WP0201_1', 'Sound/SFX/wp0201_1', 1.0, 0, 0),
 ('SFX_WP0201_3', 'Sound/SFX/wp0201_3', 1.0, 0, 0),
 ('SFX_WP0201_POWER', 'Sound/SFX/wp0201_power', 1.0, 0, 0),
 ('SFX_WP0301_1', 'Sound/SFX/wp0301_1', 1.0, 0, 0),
 ('SFX_WP0301_3', 'Sound/SFX/wp0301_3', 1.0, 0, 0),
 ('SFX_WP0301_POWER', 'Sound/SFX/wp0301_power', 1.0, 0, 0),
 ('SFX_WP0401_1', 'Sound/SFX/wp0401_1', 1.0, 0, 0),
 ('SFX_WP0401_3', 'Sound/SFX/wp0401_3', 1.0, 0, 0),
 ('SFX_WP0401_POWER', 'Sound/SFX/wp0401_power', 1.0, 0, 0),
 ('SFX_WP0501_1', 'Sound/SFX/wp0501_1', 1.0, 0, 0),
 ('SFX_WP0501_2', 'Sound/SFX/wp0501_2', 1.0, 0, 0),
 ('SFX_WP0501_3', 'Sound/SFX/wp0501_3', 1.0, 0, 0),
 ('SFX_WP0501_POWER', 'Sound/SFX/wp0501_power', 1.0, 0, 0);
