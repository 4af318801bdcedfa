/*
 * Every enemy listed in the trigger at endMove takes a fixed fire hit, and survivors may start
 * burning.
 */
using UnityEngine;
using System.Collections.Generic;

public class PyroBlastAmmo : SpecialAmmoBase {

	public const float burnChance = 0.5f;
	/// <summary>
	/// applyDamage deals this 500 on every hit, whatever the level.
	/// </summary>
	public const float damage = 500;
	public const float burnDamagePerSec = 100f;
	public const float burnDuration = 5f;
	private List<Enemy> inRange = new List<Enemy> ();

	protected override void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, Element.FIRE, false);
		// The chance is 0.5 × (1 − resistance × element factor); resistance 0.4 with factor 1
		// gives 0.3.
		if (e.hp > 0 && UnityEngine.Random.Range (0.0f, 1.0f) < burnChance - burnChance * e.currentResistance * Extension.getElementMultiplierInverse (e.element, Element.FIRE)) {
			// Burns for 100 per second over 5 seconds.
			e.applyEffect (new BurnEffect (burnDamagePerSec, burnDuration, 1));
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
}
