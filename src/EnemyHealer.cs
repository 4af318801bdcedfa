/*
 * Every timeToHeal seconds, it adds hpToHeal to each enemy listed by the child "area" trigger and
 * switches to the Heal animation. After animationTime, a timer callback sets a flag, and the next
 * plugin update switches back to Walk. OnEnable resets the counter for pooled reuse.
 */
using UnityEngine;
using System.Linq;
using ex2D;
using ex2D.detail;

public class EnemyHealer : MonoBehaviour {
    public float timeToHeal = 15;
    public float hpToHeal;
    float counter;

    public float animationTime = 0.5f;
    bool revertAnimation;

    EnemyHealerArea area;

    // Use this for initialization
    void Start () {
        GetComponent<Enemy>().updateEnemyPlugin += new Enemy.UpdateEnemyPlugin(HandleupdateEnemyPlugin);
        area = transform.FindChild("area").GetComponent<EnemyHealerArea>();
	}

    void OnEnable()
    {
        counter = 0;
    }

    void HandleupdateEnemyPlugin(Enemy e, ref EffectData effectData, float timerChanged)
    {
        counter += timerChanged;
        // The check is strict and the remainder carries over: with timeToHeal 15, a counter of
        // 15.2 heals and leaves 0.2.
        if (counter > timeToHeal)
        {
            counter -= timeToHeal;
            // Null entries in the area list are skipped.
            foreach (var item in area.enemiesInRange.Where(arg => arg != null))
            {
                item.hp += hpToHeal;
            }

            effectData.animationName = "Heal";
            TimerEvent.instance.addOnComplete(new TimerEventData(animationTime, () =>
            {
                revertAnimation = true;
            }, false, false, true));
        }

        // The timer callback only sets the flag, because only this update receives effectData to
        // change the animation.
        if(revertAnimation)
        {
            revertAnimation = false;
            effectData.animationName = "Walk";
        }
    }
}
