// Stand-in for the ex2D sprite plug-in's exSpriteAnimState (no plug-in here): one playing of a clip.
public class exSpriteAnimState
{
    public exSpriteAnimClip clip;
    public float time;
    public float speed = 1f;

    public exSpriteAnimState(exSpriteAnimClip _clip)
    {
        clip = _clip;
    }
}
