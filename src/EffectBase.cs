using UnityEngine;

/// <summary>
/// A timed status on an EffectImplementable host. The host calls effectUpdate each frame with
/// its freshly reset EffectData (owner = the host), onEffectAdded once taken, onRemoved once
/// dropped and hostDied when it dies. sprite is the host-following copy of getEffectPrefab()
/// (EffectSprite targets the host) and anim its exSpriteAnimation; both null when the effect
/// has no prefab.
/// </summary>
public class EffectBase {
    public GameObject sprite;
    public exSpriteAnimation anim;

    public virtual string getEffectName() {
        return GetType().Name;
    }

    public virtual int getEffectPriority() {
        return 0;
    }

    public virtual GameObject getEffectPrefab() {
        return null;
    }

    public virtual void effectUpdate(ref EffectData e) {
    }

    public virtual void onEffectAdded(EffectImplementable e) {
    }

    public virtual void onRemoved() {
    }

    public virtual void hostDied(ref EffectData e) {
    }

    /// <summary>
    /// Puts effect in a host's list: a same-named effect of higher priority refuses it, a lower or
    /// equal one is replaced.
    /// </summary>
    public static bool addTo(System.Collections.Generic.List<EffectBase> effects, EffectBase effect, EffectImplementable host) {
        EffectBase same = effects.Find(e => e.getEffectName() == effect.getEffectName());
        if (same != null) {
            if (same.getEffectPriority() > effect.getEffectPriority()) {
                return false;
            }
            host.removeEffect(same);
        }
        effects.Add(effect);
        effect.attachSprite(((Component)host).gameObject);
        effect.onEffectAdded(host);
        return true;
    }

    /// <summary>
    /// Takes sprite from the pool at host and sets it following host.
    /// </summary>
    public void attachSprite(GameObject host) {
        GameObject prefab = getEffectPrefab();
        if (prefab == null) {
            return;
        }
        sprite = prefab.requestFromPool();
        sprite.transform.position = host.transform.position;
        anim = sprite.GetComponent<exSpriteAnimation>();
        EffectSprite follow = sprite.GetComponent<EffectSprite>();
        if (follow != null) {
            follow.target = host;
        }
    }

    /// <summary>
    /// Gives sprite back to the pool.
    /// </summary>
    public void releaseSprite() {
        if (sprite != null) {
            sprite.releaseToPool();
        }
        sprite = null;
    }
}
