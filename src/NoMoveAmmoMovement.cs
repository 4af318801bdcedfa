using UnityEngine;

/// <summary>
/// Stays where it is (targetPos places it) and ends there: its SphereCollider, sized by radius,
/// is the area the ammo hits.
/// </summary>
public class NoMoveAmmoMovement : AmmoMovementBase {

	public Vector3 targetPos {
		get { return transform.position; }
		set { transform.position = value; }
	}

	public float radius {
		get { return GetComponent<SphereCollider> ().radius; }
		set { GetComponent<SphereCollider> ().radius = value; }
	}
}
