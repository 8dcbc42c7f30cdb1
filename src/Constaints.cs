/*
 * Holds the game's fixed lookup values as static classes grouped by area: tag and scene names,
 * animator parameter names, enemy and NPC parameter keys, localization keys, shop IDs and nav-mesh
 * area tables. Nearly every member is a static readonly field that each class's static initializer
 * sets once, so none of them can appear where C# requires a compile-time constant, such as a case
 * label or an attribute argument. The one const is AnimatorParameter.MAX_STORAGE_ITEM.
 * ColliderTypeName.NAMES and NavMeshLayer's two dictionaries are plain static fields, so every
 * caller shares their contents and can change them at runtime. The using directive supplies
 * Dictionary for NavMeshLayer.
 */
using System.Collections.Generic;

/// <summary>
/// Ordinal string equality is case-sensitive, so "AreaBound" here would not equal "Areabound" or
/// "areabound".
/// </summary>
public static class Tags
{
    public static readonly string PLAYER = "Player";
    public static readonly string ENEMY = "Enemy";
    public static readonly string GIMMICK = "Gimmick";
    public static readonly string NPC = "NPC";
    public static readonly string AREA_BOUND = "AreaBound";
}

public static class UnityScene
{
    public static readonly string START = "Start";
    public static readonly string GAME = "Game";
}

/// <summary>
/// EVENT_ANIM_LAYER holds "Event", while AnimatorParameter.IS_EVENT holds "IsEvent"; the two are
/// separate strings and cannot stand in for each other.
/// </summary>
public static class AnimLayer
{
    public static readonly string EVENT_ANIM_LAYER = "Event";
}

/// <summary>
/// The speeds rise in the order walk 2.5 &lt; run 6.0 &lt; roll 6.35 &lt; climb 7.0, so roll is
/// 0.35 above run. Because these are static readonly floats rather than const, they cannot be used
/// as attribute arguments or default parameter values.
/// </summary>
public static class PlayerParameter
{
    public static readonly float WALK_SPEED = 2.5f;
    public static readonly float RUN_SPEED = 6.0f;
    public static readonly float ROLL_SPEED = 6.35f;
    public static readonly float CLIMB_SPEED = 7.0f;
}

/// <summary>
/// Values run from 0 to 1, with STAND at 0 and RUN at 1. They are not derived from the
/// PlayerParameter speeds: 2.5 / 6.0 is about 0.42, while WALK here is 0.2, so editing a movement
/// speed leaves these unchanged.
/// </summary>
public static class AnimSpeedParameter
{
    public static readonly float STAND = 0.0f;
    public static readonly float WALK = 0.2f;

    public static readonly float RUN = 1.0f;
}

/// <summary>
/// Every field except MAX_STORAGE_ITEM is a string. None of the literals contains a backslash or a
/// quote, so the verbatim (@) and regular forms produce identical strings and the mixed styles have
/// no effect.
/// </summary>
public static class AnimatorParameter
{
    public static readonly string KATANA = @"Katana";
    public static readonly string GREAT_SWORD = @"GreatSword";
    public static readonly string DAGGER = @"Dagger";
    public static readonly string TWIN_AXE = "TwinAxe";
    public static readonly string SHIELD_SWORD = "ShieldSword";
    /// <summary>
    /// The field names run their words together in capitals, while the values keep camel case; for
    /// example, JUMPUPCLOUD holds "JumpUpCloud". Only the values reach the code that reads them.
    /// </summary>
    public static readonly string JUMPUPCLOUD = "JumpUpCloud";
    public static readonly string INIDLECLOUD = "InIdleCloud";
    public static readonly string JUMPDOWNCLOUD = "JumpDownCloud";

    //Combat 

    //Attack
    public static readonly string ATTACK = @"Attack";
    /// <summary>
    /// The attack names run from ATTACK (no number) through ATTACK7, seven fields in all. No field
    /// holds "Attack1", so a name built as "Attack" + 1 matches none of them.
    /// </summary>
    public static readonly string ATTACK2 = @"Attack2";
    public static readonly string ATTACK3 = @"Attack3";
    public static readonly string ATTACK4 = @"Attack4";
    public static readonly string ATTACK5 = @"Attack5";
    public static readonly string ATTACK6 = @"Attack6";
    public static readonly string ATTACK7 = @"Attack7";
    
