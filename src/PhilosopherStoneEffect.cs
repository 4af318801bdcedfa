/*
 * Applied to a tower, it spreads two effects when added. Each non-null enemy in the tower's range
 * that is visible, or has invisibleTowerCount above 0, gets a DoubleMoneyEffect(10, 2). Each tower
 * returned by findTowerInRange within 140 gets a PhilosopherStoneDamageAddEffect(2.0, time). The
 * effect itself only waits for its timer and then removes itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PhilosopherStoneEffect : EffectBase {
    bool removed;
    float time = 0;

    public PhilosopherStoneEffect(float time) {

        Singleton<TimerEvent>.instance.addOnComplete(new TimerEventData(time, onTimeOut, false, true, true));
        this.time = time;
    }

    void onTimeOut() {
        removed = true;
    }
    public override void effectUpdate(ref EffectData e) {
        if (removed) {
            e.owner.removeEffect(this);
        }
    }

    public override string getEffectName() {
        return "PHILOSOPHERSTONEEFFECT";
    }

    public override void onEffectAdded(EffectImplementable e) {
        TowerBase tb = e as TowerBase;

        foreach (var enemy in tb.inRangeEnemy.Where(arg => arg != null && (!arg.isInvisible || arg.invisibleTowerCount > 0))) {
            enemy.applyEffect(new DoubleMoneyEffect(10, 2));
        }

        List<TowerBase> towerTargets = Singleton<TowerManager>.instance.findTowerInRange(tb.transform.position, 140, null);
        foreach (var tower in towerTargets) {
            tower.applyEffect(new PhilosopherStoneDamageAddEffect(2.0f, time));
        }
    }
}
