/// <summary>
/// Game-wide tuning constants.
/// </summary>
public static class Constant
{
    /// <summary>Seconds one tap takes off a tower's stun or freeze.</summary>
    public const float DELAY_REDUCE_PER_TAP = 0.3f;
}