    public static readonly string IDLE = @"Idle";
    public static readonly string KNEEL_DOWN = @"KneelDown";
    public static readonly string DODGE_ROLL = @"DodgeRoll";

    public static readonly string DASH1 = @"Dash1";

    /// <summary>
    /// AttackX and AttackY are separate names from the numbered Attack series above.
    /// </summary>
    public static readonly string ATTACKX = @"AttackX";
    public static readonly string ATTACKY = @"AttackY";

    public static readonly string POWER_UP = @"PowerUp";

    /// <summary>
    /// The field is named COMBO_COUNT, but its value is "Combo"; anything keyed by this constant
    /// sees "Combo".
    /// </summary>
    public static readonly string COMBO_COUNT = @"Combo";

    //State
    public static readonly string SPEED = @"Speed";

    public static readonly string SPEED_UP = @"SpeedUp";

    /// <summary>
    /// Holds "DashEnd" despite the ROLL_END name, so a search of the values for "Roll" will not
    /// find it.
    /// </summary>
    public static readonly string ROLL_END = @"DashEnd";

    public static readonly string HIT = @"Hit";

    public static readonly string POWER_HIT = @"PowerHit";

    //State
    public static readonly string DIE = @"Die";

    public static readonly string TALK = @"Talk";

    public static readonly string CRY = @"Cry";

    /// <summary>
    /// The value is "Climbing", not "Climb". Likewise, MOUNT below holds "MountDirection" rather
    /// than "Mount".
    /// </summary>
    public static readonly string CLIMB = @"Climbing";

    public static readonly string LOOK = @"Look";

    public static readonly string MOUNT = @"MountDirection";

    //Combat
    public static readonly string BATTLE_READY = @"BattleReady";

    public static readonly string ARM_UP = @"ArmUp";

    //SkillState
    public static readonly string SLEEP_DURATION = @"SleepDuration";
    public static readonly string SLEEP = @"Sleep";
    public static readonly string STUN_DURATION = @"StunDuration";
    public static readonly string STUN = @"Stun";
    /// <summary>
    /// Paralysis has only this duration string, while Sleep and Stun each also have a separate
    /// state string.
    /// </summary>
    public static readonly string PARALYSIS_DURATION = @"ParalysisDuration";


    public static readonly string JUMP = @"Jump";

    public static readonly string SHIELD_ON = @"ShieldOn";

    /// <summary>
    /// These two values start with a lower-case letter, unlike the other strings in this class. An
    /// ordinal comparison treats "isOpened" and "IsOpened" as different.
    /// </summary>
    public static readonly string IS_OPEN = @"isOpened";
    public static readonly string IS_LOOTED = @"isLooted";

    /// <summary>
    /// IS_LOOP holds "Loop" without an Is prefix, while IS_EVENT holds "IsEvent", so the field
    /// prefix does not predict the value.
    /// </summary>
    public static readonly string IS_LOOP = @"Loop";
    public static readonly string IS_EVENT = @"IsEvent";

    public static readonly string IGNORE_DAMAGE_STATE = @"IgnoreDamage";

    /// <summary>
    /// The only const in this file, so its 999 is copied into callers at compile time and may
    /// appear in case labels. GlobalDefine.MAX_STORAGE_AMOUNT is a separate const with the same
    /// value; editing one leaves the other unchanged.
    /// </summary>
    public const int MAX_STORAGE_ITEM = 999;

}

public static class ColliderTypeName
{
    /// <summary>
    /// Index 0 is "NULL", 1 is "BOX" and 2 is "CIRCLE". Any index outside 0 to 2 throws
    /// IndexOutOfRangeException. The field is not readonly, so assigning an element or the array
    /// itself changes it for every reader.
    /// </summary>
    public static string[] NAMES = { "NULL", "BOX", "CIRCLE" };
}

