/*
 * Deals force damage to one enemy, then either warps it back to its spawn point (10% roll) or
 * tries to land one random status effect, after which the projectile goes back to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChaosBlowAmmo : SpecialAmmoBase {

	protected override void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, Element.FORCE, false);

		if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.1f) {
			e.applyEffect (new WarpToSpawnPointEffect ());
		} else {
			// Effects are drawn at random without repeats until applyEffect accepts one, so there
			// are at most five attempts; entry 0 falls through to the default double-money case.
			var effectList = new List<int> (new []{ 0, 1, 2, 3, 4 });
			bool pass = false;
			while (effectList.Count > 0 && !pass) {
				var type = effectList.getRandom ();
				effectList.Remove (type);
				switch (type) {
				case 1:
					pass = e.applyEffect(new FreezeEffect (3f, 0.5f, 0));
					break;
				case 2:
					pass = e.applyEffect(new PoisonEffect (100f, 2f, 0));
					break;
				case 3:
					pass = e.applyEffect(new StunEffect (2f, 0));
					break;
				case 4:
					pass = e.applyEffect(new BurnEffect (50f, 3f, 0));
					break;
				default:
					pass = e.applyEffect(new DoubleMoneyEffect (3f, 0));
					break;
				}
			}
		}

	}

	protected override void addTarget (GameObject collide, GameObject target) {
		// With a target set, only a collision with that enemy counts; with no target, the first
		// enemy touched is hit.
		if ((bool)target && collide == target) {
			applyDamage (target.GetComponent<Enemy> ());
			Singleton<Pool>.instance.release (gameObject);
		} else if (!(bool)target && (bool)collide.GetComponent<Enemy> ()) {
			applyDamage (collide.GetComponent<Enemy> ());
			Singleton<Pool>.instance.release (gameObject);
		}
	}

}
