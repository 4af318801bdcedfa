/*
 * An untargeted skill that adds lifeAdded to the stage's life total and spends a use.
 */
using UnityEngine;

public class SkillLifeUp : PlayerSkillBase {
	public int lifeAdded = 3;

	protected override void skillReady ()
	{
		base.skillReady();
	}
	
	protected override void skillUsed ()
	{
		base.skillUsed ();
	}

	public override void applySkill ()
	{
		Singleton<StageManager>.instance.life += lifeAdded;

		skillUsed();
	}

}