/// <summary>
/// Holds only string keys, no values. WALK_SPEED and RUN_SPEED share names with PlayerParameter's
/// float speeds but hold the strings "WalkSpeed" and "RunSpeed", so the two classes cannot stand in
/// for each other.
/// </summary>
public static class EnemyParameter
{
    public static readonly string SIGHT_RANGE = @"SightRange";

    public static readonly string FOV = @"FieldOfView";

    public static readonly string ATTACK_RANGE = @"AttackRange";

    public static readonly string ATTACK_RATE = @"AttackRate";

    public static readonly string REST_RATE = @"RestRate";

    public static readonly string SENSITIVE = @"Sensitive";

    public static readonly string SEARCH_DURATION = @"SearchDuration";

    public static readonly string SEARCH_TURN_SPEED = @"SearchingTurnSpeed";

    public static readonly string WALK_SPEED = @"WalkSpeed";

    public static readonly string RUN_SPEED = @"RunSpeed";

    public static readonly string REST_TIME = @"RestTime";

    public static readonly string EYE = @"Eye";

    public static readonly string GROUP_CENTER = @"GroupCenter";

    public static readonly string GROUP_RADIUS = @"GroupRadius";

    public static readonly string HAS_TARGET = @"HasTarget";

    public static readonly string CHASE_TIME = @"ChaseTime";

    public static readonly string MAX_CHASE_TIME = @"MaxChaseTime";

    public static readonly string BACK_PERCENT = @"BackPercent";

    public static readonly string IN_COMBAT = @"InCombat";

    public static readonly string WAIT_PERCENT = @"WaitPercent";

    public static readonly string CAN_ALERT = @"CanAlert";

    public static readonly string ATTACK_COUNT = @"AttackCount";

    /// <summary>
    /// The field is STARE_TIME, but the string is "StareTimeMax".
    /// </summary>
    public static readonly string STARE_TIME = @"StareTimeMax";

    /// <summary>
    /// These last three fields use mixed-case names unlike the rest of the class, and two use
    /// regular rather than verbatim literals; the resulting strings are the same either way.
    /// </summary>
    public static readonly string MeleeAttackRange = @"MeleeAttackRange";
    public static readonly string OutOfStrengMelee = "OutOfStrengMelee";
    public static readonly string OutOfStrengRange = "OutOfStrengRange";
}

/// <summary>
/// SENSITIVE holds "Sensitive", the same text as EnemyParameter.SENSITIVE, so the two compare equal
/// even though they are declared separately.
/// </summary>
public static class NPCParameter
{
    public static readonly string SENSITIVE = @"Sensitive";
    public static readonly string TALK_RANGE = @"TalkRange";
}

public static class LuaFunc
{
    public static readonly string SELECT = @"Select";
}

/// <summary>
/// ZERO is the string "0", not the number 0, so it equals only the one-character text "0" and not,
/// for example, "00" or " 0".
/// </summary>
public static class FixedId
{
    public static readonly string ZERO = @"0";
}

public static class NavMeshLayer
{
    /// <summary>
    /// Each value is a single power of two (Walkable 1 = 1&lt;&lt;0, Lava 8 = 1&lt;&lt;3, up to
    /// FootPrint 128 = 1&lt;&lt;7), so values can be combined with bitwise OR and tested with AND
    /// without overlap. For example, Lava | Poison = 24, and 24 &amp; 16 is non-zero. No entry uses
    /// 2 or 4.
    /// </summary>
    public static Dictionary<string, int> layers = new Dictionary<string, int>()
    {
        { "Walkable", 1},
        { "Lava", 8 },
        { "Poison", 16 },
        { "Ice", 32 },
        { "Heat", 64 },
        { "FootPrint", 128 }
    };

