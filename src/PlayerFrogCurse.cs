/*
 * Curses an enemy for curseTime of scaled time. While active, each update cuts movement to 70%,
 * halves defense and resistance, and zeroes timerRatio. It also applies the frog animation and
 * texture offset. On expiry it sets the Walk animation, undoes its invisibleTowerCount increment
 * and removes itself.
 */
using UnityEngine;

public class PlayerFrogCurse : EffectBase {
    public float timer;
    public float curseTime;
    bool towerCountAdded;
    public string animationName = "FrogCurse";

    public PlayerFrogCurse(float curseTime) {
        this.curseTime = curseTime;
    }

    public override void effectUpdate(ref EffectData e) {
        // Counts up by scaled time. Because timerRatio is zeroed further down, the next effect
        // in the same pass sees a ratio of 0.
        timer += Time.deltaTime * Singleton<StageManager>.instance.gameSpeed * e.timerRatio;

        if (timer >= curseTime) {
            e.owner.removeEffect(this);
            e.animationName = "Walk";
            ((Enemy)e.owner).invisibleTowerCount--;
        }  else {
            e.movementRatio *= 0.7f;
            e.defense *= 0.5f;
            e.resistance *= 0.5f;
            e.timerRatio = 0.0f;
            e.animationName = animationName;
            e.textureOffset.y = ((Enemy)e.owner).frogCurseOffsetY;
            e.textureOffset.x = 0.0f;

            // The count is raised only once per curse, so the single decrement at expiry balances
            // it.
            if (!towerCountAdded) {
                towerCountAdded = true;
                ((Enemy)e.owner).invisibleTowerCount++;
            }
        }
    }

    public override string getEffectName() {
        return "PLAYER_FROGCURSE";
    }

    public override void hostDied(ref EffectData e) {
        e.owner.useAnimation("walk");
    }
}
