/*
 * Every enemy inside the trigger takes gold damage when the movement ends; survivors may gain
 * double money, and every enemy hit gets a MegaBombEffect carrying the same damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class MegaBombAmmo : SpecialAmmoBase {

	private List<Enemy> inRange = new List<Enemy> ();
	public float doubleMoneyChance;

	protected override void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, Element.GOLD, false);
		// Uses <= so a chance of 1 always succeeds, but only while hp is above 0.
		if (e.hp > 0 && UnityEngine.Random.Range (0.0f, 1.0f) <= doubleMoneyChance) {
			e.applyEffect (new DoubleMoneyEffect (10f, 1));
		}
		// This is applied even when the hit killed the enemy.
		e.applyEffect (new MegaBombEffect (0.3f, damage));
	}

	protected override void addTarget (GameObject collide, GameObject target) {
		if ((bool)collide.GetComponent<Enemy> ()) {
			inRange.Add (collide.GetComponent<Enemy> ());
		}
	}

	public override void endMove () {
		foreach (var e in inRange) {
			if (e != null) {
				applyDamage (e);
			}
		}
	}

	void OnTriggerExit (Collider c) {
		if ((bool)c.GetComponent<Enemy> ()) {
			inRange.Remove (c.GetComponent<Enemy> ());
		}
	}

	void OnEnable () {
		base.OnEnable ();
		inRange.Clear ();
	}
}
