/*
 * Overwrites the owner's damageMultiplier with percent on every update until its timer fires, then
 * removes itself on the next update. The constructor that takes an Enemy also hooks onTakeDamage.
 * Through that hook, hits of an element the enemy is weak to use their pre-element damage, and
 * onRemoved unhooks it.
 */
using UnityEngine;

public class ElementVortexEffect : EffectBase {
    bool removed = false;
    float percent;
    Enemy enemy;

    public ElementVortexEffect(float percent, float time) {
        this.percent = percent;

        Singleton<TimerEvent>.instance.addOnComplete(new TimerEventData(time, onTimerEnd, false, true, true));
    }

    public ElementVortexEffect(float percent, float time, Enemy enemy) {
        this.percent = percent;

        Singleton<TimerEvent>.instance.addOnComplete(new TimerEventData(time, onTimerEnd, false, true, true));
        enemy.onTakeDamage += HandleEnemyonTakeDamage;
        this.enemy = enemy;
    }

    public override void onRemoved() {
        if (enemy != null) {
            enemy.onTakeDamage -= HandleEnemyonTakeDamage;
        }
    }

    /// <summary>
    /// damage is passed by ref, so replacing it with damageBeforeElement drops the WEAK bonus for
    /// this hit only.
    /// </summary>
    void HandleEnemyonTakeDamage (Enemy e, ref float damage, float damageBeforeElement, Element element) {
        if (e.element.getElementStatus(element) == ElementStatus.WEAK) {
            damage = damageBeforeElement;
        }
    }

    void onTimerEnd() {
        removed = true;
    }

    public override string getEffectName() {
        return "ELEMENTVORTEXEFFECT";
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("ElementVortexEffect");
    }

    /// <summary>
    /// The timer callback only sets a flag, and removal happens here, where the owner's EffectData
    /// is at hand.
    /// </summary>
    public override void effectUpdate(ref EffectData e) {
        if (removed) {
            e.owner.removeEffect(this);
        } else {
            e.damageMultiplier = percent;
        }
    }
}
