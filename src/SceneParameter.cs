using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values one scene hands to the next (stage data, difficulty, help page). Survives scene loads;
/// a later copy in a newly loaded scene destroys itself.
/// </summary>
public class SceneParameter : Singleton<SceneParameter>
{
    Dictionary<string, string> values = new Dictionary<string, string>();

    void Awake()
    {
        immortalOnlyObject();
    }

    public string getString(string key, string defaultValue)
    {
        string value;
        return values.TryGetValue(key, out value) ? value : defaultValue;
    }

    public void setString(string key, string value)
    {
        values[key] = value;
    }

    public int getInt(string key, int defaultValue)
    {
        string value;
        return values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
    }
}
