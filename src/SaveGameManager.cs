using UnityEngine;

/// <summary>
/// Saved game values (skill charges, sound mute, unlocks), kept in PlayerPrefs; save() writes
/// them to disk.
/// </summary>
public class SaveGameManager : Singleton<SaveGameManager>
{
    public int getInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void setInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public bool getBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public void save()
    {
        PlayerPrefs.Save();
    }
}
