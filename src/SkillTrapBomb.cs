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
		GameObject a = bombPrefab.requestFromPool(1);
		a.transform.position = target.transform.position;
		// Uses the aiming circle's radius as the trap area.
		a.GetComponent<SphereCollider> ().radius = target.GetComponent<SphereCollider> ().radius;
		a.GetComponent<Layer> ().dirty = true;
		a.GetComponent<exSpriteAnimation> ().PlayDefault ();
		skillUsed();
	}
}
