/*
 * Maps a resource name's prefix, the text before its first underscore, to a subfolder under one of
 * two roots: dResLocalPath for dynamic resources and sResLocalPath for static ones. Callers reach
 * the shared lookup table through Instance and can build folder paths, suggested paths or file
 * paths from it. Validate searches the disk recursively for the named file and records the hit in
 * the fileExist and filePath fields. GetFilePath reads filePath back afterwards, so the search and
 * the read share that state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

public class ResourceConvention
{
    /// <summary>
    /// Each value except None selects a type subfolder through GetFolderResourceType.
    /// </summary>
    public enum ResourceType { None, Texture, Mesh, Fbx, Animation, Controller, Material };

    static string dResLocalPath = "Assets/FiveSword/Resources/";
    static string sResLocalPath = "Assets/FiveSword/ResourcesStatic/";

    private static ResourceConvention instance;
    /// <summary>
    /// Static, so every instance reads the same table, and each constructor call replaces it with a
    /// freshly filled one.
    /// </summary>
    private static Dictionary<string, string> resDirectory;
    /// <summary>
    /// Scratch state written by FileExists during Validate; it carries the search result to
    /// Validate and GetFilePath.
    /// </summary>
    private bool fileExist = false;
    private string filePath = string.Empty;

    public ResourceConvention()
    {
        // Keys are case-sensitive and must be distinct, because Dictionary.Add throws on a
        // duplicate key.
        resDirectory = new Dictionary<string, string>();

        resDirectory.Add("mapdata", "MapData");
        resDirectory.Add("wp", "Weapon");
        resDirectory.Add("atk", "Attack");
        resDirectory.Add("nav", "Map/Navigation");
        resDirectory.Add("navdata", "Map/NavData");
        resDirectory.Add("maptile", "Map/MapTile");
		resDirectory.Add("maproot", "Map/MapRoot");
		resDirectory.Add("map", "Map/Scene");
        resDirectory.Add("house", "Map/Asset/House");
        resDirectory.Add("tree", "Map/Asset/Tree");
        resDirectory.Add("rock", "Map/Asset/Rock");
        resDirectory.Add("foliage", "Map/Asset/Foliage");
        resDirectory.Add("terrain", "Map/Asset/Terrain");
        resDirectory.Add("plane", "Map/Asset/Plane");
        resDirectory.Add("ground", "Map/Asset/Ground");
        resDirectory.Add("grass", "Map/Asset/Grass");
        resDirectory.Add("deco", "Map/Asset/Decoration");
        resDirectory.Add("background", "Map/Asset/Background");
        resDirectory.Add("objtmp", "Map/Asset/ObjTmp");
        resDirectory.Add("grdtmp", "Map/Asset/GrdTmp");
        resDirectory.Add("prototype", "Map/Prototype");
		resDirectory.Add("cp", "Character/Player");
        resDirectory.Add("cn", "Character/NPC");
        resDirectory.Add("ce", "Character/Enemy");
		resDirectory.Add("gm", "Gimmick");
		resDirectory.Add("eff", "Effect");
        resDirectory.Add("ATB", "TattooPiece");
    }

    public static ResourceConvention Instance
    {
        get
        {
            // Lazy creation on first access with no locking.
            if (instance == null)
            {
                instance = new ResourceConvention();
            }
            return instance;
        }
    }

    private string GetFolderResourceType(ResourceType type)
    {
        switch (type)
        {
            case ResourceType.None: return string.Empty;
            case ResourceType.Mesh: return "Meshs";
            case ResourceType.Texture: return "Textures";
            case ResourceType.Animation: return "Animations";
            case ResourceType.Controller: return "Controller";
            case ResourceType.Fbx: return "Fbx";
            case ResourceType.Material: return "Materials";
            default: return string.Empty;
        }
    }

    public string GetResourceRoot(string key)
    {
        if (resDirectory.ContainsKey(key))
        {
            return sResLocalPath + resDirectory[key];
        }
        return string.Empty;
    }


    public string GetStaticResourceFolderPath(string name, ResourceType type = ResourceType.None)
    {
        string path = string.Empty;
        // Adds a leading slash only when a type is given, so None leaves the path with no trailing
        // separator.
        string stype = type == ResourceType.None ? string.Empty : "/" + GetFolderResourceType(type);
        if (resDirectory.Keys.Contains(name))
        {
            path = sResLocalPath + resDirectory[name] + stype;
        }
        return path;
    }

    public string GetDynamicResourceFolderPath(string name, ResourceType type = ResourceType.None)
    {
        string path = string.Empty;
        string stype = type == ResourceType.None ? string.Empty : "/" + GetFolderResourceType(type);
        if (resDirectory.Keys.Contains(name))
        {
            path = dResLocalPath + resDirectory[name] + stype;
        }
        return path;
    }

    /// <summary>
    /// Depth-first search: once the file is found in a folder, that folder's subfolders are
    /// skipped, but sibling folders are still searched, and any later match overwrites filePath.
    /// </summary>
    private void FileExists(DirectoryInfo directoryInfo, string resName)
    {
        if (File.Exists(directoryInfo.FullName + "/" + resName))
        {
            fileExist = true;
            filePath = directoryInfo.FullName + "/" + resName;
        }
        else
        {
            DirectoryInfo[] children = directoryInfo.GetDirectories();
            foreach (DirectoryInfo child in children)
            {
                this.FileExists(child, resName);
            }
        }
    }
    public ResourceStatus Validate(string resName)
    {
        // The prefix comes from the raw name, so "tree_oak" looks up key "tree" before the
        // extension is added.
        string[] sArrayWords = resName.Split('_');
        resName = GetResExtension(resName);

        if (!resDirectory.ContainsKey(sArrayWords[0]))
        {
            return ResourceStatus.Wrong;
        }

        // Reset before searching, so a hit from an earlier call cannot leak into this one.
        fileExist = false;
        if (Directory.Exists(dResLocalPath + resDirectory[sArrayWords[0]]))
        {
            // CreateDirectory is used here only to obtain a DirectoryInfo, since the directory is
            // known to exist.
            DirectoryInfo rootDir = Directory.CreateDirectory(dResLocalPath + resDirectory[sArrayWords[0]]);
            this.FileExists(rootDir, resName);
        }
        if (fileExist)
        {
            return ResourceStatus.DynamicRes;
        }

        // The static root is searched only when the dynamic search found nothing.
        if (Directory.Exists(sResLocalPath + resDirectory[sArrayWords[0]]))
        {
            DirectoryInfo rootDir = Directory.CreateDirectory(sResLocalPath + resDirectory[sArrayWords[0]]);
            this.FileExists(rootDir, resName);
        }

        if (fileExist)
        {
            return ResourceStatus.StaticRes;
        }

        return ResourceStatus.New;
    }

    public string GetFilePath(string resName, ResourceType type = ResourceType.None)
    {
        string stype = type == ResourceType.None ? string.Empty : "/" + GetFolderResourceType(type);
        // In the editor the full path comes from Validate and stays empty if no file is found.
        // During play a relative path is built instead, and a name with an unknown prefix throws
        // KeyNotFoundException.
        if (!Application.isPlaying)
        {
            filePath = string.Empty;
            Validate(resName);
        }
        else
        {
            string[] sArrayWords = resName.Split('_');
            // For example, "cp_hero" gives "Character/Player/cp_hero/cp_hero".
            filePath = resDirectory[sArrayWords[0]] + "/" + resName + "/" + resName;
        }

        // The type suffix is appended even when filePath is empty.
        string suffix = filePath + stype;

        return suffix;
    }

    private string GetResExtension(string resName)
    {
        string suffix = resName;

        // The order of checks decides the result: "nav_a_col" gets ".unity", while "rock_a_col"
        // becomes "rock_a_col_mesh.obj".
        if (resName.StartsWith("maptile_") || resName.StartsWith("nav_"))
        {
            suffix += ".unity";
        }
        else if (resName.EndsWith("_col"))
        {
            suffix += "_mesh.obj";
        }
        else if (resName.StartsWith("mapdata_") || resName.StartsWith("navdata_") || resName.StartsWith("plane_"))
        {
            suffix += ".asset";
        }
        else
        {
            suffix += ".prefab";
        }

        return suffix;
    }

    public string GetSuggestPath(string resName, bool dynamicResource, ResourceType type = ResourceType.None)
    {
        StringBuilder path = new StringBuilder();
        // Unlike the other methods, there is no leading slash here; the separator comes from the
        // "/" appended after the name.
        string stype = type == ResourceType.None ? string.Empty : GetFolderResourceType(type);
        string[] sArrayWords = resName.Split('_');
        if (dynamicResource)
        {

            if (resDirectory.ContainsKey(sArrayWords[0]))
            {
                // For "tree_oak" with Mesh this gives dResLocalPath +
                // "Map/Asset/Tree/tree_oak/Meshs". An unknown prefix leaves the builder empty.
                path.Append(dResLocalPath + resDirectory[sArrayWords[0]] + "/" + resName + "/" + stype);
            }
        }
        else
        {
            if (resDirectory.ContainsKey(sArrayWords[0]))
            {
                path.Append(sResLocalPath + resDirectory[sArrayWords[0]] + "/" + resName + "/" + stype);
            }
        }

        return path.ToString();
    }
}
