/*
 * It replaces this enemy with a random entry from possibleTransformation once the timer passes
 * transformEvery or the hp ratio falls below transformWhenHpPercent. Either trigger queues one
 * delayed timer that shows the animation. After animationTime, the timer spawns the replacement
 * with this enemy's cell, element, level, money, class, lives and score, keeps the hp ratio, and
 * returns this object to the pool. Removal cancels a pending timer, and OnEnable clears all state
 * for reuse.
 */
using UnityEngine;
using ex2D.detail;
using System.Collections.Generic;

public class EnemyTransformer : MonoBehaviour {
    public List<GameObject> possibleTransformation = new List<GameObject>();
    public float transformEvery = 60;
    float timer;
    public float transformWhenHpPercent;

    public string animationName;
    public float animationTime;

    /// <summary>
    /// Stops a second replacement if Transform runs again before OnEnable resets this flag.
    /// </summary>
    bool transformed;
    TimerEventData timerData;
	// Use this for initialization
	void Start () {
        var enemy = GetComponent<Enemy>();
        enemy.updateEnemyPlugin += new Enemy.UpdateEnemyPlugin(HandleupdateEnemyPlugin);
        enemy.onRemove += HandleEonRemove;
	}

    
    void HandleEonRemove(Enemy e)
    {
        if(timerData != null)
        {
            TimerEvent.instance.removeOnComplete(timerData);
        }
    }
	
    void OnEnable()
    {
        timer = 0;
        timerData = null;
        transformed = false;
    }

    void Transform(Enemy e)
    {
        if(!transformed)
        {
            GameObject newEnemyGo = possibleTransformation.getRandom().requestFromPool();
            Enemy newEnemy = newEnemyGo.GetComponent<Enemy>();
            newEnemy.setData(e.currentCell, e.element, e.level, e.money, transform.position, e.enemyClass, e.lifeToReduce, StageManager.instance.calculateScore(e));
            // The hp ratio carries over: 30 of 100 hp with a new maxHp of 200 gives startHP 60.
            float ratio = e.hp / e.maxHp;
            newEnemy.startHP = newEnemy.maxHp * ratio;

            gameObject.releaseToPool();
            // A null timerData marks that no timer is pending.
            timerData = null;
        }
        transformed = true;
    }

    private void delayTransform(Enemy e, ref EffectData effectData)
    {
        // Only one pending transform at a time, so HandleEonRemove can cancel it.
        if (timerData == null)
        {
            timerData = new TimerEventData(animationTime, () =>
            {
                // The callback fetches the Enemy again instead of capturing the parameter.
                this.Transform(GetComponent<Enemy>() );
            }, false, true, true);

            TimerEvent.instance.addOnComplete(timerData);
        }

        // The animation name is written on every call, so it holds while the timer runs.
        effectData.animationName = animationName;
    }

    void HandleupdateEnemyPlugin(Enemy e, ref EffectData effectData, float timerChanged)
    {

        // A transformEvery of zero or less turns off the time trigger and leaves only the hp
        // threshold.
        if (transformEvery > 0)
        {
            timer += timerChanged;
            // Once the timer passes transformEvery it stays past it; delayTransform queues one
            // timer only.
            if (timer > transformEvery)
            {
                delayTransform(e, ref effectData);
            }
        }

        // Below the hp threshold the transform is queued as well.
        if(e.hp / e.maxHp < transformWhenHpPercent)
        {
            delayTransform(e, ref effectData);
        }
    }
}
