-- Rows of the NPC services: the four shops (ShopID SHOP_001-004) with their menus and Lua scripts
-- (event/<Script>.luac), the stock of the item and ink shops, the inn's prices, rewards and stamps, and the texts
-- and sounds of the shop screens. Items, materials, inks, weapon levels and the tattoo trees are in 40-camp.sql;
-- the shop's own goods are ITEM_05xx/MAT_05xx. OR IGNORE: rows whose Id the game's code fixes may stand in
-- another file too.

-- Shops: the script's Select(index) gets the 1-based position in MenuItem. STAMP_CARD stands last: UIShop drops
-- it once every inn reward is claimed, and the entries before it keep their index.
INSERT INTO MasterShop (Id, Script, MenuItem, OpenShop, QuitShop) VALUES
 ('SHOP_001', 'SHOP_BLACKSMITH', 'SHOP_MENU_STRENGTHEN,SHOP_MENU_QUIT', 'SHOP_SMITH_OPEN', 'SHOP_SMITH_QUIT'),
 ('SHOP_002', 'SHOP_ITEM', 'SHOP_MENU_BUY,SHOP_MENU_SELL,SHOP_MENU_REPURCHASE,SHOP_MENU_QUIT', 'SHOP_ITEM_OPEN', 'SHOP_ITEM_QUIT'),
 ('SHOP_003', 'SHOP_INN', 'INN_MENU_REST,SHOP_MENU_QUIT,STAMP_CARD', 'SHOP_INN_OPEN', 'SHOP_INN_QUIT'),
 ('SHOP_004', 'SHOP_TATTOO', 'SHOP_MENU_TATTOO_EDIT,SHOP_MENU_BUY_INK,SHOP_MENU_QUIT', 'SHOP_TATTOO_OPEN', 'SHOP_TATTOO_QUIT');

-- The shopkeepers on map_1100 near the start point (10, 20), each talking with its shop's NPC script (the
-- blacksmith NPC_0601 stands in 80-story.sql), placed out of the elder's reach and clear of the map exits: the
-- merchant four steps south, the innkeeper four west, the tattooist north-west of the innkeeper.
INSERT INTO MasterNPC (Id, ReactionRange, Script, Prefab, Description, Image) VALUES
 ('NPC_0501', 2.5, 'NPC_MERCHANT', 'cn_NpcView', 'Merchant', ''),
 ('NPC_0502', 2.5, 'NPC_INN', 'cn_NpcView', 'Innkeeper', ''),
 ('NPC_0503', 2.5, 'NPC_TATTOOIST', 'cn_NpcView', 'Tattooist', '');
INSERT INTO MasterSpawnPoint (Id, MapId, ObjectId, PosX, PosY, PosZ, RotY, PointType) VALUES
 ('SP_1100_NPC_0501', 'map_1100', 'NPC_0501', 10.0, 0.0, 14.0, 0.0, 5),
 ('SP_1100_NPC_0502', 'map_1100', 'NPC_0502', 6.0, 0.0, 20.0, 90.0, 5),
 ('SP_1100_NPC_0503', 'map_1100', 'NPC_0503', 5.0, 0.0, 24.0, 90.0, 5);

-- Goods of the merchant (NPCSHOP_0001; with the immunity items of 60-field.sql) and the tattooist (NPCTATTOO_0001). MasterNPCShopData.Type: 0 item, 1 material;
-- an item row of 99 or more refills when the shop closes (ItemShopData.CanReset).
INSERT INTO MasterNPCShop (Id, ListItem, Description) VALUES
 ('NPCSHOP_0001', 'NSD_0501,NSD_0502,NSD_0503,NSD_0504,NSD_0505,NSD_0506,NSD_0507', 'Merchant'),
 ('NPCTATTOO_0001', 'NSD_0511,NSD_0512', 'Tattooist');
