/// <summary>
/// NONE is 2, not 0, so default(AmplifyColorType) is BLACK_FORREST.
/// </summary>
public enum AmplifyColorType
{
    BLACK_FORREST = 0,
    MEISEN_CAVE = 1,
    NONE = 2,
    BEACH = 3,
}

/// <summary>
/// Byte-backed, so values must stay within 0 to 255.
/// </summary>
public enum AnimationEventType : byte
{
    None = 0,
    WeaponShow = 1,
    AtkEvent = 2,
    Forward = 3,
    EffEvent = 4,
}

/// <summary>
/// Combo moves are 1 to 3, power moves 4 to 6, Strong is 7.
/// </summary>
public enum AttackType
{
    None = 0,
    Combo_1 = 1,
    Combo_2 = 2,
    Combo_3 = 3,
    Power_1 = 4,
    Power_2 = 5,
    Power_3 = 6,
    Strong = 7,
}

public enum AttributeStatus
{
    OPEN = 0,
    CANOPEN = 1,
    DISABLE = 2,
}

/// <summary>
/// RECEIVE_ITEM_SUCCESSFUL is 0, so an unset value of this type reads as success.
/// </summary>
public enum BusinessResultCode
{
    RECEIVE_ITEM_SUCCESSFUL = 0,
    RECEIVE_ITEM_INVENTORY_FULL = 1,
    RECEIVE_ITEM_UNSUCCESSFUL = 2,
    WITHDRAW_INVENTORY_FULL = 3,
    DEPOSIT_STORAGE_FULL = 4,
}

/// <summary>
/// Numbered apart from ColliderType: CUBE is 0 here, while BOX is 1 there and 0 there is NULL.
/// </summary>
public enum COLLIDER_TYPE
{
    CUBE = 0,
    SPHERE = 1,
}

#if false // the build keeps BaseCrud.cs's enum Cache
public enum Cache
{
    NONE = 0,
    FULL = 1,
    FIRST_GET = 2,
}
#endif

public enum CampUIType
{
    MENU = 0,
    SETTING = 1,
    SAVEGAME = 2,
    STORAGE = 3,
}

/// <summary>
/// A weapon's moves are not one contiguous range. KATANA_1 to KATANA_4 are 4 to 7, but KATANA_GAIN
/// is 30 and KATANA_POWER_1_DASH is 36, so a numeric range check misses some of them.
/// </summary>
public enum CharacterAction
{
    NONE = 0,
    ROLL = 1,
    GROUND = 2,
    ATTACK = 3,
    KATANA_1 = 4,
    KATANA_2 = 5,
    KATANA_3 = 6,
    KATANA_4 = 7,
    HIT = 8,
    DIE = 9,
    IDLE = 10,
    STUN = 11,
    ATTACK_1 = 12,
    ATTACK_2 = 13,
    GREAT_SWORD_1 = 14,
    GREAT_SWORD_2 = 15,
    GREAT_SWORD_3 = 16,
    GREAT_SWORD_4 = 17,
    GREAT_SWORD_5 = 18,
    DAGGER_1 = 19,
    DAGGER_2 = 20,
    DAGGER_3 = 21,
    TWINAXE_1 = 22,
    TWINAXE_2 = 23,
    TWINAXE_3 = 24,
    SHIELD_SWORD_0 = 25,
    SHIELD_SWORD_1 = 26,
    SHIELD_SWORD_2 = 27,
    SHIELD_SWORD_3 = 28,
    IDLE_BATTLE = 29,
    KATANA_GAIN = 30,
    GREAT_SWORD_GAIN = 31,
    DAGGER_GAIN = 32,
    TWINAXE_GAIN = 33,
    SHIELD_SWORD_GAIN = 34,
    DASH_OUT = 35,
    KATANA_POWER_1_DASH = 36,
    TWINAXE_POWER_1 = 37,
    TWINAXE_POWER_2 = 38,
    TWINAXE_POWER_3 = 39,
    SLEEP = 40,
    ARM_UP = 41,
    PARALYSIS = 42,
    SHIELD_ON = 43,
    KNOCK_DOWN = 44,
}

public enum CharacterType
{
    PLAYER = 0,
    ENEMY = 1,
    NPC = 2,
}

public enum ClimbDirection
{
    UP = 0,
    DOWN = 1,
}

public enum ColliderType
{
    NULL = 0,
    BOX = 1,
    CIRCLE = 2,
}

public enum ControllerType
{
    KEYBOARD = 0,
    GAMEPAD = 1,
}

