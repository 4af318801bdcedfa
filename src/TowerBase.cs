using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tower on a cell. Enemies entering its SphereCollider trigger are kept in inRangeEnemy; every
/// fireRate seconds (scaled by game speed, effect timerRatio and item speed) it fires ammoPrefab at
/// the first targetable one unless building or blocked (EffectData.blockInput). Special ammo timers
/// from neighbouring towers (TowerManager) make it fire special ammo when they tick. Towers of an
/// element without a subclass (ice, wood) use this class as is: damage = baseDamage * level.
/// </summary>
public class TowerBase : MonoBehaviour, EffectImplementable
{
	public Element element;
	public GameObject ammoPrefab;
	public float fireRate = 1f;
	public float baseDamage;
	public float _realDamage;
	public int _level = 1;
	public TowerItemData itemData = new TowerItemData();
	public List<Enemy> inRangeEnemy = new List<Enemy>();
	public Layer layer;
	public bool isStartBuilding;
	public Action<int> onLevelChange;

	List<EffectBase> effects = new List<EffectBase>();
	EffectData effectData = new EffectData(0f, 0f, Vector2.zero);
	List<SpecialAmmoTimer> specialTimers = new List<SpecialAmmoTimer>();
	float fireCounter;

	public int level
	{
		get { return _level; }
		set
		{
			_level = value;
			calLevel();
			if(onLevelChange != null)
				onLevelChange(_level);
		}
	}

	Cell _ownerCell;
	/// <summary>
	/// The cell holding this tower; looked up again when the cell no longer holds it (after a swap).
	/// </summary>
	public Cell ownerCell
	{
		get
		{
			if(_ownerCell == null || _ownerCell.tower != gameObject)
			{
				foreach(Cell c in Singleton<CellManager>.instance.cells)
				{
					if(c != null && c.tower == gameObject)
						_ownerCell = c;
				}
			}
			return _ownerCell;
		}
		set { _ownerCell = value; }
	}

	protected void OnEnable()
	{
		effectData.owner = this;
		layer = GetComponent<Layer>();
		calLevel();
	}

	protected void Update()
	{
		effectData.resetValue();
		foreach(EffectBase e in effects.ToArray())
		{
			e.effectUpdate(ref effectData);
		}
		if(isStartBuilding)
			return;

		fireCounter += Time.deltaTime * Singleton<StageManager>.instance.gameSpeed * effectData.timerRatio * itemData.speedMultiplier;
		if(fireCounter >= fireRate)
		{
			fireCounter = fireRate;
			if(fire() != null)
				fireCounter = 0f;
		}

		for(int i = 0; i < specialTimers.Count; ++i)
		{
			SpecialAmmoTimer timer = specialTimers[i];
			if(timer.ready && !effectData.blockInput && pickTarget())
			{
				markCombination(timer, this);
				markCombination(timer, timer.partner);
				fireSpecial(timer);
				timer.start();
			}
		}
	}

	void markCombination(SpecialAmmoTimer timer, TowerBase t)
	{
		if(t)
			t.applyEffect(timer.isFusion ? (EffectBase)new FusionEffect(1f) : new HybridEffect(1f));
	}

	/// <summary>
	/// Drops gone enemies and moves the first targetable one (visible, or seen through
	/// invisibleTowerCount) to index 0. False when there is none.
	/// </summary>
	bool pickTarget()
	{
		inRangeEnemy.RemoveAll(e => !e || !e.gameObject.activeInHierarchy);
		int index = inRangeEnemy.FindIndex(e => !e.destroyed && e.hp > 0 && (!e.isInvisible || e.invisibleTowerCount > 0));
		if(index < 0)
			return false;
		Enemy first = inRangeEnemy[index];
		inRangeEnemy[index] = inRangeEnemy[0];
		inRangeEnemy[0] = first;
		return true;
	}

	GameObject spawnAmmo(GameObject prefab, Enemy target)
	{
		GameObject ammo = prefab.requestFromPool();
		ammo.transform.position = transform.position;
		StraightAmmoMovement straight = ammo.GetComponent<StraightAmmoMovement>();
		if(straight)
			straight.target = target.gameObject;
		AreaAmmoMovement area = ammo.GetComponent<AreaAmmoMovement>();
		if(area)
			area.targetPos = target.transform.position;
		return ammo;
	}

