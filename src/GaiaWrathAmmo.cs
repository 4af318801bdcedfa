/*
 * Enemies inside the trigger are listed and, when the movement ends, the child sprite animations
 * play and every listed enemy takes earth damage, with survivors possibly stunned.
 */
using UnityEngine;
using System.Collections.Generic;

public class GaiaWrathAmmo : SpecialAmmoBase {

	public float stunChance;
	public float stunTime;
	private List<Enemy> inRange = new List<Enemy> ();
	private exSpriteAnimation[] anims;
	// Use this for initialization
	void Start () {
		base.Start ();
		// Start runs once per object, so this cache is kept when the object is reused.
		anims = transform.GetComponentsInChildren<exSpriteAnimation> ();
	}

	protected override void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, Element.EARTH, false);
		// The chance is stunChance × (1 − resistance × element factor): 0.5 with resistance 0.2
		// and factor 1 gives 0.4.
		if (e.hp > 0 && UnityEngine.Random.Range (0.0f, 1.0f) < stunChance - stunChance * e.currentResistance * Extension.getElementMultiplierInverse (e.element, Element.EARTH)) {
			e.applyEffect (new StunEffect (stunTime, 1));
		}
	}

	protected override void addTarget (GameObject collide, GameObject target) {
		if ((bool)collide.GetComponent<Enemy> ()) {
			inRange.Add (collide.GetComponent<Enemy> ());
		}
	}

	public override void endMove () {
		// anims stays null until Start has run.
		if (anims != null) {
			foreach (var e in anims)
				e.PlayDefault ();
		}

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
