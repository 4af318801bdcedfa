/*
 * Every stunEvery seconds, a living enemy stops and plays its animation. When the counter reaches
 * animationTime, it puts frost on each tower within radius and then walks again. One counter times
 * both the period and the animation delay, and OnEnable resets it so a pooled enemy starts fresh.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Linq;

public class EnemyFreezer : MonoBehaviour
{

    public float radius;
    public float counter;
    public float stunEvery;

    public float animationTime;
    public string animationName;
    bool isAnimating;

    // Use this for initialization
    void Start()
    {
        GetComponent<Enemy>().updateEnemyPlugin += new Enemy.UpdateEnemyPlugin(HandleupdateEnemyPlugin);
    }

    void HandleupdateEnemyPlugin(Enemy e, ref EffectData effectData, float timerChanged)
    {
        counter += timerChanged;
        if (counter >= stunEvery && !e.destroyed)
        {
            // Subtracting carries any overshoot forward, and from here the counter measures time
            // into the animation.
            counter -= stunEvery;
            isAnimating = true;
            effectData.animationName = animationName;
        }
        if (isAnimating)
        {
            // A zero movement ratio holds the enemy in place on every frame of the animation.
            effectData.movementRatio = 0f;
            if (counter >= animationTime)
            {
                OnStunAnimation();
                // Setting the counter to animationTime makes the next cycle start stunEvery
                // seconds after this one. With stunEvery 10 and animationTime 2: the trigger at 10
                // leaves 0, the frost lands at 2, and the counter then climbs from 2 back to 10.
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
        // Comparing squared distances avoids a square root per tower.
        float radiusSqr = Mathf.Pow(radius, 2);
        Vector3 pos = transform.position;
        foreach (TowerBase item in TowerManager.instance.towers.Where(arg => (pos - arg.transform.position).sqrMagnitude < radiusSqr))
        {
            item.applyEffect(new TowerIceFrostEffect(8f, item.ownerCell, UnityEngine.Random.Range(0f, 0.3f)));
        }
    }
}
