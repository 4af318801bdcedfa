/*
 * A targeted skill that takes a hammer from the pool and places it at the marker plus offset;
 * SkillHammerAmmo then stuns whatever it overlaps.
 */
using UnityEngine;

public class SkillHammer : PlayerSkillBase {

	public GameObject hammerPrefab;
	public Vector3 offset;


	protected override void skillReady ()
	{
		base.skillReady ();
	}
	
	protected override void skillUsed ()
	{
		base.skillUsed ();
	}
	
	public override void applySkill ()
	{
		GameObject ammo = hammerPrefab.requestFromPool(1);
		ammo.transform.position = target.transform.position + offset;
		// The hammer's collider copies the marker's radius, so the hit area matches the circle the
		// player saw.
		ammo.GetComponent<SphereCollider> ().radius = target.GetComponent<SphereCollider> ().radius;
		ammo.GetComponent<Layer> ().dirty = true;
		ammo.GetComponent<exSpriteAnimation> ().PlayDefault ();
		skillUsed();
	}
}
