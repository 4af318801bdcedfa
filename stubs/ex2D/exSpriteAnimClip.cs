// Stand-in for the ex2D sprite plug-in's exSpriteAnimClip asset (no plug-in here): a clip's name, length and end message.
public class exSpriteAnimClip
{
    public enum WrapMode { Once, Loop }

    public string name;
    public float length;
    public WrapMode wrapMode = WrapMode.Once;
    /// <summary>Method sent to the playing object when a Once clip ends (empty: none).</summary>
    public string stopMessage = string.Empty;
}
