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
}
