/*
 * Arms a bomb on an enemy; when the timer sets timeout, the next update explodes it and removes
 * the effect. bomb spawns a pooled explosion at the host and deals half damage to other enemies
 * within range. The host takes full damage only on the timed explosion. If the host dies first,
 * hostDied cancels the timer and explodes without self-damage.
 */
using UnityEngine;

public class TimedBombEffect : EffectBase {
    
    TimerEventData timerEvent;
    bool timeout;
    float damage;
    float range;
    public GameObject bombEffect;

    public TimedBombEffect(float damage, float time, float range, GameObject bombEffectPrefab) {
        timerEvent = new TimerEventData(time, () => {
            timeout = true;
        }, false, true, true);
        Singleton<TimerEvent>.instance.addOnComplete(timerEvent);

        this.damage = damage;
        this.range = range;

        bombEffect = bombEffectPrefab;
    }

    public override GameObject getEffectPrefab() {
        return Singleton<StageManager>.instance.getEffectPrefab("TimedBombEffect");
    }

    public override void effectUpdate(ref EffectData e) {
        if (timeout) {
            bomb(e.owner, false);
            e.owner.removeEffect(this);
        }
    }

    public override void onEffectAdded(EffectImplementable e) {
        anim.PlayDefault();
    }


    public override string getEffectName() {
        return "PLAYER_TIMEDBOMB";
    }

    public override void hostDied(ref EffectData e) {
        // Skipped once timeout is set, because effectUpdate handles that explosion.
        if(!timeout) {
            Singleton<TimerEvent>.instance.removeOnComplete(timerEvent);
            bomb(e.owner, true);
        }
    }

    void bomb(EffectImplementable e, bool isHostDied) {
        Enemy self = e as Enemy;
        
        GameObject bombEffect = this.bombEffect.requestFromPool(PoolID.BOMB_EFFECT);
        bombEffect.transform.position = self.transform.position;
        bombEffect.GetComponent<exSpriteAnimation>().PlayDefault();

        
        foreach(var enemy in Singleton<EnemyManager>.instance.findEnemyInRange( self.transform.position, range, self)) {
            enemy.applyDamage(damage / 2.0f, Element.NON_ELEMENT, true); // 50% damage in range
        }

        if(!isHostDied) {
            self.applyDamage(damage, Element.NON_ELEMENT, true); // full damage including host
        }
    }
}
