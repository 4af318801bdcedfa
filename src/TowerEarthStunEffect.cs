/*
 * Stuns a tower for stunTime of scaled time by zeroing timerRatio and blocking input. Its sprite
 * stays hidden until the timer passes delay. While the effect is active it listens for clicks, and
 * each tap on its own cell advances the timer and consumes the click. In the last 0.2 it plays the
 * removal animation instead of stunning.
 */
using UnityEngine;

public class TowerEarthStunEffect : EffectBase
{
    public float timer;
    public float stunTime;
    public Vector3 effectOffset;
    public float delay;

    Cell thisCell;

    public TowerEarthStunEffect(float time, Cell c, float delay)
    {
        stunTime = time;
        thisCell = c;
        this.delay = delay;
    }

    public override string getEffectName() {
        return "TOWERSTUN";
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("TowerEarthStunEffect");
    }

    public override void onRemoved() {
        sprite.SetActive(false);

        Singleton<CellManager>.instance.unregisterCellClick(onCellClick);
    }

    void onCellClick(Cell c, ref bool isClickable) {
        if (c == thisCell) {
            timer += Constant.DELAY_REDUCE_PER_TAP * Singleton<StageManager>.instance.gameSpeed;
            isClickable = false;
        }
    }

    public override void onEffectAdded(EffectImplementable e) {
        Singleton<CellManager>.instance.registerCellClick(onCellClick);

        sprite.renderer.enabled = false;
    }

    public override void effectUpdate(ref EffectData e) {
        float oldTimer = timer;
        timer += Time.deltaTime * Singleton<StageManager>.instance.gameSpeed * e.timerRatio;

        if (timer >= stunTime) {
            e.owner.removeEffect(this);
        }
        else if (timer >= stunTime - 0.2f) {
            anim.Play("TowerEarthStunEffectRemove");
        }
        else {
            e.timerRatio = 0.0f;
            e.blockInput = true;
        }

        // This is true only on the update that crosses delay. For example, with delay 0.5, going
        // from 0.45 to 0.52 shows the sprite and starts the animation once.
        if (oldTimer < delay && timer > delay) {
            sprite.renderer.enabled = true;
            anim.PlayDefault();

        }
    }
}
