-- Rows of the story jobs: main events, NPCs and their spawn points on map_1100, a sub-quest pair,
-- event messages, tutorials and their texts. TriggerType holds EventTriggerType's numbers:
-- 0 NULL (an NPC talks with its own script), 1 DIE, 2 ACTION, 3 ENTER, 5 GROUP_CLEAR, 6 DESTROY.
-- NPCs: the elder beside the start point, the guide of the opening (far from it), a wanderer met in the sub-quests.
INSERT INTO MasterNPC (Id, ReactionRange, Script, Prefab, Description, Image) VALUES
 ('NPC_9001', 3.0, 'LUA_NPC_9001', 'cn_NpcView', 'Village elder', ''),
 ('NPC_9002', 3.0, 'LUA_NPC_9002', 'cn_NpcView', 'Guide', ''),
 ('NPC_9003', 3.0, 'LUA_NPC_9003', 'cn_NpcView', 'Wanderer', '');
INSERT INTO MasterSpawnPoint (Id, MapId, ObjectId, PosX, PosY, PosZ, RotY, PointType) VALUES
 ('SP_1100_NPC_9001', 'map_1100', 'NPC_9001', 12.0, 0.0, 20.0, 270.0, 5),
 ('SP_1100_NPC_9002', 'map_1100', 'NPC_9002', -20.0, 0.0, 20.0, 90.0, 5),
 ('SP_1100_NPC_9003', 'map_1100', 'NPC_9003', 30.0, 0.0, 0.0, 0.0, 5);
-- The blacksmith (an Id the code names: his first talk shows the blacksmith tutorial before his shop's script).
INSERT OR IGNORE INTO MasterNPC (Id, ReactionRange, Script, Prefab, Description, Image) VALUES
 ('NPC_0601', 3.0, 'NPC_SMITH', 'cn_NpcView', 'Blacksmith', '');
INSERT INTO MasterSpawnPoint (Id, MapId, ObjectId, PosX, PosY, PosZ, RotY, PointType) VALUES
 ('SP_1100_NPC_0601', 'map_1100', 'NPC_0601', 0.0, 0.0, 30.0, 180.0, 5);
-- Main events: the opening at progress 0 (ENTER: it starts when the events are scanned after a new game),
-- the elder's request (ACTION: press Interaction beside him; it brings the whip boss EGR_0790), the boss's end (DIE
-- of her dragon form EBT_0791, which comes out of her when she is worn down: it brings the one-time group EGR_0602).
INSERT INTO MasterGameEvent (Id, StartProgress, EndProgress, LuaScript, TriggerType, BaseObjectId) VALUES
 ('8000', 0, 1, 'MQEVT_8000', 3, 'NPC_9002'),
 ('8001', 1, 2, 'MQEVT_8001', 2, 'NPC_9001'),
 ('8002', 2, 3, 'MQEVT_8002', 1, 'EBT_0791');
-- Then the field's one-time slime group cleared (GROUP_CLEAR on EGR_0602), then the pot broken (DESTROY on GMK_0601).
INSERT INTO MasterGameEvent (Id, StartProgress, EndProgress, LuaScript, TriggerType, BaseObjectId) VALUES
 ('8003', 3, 4, 'MQEVT_8003', 5, 'EGR_0602'),
 ('8004', 4, 5, 'MQEVT_8004', 6, 'GMK_0601');
-- Sub-quests from progress 2, both asking for the elder: the wanderer's (the elder sends the player to the
-- wanderer) and the elder's own, which gets the elder only once the wanderer's quest has let him go.
INSERT INTO MasterSubGameEvent (Id, SubQuestId, StartProgress, EndProgress, MinProgress, MaxProgress, LuaScript, TriggerType, BaseObjectId) VALUES
 ('9101', 'SQ_9001', 0, 1, 2, 9, 'SQEVT_9101', 2, 'NPC_9001'),
 ('9102', 'SQ_9001', 1, 2, 2, 9, 'SQEVT_9102', 2, 'NPC_9003'),
 ('9201', 'SQ_9002', 0, 1, 2, 9, 'SQEVT_9201', 2, 'NPC_9001');
