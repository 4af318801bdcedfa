using UnityEngine;

/// <summary>
/// What an effect's host (Enemy, TowerBase) offers: it takes and drops effects (a same-named
/// effect of higher priority already there refuses the new one), moves to a cell and plays a
/// named animation.
/// </summary>
public interface EffectImplementable {
    bool applyEffect(EffectBase effect);
    void removeEffect(EffectBase effect);
    void moveToCell(Cell c);
    void useAnimation(string name);
}
