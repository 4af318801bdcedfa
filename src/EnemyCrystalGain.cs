/*
 * When an enemy is removed with hp at or below zero, it adds dragon crystals and shows a pooled
 * gem pickup at the enemy's position.
 */
using UnityEngine;

public class EnemyCrystalGain : MonoBehaviour {

	// Use this for initialization
	void Start () {

        GetComponent<Enemy>().onRemove += (e) =>
        {
            if (e.hp <= 0)
            {
                int gain = 1;
                // The count starts at 1 and each extra crystal needs a roll under a chance that
                // halves every pass. With a chance of 0.5, a second crystal needs a roll under 0.5
                // and a third a roll under 0.25.
                for (float chance = StageManager.instance.playerItemData.crystalChance; UnityEngine.Random.Range(0f, 1f) < chance || gain > 999; gain++, chance /= 2f) { }
                StageManager.instance.dragonCrystal += gain;

                GameObject go = StageManager.instance.gainItemPrefab.requestFromPool();
                go.GetComponent<GamePlayGain>().setData(gain, e.transform.position, GamePlayGain.GAIN_TYPE.GEM);
            }
        };
	}
}