/// <summary>
/// Each operation has an error value followed by its success value, so every even value is an
/// error. InsertError is 0, so the default is an error.
/// </summary>
public enum DbResultCode
{
    InsertError = 0,
    InsertSuccess = 1,
    UpdateError = 2,
    UpdateSuccess = 3,
    FindError = 4,
    FindSuccess = 5,
    DeleteError = 6,
    DeleteSuccess = 7,
}

public enum DropType
{
    ITEM = 0,
    BOX = 1,
}

/// <summary>
/// Shares some names with EnvironmentEffName but not numbers: eff_MotionRay is 30 here and 1 there,
/// so do not cast between the two enums.
/// </summary>
public enum EffName
{
    none = 0,
    eff_Katana1 = 1,
    eff_Katana2 = 2,
    eff_Katana3 = 3,
    eff_TwinAxe1 = 4,
    eff_TwinAxe2 = 5,
    eff_TwinAxe3 = 6,
    eff_Taiken1 = 7,
    eff_Taiken2 = 8,
    eff_Taiken3 = 9,
    eff_Taiken4 = 10,
    eff_Taiken5 = 11,
    eff_Flame = 12,
    eff_Nogu = 13,
    eff_LvUp = 14,
    eff_XP = 15,
    eff_Hit = 16,
    eff_enemyDied = 17,
    eff_KatanaGain = 18,
    eff_TaikenGain = 19,
    eff_KunaiGain = 20,
    eff_TwinAxeGain = 21,
    eff_ShieldSwordGain = 22,
    eff_KatanaPower11 = 23,
    eff_TaikenPower1DustUp = 24,
    eff_TaikenPower3DustUp = 25,
    eff_TaikenPower3WeaponTrail = 26,
    eff_TaikenPower3OnGround = 27,
    eff_Taiken3OnGround = 28,
    eff_TwinAxePower3OnGround = 29,
    eff_MotionRay = 30,
    eff_powerGain1 = 31,
    eff_powerGain2 = 32,
    eff_powerGain3 = 33,
    eff_MQEVT_0214 = 34,
    eff_MQEVT_0508_1 = 35,
    eff_MQEVT_0508_2 = 36,
    eff_MQEVT_0417 = 37,
    eff_MQEVT_0508 = 38,
    eff_BuffHP = 39,
    eff_BuffST = 40,
    eff_BuffATK = 41,
    eff_BuffDEF = 42,
    eff_RemoveDebuff = 43,
    eff_MQEVT_0107 = 44,
    eff_MQEVT_0313 = 45,
    eff_MQEVT_0502 = 46,
    eff_ShieldCombo1 = 47,
    eff_ShieldCombo21 = 48,
    eff_ShieldCombo22 = 49,
    eff_KatanaPower12 = 50,
    eff_GreatSword1 = 51,
    eff_GreatSword2 = 52,
    eff_GreatSword3 = 53,
    eff_criticalHit = 54,
    eff_SandDust = 55,
    eff_Rain = 56,
    eff_ShieldSwordPower1 = 57,
    eff_Stun = 58,
    eff_poison = 59,
    eff_burn = 60,
    eff_sleep = 61,
    eff_paralysis = 62,
    eff_frostBite = 63,
    eff_cursed = 64,
    eff_enemyRespawn = 65,
    eff_Teleport = 66,
    eff_9010Black = 67,
    eff_LightGlow = 68,
    eff_Transformation = 69,
}

public enum Emotion
{
    EMO_ANGRY = 0,
    EMO_SAD = 1,
    EMO_HAPPY = 2,
    EMO_SURPRISE = 3,
    EMO_QUESTION = 4,
    EMO_IMPATIENT = 5,
    EMO_HAZY = 6,
    EMO_NOTICE = 7,
    EMO_TALKING = 8,
}

public enum EnemySize
{
    S_SMALL = 0,
    S_MEDIUM = 1,
    S_LARGE = 2,
    S_BOSS = 3,
}

public enum EnvironmentEffName
{
    none = 0,
    eff_MotionRay = 1,
    eff_SandDust = 2,
    eff_Rain = 3,
    eff_SnowWind = 4,
    eff_RainMedium = 5,
    eff_SnowWeak = 6,
    eff_SnowNormal = 7,
    eff_SnowStrong = 8,
    eff_SnowDisaster = 9,
    eff_DarkCloud = 10,
    eff_HotlandAir = 11,
}

public enum EventTriggerType
{
    NULL = 0,
    DIE = 1,
    ACTION = 2,
    ENTER = 3,
    STAY = 4,
    GROUP_CLEAR = 5,
    DESTROY = 6,
    COLLECT = 7,
}

