/*
 * Multiplies the owner's timerRatio by multiplier on each update until the timer callback sets
 * isEnded. Because it multiplies, it stacks with other ratio effects; for example, 1.5 on a ratio
 * of 1 gives 1.5.
 */
using UnityEngine;

public class TowerBuffEffect : EffectBase {
    bool isEnded;
    public float multiplier;

    public TowerBuffEffect(float multiplier, float time) {
        this.multiplier = multiplier;
        isEnded = false;
        Singleton<TimerEvent>.instance.addOnComplete(new TimerEventData(time, onTimerEnd, false, true, true));
    }

    public override void effectUpdate(ref EffectData e) {
        if(isEnded) {
            e.owner.removeEffect(this);
        } else {
            e.timerRatio *= multiplier;
        }
    }

    void onTimerEnd() {
        isEnded = true;
    }

    public override string getEffectName() {
        return "TOWERBUFF";
    }
}