INSERT INTO MasterNPCShopData (Id, ItemId, Amount, Type) VALUES
 ('NSD_0501', 'ITEM_0501', 99, 0),
 ('NSD_0502', 'ITEM_0502', 3, 0),
 ('NSD_0503', 'MAT_0501', 10, 1),
 ('NSD_0504', 'MAT_0502', 2, 1),
 ('NSD_0505', 'ITEM_0607', 5, 0),
 ('NSD_0506', 'ITEM_0608', 5, 0),
 ('NSD_0507', 'ITEM_0609', 5, 0),
 ('NSD_0511', 'INK_0001', 1, 0),
 ('NSD_0512', 'INK_0002', 1, 0);
INSERT OR IGNORE INTO MasterItem (Id, Prefab, Name, Icon, HP, Stamina, Gold, BuyPrice, SellPrice, EXP, Description, TypeName, DropSource, DropLocation, AutoConsume, MaxOwn, MaxHPBonus, MaxStaminaBonus, ATK, DEF, BadStatus, EffectDuration, Immune, EffectPrefab, IsTeleport, CanSell, CanEquip) VALUES
 ('ITEM_0501', '', 'ITEMNAME_0501', 'item_herb', 20, 0, 0, 30, 12, 0, 'ITEMDESC_0501', '', '', '', 0, 5, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1),
 ('ITEM_0502', '', 'ITEMNAME_0502', 'item_whetstone', 0, 0, 0, 100, 40, 0, 'ITEMDESC_0502', '', '', '', 0, 5, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0),
 ('ITEM_0503', '', 'ITEMNAME_0503', 'item_innkey', 0, 0, 0, 0, 0, 0, 'ITEMDESC_0503', '', '', '', 0, 5, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0),
 ('ITEM_0301', '', 'ITEMNAME_0301', 'item_vitality', 0, 0, 0, 0, 0, 0, 'ITEMDESC_0301', '', '', '', 0, 5, 20, 0, 0, 0, 0, 300, 0, 0, 0, 0, 0),
 ('ITEM_0201', '', 'ITEMNAME_0201', 'item_endurance', 0, 0, 0, 0, 0, 0, 'ITEMDESC_0201', '', '', '', 0, 5, 0, 20, 0, 0, 0, 300, 0, 0, 0, 0, 0);
INSERT OR IGNORE INTO MasterMaterial (Id, Name, Icon, BuyPrice, Description, MaxOwn, TypeName, SellPrice, DropSource, DropLocation, CanSell) VALUES
 ('MAT_0501', 'MATNAME_0501', 'mat_coal', 20, 'MATDESC_0501', 99, '', 8, '', '', 1),
 ('MAT_0502', 'MATNAME_0502', 'mat_silver', 90, 'MATDESC_0502', 99, '', 35, '', '', 1);

-- The inn (ShopUI INN_001): prices of the normal and the VIP room, the rewards of a full stamp card in order
INSERT INTO MasterInnPrice (Id, Cost_Normal, Cost_Vip) VALUES
 ('INN_001', 50, 200),
 ('INN_002', 80, 300);
INSERT INTO MasterInnReward (Id, RewardId) VALUES
 ('INN_001', 'IRW_0501,IRW_0502'),
 ('INN_002', 'IRW_0503');
INSERT INTO MasterInnRewardData (Id, ItemId, Amount) VALUES
 ('IRW_0501', 'ITEM_0501', 2),
 ('IRW_0502', 'ITEM_0503', 1),
 ('IRW_0503', 'ITEM_0502', 1);
-- Stamps of the card: UIStamp shows the Id as a Roman numeral ("1"-"10")
INSERT INTO MasterStampData (Id, ImgSrc) VALUES
 ('1', 'stamp_1'), ('2', 'stamp_2'), ('3', 'stamp_3');

