/*
 * Every stunEvery seconds, a living enemy halts for its stun animation. When the shared counter
 * reaches animationTime, it stuns each tower within radius, vibrates and walks again. OnEnable
 * resets the counter for pooled reuse.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Linq;

public class EnemyStunner : MonoBehaviour {

    public float radius;
    public float counter;
    public float stunEvery;

    public float animationTime;
    public string animationName;
    bool isAnimating;

	// Use this for initialization
	void Start () {
        GetComponent<Enemy>().updateEnemyPlugin += new Enemy.UpdateEnemyPlugin(HandleupdateEnemyPlugin);
	}

    void HandleupdateEnemyPlugin(Enemy e, ref EffectData effectData, float timerChanged)
    {
        counter += timerChanged;
        // The destroyed check keeps an enemy that is being removed from starting a new stun.
        if(counter >= stunEvery && !e.destroyed)
        {
            counter -= stunEvery;
            isAnimating = true;
            effectData.animationName = animationName;
        }
        if(isAnimating)
        {
            effectData.movementRatio = 0f;
            if(counter >= animationTime)
            {
                OnStunAnimation();
                // Setting the counter to animationTime rather than zero makes the next stun start
                // stunEvery seconds after this one. With stunEvery 8 and animationTime 1: the
                // trigger at 8 leaves 0, the stun lands at 1, and the counter climbs from 1 back
                // to 8.
                counter = animationTime;
                isAnimating = false;
                effectData.animationName = "Walk";
            }
        }
    }

    void OnEnable()
    {
        counter = 0;
    }

    
    void OnStunAnimation()
    {
        // Squared distances skip a square root per tower.
        float radiusSqr = Mathf.Pow(radius, 2);
        Vector3 pos = transform.position;
        foreach (TowerBase item in TowerManager.instance.towers.Where(arg => (pos - arg.transform.position).sqrMagnitude < radiusSqr))
        {            
            // Each tower gets its own random value from 0 to 0.3 in its effect.
            item.applyEffect(new TowerEarthStunEffect(4f, item.ownerCell, UnityEngine.Random.Range(0f, 0.3f)));
        }

        StageManager.instance.vibrate();
    }
}
