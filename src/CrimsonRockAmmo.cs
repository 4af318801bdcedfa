/*
 * Collects enemies while they overlap the trigger and, when the movement ends, deals earth damage
 * to each one still listed, possibly stunning survivors; the list is emptied each time the pooled
 * object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CrimsonRockAmmo : SpecialAmmoBase {

	public float stunChance;
	public float stunTime;
	private List<Enemy> inRange = new List<Enemy> ();

	void Start () {
		base.Start ();
	}

	protected override void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, Element.EARTH, false);
		// The stun chance shrinks with resistance: stunChance 0.4, resistance 0.5 and factor 1
		// give 0.4 − 0.2 = 0.2.
		if (e.hp > 0 && UnityEngine.Random.Range (0.0f, 1.0f) < stunChance - stunChance * e.currentResistance * Extension.getElementMultiplierInverse (e.element, Element.EARTH)) {
			e.applyEffect (new StunEffect (stunTime, 2));
		}
	}

	protected override void addTarget (GameObject collide, GameObject target) {
		if ((bool)collide.GetComponent<Enemy> ()) {
			inRange.Add (collide.GetComponent<Enemy> ());
		}
	}

	public override void endMove () {
		// Destroyed enemies compare equal to null and are skipped.
		foreach (var e in inRange.Where (arg => arg != null)) {
			applyDamage (e);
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

	protected override void calculateStat () {
		// Level comes from SpecialAmmoBase.Start; baseDamage 100 at level 2 gives 300.
		damage = baseDamage * (level + 1);
	}
}
