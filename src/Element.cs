/// <summary>
/// Element of a tower, ammo or enemy. FIRE..GOLD form the element wheel (see Extension);
/// FORCE and NON_ELEMENT are neutral. RANDOM and the AUTOSTRONG kinds are only read from the
/// wave script and resolved to a real element when the enemy spawns.
/// </summary>
public enum Element
{
    NON_ELEMENT,
    FIRE,
    ICE,
    WOOD,
    EARTH,
    GOLD,
    FORCE,
    RANDOM,
    AUTOSTRONG,
    AUTOSTRONGLV,
    AUTOSTRONGDATA,
    AUTOSTRONGWEIGHT,
}