-- Sounds of the shops
INSERT OR IGNORE INTO MasterSFX (Id, File, Volume, Loop, ThreeD) VALUES
 ('SFX_COIN', 'Sound/SFX/coin', 1.0, 0, 0),
 ('SFX_WAKEUP', 'Sound/SFX/wakeup', 1.0, 0, 0),
 ('SFX_WPSTRENGTHEN', 'Sound/SFX/wp_strengthen', 1.0, 0, 0),
 ('SFX_ADD_TATTOO', 'Sound/SFX/add_tattoo', 1.0, 0, 0),
 ('SFX_UNDO_TATTOO', 'Sound/SFX/undo_tattoo', 1.0, 0, 0),
 ('SFX_CURSOR', 'Sound/SFX/cursor', 1.0, 0, 0),
 ('SFX_CANCEL', 'Sound/SFX/cancel', 1.0, 0, 0);

-- Texts (JP, EN). The NPC lines are longer than 15 characters: UIShop.BackMenuShop takes a shorter one for an Id.
INSERT OR IGNORE INTO MasterCommonMessage (Id, JP, EN) VALUES
 ('SHOP_MENU_BUY', '買う', 'Buy'), ('SHOP_MENU_SELL', '売る', 'Sell'), ('SHOP_MENU_REPURCHASE', '買い戻す', 'Buy back'),
 ('SHOP_MENU_QUIT', '立ち去る', 'Leave'), ('SHOP_MENU_STRENGTHEN', '鍛える', 'Strengthen'),
 ('SHOP_MENU_TATTOO_EDIT', '刺青を彫る', 'Tattoos'), ('SHOP_MENU_BUY_INK', '墨を買う', 'Buy ink'),
 ('INN_MENU_REST', '泊まる', 'Stay the night'), ('STAMP_CARD', 'スタンプカード', 'Stamp card'),
 ('INN_ROOM_NORMAL', '普通の部屋', 'Common room'), ('INN_ROOM_VIP', '特別室', 'Best room'), ('INN_STAY', '泊まる', 'Stay'),
 ('INN_CANCEL', 'やめる', 'Cancel'),
 ('SHOP_SMITH_OPEN', 'いらっしゃい。武器を鍛えていくかい？', 'Welcome. Shall I temper your weapons?'),
 ('SHOP_SMITH_QUIT', 'またいつでも来てくれ。', 'Come back any time, friend.'),
 ('SHOP_ITEM_OPEN', 'いらっしゃいませ。何をお探しですか？', 'Welcome! What are you looking for today?'),
 ('SHOP_ITEM_QUIT', 'ありがとうございました。', 'Thank you, come again soon!'),
 ('SHOP_INN_OPEN', 'ようこそ。お泊まりになりますか？', 'Welcome, traveller. Will you stay the night?'),
 ('SHOP_INN_QUIT', 'お気をつけていってらっしゃい。', 'Safe travels, and come back soon.'),
 ('SHOP_TATTOO_OPEN', '彫り物かい？それとも墨かい？', 'A tattoo, or some ink for one?'),
 ('SHOP_TATTOO_QUIT', 'またおいで。墨は逃げないよ。', 'Come again. The ink will wait for you.'),
 ('INN_CHOOSE_ROOM', 'どちらのお部屋になさいますか？', 'Which room would you like tonight?'),
 ('INN_PRICE_NORMAL', '普通の部屋は一泊{0}ゴールドです。', 'The common room is {0} gold a night.'),
 ('INN_PRICE_VIP', '特別室は一泊{0}ゴールドです。', 'The best room is {0} gold a night.'),
 ('NOT_ENOUGH_GOLD_MSG', 'お金が足りないようですね。', 'I am afraid you do not have enough gold.'),
 ('INN_POPUP_TITTLE_NORMAL', '普通の部屋', 'Common room'), ('INN_POPUP_TITTLE_VIP', '特別室', 'Best room'),
 ('TXT_RECOVERHPSP', 'HPとSPが回復した。', 'HP and SP recovered.'),
 ('TXT_RECOVERHPSPFAST', 'HPとSPが回復し、力がみなぎる。', 'HP and SP recovered; you feel strong.'),
 ('TXT_YES', 'はい', 'Yes'), ('TXT_NO', 'いいえ', 'No'),
 ('TXT_PURCHASE_ITEM', '{1}を{0}個、{2}ゴールドで買いますか？', 'Buy {0} {1} for {2} gold?'),
 ('TXT_PURCHASECOMPLETE', 'お買い上げありがとうございます。', 'Thank you for your purchase.'),
 ('TXT_NOTENOUGHGOLD', 'ゴールドが足りません。', 'Not enough gold.'),
 ('TXT_SELLCONFIRM', '{1}を{0}個、{2}ゴールドで売りますか？', 'Sell {0} {1} for {2} gold?'),
 ('TXT_SOLD', '売却しました。', 'Sold.'),
 ('TXT_EVOLUTIONWEAPON', 'この武器を鍛えますか？', 'Strengthen this weapon?'),
 ('TXT_PURCHASE_INK', 'この墨を買いますか？', 'Buy this ink?'),
 ('TXT_INKSLOT', '墨の枠', 'Ink slot'),
 ('TXT_NOTENOUGHTPOINT', '刺青ポイントが足りません。', 'Not enough tattoo points.'),
 ('TXT_TATTOOBEFORENOTOPEN', '前の刺青が彫られていません。', 'The tattoo before it is not open.'),
 ('TXT_NOTENOUGHTINK', '墨を持っていません。', 'You have no ink.'),
 ('TXT_REMOVEINK', '墨を外しますか？', 'Remove the ink?'),
 ('TXT_RESETTHISTREE', 'この系統を消しますか？', 'Clear this tree?'),
 ('TXT_RESETALL', 'すべての刺青を消しますか？', 'Clear every tattoo?'),
 ('TXT_NOTENOUGHTITEMTORESET', '消すための墨がありません。', 'You have nothing to clear them with.'),
 ('ITEMNAME_0501', '薬草', 'Herb'), ('ITEMDESC_0501', 'HPを少し回復する。', 'Restores a little HP.'),
 ('ITEMNAME_0502', '砥石', 'Whetstone'), ('ITEMDESC_0502', '刃を研ぐ石。', 'A stone to hone a blade.'),
 ('ITEMNAME_0503', '宿の鍵', 'Inn Key'), ('ITEMDESC_0503', 'スタンプカードの景品。', 'A stamp card prize.'),
 ('ITEMNAME_0301', '活力', 'Vitality'), ('ITEMDESC_0301', '最大HPが上がる。', 'Raises max HP.'),
 ('ITEMNAME_0201', '持久', 'Endurance'), ('ITEMDESC_0201', '最大スタミナが上がる。', 'Raises max stamina.'),
 ('MATNAME_0501', '石炭', 'Coal'), ('MATDESC_0501', '炉にくべる石炭。', 'Coal for the forge.'),
 ('MATNAME_0502', '銀塊', 'Silver'), ('MATDESC_0502', '輝く銀の塊。', 'A bar of shining silver.'),
 ('FOOTER_CONFIRM', '決定', 'Confirm'), ('FOOTER_CANCEL', 'キャンセル', 'Cancel'), ('FOOTER_SELECT', '選択', 'Select'),
 ('FOOTER_BACK', '戻る', 'Back'), ('FOOTER_BUY', '買う', 'Buy'), ('FOOTER_SELL', '売る', 'Sell'),
 ('FOOTER_BUYQUANTITY', '数量', 'Quantity'), ('FOOTER_SALEQUANTITY', '数量', 'Quantity'),
 ('FOOTER_CHANGECATEGORY', '分類切替', 'Category'), ('FOOTER_ENHANCE', '鍛える', 'Strengthen'),
 ('FOOTER_CHANGEATTRIBUTE', '系統切替', 'Change tree'), ('FOOTER_SHOWHIDEINFO', '情報表示', 'Show info'),
 ('FOOTER_RESETATTRIBUTE', '系統を消す', 'Clear tree'), ('FOOTER_RESETALL', 'すべて消す', 'Clear all');
