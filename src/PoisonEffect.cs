using UnityEngine;

/// <summary>
/// Poisons the host for damagePerSec wood damage a game second during duration, then removes itself.
/// </summary>
public class PoisonEffect : EffectBase {
    public float timer;
    public float damagePerSec;
    public float duration;
    int priority;

    public PoisonEffect(float damagePerSec, float duration, int priority) {
        this.damagePerSec = damagePerSec;
        this.duration = duration;
        this.priority = priority;
    }

    public override string getEffectName() {
        return "POISON";
    }

    public override int getEffectPriority() {
        return priority;
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("PoisonEffect");
    }

    public override void effectUpdate(ref EffectData e) {
        float dt = Time.deltaTime * Singleton<StageManager>.instance.gameSpeed * e.timerRatio;
        timer += dt;

        if (timer >= duration) {
            e.owner.removeEffect(this);
        } else {
            // Queued on the host each frame as wood damage for the time that passed.
            e.damages.Add(new EffectData.EffectDamage(damagePerSec * dt, Element.WOOD));
        }
    }
}
