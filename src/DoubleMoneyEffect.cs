/*
 * Doubles the host's money multiplier each frame until its own game-time timer reaches time, then
 * removes itself from the owner.
 */
using UnityEngine;

/// <summary>
/// Doubles the money the host pays on death while time game seconds last, then removes itself.
/// </summary>
public class DoubleMoneyEffect : EffectBase {
    public float timer;
    public float time;
    int priority;

    public DoubleMoneyEffect(float time, int priority) {
        this.time = time;
        this.priority = priority;
    }

    public override string getEffectName() {
        return "DOUBLEMONEY";
    }

    public override int getEffectPriority() {
        return priority;
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("DoubleMoneyEffect");
    }

    public override void effectUpdate(ref EffectData e) {
        // Frame time is scaled by game speed and the host's timerRatio, so a slowed host keeps the
        // bonus longer.
        float dt = Time.deltaTime * Singleton<StageManager>.instance.gameSpeed * e.timerRatio;
        timer += dt;

        if (timer >= time) {
            e.owner.removeEffect(this);
        } else {
            // Multiplying keeps other multipliers from the same frame; EffectData is reset each
            // frame, so this doesn't compound.
            e.moneyMultiplier *= 2.0f;
        }
    }
}
