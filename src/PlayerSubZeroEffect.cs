/*
 * Freezes the owner until freezeTime of scaled time has accumulated. While active it sets
 * movementRatio and timerRatio to 0, so effects later in the same pass see a stopped timer.
 */
using UnityEngine;

public class PlayerSubZeroEffect : EffectBase {
    public float timer;
    public float freezeTime;

    public PlayerSubZeroEffect(float freezeTime) {
        this.freezeTime = freezeTime;
    }

    public override void effectUpdate(ref EffectData e) {
        timer += Time.deltaTime * Singleton<StageManager>.instance.gameSpeed * e.timerRatio;

        if (timer >= freezeTime) {
            e.owner.removeEffect(this);
        } else {
            e.movementRatio = 0.0f;
            e.timerRatio = 0.0f;
        }
    }

    public override string getEffectName() {
        return "PLAYER_SUBZERO";
    }
}
