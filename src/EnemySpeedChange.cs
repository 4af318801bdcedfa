/*
 * It raises the enemy's movement in proportion to lost hp: at half hp it adds half of
 * hp0SpeedChange, and at zero hp all of it.
 */
using UnityEngine;

public class EnemySpeedChange : MonoBehaviour {
    public float hp0SpeedChange;

    // Use this for initialization
    void Start () {
        GetComponent<Enemy>().updateEnemyPlugin += new Enemy.UpdateEnemyPlugin(HandleupdateEnemyPlugin);
	}

    void HandleupdateEnemyPlugin(Enemy e, ref EffectData effectData, float timerChanged)
    {
        // Clamping keeps hp above maxHp from giving a negative ratio.
        float ratioMissing = Mathf.Clamp(1 - e.hp / e.maxHp, 0f, 1f);

        effectData.movement += ratioMissing * hp0SpeedChange;
    }
}
