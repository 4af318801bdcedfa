/*
 * Sets the owner's damageMultiplier to percent on every update until the timer callback sets
 * removed, then removes itself.
 */
using UnityEngine;

public class PhilosopherStoneDamageAddEffect : EffectBase {

    bool removed = false;
    float percent;

    public PhilosopherStoneDamageAddEffect(float percent, float time) {
        this.percent = percent;

        Singleton<TimerEvent>.instance.addOnComplete(new TimerEventData(time, onTimerEnd, false, true, true));

    }

    void onTimerEnd() {
        removed = true;
    }

    public override string getEffectName() {
        return "PHILOSOPHERSTONEDAMAGEADDEFFECT";
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("PhilisopherStoneEffect");
    }

    public override void effectUpdate(ref EffectData e) {
        if (removed) {
            e.owner.removeEffect(this);
        } else {
            // This is an assignment, not a multiply, so it replaces any damageMultiplier an
            // earlier effect wrote in the same pass.
            e.damageMultiplier = percent;
        }
    }
}
