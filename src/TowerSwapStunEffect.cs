/*
 * Fully stuns a tower until the accumulated scaled time reaches stunTime, setting timerRatio to 0
 * and blocking input. Clicks are registered on add and unregistered on removal. Each tap on its
 * own cell adds Constant.DELAY_REDUCE_PER_TAP times game speed to the timer and consumes the
 * click.
 */
using UnityEngine;

public class TowerSwapStunEffect : EffectBase
{
    public float timer;
    public float stunTime;
    public Vector3 effectOffset;

    Cell thisCell;

    public TowerSwapStunEffect(float time, Cell c)
    {
        stunTime = time;
        thisCell = c;
    }

    public override string getEffectName() {
        return "TOWERSTUN";
    }

    public override int getEffectPriority() { return 0; }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("StunEffect");
    }

    public override void onRemoved() {
       Singleton<CellManager>.instance.unregisterCellClick(onCellClick);
    }

    public override void onEffectAdded(EffectImplementable e) {
        Singleton<CellManager>.instance.registerCellClick(onCellClick);
    }

    void onCellClick(Cell c, ref bool isClickable) {
        if (c == thisCell) {
            timer += Constant.DELAY_REDUCE_PER_TAP * Singleton<StageManager>.instance.gameSpeed;
            isClickable = false;
        }
    }

    public override void effectUpdate(ref EffectData e) {
        // This uses the ratio left by earlier effects in this pass. If one of them zeroed it, only
        // taps move this timer.
        timer += Time.deltaTime * Singleton<StageManager>.instance.gameSpeed * e.timerRatio;

        if (timer >= stunTime) {
            e.owner.removeEffect(this);
        } else {
            e.timerRatio = 0.0f;
            e.blockInput = true;
        }
    }
}
