using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the live enemies (each adds itself when enabled and leaves when disabled), finds them by
/// distance in x-y and tells them to re-read their route when paths are rebuilt. Invisible enemies
/// are found only while some tower or effect reveals them (invisibleTowerCount > 0).
/// </summary>
public class EnemyManager : Singleton<EnemyManager> {

    public List<Enemy> enemies = new List<Enemy>();

    public List<Enemy> findEnemyInRange (Vector3 pos, float range, Enemy exclude = null) {
        List<Enemy> result = new List<Enemy>();
        float rangeSqr = range * range;
        foreach (Enemy e in enemies) {
            if (e == null || e == exclude || e.destroyed) {
                continue;
            }
            if (e.isInvisible && e.invisibleTowerCount <= 0) {
                continue;
            }
            Vector3 diff = e.transform.position - pos;
            diff.z = 0f;
            if (diff.sqrMagnitude <= rangeSqr) {
                result.Add(e);
            }
        }
        return result;
    }

    public void updatePath () {
        foreach (Enemy e in enemies.ToArray()) {
            e.updatePath();
        }
    }
}