INSERT INTO MasterMainEventMessage (Id, NPC_Id, Image, JP, EN) VALUES
 ('MQ_8000_01', 'NPC_9002', '', 'やっと目が覚めたか。', 'At last, you are awake.'),
 ('MQ_8000_02', 'NPC_9002', '', '名前を聞かせてくれ。', 'Tell me your name.'),
 ('MQ_8000_03', 'NPC_9002', '', 'よろしく、{PLAYER}。', 'Welcome, {PLAYER}.'),
 ('MQ_8001_01', 'NPC_9001', '', '森に魔物が出た。', 'A beast roams the forest.'),
 ('MQ_8001_02', 'PLAYER', '', '任せてください。', 'Leave it to me.'),
 ('MQ_8002_01', 'NPC_9001', '', 'よくやった、{PLAYER}。', 'Well done, {PLAYER}.'),
 ('MQ_8003_01', 'PLAYER', '', '片付いた。', 'The slimes are gone.'),
 ('MQ_8004_01', 'PLAYER', '', '壺の中に何かある。', 'Something lay in the pot.');
INSERT INTO MasterSubEventMessage (Id, NPC_Id, Progress, Image, JP, EN) VALUES
 ('SQ_9101_01', 'NPC_9001', 0, '', '旅人に会ってくれ。', 'Go and see the wanderer.'),
 ('SQ_9102_01', 'NPC_9003', 1, '', '長老の使いか。', 'So the elder sent you.'),
 ('SQ_9201_01', 'NPC_9001', 0, '', '薬草を探してくれ。', 'Find me some herbs.');
-- Speaker names, the NPCs' own talk, the cut scene subtitle, the dialogue and name entry texts
INSERT OR IGNORE INTO MasterCommonMessage (Id, JP, EN) VALUES
 ('NPC_9001', '長老', 'Elder'),
 ('NPC_9002', '案内人', 'Guide'),
 ('NPC_9003', '旅人', 'Wanderer'),
 ('TXT_NPC_9001_TALK', '今日はいい天気だ。', 'Fine weather today.'),
 ('TXT_NPC_9002_TALK', '東へ行け。', 'Go east.'),
 ('TXT_NPC_9003_TALK', '道に迷った。', 'I am lost.'),
 ('TXT_DRAGON_TEMPLE_UNLOCK_MSG', '竜の神殿の扉が開いた。', 'The dragon temple opens.'),
 ('TXT_SUB_8000_01', '遠い昔、剣が五つに砕けた。', 'Long ago, the sword broke into five.'),
 ('TXT_POPUP_TITTLE_NAMECONFIRM', 'この名前でよろしいですか？', 'Is this name right?'),
 ('TXT_YES', 'はい', 'Yes'),
 ('TXT_NO', 'いいえ', 'No'),
 ('FOOTER_CONFIRM', '決定', 'Confirm'),
 ('FOOTER_BACK', '戻る', 'Back'),
 ('FOOTER_DELETE', '削除', 'Delete'),
 ('FOOTER_SELECT', '選択', 'Select'),
 ('FOOTER_CHANGECATEGORY', 'カテゴリ切替', 'Change category');
-- Tutorials: the shop keepers' paged tutorials (ids the code names) and the texts of the tutorial dialogs
INSERT OR IGNORE INTO MasterTutorial (Id, TutType, IdTutData) VALUES
 ('TUT_0001', 1, 'TUTD_9001,TUTD_9002'),
 ('TUT_0002', 0, 'TUTD_9003');
INSERT INTO MasterTutorialData (Id, ImageTut, Message, TutType) VALUES
 ('TUTD_9001', 'TutorialImages/EN/BlackSmith1', 'TXT_TUT_9001', 1),
 ('TUTD_9002', 'TutorialImages/EN/BlackSmith2', 'TXT_TUT_9002', 1),
 ('TUTD_9003', '', 'TXT_TUT_9003', 0);
