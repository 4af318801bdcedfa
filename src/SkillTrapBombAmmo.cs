/*
 * A pooled trap bomb that, after a short deploy delay, starts its activation animation at once if
 * enemies overlap it, or waits until one enters. When activationTime has passed it deals damage to
 * every enemy still inside, plays a sound, and returns to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTrapBombAmmo : MonoBehaviour {

	public float delay = 0.4f;
	public float activationTime = 0.5f;
	public int damage = 1000;

	private float delayCounter = 0;
	private float activationCounter = 0;

	private List<Enemy> inRangeEnemy = new List<Enemy> ();
	public AudioClip soundClip;
	
	/// <summary>
	/// DEPLOYING counts the delay, WAITING does nothing until an enemy enters, and ACTIVATING
	/// counts down to the blast.
	/// </summary>
	private enum STATE{
		DEPLOYING,
		WAITING,
		ACTIVATING
	}
	
	private STATE state;
	void Update ()
	{
		switch (state)
		{
			case STATE.DEPLOYING:
				delayCounter += Time.deltaTime * Singleton<StageManager>.instance.gameSpeed;
				if(delayCounter >= delay)
				{
					// With no enemy in range the bomb waits; OnTriggerEnter moves it on.
					if(inRangeEnemy.Count == 0)
					{
						state = STATE.WAITING;
					}
					else
					{
						activate ();
					}
				}
				break;
			case STATE.ACTIVATING:
				activationCounter += Time.deltaTime * Singleton<StageManager>.instance.gameSpeed;
				// Only enemies still in the trigger when this time passes take damage; those that
				// left in the meantime are spared.
				if(activationCounter > activationTime)
				{
					applyEffect ();
					gameObject.releaseToPool();
				}
				break;
		}
	}
	
	void OnEnable ()
	{
		// Pooled bombs are reused, so counters, list and state reset on each enable.
		inRangeEnemy.Clear ();
		delayCounter = 0;
		activationCounter = 0;
		state = STATE.DEPLOYING;
	}

	private void applyEffect()
	{
		// Destroyed enemies leave null entries that must be dropped first.
		inRangeEnemy.RemoveAll(item => item == null);
		foreach(Enemy e in inRangeEnemy)
		{
			e.applyDamage(damage , Element.RANDOM, true);
			Singleton<GameCenterManager>.instance.processProgress("madAlchemist" , 1);
		}
		
		if(soundClip)
		{
			var clip = Singleton<StageManager>.instance.AudioPrefab.requestFromPool();
			// The audio pool can return null, and then the sound is skipped.
			if(clip != null)
			{
				clip.audio.clip = soundClip;
				bool mute = Singleton<SaveGameManager>.instance.getBool("soundMute" , false);
				if(!mute)
					clip.audio.Play();
			}
		}
		
	}

	private void activate ()
	{
		state = STATE.ACTIVATING;
		GetComponent<exSpriteAnimation> ().Play ("ActivateTrapBomb");
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.GetComponent<Enemy>())
		{
			inRangeEnemy.Add (other.gameObject.GetComponent<Enemy>());
			
			// An enemy entering during deploy is only recorded; it activates the bomb when deploy
			// ends.
			if(state == STATE.WAITING)
			{
				activate();
			}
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
