/*
 * Keeps one static instance per component type T that survives scene loads. Instance first
 * searches the scene. If nothing is found, it creates a GameObject named after T, adds T to it and
 * returns that component directly. Awake marks each instance DontDestroyOnLoad before the
 * duplicate check, then keeps the first and destroys later GameObjects.
 */
using UnityEngine;

/// <summary>
/// Guarantees that only a single instance of type T exists in the scene.
/// </summary>
/// <typeparam name="T"></typeparam>
public class UnitySingleton<T> : MonoBehaviour where T : Component
{
    static T _Instance;

    public static T Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(T)) as T;
                if (_Instance == null)
                {
                    GameObject go = new GameObject(typeof(T).ToString());
                    go.hideFlags = HideFlags.HideAndDontSave;
                    // This returned component is not stored in _Instance here.
                    return go.AddComponent<T>();
                }
            }

            return _Instance;
        }
    }

    public virtual void Awake()
    {
        // Runs before the duplicate check, so a duplicate is also marked before it is destroyed.
        DontDestroyOnLoad(gameObject);

        if (_Instance == null)
            _Instance = this as T;
        else if (_Instance != this)
            Destroy(gameObject);
    }
}
