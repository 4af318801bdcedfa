/*
 * Every spawnEvery seconds, a living enemy stops, plays its animation and spawns each prefab in
 * toSpawn in order, one per spawnGap seconds. Each spawn uses this enemy's cell, position, level
 * and lifeTime with a random element. Movement stays at zero until the last one is out, and then
 * Walk resumes.
 */
using UnityEngine;
using System.Collections.Generic;
using ex2D.detail;
using ex2D;

public class EnemySpawner : MonoBehaviour {
    float counter;

    public float spawnEvery = 5;
    public float animationTime = 0.5f;
    public float spawnGap = 0.1f;
    public List<GameObject> toSpawn = new List<GameObject>();
    bool isAnimating;
    int enemyIndex;

    public string animationName;

    // Use this for initialization
    void Start()
    {
        GetComponent<Enemy>().updateEnemyPlugin += new Enemy.UpdateEnemyPlugin(HandleupdateEnemyPlugin);
    }

    void OnEnable()
    {
        counter = 0;
    }

    void HandleupdateEnemyPlugin(Enemy thisEnemy, ref EffectData effectData, float timerChanged)
    {
        counter += timerChanged;
        if (counter >= spawnEvery && !thisEnemy.destroyed)
        {
            // The leftover counter also times the gaps, and enemyIndex restarts at the first
            // prefab each burst.
            counter -= spawnEvery;
            enemyIndex = 0;
            isAnimating = true;
            effectData.animationName = animationName;
        }

        if (isAnimating)
        {
            if (counter > spawnGap)
            {
                GameObject e = Pool.instance.request(toSpawn[enemyIndex], 1);
                Enemy enemy = e.GetComponent<Enemy>();
                // Each spawned enemy is set as MINIBOSS, whatever this enemy's class.
                enemy.setData(thisEnemy.currentCell, Extension.getRandomElement(), thisEnemy.level, 0, transform.position, EnemyClass.MINIBOSS, 1, 0);
                enemy.lifeTime = thisEnemy.lifeTime;

                enemyIndex++;
                // At most one minion comes per update. With spawnGap 0.1 and three prefabs, the
                // last one comes out at least 0.3 seconds after the trigger.
                counter -= spawnGap;
                if(enemyIndex == toSpawn.Count)
                {
                    isAnimating = false;
                    // The burst animation plays until the last minion is out.
                    effectData.animationName = "Walk";
                }
            }

            // This is applied on every animating frame, including the one that releases the last
            // minion.
            effectData.movementRatio = 0f;
        }


        
    }
}
