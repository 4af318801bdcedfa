/*
 * Gives each subclass one shared instance, found lazily in the scene; immortalOnlyObject keeps it
 * across scene loads and destroys duplicates.
 */
using UnityEngine;
using System.Linq;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
            }

            return _instance;
        }
    }

    void OnDestroy()
    {
        // Runs for every destroyed copy, duplicates included, moving the instance to another found
        // object or to null.
        _instance = FindObjectsOfType(typeof(T)).Where(arg => arg != _instance).FirstOrDefault() as T;
    }

    protected bool immortalOnlyObject()
    {
        if (instance == this)
        {
			DontDestroyOnLoad(gameObject);
            return true;
        }

        Destroy(gameObject);
        return false;
    }
}
