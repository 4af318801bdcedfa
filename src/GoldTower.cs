/*
 * Sets up a gold tower that aims each shot at the first enemy in range and passes its double-money
 * chance to GoldAmmo. The Philosopher Stone special applies a 5-second effect to the tower itself.
 * calLevel scales damage and chance by level.
 */
using UnityEngine;

public class GoldTower : TowerBase
{
	public float baseDoubleMoneyChance;
	public float doubleMoneyChance;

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
			GoldAmmo goldAmmo = ammo.GetComponent<GoldAmmo>();
			if(goldAmmo != null)
			{
				goldAmmo.doubleMoneyChance = doubleMoneyChance;
			}
			return ammos;
		}
		return null;
	}
	
	
	protected override void fireSpecial(SpecialAmmoTimer timer)
	{
		if(timer.ammoName == "PhilosopherStoneAmmo")
		{
			Singleton<GameCenterManager>.instance.processProgress("immortality", 1);
			
			fireSpecial(timer, 0);
			
			applyEffect(new PhilosopherStoneEffect(5f));
		}
		else
		{
			Singleton<GameCenterManager>.instance.processProgress("megaExplosion", 1);
			base.fireSpecial(timer, 1);
		}
	}
	
	protected override void calLevel()
	{
		
		_realDamage = baseDamage * _level;
		// For example, 0.05 × level 4 × multiplier 1.5 gives 0.3. The clamp keeps the chance
		// between 0 and 1.
		doubleMoneyChance = Mathf.Clamp(baseDoubleMoneyChance * _level * itemData.effectMultiplier, 0f, 1f);
		
		base.calLevel();
	}
		
}
