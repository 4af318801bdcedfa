/*
 * Effect with a name and priority 0; it overrides no update, so it changes no stats here.
 */
using UnityEngine;

public class NoWeakElementEffect : EffectBase {

    public NoWeakElementEffect(float time) {
    }

    public override int getEffectPriority() { return 0; }

    public override string getEffectName() {
        return "NOWEAKELEMENT";
    }
}
