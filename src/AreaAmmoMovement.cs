using UnityEngine;

/// <summary>
/// Flies at speedPerSec to targetPos (or, when none is set, to where its target stood when it
/// started) and ends there: the ammo hits the area its collider covers (endMove).
/// </summary>
public class AreaAmmoMovement : AmmoMovementBase {

	bool hasTargetPos;
	Vector3 _targetPos;
	public Vector3 targetPos {
		get { return _targetPos; }
		set {
			_targetPos = value;
			hasTargetPos = true;
		}
	}

	protected override bool move (float dt) {
		if (!hasTargetPos) {
			if (!(bool)target)
				return true;
			targetPos = target.transform.position;
		}
		return moveTowards (_targetPos, dt);
	}

	protected override void OnDisable () {
		base.OnDisable ();
		hasTargetPos = false;
	}
}
