using UnityEngine;

/// <summary>
/// Lazily shared instance: the one in the scene, or a new GameObject with the component that is
/// kept across scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _sharedInstance;

    public static T sharedInstance
    {
        get
        {
            if (_sharedInstance == null)
            {
                _sharedInstance = FindObjectOfType<T>();

                if (_sharedInstance == null)
                {
                    _sharedInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(_sharedInstance.gameObject);
                }
            }

            return _sharedInstance;
        }
    }
}
