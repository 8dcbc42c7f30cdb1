-- Rows of the enemy AI and boss jobs: two enemy kinds in a group north of the start (past the treasure
-- chests) and a boss group east of it on map_1100 (the elder's request, event 8001, brings the boss), the boss's
-- dragon form (whose death is event 8002's) and the boss's gold.
INSERT INTO MasterSpawnPoint (Id, MapId, ObjectId, PosX, PosY, PosZ, RotY, PointType) VALUES
 ('SP_0701', 'map_1100', 'EGR_0701', 10.0, 0.0, 56.0, 0.0, 0),
 ('SP_0702', 'map_1100', 'EGR_0790', 50.0, 0.0, 20.0, 0.0, 0);

-- A goblin (rests often, alerts its group, three attacks), a bat (never rests, no alert, two attacks),
-- the whip boss (its own prefab: six attacks, clones, teleport, its change) and its dragon form
INSERT INTO MasterEnemy (Id, AttackRange, AttackRate, RestRate, Prefab, Level, Script, Hp, Damage, ExpDrop, GoldDrop, HPDrop, StaminaDrop,
 SightRange, FieldOfView, Sensitivity, RestDuration, WalkSpeed, RunSpeed, BackPercent, MaxChaseTime, CanAlert, WaitPercent, AttackCount, StareTime,
 MaterialDrop, OutOfStrengMelee, OutOfStrengRange, MeleeAttackRange, weakWeapon, strongWeapon, SizeId, UnlockMapjumpID) VALUES
 ('EBT_0701', 2.0, 1.5, 40, 'ce_EnemyView', 1, '', 80, 12, '', '', '', '',
  10.0, 60.0, 0.5, 2.0, 2.0, 5.0, 25.0, 8.0, 1, 30.0, 3, 2.0, '', 0, 0, 2.0, 'Katana', 'GreatSword', 'S_SMALL', ''),
 ('EBT_0702', 3.0, 2.0, 0, 'ce_EnemyView', 1, '', 50, 8, '', '', '', '',
  14.0, 90.0, 1.0, 1.0, 3.0, 6.0, 10.0, 12.0, 0, 0.0, 2, 1.0, '', 0, 0, 1.5, 'Dagger', 'TwinAxe', 'S_SMALL', ''),
 ('EBT_0790', 4.0, 2.5, 0, 'ce_Revel', 5, '', 300, 30, '', 'EDP_0790', '', '',
  20.0, 120.0, 0.5, 1.0, 3.0, 8.0, 20.0, 30.0, 0, 20.0, 6, 3.0, '', 2.0, 8.0, 3.0, 'ShieldSword', 'Dagger', 'S_BOSS', ''),
 ('EBT_0791', 5.0, 3.0, 0, 'ce_EnemyView', 6, '', 200, 40, '', '', '', '',
  25.0, 150.0, 0.5, 1.0, 3.0, 9.0, 20.0, 30.0, 0, 20.0, 5, 3.0, '', 0, 0, 5.0, 'Katana', 'Dagger', 'S_BOSS', '');
INSERT INTO MasterEnemySetting (Id, EnemyId, Quantity, Level) VALUES
 ('EST_0701', 'EBT_0701', 2, 1),
 ('EST_0702', 'EBT_0702', 1, 1),
 ('EST_0790', 'EBT_0790', 1, 5);
INSERT INTO MasterEnemyGroup (Id, EnemySettingIds, AutoSpawn, Radius, RespawnTime, OneTimes) VALUES
 ('EGR_0701', 'EST_0701,EST_0702', 1, 6.0, 5.0, 0),
 ('EGR_0790', 'EST_0790', 0, 10.0, 0, 1);

-- The boss drops 100 gold as two packs of 50
INSERT INTO MasterItem (Id, Prefab, Name, Icon, HP, Stamina, Gold, BuyPrice, SellPrice, EXP, Description, TypeName, DropSource, DropLocation,
 AutoConsume, MaxOwn, MaxHPBonus, MaxStaminaBonus, ATK, DEF, BadStatus, EffectDuration, Immune, EffectPrefab, IsTeleport, CanSell, CanEquip) VALUES
 ('ITEM_0790', 'Item/gold_CollectibleItem', 'Gold Bag', 'gold', 0, 0, 50, 0, 0, 0, '', 'Gold', '', '', 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO MasterDropData (Id, ItemId, Quantity, Probability) VALUES ('DRD_0790', 'ITEM_0790', 100, 100);
INSERT INTO MasterEnemyDrop (Id, GroupProbability, DropId) VALUES ('EDP_0790', 0, 'DRD_0790');

-- Sounds of an enemy's death (its drops), the boss finish and the whip boss's clones
INSERT OR IGNORE INTO MasterSFX (Id, File, Volume, Loop, ThreeD) VALUES
 ('SFX_PICK_ITEM', 'Sound/SFX/pick_item', 1.0, 0, 0),
 ('SFX_EVT_BOSS_FINISH', 'Sound/SFX/evt_boss_finish', 1.0, 0, 0),
 ('SFX_EBT_9008_SUMMONCLONE_1', 'Sound/SFX/ebt_9008_summonclone_1', 1.0, 0, 0);
