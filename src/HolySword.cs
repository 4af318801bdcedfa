/*
 * Drives one strike: the sword hovers above an enemy for upTime, drops onto it for downTime, then
 * applies its effect plus at most one bonus and stays for level seconds. The two TimerEvent phases
 * chain through their complete callbacks, and timerBetweenData also flags that the strike has not
 * landed yet.
 */
using System;
using UnityEngine;

public class HolySword : MonoBehaviour {
	private Transform thisTransform;
	private exSpriteAnimation anim;
	private Enemy enemy;
	private int level;
	private Layer layer;
	private TimerEventData timerEvent;
	private TimerBetweenData timerBetweenData;
	public float upTime = 0.4f;
	public float downTime = 0.1f;
	public float startY = 100f;

	// Use this for initialization
	void Start () {
		init ();
	}
	
	void init () {
		thisTransform = transform;
		anim = GetComponent<exSpriteAnimation> ();
		layer = GetComponent<Layer> ();
	}

	public void startAnim (Enemy e, int level) {
		// startAnim can run before Start on a freshly activated object, so missing cached
		// components are filled here.
		if (thisTransform == null) init ();
		enemy = e;
		this.level = level;
		thisTransform.position = e.transform.position + new Vector3 (0, startY, 0);
		timerBetweenData = new TimerBetweenData (upTime, betweenUp, completeUp, true);
		Singleton<TimerEvent>.instance.addInBetween (timerBetweenData);
		anim.PlayDefault ();
		enemy.onRemove += HandleEnemyonRemove;
	}

	void betweenUp (float clamped) {
		// Keeps the fixed startY offset above the moving enemy; the clamped progress value is not
		// used.
		thisTransform.position = enemy.transform.position + new Vector3 (0, startY, 0);
	}

	void completeUp () {
		thisTransform.position = enemy.transform.position;
		Singleton<TimerEvent>.instance.addInBetween (new TimerBetweenData (downTime, betweenDown, completeDown, true));
	}

	void betweenDown (float clamped) {
		thisTransform.position = enemy.transform.position;
	}

	void completeDown () {
		// This is null once HandleEnemyonRemove has cancelled the strike, so no effect lands on a
		// removed enemy.
		if (timerBetweenData != null) {
			// At level 2 this gives a 2 s holy effect, and a bonus of 240 burn, a 3 s freeze, 200
			// poison or a 3 s stun.
			var duration = (float)level;
			enemy.applyEffect (new HolySwordEffect (level, duration, this));

			// One roll picks a band 0.2 wide; that band's effect applies only if the player owns
			// its upgrade, otherwise no bonus is given.
			var dice = UnityEngine.Random.Range (0f, 1f);
			if (dice.isInRange (0f, 0.2f) && Singleton<StageManager>.instance.playerItemData.holySwordBurn) {
				enemy.applyEffect (new BurnEffect (duration * 120, 1f, 0));
			} else if (dice.isInRange (0.2f, 0.4f) && Singleton<StageManager>.instance.playerItemData.holySwordDoubleMana) {
				enemy.applyEffect (new DoubleMoneyEffect (duration, 0));
			} else if (dice.isInRange (0.4f, 0.6f) && Singleton<StageManager>.instance.playerItemData.holySwordFreeze) {
				enemy.applyEffect (new FreezeEffect (duration+1f, 0.5f, 0));
			} else if (dice.isInRange (0.6f, 0.8f) && Singleton<StageManager>.instance.playerItemData.holySwordPoison) {
				enemy.applyEffect (new PoisonEffect (duration * 100f, 1f, 0));
			} else if (dice.isInRange (0.8f, 1f) && Singleton<StageManager>.instance.playerItemData.holySwordStun) {
				enemy.applyEffect (new StunEffect (duration + 1f, 0));
			}

			enemy.GetComponent<LayerAutoSortY> ().onLayerChange += onLayerChange;
			timerEvent = new TimerEventData (duration, timeOut, false, true, false);
			Singleton<TimerEvent>.instance.addOnComplete (timerEvent);
			// Drops the up-phase entry and, by nulling it, marks the strike as landed.
			Singleton<TimerEvent>.instance.removeBetween (timerBetweenData);
			timerBetweenData = null;
		}
	}

	void onLayerChange (Layer l) {
		layer.bias = l.bias;
	}

	public void timeOut () {
		if (timerEvent != null) {
			Singleton<TimerEvent>.instance.removeOnComplete (timerEvent);
			timerEvent = null;
		}

		gameObject.SetActive (false);
		// Removing a handler that was never added, as when the enemy vanished before the sword
		// landed, does nothing.
		enemy.GetComponent<LayerAutoSortY> ().onLayerChange -= onLayerChange;
		enemy.onRemove -= HandleEnemyonRemove;
	}

	void HandleEnemyonRemove (Enemy e) {
		if (timerBetweenData != null) {
			Singleton<TimerEvent>.instance.removeBetween (timerBetweenData);
			timerBetweenData = null;
		}
		timeOut ();
	}
}
