/*
 * A repeating timer hits every listed enemy in the trigger with wood damage once per damageEvery
 * seconds, with a chance to poison them. endMove may add a final tick and stops the timer, and
 * OnEnable registers it again for reuse from the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ThornPathAmmo : SpecialAmmoBase {

	public float damageEvery = 1f;
	public float poisonChance;
	public float poisonDuration;
	public float poisonDamagePerSec;
	private TimerEventData timer;
	private List<Enemy> inRange = new List<Enemy> ();

	void Start () {
		base.Start ();
		// The first registration happens only here, because OnEnable runs before Start while timer
		// is still null.
		timer = new TimerEventData (damageEvery, onApplyDamage, true, true, false);
		Singleton<TimerEvent>.instance.addOnComplete (timer);
	}

	void onApplyDamage () {
		foreach (var e in inRange.Where (arg => arg != null)) {
			applyDamage (e);
		}
	}

	protected override void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, Element.WOOD, false);
		// poisonChance 0.5 with resistance 0.2 and factor 1 gives 0.4; enemies killed by the hit
		// are not poisoned.
		if (e.hp > 0 && UnityEngine.Random.Range (0.0f, 1.0f) < poisonChance - poisonChance * e.currentResistance * Extension.getElementMultiplierInverse (e.element, Element.WOOD)) {
			e.applyEffect (new PoisonEffect (poisonDamagePerSec, poisonDuration, 1));
		}
	}

	protected override void addTarget (GameObject collide, GameObject target) {
		if ((bool)collide.GetComponent<Enemy> ()) {
			inRange.Add (collide.GetComponent<Enemy> ());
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
		// A pooled copy ticks again: Start does not run a second time.
		if (timer != null) {
			timer.reset ();
			Singleton<TimerEvent>.instance.addOnComplete (timer);
		}
	}

	public override void endMove () {
		// A last tick runs only if the timer's counter is above 0.1.
		if (timer.counter > 0.1f) {
			onApplyDamage ();
		}

		// Stops the repeating timer until the next use.
		Singleton<TimerEvent>.instance.removeOnComplete (timer);
	}
}
