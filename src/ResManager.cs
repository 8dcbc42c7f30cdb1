/*
 * Loads Unity Resources by path and shares asynchronous loads by path. PreparePath turns an
 * absolute, Assets-relative or Resources-relative path into the form Resources.Load expects. The
 * static loaders load at once, and LoadAsync keeps one ResourceRequest per raw path string. The
 * first caller starts the load, and later callers wait on the same request before their callback
 * runs. Outside play mode the loaders return null and no callback is invoked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Collections;

public class ResManager : MonoBehaviour, IManager<ResManager>{

    #region IManager (Must)
    public bool IsReady { get; set; }

    public ResManager Init()
    {
        if (IsReady)
        {
            return this;
        }
        return this;
    }
    #endregion



    #region Check Manager (Optional)
    /// <summary>
    /// Keyed by the path exactly as passed to LoadAsync, not the prepared path, so two spellings of
    /// the same asset get separate entries; entries are never removed.
    /// </summary>
    private Dictionary<string, ResourceRequest> listRequest = new Dictionary<string, ResourceRequest>();
    #endregion
    #region Embedded Assets Path

	public static string TERRAIN_TEXTURES_ROOT = "/FiveSword/ResourcesStatic/Map/Asset/Terrain/Textures";
	public static string TERRAIN_MATERIAL_ROOT = "/FiveSword/ResourcesStatic/Map/Asset/Terrain/Materials";
    public static string PROTOTYPE_MATERIAL_ROOT = "/FiveSword/ResourcesStatic/Map/Materials/TerrainPrototype.mat";
    public static string GROUND_MATERIAL_ROOT = "/FiveSword/ResourcesStatic/Map/Asset/Ground/Materials/Ground.mat";
    public static string OBJECT_MATERIAL_ROOT = "/FiveSword/ResourcesStatic/Map/Materials/Object.mat";
    public static string CHARACTER_ROOT = "/FiveSword/Resources/Character";
	public static string NAVIMESH_PATH_ROOT = "/WorkSpaces/Map Editor";
    
    static string _ResourcePath = string.Empty;

    //Dùng để lưu trữ đường dẫn resource tạm thời
    public static void SetDefaultResourcePath(string defaultResourcePath)
    {
        // Used only outside play mode, where PreparePath puts this prefix before any path that
        // does not start with "Assets/".
        _ResourcePath = defaultResourcePath;
    }

    #endregion
    #region Function - FullPath/FUllPathAsset to PreparedPath (No Ext)

    /// <summary>
    /// From assets path get the path from resource
    /// </summary>
    /// <param name="path">Assets path or Resource path</param>
    /// <returns>Resource Path</returns>
    public static string PreparePath(string path)
    {
        // Backslashes are replaced first so that Windows-style paths match Application.dataPath,
        // which uses forward slashes.
        path = path.Replace("\\", "/");
        path = path.Replace(Application.dataPath, "Assets");
        if (Application.isPlaying)
        {
            if (path.Contains("Resources"))
            {
                // The +10 skips "Resources" and the slash after it:
                // "Assets/FiveSword/Resources/Character/Hero.prefab" becomes
                // "Character/Hero.prefab". LastIndexOf makes the innermost Resources folder win.
                path = path.Substring(path.LastIndexOf("Resources") + 10);
            }
            //Remove extension
            if (path.LastIndexOf('.') != -1)
            {
                // Resources.Load paths carry no extension, so "Character/Hero.prefab" becomes
                // "Character/Hero"; everything after the last dot is cut.
                path = path.Substring(0, path.LastIndexOf('.'));
            }
            return path;
        }
        else
        {
            if (!path.StartsWith("Assets/"))
            {
                path = _ResourcePath + path;
            }
        }
        return path;
    }

    #endregion
    #region Function - Resources

    public static T[] LoadResources<T>(string path) where T : UnityEngine.Object
    {
        path = ResManager.PreparePath(path);
        if (Application.isPlaying)
        {
            return Resources.LoadAll<T>(path);
        }
        return null;
    }

    /// <summary>
    /// Load one resource with specific path (Load form ANY FORM of path)
    /// </summary>
    /// <typeparam name="T">Object Extended UnityEngine.Object</typeparam>
    /// <param name="path">Path to the Prefabs</param>
    /// <returns>T object</returns>
    public static T LoadResource<T>(string path) where T : UnityEngine.Object
    {
        path = ResManager.PreparePath(path);
        if (Application.isPlaying)
        {
            return Resources.Load<T>(path);
        }
        return null;
    }

    public ResourceRequest LoadAsync<T>(string path, Action<T> onLoaded)
        where T : UnityEngine.Object
    {
        // A null placeholder is added before the coroutine starts, so a second call for the same
        // path takes the waiting branch instead of starting another load.
        if (!listRequest.ContainsKey(path))
        {
            listRequest.Add(path, null);
            StartCoroutine(LoadResoucesAsync(path, onLoaded));
        }
        else {
            StartCoroutine(CallbackResource(path, onLoaded));
        }
        // StartCoroutine runs the coroutine up to its first yield right away, so in play mode the
        // entry already holds the real request here; outside play mode it stays null.
        return listRequest[path];
    }

    private IEnumerator LoadResoucesAsync<T>(string path, Action<T> onLoaded)
        where T : UnityEngine.Object
    {
        string pathPrepared = ResManager.PreparePath(path);
        if (Application.isPlaying)
        {
            // The request is stored under the raw path, which is what CallbackResource waits on.
            listRequest[path] = Resources.LoadAsync<T>(pathPrepared);
            while (!listRequest[path].isDone) {
                yield return null;
            }
            // The asset is cast to T, so every caller for one path must ask for a compatible type.
            onLoaded((T)listRequest[path].asset);
        }
    }

    private IEnumerator CallbackResource<T>(string path, Action<T> onLoaded) where T : UnityEngine.Object
    {
        if (Application.isPlaying)
        {
            // A request that is already done falls straight through, so a cached path calls back
            // at once, inside StartCoroutine.
            while (!listRequest[path].isDone)
            {
                yield return null;
            }
            onLoaded((T)listRequest[path].asset);
        }
    }

    #endregion Function - Resources
}
