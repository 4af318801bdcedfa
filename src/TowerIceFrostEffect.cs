/*
 * Slows a tower rather than stopping it: until stunTime it multiplies timerRatio by 0.2 and blocks
 * input. Taps on its cell advance the timer. The sprite, hidden when the effect is added, is shown
 * once the timer crosses delay.
 */
using UnityEngine;

public class TowerIceFrostEffect : EffectBase {
    public float timer;
    public float stunTime;
    public Vector3 effectOffset;
    public float delay;

    Cell thisCell;

    public TowerIceFrostEffect(float time, Cell c, float delay) {
        stunTime = time;
        thisCell = c;
        // The small addition keeps delay above 0. A zero delay therefore still passes the strict
        // oldTimer < delay check on the first update (0 < 0.0001).
        this.delay = delay + 0.0001f;
    }

    public override string getEffectName() {
        return "TOWERFREEZE";
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("TowerIceFreezeEffect");
    }

    public override void onRemoved() {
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
        else {
            // For example, a ratio of 1 becomes 0.2. This effect's own timer already advanced
            // using the ratio before this multiply.
            e.timerRatio *= 0.2f;
            e.blockInput = true;
        }

        if (oldTimer < delay && timer > delay) {
            sprite.renderer.enabled = true;
        }
    }
}
