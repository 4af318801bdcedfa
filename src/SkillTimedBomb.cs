/*
 * An untargeted skill that picks up to numTarget distinct random enemies and puts a
 * TimedBombEffect on each, one achievement step per enemy, then spends a use.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTimedBomb : PlayerSkillBase {
	public GameObject bombEffectPrefab;
	public float damage = 3000;
	public float time = 10;
	public int numTarget = 5;

	public float bombRange = 150;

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
		// Working on a copy lets chosen enemies be removed without changing the manager's list.
		List<Enemy> tempE = new List<Enemy>(Singleton<EnemyManager>.instance.enemies);

		// Stops after numTarget picks or when no enemies are left; with 3 enemies and numTarget 5
		// only 3 are marked.
		for(int i = 0 ; i < numTarget && tempE.Count > 0 ; i++)
		{
			Enemy e = tempE.getRandom();
			tempE.Remove(e);
			// Damage is a tenth of max HP plus the base, so an enemy with 5000 max HP gets 500 +
			// 3000 = 3500.
			e.applyEffect(new TimedBombEffect(e.maxHp/10 + damage , time , bombRange, bombEffectPrefab));

			Singleton<GameCenterManager>.instance.processProgress("timekeeper" , 1);
		}
		
		skillUsed();
	}
	

}
