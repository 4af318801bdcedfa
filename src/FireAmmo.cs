using UnityEngine;

/// <summary>
/// Fire tower shot: fire damage, then a burn by chance (reduced by resistance like the special
/// fire ammo) on an enemy that survived.
/// </summary>
public class FireAmmo : AmmoBase {

	public float burnChance;
	public float burnDamagePerSec;
	public float burnDuration;

	protected override void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, Element.FIRE, false);
		if (e.hp > 0 && UnityEngine.Random.Range (0.0f, 1.0f) < burnChance - burnChance * e.currentResistance * Extension.getElementMultiplierInverse (e.element, Element.FIRE)) {
			e.applyEffect (new BurnEffect (burnDamagePerSec, burnDuration, 0));
		}
	}
}
