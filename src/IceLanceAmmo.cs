/*
 * Mixes area and single-target ice hits: at endMove every listed enemy in the trigger is hit,
 * doDamage hits only the movement's target, and any enemy that survives may be frozen.
 */
using UnityEngine;
using System.Collections.Generic;

public class IceLanceAmmo : SpecialAmmoBase {
	private List<Enemy> inRange = new List<Enemy> ();
	public float freezeChance = 0.7f;
	public float freezeTime = 3.0f;
	public float freezePercent = 0.7f;

	void Start () {
		base.Start ();
	}

	protected override void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, Element.ICE, false);
		// With the defaults, chance 0.7, resistance 0.5 and factor 1 give 0.35.
		if (e.hp > 0 && UnityEngine.Random.Range (0.0f, 1.0f) < freezeChance - freezeChance * e.currentResistance * Extension.getElementMultiplierInverse (e.element, Element.ICE)) {
			e.applyEffect (new FreezeEffect (freezeTime, freezePercent, 1));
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
		inRange.Clear ();
	}

	protected override void calculateStat () {
		// The level read from PlayerPrefs defaults to 1, so damage starts at twice baseDamage.
		damage = baseDamage * (level + 1);
	}

	public override void doDamage () {
		// Requires movement.target to still carry an Enemy.
		applyDamage (movement.target.GetComponent<Enemy> ());
	}
}
