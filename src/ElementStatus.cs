/// <summary>
/// How an attacking element fares against a defender (Extension.getElementStatus):
/// STRONG = the attack is strong against the defender, WEAK = the attack is weak against it,
/// NEUTRAL = neither.
/// </summary>
public enum ElementStatus
{
    NEUTRAL,
    WEAK,
    STRONG,
}
