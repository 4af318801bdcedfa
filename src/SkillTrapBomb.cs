/*
 * A targeted skill that takes a bomb from the pool and places it at the marker; SkillTrapBombAmmo
 * then waits for enemies and explodes.
 */
using UnityEngine;

public class SkillTrapBomb : PlayerSkillBase {
	
	public GameObject bombPrefab;
	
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
		GameObject ammo = bombPrefab.requestFromPool(1);
		ammo.transform.position = target.transform.position;
		// The bomb's trigger copies the marker's radius, so the blast covers the marked circle.
		ammo.GetComponent<SphereCollider> ().radius = target.GetComponent<SphereCollider> ().radius;
		ammo.GetComponent<Layer> ().dirty = true;
		ammo.GetComponent<exSpriteAnimation> ().PlayDefault ();
		skillUsed();
	}
}