public enum FooterButtons
{
    L1_R1 = 0,
    LEFT_RIGHT_ARROW = 1,
    UP_DOWN_ARROW = 2,
    FOUR_DIRECTION = 3,
    TRIANGLE = 4,
    SQUARE = 5,
    CIRCLE = 6,
    /// <summary>
    /// UILicense pairs this button with the back label.
    /// </summary>
    XXX = 7,
}

public enum GameLanguge
{
    JP = 0,
    EN = 1,
}

public enum GameSetting
{
    NONE = 0,
    FULLSCREEN = 1,
    RESOLUTION = 2,
    BRIGHTNESS = 3,
    LANGUAGE = 4,
    ALLSOUND = 5,
    BGM_VOLUME = 6,
    SE_VOLUME = 7,
    CONTROLL_TYPE = 8,
    KEYBOARD_PATTERN = 9,
    GAMEPAD_PATTERN = 10,
    WP1 = 11,
    WP2 = 12,
    ROLL = 13,
    USE1 = 14,
    USE2 = 15,
    USE3 = 16,
    CHANGE_PALLET = 17,
    INTERACT = 18,
    OPENMAP = 19,
}

public enum GimmickActiveType
{
    Enter = 0,
    Attack = 1,
    Action = 2,
}

public enum GimmickMaterial
{
    NORMAL = 0,
    TREE = 1,
    CRYSTAL = 2,
    POT = 3,
    ICE_TREE = 4,
    FLOWER = 5,
    ICE = 6,
    GRASS = 7,
}

public enum GimmickType
{
    NONE = 0,
    DESTROYABLE = 1,
    LOOTABLE = 2,
    PARTICLE = 3,
}

public enum ItemType
{
    ITEM = 0,
    WEAPON = 1,
}

public enum Light_Type
{
    RED = 0,
    GREEN = 1,
    BLUE = 2,
}

public enum MapObjectCategory
{
    GROUND = 0,
    ROCK = 1,
    TREE = 2,
    HOUSE = 3,
}

public enum PlayerActionState
{
    NORMAL = 0,
    CLIMB = 1,
}

/// <summary>
/// Immunity entries are 17 to 21; NONE is 0, so an unset status means none.
/// </summary>
public enum PlayerStatus
{
    NONE = 0,
    POISON = 1,
    DEAD_POISON = 2,
    BURN = 3,
    FROST_BITE = 4,
    PARALYSIS = 5,
    SLEEP = 6,
    CURSE = 7,
    STUN = 8,
    HEAT = 9,
    ICE = 10,
    AREA_POISON = 11,
    LAVA = 12,
    ATK = 13,
    DEF = 14,
    SP = 15,
    HP = 16,
    PARALYSIS_IMMUNE = 17,
    SLEEP_IMMUNE = 18,
    CURSE_IMMUNE = 19,
    HEAT_IMMUNE = 20,
    ICE_IMMUNE = 21,
}

/// <summary>
/// SOUND_POINT_BGM and SOUND_POINT_SFX are 8 and 9 here, while SoundPointType numbers them 0 and 1.
/// </summary>
public enum PointType
{
    ENEMY_GROUP = 0,
    START_POINT = 1,
    MAP_JUMP = 2,
    GIMMICK = 3,
    SAVE_POINT = 4,
    NPC_POINT = 5,
    SAFE_ZONE = 6,
    SOUND_POINT = 7,
    SOUND_POINT_BGM = 8,
    SOUND_POINT_SFX = 9,
    REGION_POINT = 10,
}

public enum Position
{
    Middle = 0,
    Bottom = 1,
    Bottom02 = 2,
}

public enum RFX4_ShaderProperties
{
    _TintColor = 0,
    _Cutoff = 1,
    _Color = 2,
    _EmissionColor = 3,
    _MaskPow = 4,
    _Cutout = 5,
    _Speed = 6,
    _BumpAmt = 7,
}

/// <summary>
/// _Cutout is 3 here but 5 in RFX4_ShaderProperties, so the two enums are not interchangeable.
/// </summary>
public enum RFX4_TextureShaderProperties
{
    _MainTex = 0,
    _DistortTex = 1,
    _Mask = 2,
    _Cutout = 3,
    _CutoutTex = 4,
    _Bump = 5,
    _BumpTex = 6,
    _EmissionTex = 7,
}

public enum ResourceStatus
{
    New = 0,
    DynamicRes = 1,
    StaticRes = 2,
    Wrong = 3,
}

public enum SampleEnum
{
    Type_1 = 0,
    Type_2 = 1,
}

public enum SlashType
{
    REALTIME = 0,
    ENDTIME = 1,
    CONTINUE = 2,
}

public enum SoundPointType
{
    BGM = 0,
    SFX = 1,
}
