/*
 * A targeted skill that gives every tower within range of the marker a TowerBuffEffect lasting
 * time seconds, adding one achievement step per tower, then spends a use.
 */
using UnityEngine;

public class SkillBuff : PlayerSkillBase {
	public float range = 100f;
	public float time = 10f;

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
		var towers = Singleton<TowerManager>.instance.findTowerInRange(target.transform.position , range);
		foreach(TowerBase t in towers)
		{
			// The same buff is applied to each tower found.
			t.applyEffect(new TowerBuffEffect(2 , time));
			
			Singleton<GameCenterManager>.instance.processProgress("ambrosiaAHolic" , 1);
		}
		skillUsed();
	}
	

}
