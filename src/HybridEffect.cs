/*
 * Timed marker effect that alters no stats. Once the timer callback sets isEnded, the next
 * effectUpdate removes it from its owner.
 */
using UnityEngine;

public class HybridEffect : EffectBase {

    bool isEnded;

    public HybridEffect(float time) {
        isEnded = false;

        Singleton<TimerEvent>.instance.addOnComplete(new TimerEventData(time, delegate() {
            isEnded = true;
        }, false, true, true));
    }

    public override string getEffectName() {
        return "HYBRIDEFFECT";
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("HybridEffect");
    }

    public override void effectUpdate(ref EffectData e) {
        if (isEnded) {
            e.owner.removeEffect(this);
        }
    }
}
