/*
 * Sets up a force tower that aims each shot at the first enemy in range. Its Element Vortex
 * special applies vortex effects to all towers and enemies within 210 units, and any other special
 * fires one round. The tower also keeps each invisible enemy's invisibleTowerCount in step. It
 * adds itself when it becomes ready or when an enemy enters range while it is not building. It
 * removes itself when a delayed build starts or when an enemy leaves range.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForceTower : TowerBase
{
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
			ammo.GetComponent<AmmoMovementBase>().target = inRangeEnemy[0].gameObject;
			return ammos;
		}

		return null;
	}
	
	protected override void fireSpecial(SpecialAmmoTimer timer)
	{
		
		if(timer.ammoName == "ElementVortexAmmo")
		{
			// submit score
			Singleton<GameCenterManager>.instance.processProgress("elementMaster", 1);
			
			// Passing 0 as the count leaves the vortex's effect to the effects applied below.
			fireSpecial(timer, 0);
			
			List<TowerBase> towers = Singleton<TowerManager>.instance.findTowerInRange(this.transform.position, 210f);
			foreach(TowerBase tower in towers)
			{
				// Towers and enemies receive the effect with different arguments, and enemies also
				// get a reference to themselves.
				tower.applyEffect(new ElementVortexEffect(3f, 2f));
			}
			
			List<Enemy> enemies = Singleton<EnemyManager>.instance.findEnemyInRange(this.transform.position, 210f);
			foreach(Enemy enemy in enemies)
			{
				enemy.applyEffect(new ElementVortexEffect(2f, 5f, enemy));
			}

		}
		else
		{
			Singleton<GameCenterManager>.instance.processProgress("twinEspers", 1);
			base.fireSpecial(timer, 1);
		}
		
	}
	
	protected override void calLevel()
	{
		_realDamage = baseDamage * level;
		
		base.calLevel();
	}
	
	public override void startDelayBuild(float time)
	{
		base.startDelayBuild(time);
		// This undoes this tower's contribution while it rebuilds. onTowerReady adds it back, so
		// the count stays balanced.
		for(int i=0; i < inRangeEnemy.Count; ++i)
		{
			Enemy e = inRangeEnemy[i];
			if(e && e.isInvisible)
				e.invisibleTowerCount--;
		}
	}
	
	protected override void onTowerReady()
	{
		foreach(Enemy e in inRangeEnemy)
		{
			if(e && e.isInvisible)
				e.invisibleTowerCount++;
		}
	}
	
	protected override void onEnemyComeInRange(Enemy e)
	{
		// While building, entries and exits are not counted, because onTowerReady counts all
		// enemies in range at once.
		if(!isStartBuilding && e)
		{
			if(e.isInvisible)
			e.invisibleTowerCount ++;
		}
	}
	
	protected override void onEnemyOutOfRange(Enemy e)
	{
		if(!isStartBuilding && e)
		{
			if(e.isInvisible)
			e.invisibleTowerCount --;
		}
	}
}
