using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Earth tower quake: when its movement ends it hits every enemy inside its collider with earth
/// damage and stuns each survivor by chance (reduced by resistance).
/// </summary>
public class EarthAmmo : AmmoBase {

	public float stunChance;
	public float stunTime;
	private List<Enemy> inRange = new List<Enemy> ();

	protected override void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, Element.EARTH, false);
		if (e.hp > 0 && UnityEngine.Random.Range (0.0f, 1.0f) < stunChance - stunChance * e.currentResistance * Extension.getElementMultiplierInverse (e.element, Element.EARTH)) {
			e.applyEffect (new StunEffect (stunTime, 0));
		}
	}

	protected override void addTarget (GameObject collide, GameObject target) {
		if ((bool)collide.GetComponent<Enemy> ()) {
			inRange.Add (collide.GetComponent<Enemy> ());
		}
	}

	public override void endMove () {
		foreach (var e in inRange) {
			// Pooled enemies that died meanwhile are inactive, not null.
			if (e != null && e.gameObject.activeInHierarchy) {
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
