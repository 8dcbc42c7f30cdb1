-- Rows the saves read: the save dialog's and quit popups' texts, and a save point on map_1100.
INSERT OR IGNORE INTO MasterCommonMessage (Id, JP, EN) VALUES
 ('TXT_AUTO', 'オート', 'Auto'),
 ('TXT_OVERRIDESAVE', 'このデータに上書きしますか？', 'Overwrite this save?'),
 ('TXT_YES', 'はい', 'Yes'),
 ('TXT_NO', 'いいえ', 'No'),
 ('TXT_QUITGAME', 'タイトルに戻りますか？', 'Return to the title?');
INSERT INTO MasterSavePoint (Id, ColliderType, CenterX, CenterY, CenterZ, SizeX, SizeY, SizeZ, Radius) VALUES
 ('SAP_1100_01', 2, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 2.0);
INSERT INTO MasterSpawnPoint (Id, MapId, ObjectId, PosX, PosY, PosZ, RotY, PointType) VALUES
 ('SP_1100_SAVE01', 'map_1100', 'SAP_1100_01', 16.0, 0.0, 20.0, 0.0, 4);