    /// <summary>
    /// Keys match those in layers except FootPrint, which has no entry here. Reading ["FootPrint"]
    /// with the indexer throws KeyNotFoundException, while TryGetValue returns false. Walkable maps
    /// to the string "NONE". The default comparer is case-sensitive, so "lava" finds nothing.
    /// </summary>
    public static Dictionary<string, string> layerToBadStatus = new Dictionary<string, string>()
    {
        { "Walkable", "NONE"},
        { "Poison", "BAD_AREAPOISON" },
        { "Lava", "BAD_LAVA" },
        { "Ice", "BAD_ICE" },
        { "Heat", "BAD_HEAT" }
    };
}

/// <summary>
/// Each value is the same text as its field name.
/// </summary>
public static class GameEventName
{
    public static readonly string ON_ENEMY_DIE = @"ON_ENEMY_DIE";

    public static readonly string ON_GROUP_CLEAR = @"ON_GROUP_CLEAR";

    public static readonly string ON_GIMMICK_DESTROYED = @"ON_GIMMICK_DESTROYED";
}

/// <summary>
/// These clip names are all lower case. IDLE here is "idle", which does not equal
/// AnimatorParameter.IDLE ("Idle") under ordinal comparison.
/// </summary>
public static class SkeletonAnimClip
{
    public static readonly string IDLE = @"idle";

    public static readonly string DAMAGE = @"damaged";

    public static readonly string BREAK = @"break";

    public static readonly string DESTROYED = @"destroyed";
}

/// <summary>
/// Almost every value repeats its field name exactly. The three exceptions are FOOTER_RESETTREE and
/// the two TXT_POPUP_TITTLE NORMAL and VIP fields, so read the string rather than the name when
/// matching a key.
/// </summary>
public static class LocalizeKey
{
    //FOOTER
    public static readonly string FOOTER_CONFIRM = @"FOOTER_CONFIRM";
    public static readonly string FOOTER_DELETE = @"FOOTER_DELETE";
    public static readonly string FOOTER_SELECT = @"FOOTER_SELECT";
    public static readonly string FOOTER_BACK = @"FOOTER_BACK";
    public static readonly string FOOTER_CHANGECATEGORY = @"FOOTER_CHANGECATEGORY";
    public static readonly string FOOTER_ITEMLIST = @"FOOTER_ITEMLIST";
    public static readonly string FOOTER_STORAGELIST = @"FOOTER_STORAGELIST";
    public static readonly string FOOTER_MOVE = @"FOOTER_MOVE";
    public static readonly string FOOTER_ENHANCE = @"FOOTER_ENHANCE";
    public static readonly string FOOTER_CHANGEATTRIBUTE = @"FOOTER_CHANGEATTRIBUTE";
    public static readonly string FOOTER_SHOWHIDEINFO = @"FOOTER_SHOWHIDEINFO";
    /// <summary>
    /// The field says RESETTREE, but the key is "FOOTER_RESETATTRIBUTE".
    /// </summary>
    public static readonly string FOOTER_RESETTREE = @"FOOTER_RESETATTRIBUTE";
    public static readonly string FOOTER_RESETALL = @"FOOTER_RESETALL";
    public static readonly string FOOTER_ROLL = @"FOOTER_ROLL";
    public static readonly string FOOTER_CANCEL = @"FOOTER_CANCEL";
    public static readonly string FOOTER_CHANGESETTING = @"FOOTER_CHANGESETTING";
    public static readonly string FOOTER_APPLYSETTING = @"FOOTER_APPLYSETTING";
    public static readonly string FOOTER_RESETTODEFAULT = @"FOOTER_RESETTODEFAULT";
    public static readonly string FOOTER_SELECTWEAPON = @"FOOTER_SELECTWEAPON";
    public static readonly string FOOTER_BUYQUANTITY = @"FOOTER_BUYQUANTITY";
    public static readonly string FOOTER_SALEQUANTITY = @"FOOTER_SALEQUANTITY";
    public static readonly string FOOTER_BUY = @"FOOTER_BUY";
    public static readonly string FOOTER_SELL = @"FOOTER_SELL";

    //DRAGON
    public static readonly string TXT_DRAGON_TEMPLE_UNLOCK_MSG = @"TXT_DRAGON_TEMPLE_UNLOCK_MSG";
    public static readonly string TXT_DRAGON_TEMPLE_LOCKED_MSG = @"TXT_DRAGON_TEMPLE_LOCKED_MSG";