INSERT OR IGNORE INTO MasterCommonMessage (Id, JP, EN) VALUES
 ('TXT_TUT_9001', '武器を鍛えよう。', 'Strengthen your weapons.'),
 ('TXT_TUT_9002', '素材が要る。', 'Upgrades need materials.'),
 ('TXT_TUT_9003', '刺青で力を得る。', 'Tattoos grant power.'),
 ('TXT_TUT_TUTORIAL', 'チュートリアル', 'Tutorial'),
 ('IMG_TUT_BLACK_SMITH', 'Tutorial/JP/BlackSmith', 'Tutorial/EN/BlackSmith'),
 ('TXT_TUT_MESSAGE_LEVEL_ENHANCE', '強化レベル', 'Upgrade level'),
 ('TXT_TUT_MESSAGE_CURENT_SWORD', '今の武器', 'Current weapon'),
 ('TXT_TUT_MESSAGE_AFFTER_ENHANCE', '強化後', 'After the upgrade'),
 ('TXT_TUT_MESSAGE_REQUIRE_MATERIAL', '必要な素材', 'Materials needed'),
 ('TXT_TUT_TITLE_BASIC_CONTROL', '基本操作', 'Basic controls'),
 ('TXT_TUT_BASIC_CONTROL_MESSAGE1', '{Move}で移動', '{Move} to move'),
 ('TXT_TUT_BASIC_CONTROL_MESSAGE2', '{Esc}でメニュー', '{Esc} for the menu'),
 ('TXT_TUT_TITLE_CHANGE_WEAPON', '武器の持ち替え', 'Changing weapons'),
 ('TXT_TUT_CHANGE_WEAPON_MESSAGE1', '両手に武器を持てる。', 'Each hand holds a weapon.'),
 ('TXT_TUT_CHANGE_WEAPON_MESSAGE2', '{attack1}で右手', '{attack1} for the right hand'),
 ('TXT_TUT_CHANGE_WEAPON_MESSAGE3', '{attack2}で左手', '{attack2} for the left hand'),
 ('TXT_TUT_TITLE_COMBAT', '戦闘', 'Combat'),
 ('TXT_TUT_NAME_ATTACK', '攻撃', 'Attack'),
 ('TXT_TUT_NAME_DASH', '回避', 'Dash'),
 ('TXT_TUT_NAME_POWERATTACK', '強攻撃', 'Power attack'),
 ('TXT_TUT_MESSAGE_ATTACK', '{attack1}{attack2}で攻撃', '{attack1} {attack2} to attack'),
 ('TXT_TUT_MESSAGE_DASH', '{dash}で回避', '{dash} to dash'),
 ('TXT_TUT_MESSAGE_POWER_ATTACK', '長押しで強攻撃', 'Hold to power attack'),
 ('TXT_TUT_TITLE_STORE', 'お店', 'Shops'),
 ('TXT_TUT_TITLE_GIMMICK', 'しかけ', 'Gimmicks'),
 ('TXT_TUT_TITLE_BAD_STATUS', '状態異常', 'Ailments'),
 ('TXT_TUT_TITLE_ITEM', 'アイテム', 'Items'),
 ('TXT_TUT_ITEM_MESSAGE1', '{UseItem}で使う', '{UseItem} to use'),
 ('TXT_TUT_ITEM_MESSAGE2', '{Tab}で切替', '{Tab} to switch');
INSERT OR IGNORE INTO MasterSFX (Id, File, Volume, Loop, ThreeD) VALUES
 ('SFX_CLOSE_DIALOGUE', 'Sound/SFX/close_dialogue', 1.0, 0, 0),
 ('SFX_EMO_QUESTION', 'Sound/SFX/emo_question', 1.0, 0, 0);
