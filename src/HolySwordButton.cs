/*
 * Charges a gauge over game time through successive levels, toggles aiming mode on click, and on a
 * chosen point strikes the best nearby enemies with one or three swords by level and items, then
 * resets the charge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HolySwordButton : Singleton<HolySwordButton> {
	public float range = 300;
	public exSprite frontGauge;
	public List<HolySword> holySword = new List<HolySword> ();
	public List<float> gaugeTime;
	public float time = 0;
	public int level = 0;
	/// <summary>
	/// Static because the static sorter reads it; holySwordClick sets it before sorting.
	/// </summary>
	private static Vector3 currentPos;

	private exSprite spr;
	private bool clicked = false;
	private UI gaugeUI;
	public List<Texture2D> buttonsSpr;

	// Use this for initialization
	void Start () {
		spr = GetComponent<exSprite> ();
		gaugeUI = frontGauge.GetComponent<UI> ();
		gaugeUI.autoScale = false;
		GetComponent<MouseListener> ().mouseClickFunc += onClick;
	}

	void onClick () {
		if (level > 0 && !clicked) {
			Singleton<HolySwordMouseListener>.instance.switchEnable ();
			// Clicked-state sprites sit three entries after the normal ones; a click at level 0
			// does nothing.
			spr.changeSprite (buttonsSpr [level + 3].name);
			clicked = true;
		} else if (level > 0) {
			Singleton<HolySwordMouseListener>.instance.switchEnable ();
			spr.changeSprite (buttonsSpr [level].name);
			clicked = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Charging pauses while aiming and stops once level equals gaugeTime.Count.
		if (level < gaugeTime.Count && !clicked) {
			time += Time.deltaTime * Singleton<StageManager>.instance.gameSpeed;
			frontGauge.scale = new Vector2 (Mathf.Clamp (time / gaugeTime [level], 0, 1) * gaugeUI.scaleX, 1 * gaugeUI.scaleY);
			// Overflow carries over: with gaugeTime[0] = 5, a time of 5.3 gives level 1 with 0.3
			// already charged.
			if (time > gaugeTime [level]) {
				time -= gaugeTime [level];
				level++;
				spr.changeSprite (buttonsSpr [level].name);
			}
		}
	}

	/// <summary>
	/// Orders by class first, then nearest to currentPos; equal distances return 0.
	/// </summary>
	public static int holySwordSorter (Enemy a, Enemy b) {
		int result = a.enemyClass.classCompare (b.enemyClass);
		if (result != 0)
			return result;
		else {
			var aDist = Vector3.Distance (currentPos, a.transform.position);
			var bDist = Vector3.Distance (currentPos, b.transform.position);
			return aDist.CompareTo (bDist);
		}
	}

	public void holySwordClick (Vector3 pos) {
		if (level > 0) {
			clicked = false;
			currentPos = pos;
			var enemies = Singleton<EnemyManager>.instance.findEnemyInRange (pos, range, null);
			// Level 1 allows only normal enemies, level 2 all but bosses, and higher levels every
			// class.
			if (level == 1) {
				enemies.RemoveAll (obj => obj.enemyClass != EnemyClass.NORMAL);
			} else if (level == 2) {
				enemies.RemoveAll (obj => obj.enemyClass == EnemyClass.BOSS);
			}

			if (enemies.Count > 0) {
				enemies.Sort (holySwordSorter);
				if (Singleton<StageManager>.instance.playerItemData.holySwordMultiTarget) {
					// Needs at least three entries in holySword; with fewer than three enemies,
					// fewer swords are used.
					for (int i=0; i<3 && i < enemies.Count; i++) {
						holySword [i].gameObject.SetActive (true);
						holySword [i].startAnim (enemies [i], level);
					}
				} else {
					holySword [0].gameObject.SetActive (true);
					holySword [0].startAnim (enemies [0], level);
				}
				// The charge is spent only when an enemy was found; otherwise the level is kept
				// and aiming just ends.
				level = 0;
				time = 0;
			}
		}

		spr.changeSprite (buttonsSpr [level].name);
	}
}
