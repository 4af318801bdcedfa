using UnityEngine;

/// <summary>
/// Flies straight at its target enemy, following it, and hits it (doDamage); a target that is
/// gone (or none) ends the flight where the ammo is (endMove). Once targetPos is set it flies to
/// that point instead, ignoring the target, and ends there after afterTime seconds.
/// isRotateImage turns the image to the flight direction.
/// </summary>
public class StraightAmmoMovement : AmmoMovementBase {

	public bool isRotateImage = true;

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
			if (!(bool)target || !target.activeInHierarchy) {
				target = null;
				return true;
			}
			_targetPos = target.transform.position;
		}

		if (isRotateImage) {
			Vector3 pos = transform.position;
			float angle = (float)(System.Math.Atan2 (_targetPos.y - pos.y, _targetPos.x - pos.x) * 180.0 / System.Math.PI);
			transform.eulerAngles = new Vector3 (0f, 0f, angle);
		}

		if (!moveTowards (_targetPos, dt))
			return false;
		if (!hasTargetPos) {
			finish (true);
			return false;
		}
		return true;
	}

	protected override void OnDisable () {
		base.OnDisable ();
		hasTargetPos = false;
	}
}