    public static readonly string TXT_CLIMB_VALIDATE_1 = @"TXT_CLIMB_VALIDATE_1";
    public static readonly string TXT_CLIMB_VALIDATE_2 = @"TXT_CLIMB_VALIDATE_2";

    //ZONE 1
    public static readonly string ZONE1_BLOCK_MSG = @"ZONE1_BLOCK_MSG";
    public static readonly string ZONE1_BLOCK_MSG_2 = @"ZONE1_BLOCK_MSG_2";

    //OPENING MENU//MAIN MENU
    public static readonly string TXT_MAINMENU = @"TXT_MAINMENU";
    public static readonly string TXT_NEWGAME = @"TXT_NEWGAME";
    public static readonly string TXT_CONTINUE = @"TXT_CONTINUE";
    public static readonly string TXT_LOAD = @"TXT_LOAD";
    public static readonly string TXT_OPTION = @"TXT_OPTION";
    public static readonly string TXT_LICENSE = @"TXT_LICENSE";
    public static readonly string TXT_EXIT = @"TXT_EXIT";
    public static readonly string TXT_AUTO = @"TXT_AUTO";
    public static readonly string TXT_EMPTY = @"TXT_EMPTY";

    //OPTIONS
    //CONTROL//INPUTKEY SETTING
    public static readonly string TXT_CONTROLTYPE = @"TXT_CONTROLTYPE";
    public static readonly string TXT_KEYBOARD = @"TXT_KEYBOARD";
    public static readonly string TXT_GAMEPADTYPE = @"TXT_GAMEPADTYPE";
    public static readonly string TXT_GAMEPAD = @"TXT_GAMEPAD";
    public static readonly string TXT_KEYBOARDLAYOUT = @"TXT_KEYBOARDLAYOUT";
    //TYPE
    public static readonly string TXT_TYPE1 = @"TXT_TYPE1";
    public static readonly string TXT_TYPE2 = @"TXT_TYPE2";
    //ACTION
    public static readonly string TXT_USEWEAPON1 = @"TXT_USEWEAPON1";
    public static readonly string TXT_USEWEAPON2 = @"TXT_USEWEAPON2";
    public static readonly string TXT_DODGE = @"TXT_DODGE";
    public static readonly string TXT_MOVEDOWN = @"TXT_MOVEDOWN";
    public static readonly string TXT_MOVELEFT = @"TXT_MOVELEFT";
    public static readonly string TXT_MOVERIGHT = @"TXT_MOVERIGHT";
    public static readonly string TXT_MOVEUP = @"TXT_MOVEUP";
    public static readonly string TXT_USEITEM1 = @"TXT_USEITEM1";
    public static readonly string TXT_USEITEM2 = @"TXT_USEITEM2";
    public static readonly string TXT_USEITEM3 = @"TXT_USEITEM3";
    public static readonly string TXT_CHANGEPALLET = @"TXT_CHANGEPALLET";
    public static readonly string TXT_OPENMENU = @"TXT_OPENMENU";
    public static readonly string TXT_CONFIRM = @"TXT_CONFIRM";
    public static readonly string TXT_INTERACT = @"TXT_INTERACT";
    public static readonly string TXT_BACK = @"TXT_BACK";
    public static readonly string TXT_OPENMAP = @"TXT_OPENMAP";

    //DISPLAY
    public static readonly string TXT_SOUND = @"TXT_SOUND";
    public static readonly string TXT_FULLSCREEN = @"TXT_FULLSCREEN";
    public static readonly string TXT_RESOLUTION = @"TXT_RESOLUTION";
    public static readonly string TXT_LANGUAGE = @"TXT_LANGUAGE";

