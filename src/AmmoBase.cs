using UnityEngine;

/// <summary>
/// A tower's shot. The AmmoMovementBase on the same object flies it and calls doDamage when it
/// reaches its target enemy, or endMove when it reaches a point. Its trigger collider hands each
/// collider it touches to addTarget; by default touching the movement's target hits it. After a
/// hit the ammo goes back to the Pool. element is the element a plain shot deals (set on the
/// prefab); the element kinds (FireAmmo, ...) and the special ammo use their own.
/// </summary>
public class AmmoBase : MonoBehaviour {

	public float damage;
	public Element element;
	public GameObject crashPrefab;
	public AmmoMovementBase movement;

	protected void Start () {
		movement = GetComponent<AmmoMovementBase> ();
	}

	/// <summary>
	/// Pooled copies are enabled again for each shot; subclasses clear what the last shot kept.
	/// </summary>
	protected void OnEnable () {
		if (movement == null)
			movement = GetComponent<AmmoMovementBase> ();
	}

	protected void playCrashAnim (Vector3 pos) {
		GameObject crash = crashPrefab.requestFromPool ();
		crash.transform.position = pos;
		crash.GetComponent<exSpriteAnimation> ().PlayDefault ();
	}

	protected virtual void applyDamage (Enemy e) {
		if (crashPrefab != null)
			playCrashAnim (e.transform.position);
		e.applyDamage (damage, element, false);
	}

	protected void OnTriggerEnter (Collider other) {
		addTarget (other.gameObject, movement != null ? movement.target : null);
	}

	protected virtual void addTarget (GameObject collide, GameObject target) {
		if ((bool)target && collide == target) {
			doDamage ();
			gameObject.releaseToPool ();
		}
	}

	/// <summary>
	/// The movement reached its point (no target, or the target was lost on the way).
	/// </summary>
	public virtual void endMove () {
	}

	/// <summary>
	/// The movement reached its target enemy.
	/// </summary>
	public virtual void doDamage () {
		applyDamage (movement.target.GetComponent<Enemy> ());
	}
}
