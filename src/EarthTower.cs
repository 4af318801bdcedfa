/*
 * Tunes the tower's projectiles after the base tower spawns them: normal shots stay where they
 * spawn, use the tower's range and carry the scaled stun chance, while two special attacks become
 * a wide shockwave or four falling rocks.
 */
using UnityEngine;

public class EarthTower : TowerBase {

	public float baseStunChance;
	public float stunChance;

	void OnEnable () {
		base.OnEnable ();
	}

	// Update is called once per frame
	void Update () {
		base.Update ();
	}

	protected override GameObject[] fire (int numAmmo = 1) {
		var ammos = base.fire (numAmmo);
		// Only the first returned ammo is configured, so any further ammo is left as spawned.
		if (ammos != null) {
			var ammo = ammos [0];
			var ammoMove = ammo.GetComponent<NoMoveAmmoMovement> ();
			ammoMove.targetPos = ammo.transform.position;
			ammoMove.radius = GetComponent<SphereCollider> ().radius;
			var earth = ammo.GetComponent<EarthAmmo> ();
			if (earth != null) {
				// The item multiplier scales the level chance, e.g. 0.1 × 1.5 = 0.15; stun time is
				// fixed at 3 seconds.
				earth.stunChance = stunChance * itemData.effectMultiplier;
				earth.stunTime = 3f;
			}
			return ammos;
		}

		return null;
	}

	protected override void fireSpecial (SpecialAmmoTimer timer) {
		if (timer.ammoName == "GaiaWrathAmmo") {
			Singleton<GameCenterManager>.instance.processProgress ("doppelAnger", 1);
			var ammos = fireSpecial (timer, 1);
			if (ammos != null) {
				for (var i=0; i<ammos.Length; i++) {
					var ammo = ammos [i];
					var ammoMove = ammo.GetComponent<NoMoveAmmoMovement> ();
					ammoMove.radius = 200f;
				}
			}
		} else if (timer.ammoName == "CrimsonRockAmmo") {
			Singleton<GameCenterManager>.instance.processProgress ("apocalypse", 1);
			var ammos = fireSpecial (timer, 4);
			if (ammos != null) {
				var pos = transform.position;
				for (var i=0; i<ammos.Length; i++) {
					var ammo = ammos [i];
					var areaMove = ammo.GetComponent<AreaAmmoMovement> ();
					// Each rock aims at a random offset from Extension.normalize2D scaled by 200,
					// starts 1500 units above that point and falls at 900 to 1200 units per
					// second.
					var newTargetPos = pos + (Extension.normalize2D (Random.insideUnitSphere) * 200);
					areaMove.targetPos = newTargetPos;
					newTargetPos.y += 1500;
					areaMove.transform.position = newTargetPos;
					areaMove.speedPerSec = Random.Range (900f, 1200f);
				}
			}
		}
	}

	protected override void calLevel () {
		// Both stats are set before base.calLevel runs; level 3 with baseStunChance 0.05 gives
		// 0.15.
		_realDamage = baseDamage * _level;
		stunChance = baseStunChance * _level;
		base.calLevel ();
	}
}
