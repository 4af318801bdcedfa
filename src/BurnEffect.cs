using UnityEngine;

/// <summary>
/// Burns the host for damagePerSec fire damage a game second during duration, then removes itself.
/// </summary>
public class BurnEffect : EffectBase {
    public float timer;
    public float damagePerSec;
    public float duration;
    int priority;

    public BurnEffect(float damagePerSec, float duration, int priority) {
        this.damagePerSec = damagePerSec;
        this.duration = duration;
        this.priority = priority;
    }

    public override string getEffectName() {
        return "BURN";
    }

    public override int getEffectPriority() {
        return priority;
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("BurnEffect");
    }

    public override void effectUpdate(ref EffectData e) {
        float dt = Time.deltaTime * Singleton<StageManager>.instance.gameSpeed * e.timerRatio;
        timer += dt;

        if (timer >= duration) {
            e.owner.removeEffect(this);
        } else {
            // Queued on the host each frame as fire damage for the time that passed.
            e.damages.Add(new EffectData.EffectDamage(damagePerSec * dt, Element.FIRE));
        }
    }
}
