/// <summary>
/// Enemy rank; the wave script's class column holds 0..2 in this order.
/// </summary>
public enum EnemyClass
{
    NORMAL,
    MINIBOSS,
    BOSS,
}
