/*
 * Keeps one lazily created instance per plain class T. Instance creates it on first use, so
 * Singleton<LogicManager>.Instance and LogicManager.Instance name the same object.
 */
public class Singleton<T> where T : class, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
