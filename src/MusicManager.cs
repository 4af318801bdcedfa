using UnityEngine;

/// <summary>
/// Background music. Keeps which piece is playing and logs each change; survives scene loads
/// (a later copy destroys itself).
/// </summary>
public class MusicManager : Singleton<MusicManager>
{
    public enum Music
    {
        MainTheme,
        SummaryWin,
        SummaryLose,
    }

    public Music currentClip;

    void Awake()
    {
        immortalOnlyObject();
    }

    /// <summary>
    /// Fades over to another piece of music in the given seconds.
    /// </summary>
    public void fadeChange(Music music, float seconds)
    {
        Debug.Log("Music: " + currentClip + " -> " + music + " (" + seconds + " s fade)");
        currentClip = music;
    }
}
