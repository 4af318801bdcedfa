using UnityEngine;

/// <summary>
/// Slows the host's movement and timers by percent for time game seconds, then removes itself.
/// </summary>
public class FreezeEffect : EffectBase {
    public float timer;
    public float freezeTime;
    public float percent;
    int priority;

    public FreezeEffect(float time, float percent, int priority) {
        freezeTime = time;
        this.percent = percent;
        this.priority = priority;
    }

    public override string getEffectName() {
        return "FREEZE";
    }

    public override int getEffectPriority() {
        return priority;
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("FreezeEffect");
    }

    public override void effectUpdate(ref EffectData e) {
        float dt = Time.deltaTime * Singleton<StageManager>.instance.gameSpeed * e.timerRatio;
        timer += dt;

        if (timer >= freezeTime) {
            e.owner.removeEffect(this);
        } else {
            // percent is the share taken off: 0.7 leaves the host 30% of its speed and timers.
            e.movementRatio *= 1.0f - percent;
            e.timerRatio *= 1.0f - percent;
        }
    }
}
