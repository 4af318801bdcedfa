/*
 * Delayed damage. When the timer calls triggerDamage, the next effectUpdate queues one GOLD
 * EffectDamage of the stored amount. It then removes the effect, so the hit is queued only once.
 */
using UnityEngine;

public class MegaBombEffect : EffectBase {

    
    public MegaBombEffect(float timer, float damage) {
        this.damage = damage;
        
        Singleton<TimerEvent>.instance.addOnComplete(new TimerEventData(timer, triggerDamage, true, true, false));
    }

    public override string getEffectName() {
        return "MEGABOMB";
    }

    public override void effectUpdate(ref EffectData e) {
        if (applyEffect) {
            e.damages.Add(new EffectData.EffectDamage(damage, Element.GOLD));
            e.owner.removeEffect(this);
        }
    }

    bool applyEffect;
    float damage;

    void triggerDamage() {
        applyEffect = true;
    }
}