    //IN GAME
    public static readonly string TXT_FIVESWORDS = @"TXT_FIVESWORDS";
    public static readonly string TXT_INVENTORY = @"TXT_INVENTORY";
    public static readonly string TXT_WORLDMAP = @"TXT_WORLDMAP";
    public static readonly string TXT_COMPENDIUM = @"TXT_COMPENDIUM";
    public static readonly string TXT_TATTOO = @"TXT_TATTOO";
    public static readonly string TXT_SAVE = @"TXT_SAVE";
    public static readonly string TXT_QUIT = @"TXT_QUIT";

    //INVENTORY
    public static readonly string TXT_EQUIPPED = @"TXT_EQUIPPED";
    public static readonly string TXT_PASSIVESKILL = @"TXT_PASSIVESKILL";
    public static readonly string TXT_RESISTANCE = @"TXT_RESISTANCE";
    public static readonly string TXT_WEAPONBUFF = @"TXT_WEAPONBUFF";
    public static readonly string TXT_OTHER = @"TXT_OTHER";

    //COMPENDIUM
    public static readonly string TXT_BUYPRICE = @"TXT_BUYPRICE";
    public static readonly string TXT_SELLPRICE = @"TXT_SELLPRICE";
    public static readonly string TXT_GETPLACE = @"TXT_GETPLACE";
    public static readonly string TXT_LEVEL = @"TXT_LEVEL";
    public static readonly string TXT_KILLED = @"TXT_KILLED";
    public static readonly string TXT_LIVEPLACE = @"TXT_LIVEPLACE";

    //Yes No Cancel
    public static readonly string TXT_YES = @"TXT_YES";
    public static readonly string TXT_NO = @"TXT_NO";
    public static readonly string TXT_CANCEL = @"TXT_CANCEL";

    //Use Equip UnEquip
    public static readonly string TXT_USE = @"TXT_USE";
    public static readonly string TXT_EQUIP = @"TXT_EQUIP";
    public static readonly string TXT_UNEQUIP = @"TXT_UNEQUIP";

    //SAVE MENU
    public static readonly string TXT_RETURN_LAST_SAVE = @"TXT_RETURN_LAST_SAVE";
    public static readonly string TXT_RETURN_MENU = @"TXT_RETURN_MENU";

    //STORAGE
    public static readonly string TXT_STORAGE = @"TXT_STORAGE";
    public static readonly string TXT_STORAGELIST = @"TXT_STORAGELIST";
    public static readonly string TXT_ITEMLIST = @"TXT_ITEMLIST";

    //SHOP
    public static readonly string TXT_INKSHOP = @"TXT_INKSHOP";
    public static readonly string TXT_BUYLIST = @"TXT_BUYLIST";
    public static readonly string TXT_DETAIL = @"TXT_DETAIL";
    public static readonly string TXT_NAME = @"TXT_NAME";
    public static readonly string TXT_OWNER = @"TXT_OWNER";
    public static readonly string TXT_PRICE = @"TXT_PRICE";
    public static readonly string TXT_TOTAL = @"TXT_TOTAL";

    //BLACKSMITH
    public static readonly string TXT_BLACKSMITH = @"TXT_BLACKSMITH";
    public static readonly string TXT_LISTWEAPONS = @"TXT_LISTWEAPONS";
    public static readonly string TXT_STRENGTHENWEAPONS = @"TXT_STRENGTHENWEAPONS";
    public static readonly string TXT_MATERIAL = @"TXT_MATERIAL";

    //INN
    public static readonly string TXT_TRAVELTO = @"TXT_TRAVELTO";

    //POPUPS
    public static readonly string TXT_POPUP_TITTLE_NORMAL = "INN_POPUP_TITTLE_NORMAL";
    /// <summary>
    /// This field and NORMAL just above have TXT_ in their names, but their keys start with INN_,
    /// as in "INN_POPUP_TITTLE_VIP".
    /// </summary>
    public static readonly string TXT_POPUP_TITTLE_VIP = "INN_POPUP_TITTLE_VIP";

    //NameConfirm
    public static readonly string TXT_POPUP_TITTLE_NAMECONFIRM = "TXT_POPUP_TITTLE_NAMECONFIRM";

