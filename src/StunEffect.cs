/*
 * A host calls effectUpdate each frame with its EffectData (a tower resets it first), and this
 * effect writes the stun values into it until stunTime of scaled time has passed.
 */
using UnityEngine;

/// <summary>
/// Holds the host still with its input blocked for time game seconds, then removes itself.
/// </summary>
public class StunEffect : EffectBase {
    public float timer;
    public float stunTime;
    int priority;

    public StunEffect(float time, int priority) {
        stunTime = time;
        this.priority = priority;
    }

    public override string getEffectName() {
        return "STUN";
    }

    public override int getEffectPriority() {
        return priority;
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("StunEffect");
    }

    public override void effectUpdate(ref EffectData e) {
        // Game time scaled again by the host's timerRatio: gameSpeed 2 and timerRatio 0.5 give
        // real time.
        float dt = Time.deltaTime * Singleton<StageManager>.instance.gameSpeed * e.timerRatio;
        timer += dt;

        // On the frame it ends, the stun values are not set.
        if (timer >= stunTime) {
            e.owner.removeEffect(this);
        } else {
            e.movementRatio = 0.0f;
            e.blockInput = true;
        }
    }
}
