/*
 * Timed marker effect that changes no stats and only carries its prefab. Once the timer callback
 * sets isEnded, the next effectUpdate removes it from its owner.
 */
using UnityEngine;

public class FusionEffect : EffectBase {

    bool isEnded;

    public FusionEffect(float time) {
        isEnded = false;

        Singleton<TimerEvent>.instance.addOnComplete(new TimerEventData(time, delegate() {
            isEnded = true;
        }, false, true, true));
    }

    public override string getEffectName() {
        return "FUSIONEFFECT";
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("FusionEffect");
    }

    public override void effectUpdate(ref EffectData e) {
        if (isEnded) {
            e.owner.removeEffect(this);
        }
    }
}