    /// <summary>
    /// From here to the end, the values are regular rather than verbatim literals; with no escapes
    /// present, the strings are unaffected.
    /// </summary>
    public static readonly string TXT_APPLYCHANGESETTING = "TXT_APPLYCHANGESETTING";
    public static readonly string TXT_RESETTODEFAULT = "TXT_RESETTODEFAULT";
    public static readonly string TXT_APPLYAFTERRESTART = "TXT_APPLYAFTERRESTART";
    public static readonly string TXT_SETTINGERROR = "TXT_SETTINGERROR";

    public static readonly string TXT_CHANGEKEY = "TXT_CHANGEKEY";
    public static readonly string TXT_REMOVEINK = "TXT_REMOVEINK";
    public static readonly string TXT_RESETALL = "TXT_RESETALL";
    public static readonly string TXT_RESETTHISTREE = "TXT_RESETTHISTREE";
    public static readonly string TXT_NOTENOUGHTITEMTORESET = "TXT_NOTENOUGHTITEMTORESET";
    public static readonly string TXT_NOTENOUGHTPOINT = "TXT_NOTENOUGHTPOINT";
    public static readonly string TXT_TATTOOBEFORENOTOPEN = "TXT_TATTOOBEFORENOTOPEN";
    public static readonly string TXT_NOTENOUGHTINK = "TXT_NOTENOUGHTINK";
    public static readonly string TXT_EVOLUTIONWEAPON = "TXT_EVOLUTIONWEAPON";
    public static readonly string TXT_REPLACETHISITEM = "TXT_REPLACETHISITEM";
    public static readonly string TXT_INVENTORYFULL = "TXT_INVENTORYFULL";
    public static readonly string TXT_INCOMBAT = "TXT_INCOMBAT";

    public static readonly string TXT_PURCHASE_ITEM = "TXT_PURCHASE_ITEM";
    public static readonly string TXT_PURCHASECOMPLETE = "TXT_PURCHASECOMPLETE";

    public static readonly string TXT_PURCHASE_INK = "TXT_PURCHASE_INK";

    public static readonly string TXT_SELLCONFIRM = "TXT_SELLCONFIRM";
    public static readonly string TXT_SOLD = "TXT_SOLD";

    public static readonly string TXT_RECOVERHPSP = "TXT_RECOVERHPSP";
    public static readonly string TXT_RECOVERHPSPFAST = "TXT_RECOVERHPSPFAST";

    public static readonly string TXT_QUITGAME = "TXT_QUITGAME";

    public static readonly string TXT_ADDITEMTOSTORAGE = "TXT_ADDITEMTOSTORAGE";

    public static readonly string TXT_ADDITEMTOINVENTORY = "TXT_ADDITEMTOINVENTORY";

    public static readonly string TXT_SENT_TO_STORAGE = "TXT_SENT_TO_STORAGE";

    public static readonly string TXT_INKSLOT = "TXT_INKSLOT";

    public static readonly string TXT_OVERRIDESAVE = "TXT_OVERRIDESAVE";
    public static readonly string TXT_NOTENOUGHGOLD = "TXT_NOTENOUGHGOLD";
    public static readonly string TXT_NOAVAILABLEINK = "TXT_NOAVAILABLEINK";
}

/// <summary>
/// The IDs follow separate patterns: SHOP_ and INN_ with three digits, NPCSHOP_ and NPCTATTOO_ with
/// four. INN ("SHOP_003") and INN1 ("INN_001") are different strings, as are TATTOO and TATTOO1.
/// </summary>
public static class ShopID
{
    public static readonly string BLACKSMITH = @"SHOP_001";
    public static readonly string ITEM = @"SHOP_002";
    public static readonly string INN = @"SHOP_003";
    public static readonly string TATTOO = @"SHOP_004";

    public static readonly string ITEM1 = @"NPCSHOP_0001";

    public static readonly string TATTOO1 = @"NPCTATTOO_0001";

    public static readonly string INN1 = @"INN_001";
    public static readonly string INN2 = @"INN_002";
    public static readonly string INN3 = @"INN_003";
}
