/*
 * When an enemy is removed with hp at or below zero, it adds gold scaled by the enemy's level and
 * shows a pooled gold pickup at the enemy's position.
 */
using UnityEngine;

public class EnemyGoldRunner : MonoBehaviour {

	// Use this for initialization
	void Start () {

        GetComponent<Enemy>().onRemove += (e) =>
        {
            if (e.hp <= 0)
            {
                // Integer Random.Range excludes its maximum, so level 2 gives 20 to 29.
                int gain = UnityEngine.Random.Range(e.level * 10, e.level * 15);
                StageManager.instance.goldRunnerGold += gain;

                GameObject go = StageManager.instance.gainItemPrefab.requestFromPool();
                go.GetComponent<GamePlayGain>().setData(gain, e.transform.position, GamePlayGain.GAIN_TYPE.GOLD);
            }
        };
	}
}
