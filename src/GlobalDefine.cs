/*
 * Collects global settings in one static class: resource keys, scene-name prefixes, file
 * extensions, format templates, item and weapon IDs, area names and a few values that change while
 * the game runs. Fields mix const, static readonly and plain static. Only the plain static ones,
 * such as TimePlay, ItemPanel and IdRegionBefore, can be reassigned, and each holds one value
 * shared by every caller. ZONE_DEFAULT_BGM maps four map IDs to the same SoundType value, and any
 * other ID has no entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public static class GlobalDefine
{
    /// <summary>
    /// Five item IDs in a non-readonly static array, so any element or the whole array can be
    /// replaced at runtime for all readers.
    /// </summary>
    public static string[] DRAGON_ITEMS = { "ITEM_3801", "ITEM_3802", "ITEM_3803", "ITEM_3804", "ITEM_3805" };
    public static readonly string GIMMICK = @"GMK";
    public static readonly string MAP_JUMP = @"MJP";

    public static readonly string SOUND_POINT = @"SOP";

    public static readonly string SPAWN_POINT = @"SPP";

    public static readonly string ENEMY_GROUP = @"EGR";

    public static readonly string SAVE_POINT = @"SAP";

    public static readonly string SAFE_POINT = @"SFZ";
    public static readonly string REGION_POINT = @"REG";

    public static readonly string NPC = @"NPC";

    public static readonly string ENEMY = @"EBT";

    public static readonly string ENEMY_SETTING = @"EST";

    public static readonly string PLAYER = @"PLY";

    public static string UNITY_PREFAB_EXT = ".prefab";
    public static string UNITY_SCENE_EXT = ".unity";
    public static string UNITY_ASSET_EXT = ".asset";

    public static string PAINT_BRUSH = "paint-brush.png";

    public static string ERASER_BRUSH = "eraser-brush.png";

	public static string TERRAIN_RESOURCE_KEY = "terrain";

    public static string TERRAIN_SCENE_NAME = "terrain_";

    public static string MAPTILE_SCENE_NAME = "maptile_";

    public static string MAPTILE_RESOURCE_KEY = "maptile";

    public static string MAPDATA_RESOURCE_KEY = "mapdata";

    public static string MAPROOT_RESOURCE_KEY = "maproot";

    public static string NAVI_SCENE_NAME = "nav_";
    
    public static string NAVI_RESOURCE_KEY = "nav";

    public static string MAP_RESOURCE_KEY = "map";

    public static string MAP_SCENE_NAME = "map_";

    public static string PLANE_RESOURCE_KEY = "plane";

    public static string PLATMAP_EXT = ".png";

    public static string TERRAIN_MESH_SUBFIX = "_mesh.obj";

    public static string TERRAIN_PREFAB_SUBFIX = "_mesh.prefab";

    public static string MATERIAL_EXT = ".mat";

    public static string TERRAIN_TEXTURE_EXT = ".png";

    public static string TEXTURE_FOLDER = "Textures/";

    public static string PROTOTYPE_SCENE_NAME = "prototype_";

    public static string PROTOTYPE_RESOURCE_KEY = "prototype";

    public static string PLAYER_RESOURCE_KEY = "cp";

    public static string NPC_RESOURCE_KEY = "cn";

    public static string ENEMY_RESOURCE_KEY = "ce";

    public static string DEBUG_PROFILE_RESOURCE_KEY = "dbprofile";

    public static string OBJECT_COLLIDER_NAME = "collider";

    public static string CAMERA_BOUND_COLLIDER = "CameraCollider";

    public static string PLANE_NAME_PREFIX = "plane_";

    // file extanstion for meta files
    public static string METAFILE_EXT = ".meta";

    /// <summary>
    /// A format template: string.Format(SAVESLOT_PREF_NAME, 2) gives "PREF_SAVE_2".
    /// </summary>
    public static string SAVESLOT_PREF_NAME = "PREF_SAVE_{0}";
    public static string LV_UP_ANIM_NAME = "LevelUp";
    public static string PLAYER_POWER_PREFAB_FILE = "Others/PlayerPower";

    /// <summary>
    /// string.Format(LAST_BGM, 1) gives "BGM1", while CUR_LAST_BGM is the bare "BGM" with no
    /// suffix.
    /// </summary>
    public static string LAST_BGM = "BGM{0}";
    public static string CUR_LAST_BGM = "BGM";

    //Ui To Ui Name
    public static string REGION_NAME = "REGIONNAME";

    //Emotion Path 
    public static string EMO_PATH = "Emotion/";
    //Player
    public static string PLAYER_ID = "PLAYER";

    //Define zone bgm id
    public static Dictionary<string, SoundType> ZONE_DEFAULT_BGM = new Dictionary<string, SoundType>()
    {
        { "map_0001",SoundType.BGM_ZONE1_THEME },
        { "map_1100",SoundType.BGM_ZONE1_THEME },
        { "map_1304",SoundType.BGM_ZONE1_THEME },
        { "map_6969",SoundType.BGM_ZONE1_THEME },
    };

    public static string FX_SCENARIO_0001 = "FX_SCENARIO_0001";

    /// <summary>
    /// string.Format(ANIM_EVENT_STRING, "Hit", 0.5f) yields "&lt;Hit&gt; [TIME - 0.5]". The ATK and
    /// SPEED variants add a third placeholder, so passing them only two arguments throws
    /// FormatException.
    /// </summary>
    public static readonly string ANIM_EVENT_STRING = @"<{0}> [TIME - {1}]";
    public static readonly string ANIM_EVENT_ATK_STRING = @"<{0}> [TIME - {1}] [ID - {2}]";
    public static readonly string ANIM_EVENT_SPEED_STRING = @"<{0}> [TIME - {1}] [SPEED - {2}]";
    public static readonly string EMO_CONVERSATION_ICON = "Emotion/";

    /// <summary>
    /// These five strings match keys in NavMeshLayer.layers, so
    /// NavMeshLayer.layers[GlobalDefine.LAVA_AREA] gives 8. There is no constant here for
    /// "FootPrint".
    /// </summary>
    public static readonly string WALKABLE_AREA = @"Walkable";

    public static readonly string POISON_AREA = @"Poison";

    public static readonly string LAVA_AREA = @"Lava";

    public static readonly string ICE_AREA = @"Ice";

    public static readonly string HEAT_AREA = @"Heat";

    public static readonly int MIN_BRIGHTNESS = 10;

    public static readonly int MIN_HP = 21;

    //InputKey Setting
    public static readonly string GAME_SETTING = @"GameSetting";
    public static readonly string COMBAT_KEY_1 = @"CombatKey1";
    public static readonly string COMBAT_KEY_2 = @"CombatKey2";

    /// <summary>
    /// The three zeros are literal text: formatting 3 gives "WEA_0003", but 12 gives "WEA_00012".
    /// </summary>
    public static readonly string WEAPON_ID = @"WEA_000{0}";  

    public const int MAX_STORAGE_AMOUNT = 999;

    //Player Rotate Content
    public const int RIGHT_TOP = 1;

    /// <summary>
    /// Each bottom value is the negative of the top value on the same side (right 1/-1, left 2/-2),
    /// so the absolute value gives the side and the sign gives top or bottom.
    /// </summary>
    public const int RIGHT_BOT = -1;

    public const int LEFT_TOP = 2;

    public const int LEFT_BOT = -2;

    //ITEM ID      
    public static readonly string ITEM_HP = "ITEM_0301";
    public static readonly string ITEM_ST = "ITEM_0201";
    public static readonly string ITEM_PARALYSIS = "ITEM_0607";
    public static readonly string ITEM_CURSE = "ITEM_0608";
    public static readonly string ITEM_SLEEP = "ITEM_0609";
    public static readonly string ITEM_TATTOO_RESET_TREE = "ITEM_0901";
    public static readonly string ITEM_TATTOO_RESET_ALL = "ITEM_0902";

    //Number of items in category
    public const int MaxItemType = 44;

    /// <summary>
    /// Starts empty and, being static, keeps whatever was last assigned until code sets it again.
    /// </summary>
    public static string IdRegionBefore = string.Empty;

    //Time Play Game
    public static float TimePlay = 0f;

    //Item Panel
    public static int ItemPanel = 1;

}
