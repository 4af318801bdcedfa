/// <summary>
/// Pool group ids passed to Pool.request / requestFromPool; 0 is the default group.
/// </summary>
public static class PoolID
{
    public const int DEFAULT = 0;
    public const int BOMB_EFFECT = 2;
}
