/*
 * A pooled hammer that gathers the enemies overlapping its trigger and, once delay seconds of game
 * time have passed, stuns each of them and returns to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillHammerAmmo : MonoBehaviour {

	public float delay = 1;
	public float stunTime = 3f;
	private float counter = 0;
	private List<Enemy> inRangeEnemy = new List<Enemy> ();
	
	void Update ()
	{
		// Scaling by gameSpeed ties the delay to game time, so at double speed a one-second delay
		// ends after half a real second.
		counter += Time.deltaTime * Singleton<StageManager>.instance.gameSpeed;
		if(counter >= delay)
		{
			applyEffect ();
			gameObject.releaseToPool();
		}
	}

	void OnEnable ()
	{
		// Pooled objects are reused, so the list and timer must be reset each time the hammer is
		// enabled.
		inRangeEnemy.Clear ();
		counter = 0;
	}

	private void applyEffect()
	{
		// Enemies destroyed while inside the trigger leave null entries, which are dropped before
		// use.
		inRangeEnemy.RemoveAll(item => item == null);
		foreach(Enemy e in inRangeEnemy)
		{
			e.applyEffect(new StunEffect(stunTime , 4)); //priority 4		
			Singleton<GameCenterManager>.instance.processProgress("starSmasher" , 1);
		}
		
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.GetComponent<Enemy>())
		{
			inRangeEnemy.Add (other.gameObject.GetComponent<Enemy>());
		}
	}

	void OnTriggerExit (Collider other)
	{
		if(other.GetComponent<Enemy>())
		{
			inRangeEnemy.Remove (other.GetComponent<Enemy>());
		}
	}
}
