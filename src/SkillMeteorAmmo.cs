/*
 * A meteor that falls from targetPos plus meteorStartOffset onto targetPos over delay seconds and
 * hits the enemies in its trigger once on impact. It then burns them every frame until fireTimer
 * and destroys itself. Each hit can also start a burn effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillMeteorAmmo : MonoBehaviour {

	private Vector3 _targetPos;
	public Vector3 targetPos{
		get{ return _targetPos;}
		set{
			_targetPos = value;
			// Set here so the fall always begins from the offset relative to the newest target.
			startPos = _targetPos + meteorStartOffset;
			transform.position = startPos;
		}
	}

	public float delay = 1;
	public float meteorDamage = 100;
	public float fireDamagePersec = 300;
	public float fireTimer = 4;
	public float burnDamagePerSec = 150;
	public float burnChance = 0.1f;
	public float burnDuration = 2;
	public Vector3 meteorStartOffset;
	private float counter = 0;
	private List<Enemy> inRangeEnemy = new List<Enemy> ();
	
	private Vector3 startPos;
	private bool isMeteorCrash = false;

	void Update ()
	{
		counter += Time.deltaTime * Singleton<StageManager>.instance.gameSpeed;
		
		if(!isMeteorCrash)
		{
			if(counter < delay)
			{
				// animates the meteor
				transform.position = Vector3.Lerp(startPos , _targetPos , counter / delay);
			}
			else
			{
				transform.position = _targetPos;
				applyDamage(meteorDamage);
				isMeteorCrash = true;	
			}
		}
		else
		{
			// The counter isn't reset at impact, so fire lasts fireTimer minus delay; with the
			// defaults that is 3 seconds of game time.
			if( counter < fireTimer)
			{
				// Damage per frame is the per-second rate times the frame's game time: 300 × 0.02
				// × speed 1 gives 6.
				applyDamage(fireDamagePersec * Time.deltaTime * Singleton<StageManager>.instance.gameSpeed);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
	
	void applyDamage(float damage)
	{
		inRangeEnemy.RemoveAll(item => item == null);
		foreach(Enemy e in inRangeEnemy)
		{
			e.applyDamage(damage , Element.FIRE, true); 
			// The roll is made on every call, including each frame of fire, so over a long fire a
			// burn becomes very likely.
			if(Random.Range(0f , 1f) < burnChance)
			{
				e.applyEffect(new BurnEffect(burnDamagePerSec , burnDuration , 0));	
			}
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
