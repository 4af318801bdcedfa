/*
 * Sets up a fire tower. Each shot is aimed at the first enemy in range and, when the ammo has a
 * FireAmmo component, carries burn chance, damage and duration. The Inferno Strike special fires
 * four rounds laid out in a line toward the target, and any other special fires one round.
 * calLevel derives the hit damage and burn damage before the base level handling runs.
 */
using UnityEngine;

public class FireTower : TowerBase
{
	public float burnChance;
	public float burnDamage;
	public float baseBurnDamage;
	public float burnDuration;

	void OnEnable()
	{
		// invoke this first
		base.OnEnable();
		
		
	}

	new void Update()
	{
		// invoke this first
		base.Update();
		
		
	}
	
	protected override GameObject[] fire(int numAmmo = 1)
	{
		GameObject[] ammos = base.fire(numAmmo);
		if(ammos != null)
		{
			GameObject ammo = ammos[0];
			// This assumes inRangeEnemy has at least one entry whenever base.fire returns ammo.
			ammo.GetComponent<AmmoMovementBase>().target = inRangeEnemy[0].gameObject;
			FireAmmo fireAmmo = ammo.GetComponent<FireAmmo>();
			if(fireAmmo)
			{
				// The chance is scaled by the item's effect multiplier. Burn damage per second
				// comes from calLevel, so it follows the current level.
				fireAmmo.burnChance = burnChance * itemData.effectMultiplier;
				fireAmmo.burnDamagePerSec = burnDamage;
				fireAmmo.burnDuration = burnDuration;
			}
			return ammos;
		}
		return null;
		
	}
	
	protected override void fireSpecial(SpecialAmmoTimer timer)
	{
		
		if(timer.ammoName == "InfernoStrikeAmmo")
		{
			// submit score
			Singleton<GameCenterManager>.instance.processProgress("dantesWay", 1);
			
			GameObject[] ammos = base.fireSpecial(timer, 4);
			// add linear trail
			if(ammos != null)
			{
				// The direction runs from the tower toward the first round's target and is shared
				// by all the rounds.
				Vector3 enemyDir = ammos[0].GetComponent<StraightAmmoMovement>().target.transform.position.normalize2D();
				Vector3 currentPos = transform.position.normalize2D();
				Vector3 dir = (enemyDir - currentPos).normalized;
				
				for(int i=0; i < ammos.Length; i++)
				{
					StraightAmmoMovement movement = ammos[i].GetComponent<StraightAmmoMovement>();
					// Each round's target point is 70 units further along that line: 70, 140, 210
					// and 280 for four rounds.
					movement.targetPos = dir * 70f * (i + 1) + currentPos;
					// With four rounds, afterTime is 5, 4, 3 and 2, so the furthest round gets the
					// smallest value.
					movement.afterTime = ammos.Length - i + 1;
					movement.isRotateImage = false;
				}
			}
		}
		else
		{
			Singleton<GameCenterManager>.instance.processProgress("blasterCombination", 1);
			base.fireSpecial(timer, 1);
		}
	}
	
	protected override void calLevel()
	{
		// Damage grows linearly, plus a squared bonus. For example, baseDamage 10 at level 3 gives
		// 30 + 4 = 34.
		_realDamage = baseDamage * level + (int)Mathf.Pow(level-1, 2);
		
		burnDamage = baseBurnDamage * _level;
		base.calLevel();
	}
		
}
