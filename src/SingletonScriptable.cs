using UnityEngine;

/// <summary>
/// One shared instance of a ScriptableObject type: the asset registered in Resources under the
/// type's name, or else a fresh instance.
/// </summary>
public class SingletonScriptable<T> : ScriptableObject where T : ScriptableObject
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load(typeof(T).Name) as T;
                if (_instance == null)
                {
                    _instance = ScriptableObject.CreateInstance<T>();
                }
            }
            return _instance;
        }
    }
}
