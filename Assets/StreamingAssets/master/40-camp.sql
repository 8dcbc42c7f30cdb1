-- Rows of the camp jobs that the shops, field and story areas read too: items, materials, inks,
-- the weapons after the first two with their levels and upgrade requirements, regions with teleport start
-- points, the tattoo trees, history entries, and the texts and sounds of the camp screens.
-- OR IGNORE: a row whose Id the game's code fixes (sounds, texts, the tattoo reset items) may stand in
-- another file too; the first one kept wins.

-- Items: heal, stamina, two buffs, an immunity, the teleport item; the tattoo reset items (GlobalDefine)
INSERT INTO MasterItem (Id, Prefab, Name, Icon, HP, Stamina, Gold, BuyPrice, SellPrice, EXP, Description, TypeName, DropSource, DropLocation, AutoConsume, MaxOwn, MaxHPBonus, MaxStaminaBonus, ATK, DEF, BadStatus, EffectDuration, Immune, EffectPrefab, IsTeleport, CanSell, CanEquip) VALUES
 ('ITEM_0001', 'Item/item_CollectibleItem', 'ITEMNAME_0001', 'item_potion', 30, 0, 0, 50, 25, 0, 'ITEMDESC_0001', '', '', '', 0, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1),
 ('ITEM_0002', 'Item/item_CollectibleItem', 'ITEMNAME_0002', 'item_tonic', 0, 50, 0, 40, 20, 0, 'ITEMDESC_0002', '', '', '', 0, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1),
 ('ITEM_0003', 'Item/item_CollectibleItem', 'ITEMNAME_0003', 'item_powerelixir', 0, 0, 0, 120, 60, 0, 'ITEMDESC_0003', '', '', '', 0, 5, 0, 0, 20, 0, 0, 60, 0, 0, 0, 1, 1),
 ('ITEM_0004', 'Item/item_CollectibleItem', 'ITEMNAME_0004', 'item_guardelixir', 0, 0, 0, 150, 75, 0, 'ITEMDESC_0004', '', '', '', 0, 5, 10, 0, 0, 15, 0, 60, 0, 0, 0, 1, 1),
 ('ITEM_0005', 'Item/item_CollectibleItem', 'ITEMNAME_0005', 'item_awakening', 0, 0, 0, 80, 40, 0, 'ITEMDESC_0005', '', '', '', 0, 5, 0, 0, 0, 0, 6, 30, 0, 0, 0, 1, 1),
 ('ITEM_0006', 'Item/item_CollectibleItem', 'ITEMNAME_0006', 'item_feather', 0, 0, 0, 200, 100, 0, 'ITEMDESC_0006', '', '', '', 0, 5, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1);
