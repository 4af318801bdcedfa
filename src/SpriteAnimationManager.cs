using System.Collections.Generic;

/// <summary>
/// Holds every SpriteAnimation so a game speed change can recalculate their speeds.
/// </summary>
public class SpriteAnimationManager : Singleton<SpriteAnimationManager>
{
    public List<SpriteAnimation> anims = new List<SpriteAnimation>();
}