	/// <summary>
	/// Null when it may not fire (building, blocked, no target); else numAmmo ammo aimed at
	/// inRangeEnemy[0] carrying this tower's damage.
	/// </summary>
	protected virtual GameObject[] fire(int numAmmo = 1)
	{
		if(isStartBuilding || effectData.blockInput || ammoPrefab == null || !pickTarget())
			return null;
		GameObject[] ammos = new GameObject[numAmmo];
		for(int i = 0; i < numAmmo; ++i)
		{
			ammos[i] = spawnAmmo(ammoPrefab, inRangeEnemy[0]);
			ammos[i].GetComponent<AmmoBase>().damage = _realDamage * effectData.damageMultiplier;
		}
		return ammos;
	}

	protected virtual void fireSpecial(SpecialAmmoTimer timer)
	{
		fireSpecial(timer, 1);
	}

	/// <summary>
	/// count special ammo of the timer's prefab aimed at inRangeEnemy[0]; their damage is the
	/// prefab's, levelled by SpecialAmmoBase from the save key of the adjacency row (parameterKey).
	/// Null when there is no target.
	/// </summary>
	protected GameObject[] fireSpecial(SpecialAmmoTimer timer, int count)
	{
		if(!pickTarget())
			return null;
		GameObject[] ammos = new GameObject[count];
		for(int i = 0; i < count; ++i)
		{
			ammos[i] = spawnAmmo(timer.prefab, inRangeEnemy[0]);
			SpecialAmmoBase special = ammos[i].GetComponent<SpecialAmmoBase>();
			if(special && !string.IsNullOrEmpty(timer.data.key))
				special.parameterKey = timer.data.key;
		}
		return ammos;
	}

	protected virtual void calLevel()
	{
		if(GetType() == typeof(TowerBase))
			_realDamage = baseDamage * _level;
		_realDamage *= itemData.atkMultiplier;
	}

	public virtual void startDelayBuild(float time)
	{
		isStartBuilding = true;
		Singleton<TimerEvent>.instance.addOnComplete(new TimerEventData(time, delegate()
		{
			isStartBuilding = false;
			onTowerReady();
		}, false, true, true));
	}

	protected virtual void onTowerReady()
	{
	}

	protected virtual void onEnemyComeInRange(Enemy e)
	{
	}

	protected virtual void onEnemyOutOfRange(Enemy e)
	{
	}

	void OnTriggerEnter(Collider other)
	{
		Enemy e = other.GetComponent<Enemy>();
		if(e && !inRangeEnemy.Contains(e))
		{
			inRangeEnemy.Add(e);
			onEnemyComeInRange(e);
		}
	}

	void OnTriggerExit(Collider other)
	{
		Enemy e = other.GetComponent<Enemy>();
		if(e && inRangeEnemy.Remove(e))
			onEnemyOutOfRange(e);
	}

	/// <summary>
	/// Stops the special ammo timers this tower fires.
	/// </summary>
	public void removeAdjacencyHybrid()
	{
		foreach(SpecialAmmoTimer t in specialTimers)
			t.stop();
		specialTimers.Clear();
	}

	/// <summary>
	/// Asks TowerManager for the timers with the current neighbours; a timer for an unchanged pair
	/// keeps running, the others stop or start.
	/// </summary>
	public void refreshAdjacency()
	{
		List<SpecialAmmoTimer> fresh = Singleton<TowerManager>.instance.getSpecialAmmoTimers(this);
		foreach(SpecialAmmoTimer t in specialTimers)
		{
			int same = fresh.FindIndex(f => f.partner == t.partner && f.data == t.data);
			if(same >= 0)
				fresh[same] = t;
			else
				t.stop();
		}
		foreach(SpecialAmmoTimer t in fresh)
		{
			if(!specialTimers.Contains(t))
				t.start();
		}
		specialTimers = fresh;
	}

	/// <summary>
	/// Refuses effects named in itemData.immune and those whose name is held with a higher
	/// priority; an equal or lower one is replaced.
	/// </summary>
	public bool applyEffect(EffectBase effect)
	{
		return !itemData.immune.Contains(effect.getEffectName()) && EffectBase.addTo(effects, effect, this);
	}

	public void removeEffect(EffectBase effect)
	{
		if(!effects.Remove(effect))
			return;
		effect.onRemoved();
		effect.releaseSprite();
	}

	public void moveToCell(Cell c)
	{
		transform.position = c.transform.position;
		ownerCell = c;
	}

	public void useAnimation(string name)
	{
		exSpriteAnimation anim = GetComponent<exSpriteAnimation>();
		if(anim && anim.animations.Exists(c => c != null && c.name == name))
			anim.Play(name);
	}
}
