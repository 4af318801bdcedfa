/*
 * Loads a saved level per parameterKey (default 1) at Start, then lets subclasses derive stats.
 */
using UnityEngine;

public class SpecialAmmoBase : AmmoBase {

	public string parameterKey;
	public int level;
	public float baseDamage;

	protected void Start () {
		base.Start ();
		level = PlayerPrefs.GetInt (parameterKey, 1);
		calculateStat ();
	}

	virtual protected void calculateStat () {
	}
}
