/*
 * A targeted skill that takes a meteor from the pool and aims it at the marker; SkillMeteorAmmo
 * handles the fall, impact and fire.
 */
using UnityEngine;

public class SkillMeteor : PlayerSkillBase {

	public GameObject meteorPrefab;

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
		GameObject ammo = meteorPrefab.requestFromPool(1);

		// Setting targetPos also moves the meteor to its start point above the target.
		ammo.GetComponent<SkillMeteorAmmo> ().targetPos = target.transform.position;
		ammo.GetComponent<SphereCollider> ().radius = target.GetComponent<SphereCollider> ().radius;
		skillUsed();
	}
}
