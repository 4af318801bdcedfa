using UnityEngine;

/// <summary>
/// Gold tower shot: gold damage, then by chance a surviving enemy pays double money for 10
/// seconds.
/// </summary>
public class GoldAmmo : AmmoBase {

	public float doubleMoneyChance;

	protected override void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, Element.GOLD, false);
		if (e.hp > 0 && UnityEngine.Random.Range (0.0f, 1.0f) < doubleMoneyChance) {
			e.applyEffect (new DoubleMoneyEffect (10f, 0));
		}
	}
}
