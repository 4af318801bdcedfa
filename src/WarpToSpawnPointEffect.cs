/*
 * One-shot effect: on its first update it moves the owner to a random spawn point cell and removes
 * itself.
 */
using UnityEngine;

public class WarpToSpawnPointEffect : EffectBase {
    public override string getEffectName() {
        return "MEGABOMB";
    }

    public override void effectUpdate(ref EffectData e) {
        e.owner.moveToCell(Singleton<CellManager>.instance.spawnPoints.getRandom());
        e.owner.removeEffect(this);
    }
}
