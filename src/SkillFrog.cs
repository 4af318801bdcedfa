/*
 * An untargeted skill that puts a PlayerFrogCurse on every enemy, one achievement step each, then
 * spends a use.
 */
using UnityEngine;

public class SkillFrog : PlayerSkillBase {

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
		foreach(Enemy e in Singleton<EnemyManager>.instance.enemies)
		{
			// Duration is 7 divided by the enemy's class multiplier, so a multiplier of 2 gives
			// 3.5 seconds.
			e.applyEffect(new PlayerFrogCurse(7f  * (1f/e.enemyClassMultiplier())));
			Singleton<GameCenterManager>.instance.processProgress("witchWay" , 1);
		}
		skillUsed();
	}
}
