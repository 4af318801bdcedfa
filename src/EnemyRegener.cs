/*
 * Every timeToRegen seconds of plugin time, it adds hpToRegen times the stage difficulty
 * multiplier to this enemy's hp. OnEnable resets the timer for reuse.
 */
using UnityEngine;

public class EnemyRegener : MonoBehaviour {
    public float timeToRegen = 5;
    public float hpToRegen;
    float counter;

    // Use this for initialization
    void Start()
    {
        GetComponent<Enemy>().updateEnemyPlugin += new Enemy.UpdateEnemyPlugin(HandleupdateEnemyPlugin);
    }

    void OnEnable()
    {
        counter = 0;
    }

    void HandleupdateEnemyPlugin(Enemy e, ref EffectData effectData, float timerChanged)
    {
        counter += timerChanged;
        if (counter > timeToRegen)
        {
            // Carrying the remainder keeps the period steady: with timeToRegen 5, a counter of 5.3
            // regenerates and leaves 0.3.
            counter -= timeToRegen;
            e.hp += hpToRegen * StageManager.instance.getDifficultyMultiplier();
        }
    }
}
