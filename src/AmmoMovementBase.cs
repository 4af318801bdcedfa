using UnityEngine;

/// <summary>
/// Flies the AmmoBase on the same object at speedPerSec (game time) until move says it arrived.
/// Arriving on a live target calls doDamage; arriving at a point waits afterTime more seconds
/// (at least one frame, so the trigger pass has filled the ammo's in-range list there) and calls
/// endMove. Either way the ammo then goes back to the Pool. Settings are cleared on disable, so a
/// pooled copy starts fresh while the values its shooter sets after requesting it are kept.
/// </summary>
public class AmmoMovementBase : MonoBehaviour {

	public GameObject target;
	public float speedPerSec = 600f;
	public float afterTime;

	// Seconds spent at the end point; below 0 while still moving.
	float waited = -1f;

	/// <summary>
	/// Moves one step of dt game seconds; true once at the end point.
	/// </summary>
	protected virtual bool move (float dt) {
		return true;
	}

	protected void Update () {
		float dt = Time.deltaTime * Singleton<StageManager>.instance.gameSpeed;
		if (waited < 0f) {
			if (move (dt))
				waited = 0f;
			return;
		}
		waited += dt;
		if (waited >= afterTime)
			finish (false);
	}

	protected void finish (bool onTarget) {
		AmmoBase ammo = GetComponent<AmmoBase> ();
		if (onTarget)
			ammo.doDamage ();
		else
			ammo.endMove ();
		gameObject.releaseToPool ();
	}

	protected virtual void OnDisable () {
		target = null;
		waited = -1f;
	}

	/// <summary>
	/// Steps toward point in x–y (z kept); true when there.
	/// </summary>
	protected bool moveTowards (Vector3 point, float dt) {
		Vector3 pos = transform.position;
		Vector3 diff = new Vector3 (point.x - pos.x, point.y - pos.y, 0f);
		float step = speedPerSec * dt;
		if (diff.sqrMagnitude <= step * step) {
			transform.position = new Vector3 (point.x, point.y, pos.z);
			return true;
		}
		transform.position = pos + diff.normalized * step;
		return false;
	}
}
