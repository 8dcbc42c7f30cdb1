/*
 * Resolves database file names and paths, and prepares the database files on first launch. The
 * master and user database names come from PlayerPrefs when a saved-file name has been stored
 * there, and otherwise from built-in defaults. Temporary and slot names are derived from the user
 * name by rewriting its .dll part. Files live under Application.persistentDataPath and are seeded
 * by copying templates from the StreamingAssets folder under Application.dataPath. InitDbFile must
 * run before a DbConnection opens these names, because opening with Create leaves a file behind,
 * and that file makes the copy step skip.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// DBユーティリティクラス
/// </summary>
public static class DbUtil
{

    /// <summary>
    /// Default file names used when PlayerPrefs holds no stored name; the *_KEY constants are the
    /// PlayerPrefs keys.
    /// </summary>
    private const string DEFAULT_MASTER_DB_NAME = "DX3D9.dll";
    private const string MASTER_DB_KEY = "MASTER_DB_KEY";
    private const string DEFAULT_USER_DB_NAME = "vcredist.dll";
    private const string USER_DB_KEY = "USER_DB_KEY";
    
    // ***** パス系 *****
    /// <summary>
    /// DBのパスを取得する
    /// </summary>
    public static string GetPath(string dbName)
    {
        return Application.persistentDataPath + "/" + dbName;
    }

    /// <summary>
    /// Dbフォルダを作成
    /// </summary>
    public static void CreateDbFolderIfNot()
    {
        // An empty name yields the persistent data folder path followed by a slash.
        string dbFolder = GetPath(string.Empty);

        if (!Directory.Exists(dbFolder))
        {
            Directory.CreateDirectory(dbFolder);
        }
    }

    /// <summary>
    /// MasterDB名を取得する(セーブファイルを読み込んだ場合、そのファイル名が返ってくる)
    /// </summary>
    public static string GetMasterDbName()
    {
        if (PlayerPrefs.HasKey(MASTER_DB_KEY))
        {
            return PlayerPrefs.GetString(MASTER_DB_KEY);
        }

        return DEFAULT_MASTER_DB_NAME;
    }

    /// <summary>
    /// UserDB名を取得する(セーブファイルを読み込んだ場合、そのファイル名が返ってくる)
    /// </summary>
    public static string GetUserDbName()
    {
        if (PlayerPrefs.HasKey(USER_DB_KEY))
        {
            return PlayerPrefs.GetString(USER_DB_KEY);
        }

        return DEFAULT_USER_DB_NAME;
    }

    /// <summary>
    /// TmpUserDB名を取得する
    /// 例：【userdb.dll】の【.dll】の部分の手前に【_vx】をつける
    /// </summary>
    public static string GetTmpUserDbName()
    {
        // Every occurrence of .dll in the name is replaced, not only the one at the end.
        var dbName = GetUserDbName().Replace(".dll", "_vx.dll");
        return dbName;
    }

    /// <summary>
    /// MasterDBの名前を設定する
    /// </summary>
    public static void SetMasterDbName(string name)
    {
        PlayerPrefs.SetString(MASTER_DB_KEY, name);
    }

    /// <summary>
    /// UserDBの名前を設定する
    /// </summary>
    public static void SetUserDbName(string name)
    {
        PlayerPrefs.SetString(USER_DB_KEY, name);
    }
    // ***** パス系 *****

    // ***** 初期化系 *****
    /// <summary>
    /// StreamingAssetsからDBをコピー
    /// </summary>
    public static void CopyFromStreamingAssets(string source, string dest)
    {

        string streamingAssetsFullName = GetStreamingAssetsFullName(source);

        string destPath = GetPath(dest);

        // フォルダが無かったら作っておく
        CreateDbFolderIfNot();

        // An existing destination is never overwritten, so a seeded database keeps its data across
        // launches.
        if (!File.Exists(destPath))
        {
            File.Copy(streamingAssetsFullName, destPath);
        }
    }

    /// <summary>
    /// StreamingAssetsのDirectoryを作る
    /// </summary>
    public static string GetStreamingAssetsPath()
    {
        string streamingAssets = string.Empty;
        
        streamingAssets = Application.dataPath + "/StreamingAssets";

        return streamingAssets;
    }

    /// <summary>
    /// StreamingAssetsの絶対パスを返す
    /// </summary>
    public static string GetStreamingAssetsFullName(string name)
    {
        return GetStreamingAssetsPath() + "/" + name;
    }

    /// <summary>
    /// DBが無いばあい、初期化を行う
    /// </summary>
    public static void InitDbFile()
    {
        string[] dbNames = new string[]
        {
            GetMasterDbName(),
            GetUserDbName(),
            GetTmpUserDbName(),
        };

        // Each pair maps a StreamingAssets source name to a destination name; the temporary user
        // database is seeded from the same template as the user database. All names are read once
        // here, before any PlayerPrefs reset below.
        var list = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>(
                GetMasterDbName(), GetMasterDbName()),
            new KeyValuePair<string, string>(
                GetUserDbName(), GetUserDbName()),
            new KeyValuePair<string, string>(
                GetUserDbName(), GetTmpUserDbName()),
        };

        foreach (var kv in list)
        {
            string dbPath = GetPath(kv.Value);
            if (!File.Exists(dbPath) )
            {
                CopyFromStreamingAssets(kv.Key, kv.Value);

                // 初めての起動では、playerPrefsを初期化しておく
                if (kv.Value == GetUserDbName())
                {
                    // This runs only when the user database itself was just seeded. It also erases
                    // any stored MASTER_DB_KEY and USER_DB_KEY, so later name lookups fall back to
                    // the defaults.
                    PlayerPrefs.DeleteAll();
                    PlayerPrefs.Save();
                }
            }
        }
    }

    /// <summary>
    /// セーブデータのスロットの名前を取得する
    /// </summary>
    public static string GetSaveSlotName(int slot)
    {
        // For example, with user name save.dll, slot 3 gives save_v3.dll.
        var dbName = GetUserDbName().Replace(".dll", "_v" + slot + ".dll");
        return dbName;
    }

    /// <summary>
    /// セーブ
    /// </summary>
    public static void CopySaveFile(string currentName, string newName)
    {
        string currentPath = GetPath(currentName);
        string newPath = GetPath(newName);

        // 違うパスで上書き
        if (currentPath != newPath)
        {
            // Overwrites newName if it already exists; the path check above avoids copying a file
            // onto itself, which File.Copy rejects.
            File.Copy(currentPath, newPath, true);
        }
    }
}
