/*
 * A repeating timer hits every enemy inside the trigger with fire once per damageEvery seconds,
 * with a chance to set them burning. endMove may run one last tick and then unregisters the timer,
 * and OnEnable registers it again when the object is reused.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InfernoStrikeAmmo : SpecialAmmoBase {

	public float damageEvery = 1f;
	public float burnChance;
	public float burnDuration;
	public float burnDamagePerSec;
	private TimerEventData timer;
	private List<Enemy> inRange = new List<Enemy> ();

	void Start () {
		base.Start ();
		// OnEnable runs before Start on first activation, while timer is still null, so the first
		// registration happens only here.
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
		e.applyDamage (damage, Element.FIRE, false);
		// burnChance 0.6 with resistance 0.5 and factor 1 gives 0.3; enemies killed by the hit are
		// not set burning.
		if (e.hp > 0 && UnityEngine.Random.Range (0.0f, 1.0f) < burnChance - burnChance * e.currentResistance * Extension.getElementMultiplierInverse (e.element, Element.FIRE)) {
			e.applyEffect (new BurnEffect (burnDamagePerSec, burnDuration, 2));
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
