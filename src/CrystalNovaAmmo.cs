/*
 * Enemies inside the trigger are listed, every listed enemy takes ice damage at endMove, and
 * survivors may be frozen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalNovaAmmo : SpecialAmmoBase {

	public float freezeChance;
	public float freezeTime;
	public float freezePercent = 0.5f;
	private List<Enemy> inRange = new List<Enemy> ();

	protected override void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, Element.ICE, false);
		// The chance is freezeChance × (1 − resistance × element factor); an enemy at hp 0 is
		// never frozen.
		if (e.hp > 0 && UnityEngine.Random.Range (0.0f, 1.0f) < freezeChance - freezeChance * e.currentResistance * Extension.getElementMultiplierInverse (e.element, Element.ICE)) {
			e.applyEffect (new FreezeEffect (freezeTime, freezePercent, 2));
		}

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
		// A reused pooled copy starts with an empty list.
		inRange.Clear ();
	}
}
