/*
 * Stops its owner by setting movementRatio to 0 until a timer fires. At level 2 or above it also
 * raises the enemy's invisibleTowerCount once. On expiry it cancels the timer if still held,
 * lowers the count if it raised it, and removes itself. If the host dies first, hostDied cancels
 * the pending timer event.
 */
using UnityEngine;

public class HolySwordEffect : EffectBase {

    int level;
    static float stopTime = 1.0f;
	
    bool removed;
    bool isTowerCountAdded;

    /// <summary>
    /// Kept so hostDied and the expiry path can pass it to removeOnComplete. Null means it was
    /// already cancelled by hostDied.
    /// </summary>
    TimerEventData timerEvent = null;

    public HolySwordEffect(int level, float time, HolySword holySword) {
        this.level = level;

        stopTime = time;

        this.timerEvent = new TimerEventData(stopTime, delegate() {
            removed = true;
        }, false, true, false);

        Singleton<TimerEvent>.instance.addOnComplete(timerEvent);
    }

    public override string getEffectName() {
        return "HOLYSWORD";
    }
    
    public override void hostDied(ref EffectData e) {
        Singleton<TimerEvent>.instance.removeOnComplete(timerEvent);
        timerEvent = null;
    }

    public override void effectUpdate(ref EffectData e) {
        if (removed) {
            if (timerEvent != null) {
                Singleton<TimerEvent>.instance.removeOnComplete(timerEvent);
            }
            if (isTowerCountAdded) {
                ((Enemy)e.owner).invisibleTowerCount--;
            }
            e.owner.removeEffect(this);
        } else {
            e.movementRatio = 0.0f;

            if (level > 1 && isTowerCountAdded == false) {
                ((Enemy)e.owner).invisibleTowerCount++;
                isTowerCountAdded = true;
            }
        }
    }
}
