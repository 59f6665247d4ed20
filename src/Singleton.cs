/*
 * Generic base giving a MonoBehaviour subclass one shared instance, found in the scene or created
 * on first access and kept across scene loads; Node simply returns Instance.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static object _lock = new object();
    /// <summary>
    /// Static per closed type T and set by OnDestroy, so destroying any one T component makes every
    /// later Instance access return null.
    /// </summary>
    static bool applicationIsQuitting = false;

    private static T _instance;

    public static T Instance {
        get {
            if (applicationIsQuitting) {
                Debug.LogWarning("[Singleton] Instance '"+ typeof(T) +
                    "' already destroyed on application quit." +
                    " Won't create again - returning null.");
                return null;
            }
            

            lock (_lock) {
                if (_instance == null) {

                    _instance = (T)FindObjectOfType(typeof(T));
                    // With more than one T in the scene, the first found is returned and is not
                    // marked DontDestroyOnLoad.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null) {
                        GameObject singleton = new GameObject ();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(Singleton)"+ typeof(T).ToString();
                        DontDestroyOnLoad (singleton);
                    }
                }
                return _instance;
            }
        }
    }
    /// <summary>
    /// instance getter Function.
    /// </summary>
    /// <returns>The single tone node.</returns>
    public static T Node ()
    {
        return Instance;
    }

    public void OnDestroy()
    {
        applicationIsQuitting = true;
    }
}