INSERT OR IGNORE INTO MasterItem (Id, Prefab, Name, Icon, HP, Stamina, Gold, BuyPrice, SellPrice, EXP, Description, TypeName, DropSource, DropLocation, AutoConsume, MaxOwn, MaxHPBonus, MaxStaminaBonus, ATK, DEF, BadStatus, EffectDuration, Immune, EffectPrefab, IsTeleport, CanSell, CanEquip) VALUES
 ('ITEM_0901', '', 'ITEMNAME_0901', 'item_resettree', 0, 0, 0, 500, 0, 0, 'ITEMDESC_0901', '', '', '', 0, 5, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
 ('ITEM_0902', '', 'ITEMNAME_0902', 'item_resetall', 0, 0, 0, 1500, 0, 0, 'ITEMDESC_0902', '', '', '', 0, 5, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);

-- Materials
INSERT INTO MasterMaterial (Id, Name, Icon, BuyPrice, Description, MaxOwn, TypeName, SellPrice, DropSource, DropLocation, CanSell) VALUES
 ('MAT_0001', 'MATNAME_0001', 'mat_ironore', 30, 'MATDESC_0001', 99, '', 10, '', '', 1),
 ('MAT_0002', 'MATNAME_0002', 'mat_wolffang', 60, 'MATDESC_0002', 99, '', 20, '', '', 1),
 ('MAT_0003', 'MATNAME_0003', 'mat_dragonscale', 400, 'MATDESC_0003', 20, '', 150, '', '', 1),
 ('MAT_0004', 'MATNAME_0004', 'mat_hardwood', 40, 'MATDESC_0004', 99, '', 15, '', '', 1);

-- Inks (Type: TattooType, 2 ATK, 5 HP, 12 KATANA_POWER_ATK)
INSERT INTO MasterInk (Id, Type, BuffValue, Category, Icon, DropSource, DropLocation, Price, Name, Description) VALUES
 ('INK_0001', 2, 5, 1, 'ink_red', '', '', 300, 'INKNAME_0001', 'INKDESC_0001'),
 ('INK_0002', 5, 10, 1, 'ink_green', '', '', 300, 'INKNAME_0002', 'INKDESC_0002'),
 ('INK_0003', 12, 15, 2, 'ink_gold', '', '', 800, 'INKNAME_0003', 'INKDESC_0003');

-- Weapons after WEA_0001 (Katana) and WEA_0002 (GreatSword): the Id is WEA_000<WeaponType> (GlobalDefine.WEAPON_ID)
INSERT INTO MasterWeapon (Id, WeaponType, Prefab, AtkComboOne, AtkComboTwo, AtkComboThree, AtkPower, StaminaCostOne, StaminaCostTwo, StaminaCostThree, ExpPerKill, PlaceWeapon, IconType, SwordType) VALUES
 ('WEA_0003', 3, 'Weapon/wp_dagger', 0.8, 0.9, 1.1, 1.6, 3, 4, 5, 10, 'RightHand', 'dagger', 0),
 ('WEA_0004', 4, 'Weapon/wp_twinaxe', 1.1, 1.2, 1.5, 2.2, 6, 7, 9, 10, 'RightHand', 'twinaxe', 0),
 ('WEA_0005', 5, 'Weapon/wp_shieldsword', 1.0, 1.1, 1.2, 1.8, 5, 6, 7, 10, 'LeftHand', 'shieldsword', 0);

-- Weapon levels 1-4 of every weapon (WPL_<weapon><level>); levels 2-4 need gold and materials
INSERT INTO MasterWeaponLevel (Id, Name, Description, Icon, ATK, DEF, WP_Id, Level, EXP_Require, Prefab, Image, CriticalRate, PowerATKRate, GoldRequire, RequireId) VALUES
 ('WPL_0101', 'WPLNAME_0101', 'WPLDESC_0101', 'icon_katana1', 5, 1, 'WEA_0001', 1, 0, 'wp_katana', 'img_katana1', 5, 10, 0, ''),
 ('WPL_0102', 'WPLNAME_0102', 'WPLDESC_0102', 'icon_katana2', 9, 2, 'WEA_0001', 2, 100, 'wp_katana', 'img_katana2', 6, 12, 200, 'WRQ_0102,WRQ_0112,WRQ_0122,WRQ_0132'),
 ('WPL_0103', 'WPLNAME_0103', 'WPLDESC_0103', 'icon_katana3', 14, 3, 'WEA_0001', 3, 300, 'wp_katana', 'img_katana3', 7, 14, 500, 'WRQ_0103,WRQ_0203,WRQ_0113,WRQ_0123'),
 ('WPL_0104', 'WPLNAME_0104', 'WPLDESC_0104', 'icon_katana4', 20, 4, 'WEA_0001', 4, 600, 'wp_katana', 'img_katana4', 8, 16, 1000, 'WRQ_0104,WRQ_0114,WRQ_0124,WRQ_0134'),
 ('WPL_0201', 'WPLNAME_0201', 'WPLDESC_0201', 'icon_greatsword1', 8, 2, 'WEA_0002', 1, 0, 'wp_greatsword', 'img_greatsword1', 3, 15, 0, ''),
 ('WPL_0202', 'WPLNAME_0202', 'WPLDESC_0202', 'icon_greatsword2', 13, 3, 'WEA_0002', 2, 100, 'wp_greatsword', 'img_greatsword2', 4, 17, 200, 'WRQ_0102,WRQ_0112,WRQ_0122,WRQ_0132'),
 ('WPL_0203', 'WPLNAME_0203', 'WPLDESC_0203', 'icon_greatsword3', 19, 4, 'WEA_0002', 3, 300, 'wp_greatsword', 'img_greatsword3', 5, 19, 500, 'WRQ_0103,WRQ_0203,WRQ_0113,WRQ_0123'),
 ('WPL_0204', 'WPLNAME_0204', 'WPLDESC_0204', 'icon_greatsword4', 26, 5, 'WEA_0002', 4, 600, 'wp_greatsword', 'img_greatsword4', 6, 21, 1000, 'WRQ_0104,WRQ_0114,WRQ_0124,WRQ_0134'),
 ('WPL_0301', 'WPLNAME_0301', 'WPLDESC_0301', 'icon_dagger1', 3, 0, 'WEA_0003', 1, 0, 'wp_dagger', 'img_dagger1', 10, 8, 0, ''),
 ('WPL_0302', 'WPLNAME_0302', 'WPLDESC_0302', 'icon_dagger2', 6, 1, 'WEA_0003', 2, 100, 'wp_dagger', 'img_dagger2', 12, 9, 200, 'WRQ_0102,WRQ_0112,WRQ_0122,WRQ_0132'),
 ('WPL_0303', 'WPLNAME_0303', 'WPLDESC_0303', 'icon_dagger3', 9, 1, 'WEA_0003', 3, 300, 'wp_dagger', 'img_dagger3', 14, 10, 500, 'WRQ_0103,WRQ_0203,WRQ_0113,WRQ_0123'),
 ('WPL_0304', 'WPLNAME_0304', 'WPLDESC_0304', 'icon_dagger4', 13, 2, 'WEA_0003', 4, 600, 'wp_dagger', 'img_dagger4', 16, 11, 1000, 'WRQ_0104,WRQ_0114,WRQ_0124,WRQ_0134'),
 ('WPL_0401', 'WPLNAME_0401', 'WPLDESC_0401', 'icon_twinaxe1', 7, 1, 'WEA_0004', 1, 0, 'wp_twinaxe', 'img_twinaxe1', 4, 12, 0, ''),
 ('WPL_0402', 'WPLNAME_0402', 'WPLDESC_0402', 'icon_twinaxe2', 11, 2, 'WEA_0004', 2, 100, 'wp_twinaxe', 'img_twinaxe2', 5, 13, 200, 'WRQ_0102,WRQ_0112,WRQ_0122,WRQ_0132'),
 ('WPL_0403', 'WPLNAME_0403', 'WPLDESC_0403', 'icon_twinaxe3', 16, 3, 'WEA_0004', 3, 300, 'wp_twinaxe', 'img_twinaxe3', 6, 14, 500, 'WRQ_0103,WRQ_0203,WRQ_0113,WRQ_0123'),
 ('WPL_0404', 'WPLNAME_0404', 'WPLDESC_0404', 'icon_twinaxe4', 22, 4, 'WEA_0004', 4, 600, 'wp_twinaxe', 'img_twinaxe4', 7, 15, 1000, 'WRQ_0104,WRQ_0114,WRQ_0124,WRQ_0134'),
 ('WPL_0501', 'WPLNAME_0501', 'WPLDESC_0501', 'icon_shieldsword1', 4, 5, 'WEA_0005', 1, 0, 'wp_shieldsword', 'img_shieldsword1', 4, 8, 0, ''),
 ('WPL_0502', 'WPLNAME_0502', 'WPLDESC_0502', 'icon_shieldsword2', 7, 8, 'WEA_0005', 2, 100, 'wp_shieldsword', 'img_shieldsword2', 5, 9, 200, 'WRQ_0102,WRQ_0112,WRQ_0122,WRQ_0132'),
 ('WPL_0503', 'WPLNAME_0503', 'WPLDESC_0503', 'icon_shieldsword3', 10, 12, 'WEA_0005', 3, 300, 'wp_shieldsword', 'img_shieldsword3', 6, 10, 500, 'WRQ_0103,WRQ_0203,WRQ_0113,WRQ_0123'),
 ('WPL_0504', 'WPLNAME_0504', 'WPLDESC_0504', 'icon_shieldsword4', 14, 16, 'WEA_0005', 4, 600, 'wp_shieldsword', 'img_shieldsword4', 7, 11, 1000, 'WRQ_0104,WRQ_0114,WRQ_0124,WRQ_0134');
INSERT INTO MasterWeaponRequire (Id, MaterialId, Amount) VALUES
 ('WRQ_0102', 'MAT_0001', 3),
 ('WRQ_0103', 'MAT_0001', 5),
 ('WRQ_0203', 'MAT_0002', 2),
 ('WRQ_0104', 'MAT_0003', 1),
 ('WRQ_0112', 'MAT_0002', 1),
 ('WRQ_0122', 'MAT_0003', 1),
 ('WRQ_0132', 'MAT_0004', 1),
 ('WRQ_0113', 'MAT_0003', 1),
 ('WRQ_0123', 'MAT_0004', 2),
 ('WRQ_0114', 'MAT_0001', 8),
 ('WRQ_0124', 'MAT_0002', 4),
 ('WRQ_0134', 'MAT_0004', 3);

-- Regions (MasterRegionPoint) with the start point a teleport lands on; two on map_1100, one on map_1200 (the field's second map)
INSERT INTO MasterRegionPoint (Id, Rotation, SizeX, SizeY, SizeZ, RegionId, Collider, IsVillage, StartPointTeleId, MapId, WorldMapName, WorldMapPlace) VALUES
 ('REG_1100_FirstRegion', 0, 40, 10, 40, 'REGIONNAME_1100_FirstRegion', 1, 0, 'SP_1100_TELE01', 'map_1100', 'map_1100', 'FirstRegion'),
 ('REG_1100_Village', 0, 30, 10, 30, 'REGIONNAME_1100_Village', 1, 1, 'SP_1100_TELE02', 'map_1100', 'map_1100', 'Village'),
 ('REG_1200_Port', 0, 30, 10, 30, 'REGIONNAME_1200_Port', 1, 1, 'SP_1200_TELE01', 'map_1200', 'map_1200', 'Port');
INSERT INTO MasterSpawnPoint (Id, MapId, ObjectId, PosX, PosY, PosZ, RotY, PointType) VALUES
 ('SP_1100_TELE01', 'map_1100', '', 12.0, 0.0, 24.0, 180.0, 1),
 ('SP_1100_TELE02', 'map_1100', '', 60.0, 0.0, 80.0, 90.0, 1),
 ('SP_1200_TELE01', 'map_1200', '', 36.0, 0.0, 44.0, 0.0, 1);

-- Tattoo trees (AttributeTree = Tatoo.Type: 1-5 the weapons, 6 the ink slots); Status 1: open from the start
INSERT INTO MasterTattooBuff (Id, Type, BuffValue) VALUES
 ('TTB_0001', 8, 5), ('TTB_0002', 9, 5), ('TTB_0003', 3, 5),
 ('TTB_0011', 20, 5), ('TTB_0012', 5, 10),
 ('TTB_0021', 14, 5), ('TTB_0022', 4, 10),
 ('TTB_0031', 26, 5), ('TTB_0032', 2, 20),
 ('TTB_0041', 33, 10), ('TTB_0042', 6, 10),
 ('TTB_0051', 7, 10);
INSERT INTO MasterTattooAttribute (Id, Status, PointRequire, AttributeTree, AttributeBefore, AttributeNext, Description, IsInkSlot, BuffId) VALUES
 ('ATB_0001', 1, 0, 1, '', 'ATB_0002', 'ATBDESC_0001', 0, 'TTB_0001'),
 ('ATB_0002', 0, 2, 1, 'ATB_0001', 'ATB_0003', 'ATBDESC_0002', 0, 'TTB_0002,TTB_0003'),
 ('ATB_0003', 0, 3, 1, 'ATB_0002', '', 'ATBDESC_0003', 1, ''),
 ('ATB_0011', 0, 1, 2, '', 'ATB_0012', 'ATBDESC_0011', 0, 'TTB_0011'),
 ('ATB_0012', 0, 2, 2, 'ATB_0011', '', 'ATBDESC_0012', 0, 'TTB_0012'),
 ('ATB_0021', 0, 1, 3, '', 'ATB_0022', 'ATBDESC_0021', 0, 'TTB_0021'),
 ('ATB_0022', 0, 2, 3, 'ATB_0021', '', 'ATBDESC_0022', 0, 'TTB_0022'),
 ('ATB_0031', 0, 1, 4, '', 'ATB_0032', 'ATBDESC_0031', 0, 'TTB_0031'),
 ('ATB_0032', 0, 2, 4, 'ATB_0031', '', 'ATBDESC_0032', 0, 'TTB_0032'),
 ('ATB_0041', 0, 1, 5, '', 'ATB_0042', 'ATBDESC_0041', 0, 'TTB_0041'),
 ('ATB_0042', 0, 2, 5, 'ATB_0041', '', 'ATBDESC_0042', 0, 'TTB_0042'),
 ('ATB_0051', 0, 2, 6, '', 'ATB_0052', 'ATBDESC_0051', 1, 'TTB_0051'),
 ('ATB_0052', 0, 3, 6, 'ATB_0051', '', 'ATBDESC_0052', 1, '');
-- Tattoo points per player level (Id = MasterPlayerLV Id)
INSERT INTO MasterTattooPoint (Id, Level, PointReward, TotalPoint) VALUES
 ('LV_001', 1, 4, 4), ('LV_002', 2, 2, 6), ('LV_003', 3, 3, 9), ('LV_004', 4, 3, 12), ('LV_005', 5, 4, 16);

-- History: story entries unlocked by the story progress, the bestiary of the field's enemies (Id = MasterEnemy Id)
INSERT INTO MasterStoryInfo (Id, ImageStory, Story, Progress, Zone) VALUES
 ('STORY_0001', 'story_01', 'STORYTEXT_0001', 0, 1),
 ('STORY_0002', 'story_02', 'STORYTEXT_0002', 10, 1),
 ('STORY_0003', 'story_03', 'STORYTEXT_0003', 20, 2);
INSERT INTO MasterHistoryEnemy (Id, EnemyLocation, Name, Description, Image) VALUES
 ('EBT_0601', 'REGIONNAME_1100_FirstRegion,REGIONNAME_1100_Village', 'HISTNAME_EBT_0601', 'HISTDESC_EBT_0601', 'img_enemy_0601'),
 ('EBT_0602', 'REGIONNAME_1200_Port', 'HISTNAME_EBT_0602', 'HISTDESC_EBT_0602', 'img_enemy_0602');

-- Sounds of the camp, items and teleport
INSERT OR IGNORE INTO MasterSFX (Id, File, Volume, Loop, ThreeD) VALUES
 ('SFX_CAMP_OPEN', 'Sound/SFX/camp_open', 1.0, 0, 0),
 ('SFX_CAMP_CLOSE', 'Sound/SFX/camp_close', 1.0, 0, 0),
 ('SFX_WPCURSOR', 'Sound/SFX/wp_cursor', 1.0, 0, 0),
 ('SFX_WPEQUIPT', 'Sound/SFX/wp_equip', 1.0, 0, 0),
 ('SFX_ITEMEQUIP', 'Sound/SFX/item_equip', 1.0, 0, 0),
 ('SFX_HP_HEAL', 'Sound/SFX/hp_heal', 1.0, 0, 0),
 ('SFX_STA_HEAL', 'Sound/SFX/sta_heal', 1.0, 0, 0),
 ('SFX_STAT_HEAL', 'Sound/SFX/stat_heal', 1.0, 0, 0),
 ('SFX_HP_UP', 'Sound/SFX/hp_up', 1.0, 0, 0),
 ('SFX_GOKEN_SE_BUFF_1', 'Sound/SFX/buff', 1.0, 0, 0),
 ('SFX_SWITCH_PALLET', 'Sound/SFX/switch_pallet', 1.0, 0, 0),
 ('SFX_TELEPORT_RIDE', 'Sound/SFX/teleport_ride', 1.0, 0, 0),
 ('SFX_TELEPORT_GETOFF', 'Sound/SFX/teleport_getoff', 1.0, 0, 0),
 ('SFX_CURSOR', 'Sound/SFX/cursor', 1.0, 0, 0);

-- Texts (JP, EN)
INSERT OR IGNORE INTO MasterCommonMessage (Id, JP, EN) VALUES
 ('ITEMNAME_0001', '回復薬', 'Potion'), ('ITEMDESC_0001', 'HPを30%回復する。', 'Restores 30% of HP.'),
 ('ITEMNAME_0002', '強壮薬', 'Tonic'), ('ITEMDESC_0002', 'スタミナを50%回復する。', 'Restores 50% of stamina.'),
 ('ITEMNAME_0003', '剛力の秘薬', 'Power Elixir'), ('ITEMDESC_0003', '60秒間、攻撃力が20%上がる。', 'Raises attack by 20% for 60 s.'),
 ('ITEMNAME_0004', '守護の秘薬', 'Guard Elixir'), ('ITEMDESC_0004', '60秒間、防御力15%と最大HP10%が上がる。', 'Raises defence by 15% and max HP by 10% for 60 s.'),
 ('ITEMNAME_0005', '目覚めの鈴', 'Waking Bell'), ('ITEMDESC_0005', '30秒間、睡眠を防ぐ。', 'Prevents sleep for 30 s.'),
 ('ITEMNAME_0006', '旅人の羽', 'Traveller''s Feather'), ('ITEMDESC_0006', '訪れた地へ飛んで戻る。', 'Flies you back to a place you have visited.'),
 ('ITEMNAME_0901', '忘却の墨', 'Ink of Oblivion'), ('ITEMDESC_0901', 'ひとつの刺青の系統を消す。', 'Clears one tattoo tree.'),
 ('ITEMNAME_0902', '白紙の墨', 'Blank Ink'), ('ITEMDESC_0902', 'すべての刺青を消す。', 'Clears every tattoo.'),
 ('MATNAME_0001', '鉄鉱石', 'Iron Ore'), ('MATDESC_0001', '鍛冶に使う鉱石。', 'Ore for the smith.'),
 ('MATNAME_0002', '狼の牙', 'Wolf Fang'), ('MATDESC_0002', '鋭い牙。', 'A sharp fang.'),
 ('MATNAME_0003', '竜の鱗', 'Dragon Scale'), ('MATDESC_0003', '硬く輝く鱗。', 'A hard, shining scale.'),
 ('INKNAME_0001', '紅の墨', 'Crimson Ink'), ('INKDESC_0001', '攻撃力+5%', 'Attack +5%'),
 ('INKNAME_0002', '翠の墨', 'Jade Ink'), ('INKDESC_0002', '最大HP+10%', 'Max HP +10%'),
 ('INKNAME_0003', '金の墨', 'Golden Ink'), ('INKDESC_0003', '刀の溜め攻撃+15%', 'Katana power attack +15%'),
 ('WPLNAME_0101', '刀', 'Katana'), ('WPLDESC_0101', '素早い片刃の剣。', 'A swift single-edged blade.'),
 ('WPLNAME_0102', '刀・弐', 'Katana II'), ('WPLDESC_0102', '鍛え直した刀。', 'A reforged katana.'),
 ('WPLNAME_0103', '刀・参', 'Katana III'), ('WPLDESC_0103', '名工の刀。', 'A master''s katana.'),
 ('WPLNAME_0104', '刀・極', 'Katana IV'), ('WPLDESC_0104', '極めた刀。', 'The perfected katana.'),
 ('WPLNAME_0201', '大剣', 'Great Sword'), ('WPLDESC_0201', '重い両手剣。', 'A heavy two-handed sword.'),
 ('WPLNAME_0202', '大剣・弐', 'Great Sword II'), ('WPLDESC_0202', '鍛え直した大剣。', 'A reforged great sword.'),
 ('WPLNAME_0203', '大剣・参', 'Great Sword III'), ('WPLDESC_0203', '名工の大剣。', 'A master''s great sword.'),
 ('WPLNAME_0204', '大剣・極', 'Great Sword IV'), ('WPLDESC_0204', '極めた大剣。', 'The perfected great sword.'),
 ('WPLNAME_0301', '短剣', 'Dagger'), ('WPLDESC_0301', '軽い短剣。', 'A light dagger.'),
 ('WPLNAME_0302', '短剣・弐', 'Dagger II'), ('WPLDESC_0302', '鍛え直した短剣。', 'A reforged dagger.'),
 ('WPLNAME_0303', '短剣・参', 'Dagger III'), ('WPLDESC_0303', '名工の短剣。', 'A master''s dagger.'),
 ('WPLNAME_0304', '短剣・極', 'Dagger IV'), ('WPLDESC_0304', '極めた短剣。', 'The perfected dagger.'),
 ('WPLNAME_0401', '双斧', 'Twin Axes'), ('WPLDESC_0401', '二振りの斧。', 'A pair of axes.'),
 ('WPLNAME_0402', '双斧・弐', 'Twin Axes II'), ('WPLDESC_0402', '鍛え直した双斧。', 'Reforged twin axes.'),
 ('WPLNAME_0403', '双斧・参', 'Twin Axes III'), ('WPLDESC_0403', '名工の双斧。', 'A master''s twin axes.'),
 ('WPLNAME_0404', '双斧・極', 'Twin Axes IV'), ('WPLDESC_0404', '極めた双斧。', 'The perfected twin axes.'),
 ('WPLNAME_0501', '盾剣', 'Shield Sword'), ('WPLDESC_0501', '盾と剣。', 'A sword with a shield.'),
 ('WPLNAME_0502', '盾剣・弐', 'Shield Sword II'), ('WPLDESC_0502', '鍛え直した盾剣。', 'A reforged shield sword.'),
 ('WPLNAME_0503', '盾剣・参', 'Shield Sword III'), ('WPLDESC_0503', '名工の盾剣。', 'A master''s shield sword.'),
 ('WPLNAME_0504', '盾剣・極', 'Shield Sword IV'), ('WPLDESC_0504', '極めた盾剣。', 'The perfected shield sword.'),
 ('REGIONNAME_1100_FirstRegion', 'はじまりの草原', 'First Meadow'),
 ('REGIONNAME_1100_Village', '風見の村', 'Windvane Village'),
 ('REGIONNAME_1200_Port', '霧の港', 'Misty Port'),
 ('ATBDESC_0001', '刀の攻撃力+5%', 'Katana attack +5%'), ('ATBDESC_0002', '刀の防御力+5%、防御力+5%', 'Katana defence +5%, defence +5%'),
 ('ATBDESC_0003', '墨の枠', 'Ink slot'),
 ('ATBDESC_0011', '大剣の攻撃力+5%', 'Great sword attack +5%'), ('ATBDESC_0012', '最大HP+10%', 'Max HP +10%'),
 ('ATBDESC_0021', '短剣の攻撃力+5%', 'Dagger attack +5%'), ('ATBDESC_0022', '最大スタミナ+10%', 'Max stamina +10%'),
 ('ATBDESC_0031', '双斧の攻撃力+5%', 'Twin axes attack +5%'), ('ATBDESC_0032', '攻撃力+20%', 'Attack +20%'),
 ('ATBDESC_0041', '盾剣の防御力+10%', 'Shield sword defence +10%'), ('ATBDESC_0042', '獲得ゴールド+10%', 'Gold +10%'),
 ('ATBDESC_0051', '墨の枠・経験値+10%', 'Ink slot, EXP +10%'), ('ATBDESC_0052', '墨の枠', 'Ink slot'),
 ('KATANA_ATK', '刀 攻撃力', 'Katana ATK'), ('KATANA_DEF', '刀 防御力', 'Katana DEF'), ('KATANA_HP', '刀 HP', 'Katana HP'),
 ('KATANA_ST', '刀 スタミナ', 'Katana ST'), ('KATANA_POWER_ATK', '刀 溜め攻撃', 'Katana power'), ('KATANA_GAUGE', '刀 ゲージ', 'Katana gauge'),
 ('GREATSWORD_ATK', '大剣 攻撃力', 'Great sword ATK'), ('GREATSWORD_DEF', '大剣 防御力', 'Great sword DEF'), ('GREATSWORD_HP', '大剣 HP', 'Great sword HP'),
 ('GREATSWORD_ST', '大剣 スタミナ', 'Great sword ST'), ('GREATSWORD_POWER_ATK', '大剣 溜め攻撃', 'Great sword power'), ('GREATSWORD_GAUGE', '大剣 ゲージ', 'Great sword gauge'),
 ('DAGGER_ATK', '短剣 攻撃力', 'Dagger ATK'), ('DAGGER_DEF', '短剣 防御力', 'Dagger DEF'), ('DAGGER_HP', '短剣 HP', 'Dagger HP'),
 ('DAGGER_ST', '短剣 スタミナ', 'Dagger ST'), ('DAGGER_POWER_ATK', '短剣 溜め攻撃', 'Dagger power'), ('DAGGER_GAUGE', '短剣 ゲージ', 'Dagger gauge'),
 ('TWINAXE_ATK', '双斧 攻撃力', 'Twin axes ATK'), ('TWINAXE_DEF', '双斧 防御力', 'Twin axes DEF'), ('TWINAXE_HP', '双斧 HP', 'Twin axes HP'),
 ('TWINAXE_ST', '双斧 スタミナ', 'Twin axes ST'), ('TWINAXE_POWER_ATK', '双斧 溜め攻撃', 'Twin axes power'), ('TWINAXE_GAUGE', '双斧 ゲージ', 'Twin axes gauge'),
 ('SHIELDSWORD_ATK', '盾剣 攻撃力', 'Shield sword ATK'), ('SHIELDSWORD_DEF', '盾剣 防御力', 'Shield sword DEF'), ('SHIELDSWORD_HP', '盾剣 HP', 'Shield sword HP'),
 ('SHIELDSWORD_ST', '盾剣 スタミナ', 'Shield sword ST'), ('SHIELDSWORD_POWER_ATK', '盾剣 溜め攻撃', 'Shield sword power'), ('SHIELDSWORD_GAUGE', '盾剣 ゲージ', 'Shield sword gauge'),
 ('STORY_0001', '旅立ち', 'Departure'), ('STORYTEXT_0001', '{PLAYER}は草原で目を覚ました。', '{PLAYER} woke up in the meadow.'),
 ('STORY_0002', '風見の村', 'The Village'), ('STORYTEXT_0002', '{PLAYER}は村にたどり着いた。', '{PLAYER} reached the village.'),
 ('STORY_0003', '霧の港', 'The Port'), ('STORYTEXT_0003', '{PLAYER}は港へ向かった。', '{PLAYER} set out for the port.'),
 ('HISTNAME_EBT_0601', '草原のスライム', 'Meadow Slime'), ('HISTDESC_EBT_0601', '草原に棲む小さなスライム。', 'A small slime of the meadow.'),
 ('HISTNAME_EBT_0602', '草原の狼', 'Meadow Wolf'), ('HISTDESC_EBT_0602', '群れで狩る狼。', 'A wolf that hunts in packs.'),
 ('TXT_TATTOO', '刺青', 'Tattoo'),
 ('TXT_USE', '使う', 'Use'), ('TXT_EQUIP', '装備する', 'Equip'), ('TXT_UNEQUIP', '外す', 'Unequip'),
 ('TXT_CANCEL', 'キャンセル', 'Cancel'), ('TXT_YES', 'はい', 'Yes'), ('TXT_NO', 'いいえ', 'No'),
 ('TXT_REPLACETHISITEM', 'このアイテムと入れ替えますか？', 'Replace this item?'),
 ('TXT_INVENTORYFULL', '持ち物がいっぱいです。', 'Your bag is full.'),
 ('TXT_ADDITEMTOINVENTORY', '持ち物に移しますか？', 'Move to your bag?'),
 ('TXT_ADDITEMTOSTORAGE', '倉庫に預けますか？', 'Put in storage?'),
 ('TXT_INKSLOT', '墨の枠', 'Ink slot'),
 ('TXT_QUITGAME', 'タイトルに戻りますか？', 'Return to the title?'),
 ('TXT_INCOMBAT_TELEPORT', '戦闘中は使えません。', 'You cannot use this in combat.'),
 ('TXT_INHOUSE_TELEPORT', '屋内では使えません。', 'You cannot use this indoors.'),
 ('FOOTER_SELECTWEAPON', '武器選択', 'Select weapon'),
 ('FOOTER_MOVE', '移動', 'Move'),
 ('FOOTER_ITEMLIST', '持ち物', 'Bag'),
 ('FOOTER_STORAGELIST', '倉庫', 'Storage'),
 ('FOOTER_CHANGEATTRIBUTE', '系統切替', 'Change tree'),
 ('FOOTER_SHOWHIDEINFO', '情報表示', 'Show info');
