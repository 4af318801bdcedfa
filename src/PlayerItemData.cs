/// <summary>
/// Plain data holder for player-wide settings: holy sword effect flags, all off by default, and
/// float factors for cooldown, gold, chances and mana, starting at fixed values.
/// </summary>
public class PlayerItemData
{
	public bool holySwordMultiTarget = false;
	public bool holySwordPoison = false;
	public bool holySwordStun = false;
	public bool holySwordFreeze = false;
	public bool holySwordBurn = false;
	public bool holySwordDoubleMana = false;
	public float usableItemCooldown = 1.0f;
	public float goldMultiplier = 1.0f;
	public float goldRunnerChance = 0.02f;
	public float dragonChance = 0.01f;
	public float crystalChance = 0.4f;
	public float killManaMultiplier = 1.0f;
	public float startManaMultiplier = 1.0f;
	public PlayerItemData () {}
}
