/*
 * Keeps one static instance per component type T. Instance searches the scene on first use. Awake
 * keeps the first instance registered and destroys the GameObject of any later one.
 */
using UnityEngine;

/// <summary>
/// 不需要命名空间引用，只需要在Unity中挂载。
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance =(T) FindObjectOfType(typeof(T));
            }
            return _instance;
        }
    }
    public virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
        else if (_instance != this)
        {
            // Destroys the whole GameObject, so other components on a duplicate go with it.
            Destroy(gameObject);
        }
    }
}
