using System;
using UnityEngine;
using ObreBex;

/// <summary>
/// One live instance per type. The first Instance access reuses an object already in the scene,
/// or creates one as the type's Startup attribute says (NORMAL: a new GameObject with the
/// component; PREFAB: Resources/Managers/&lt;TypeName&gt;), keeps it across scene loads and runs
/// Init once. The instance is stored before Init, so Init may read Instance again.
/// </summary>
public class SystemSingleton<T> : MonoBehaviour where T : SystemSingleton<T>
{
    private const string PREFAB_FOLDER = "Managers/";
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();

                if (_instance == null)
                {
                    _instance = Create();
                }

                DontDestroyOnLoad(_instance.gameObject);
                _instance.Init();
            }

            return _instance;
        }
    }

    /// <summary>
    /// False once the instance is destroyed, as at quit, where reading Instance would create it again.
    /// </summary>
    public static bool Exists { get { return _instance != null; } }

    private static T Create()
    {
        var attr = (StartupAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(StartupAttribute), true);

        if (attr != null && attr.Type == StartupType.PREFAB)
        {
            var pref = Resources.Load<GameObject>(PREFAB_FOLDER + typeof(T).Name);
            T instance = pref != null ? Instantiate(pref).GetComponent<T>() : null;

            if (instance != null)
            {
                instance.name = typeof(T).Name;
                return instance;
            }

            Debug.LogError(string.Format("Singleton {0} could not be found, make sure you have put prefab into resources with the right name!", typeof(T).Name));
        }

        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    public virtual void Init()
    {
    }
}
