/*
 * Base of the game's manager components that exist once and make themselves on first use:
 * Instance finds the component in the loaded scenes or creates a GameObject named after the type
 * holding it, keeps it across scene loads and calls InitManager once before handing it out.
 * A destroyed instance (for example after a reset of the engine) is made again on the next call.
 */
using UnityEngine;

public abstract class AutoSingletonManager<T> : MonoBehaviour where T : AutoSingletonManager<T>
{
    private static T _instance;

    private bool _isInitialized;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();

                DontDestroyOnLoad(_instance.gameObject);
            }

            if (!_instance._isInitialized)
            {
                _instance._isInitialized = true;
                _instance.InitManager();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Runs once, on the first Instance access, after the component exists.
    /// </summary>
    public virtual void InitManager()
    {
    }
}
