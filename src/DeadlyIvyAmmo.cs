/*
 * Tracks enemies in the trigger but strikes only the first listed one at endMove, with wood damage
 * that may be doubled or may equal the enemy's full max HP.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeadlyIvyAmmo : SpecialAmmoBase {

	private List<Enemy> inRange = new List<Enemy> ();
	public float criticalChance = 0.1f;
	public float instanntDeadChance = 0.01f;

	protected override void applyDamage (Enemy e) {
		// Needed because inRange[0] may be a destroyed enemy.
		if (e != null) {
			if (crashPrefab != null)
				playCrashAnim (e.transform.position);
			// Both rolls are made on every hit and instant death wins over a critical, so with the
			// defaults a hit is lethal 1% of the time and doubled 0.1 × 0.99 = 9.9% of the time.
			var critical = UnityEngine.Random.Range (0.0f, 1.0f) < criticalChance;
			var instantDead = UnityEngine.Random.Range (0.0f, 1.0f) < instanntDeadChance;
			if (instantDead) {
				e.applyDamage (e.maxHp, Element.WOOD, false);
			} else if (critical) {
				e.applyDamage (damage * 2, Element.WOOD, false);
			} else {
				e.applyDamage (damage, Element.WOOD, false);
			}
		}
	}

	protected override void addTarget (GameObject collide, GameObject target) {
		if ((bool)collide.GetComponent<Enemy> ()) {
			inRange.Add (collide.GetComponent<Enemy> ());
		}
	}

	public override void endMove () {
		if (inRange.Count > 0)
			applyDamage (inRange [0]);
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
