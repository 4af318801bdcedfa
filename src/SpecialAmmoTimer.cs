using UnityEngine;

/// <summary>
/// The special ammo link between two neighbouring towers, made by TowerManager from a
/// TowerAdjacencyData row. owner fires it, partner is the other tower. Each period (the row's timer
/// divided by the owner's fusion or hybrid speed multiplier, in game time) the TimerEvent tick sets
/// ready; the owner then fires its special ammo at the next target and calls start() again.
/// </summary>
public class SpecialAmmoTimer
{
	public TowerAdjacencyData data;
	public TowerBase partner;
	public bool ready;
	float period;
	TimerEventData tick;

	public SpecialAmmoTimer(TowerAdjacencyData data, TowerBase owner, TowerBase partner)
	{
		this.data = data;
		this.partner = partner;
		period = data.timer / (isFusion ? owner.itemData.fusionSpeedMultiplier : owner.itemData.hybridSpeedMultiplier);
	}

	public string ammoName { get { return data.ammoName; } }

	public GameObject prefab { get { return data.prefabAmmo; } }

	public bool isFusion { get { return data.element1 == data.element2; } }

	public void start()
	{
		stop();
		tick = new TimerEventData(period, delegate() { ready = true; }, false, true, true);
		Singleton<TimerEvent>.instance.addOnComplete(tick);
	}

	public void stop()
	{
		if(tick != null)
			Singleton<TimerEvent>.instance.removeOnComplete(tick);
		tick = null;
		ready = false;
	}
}
