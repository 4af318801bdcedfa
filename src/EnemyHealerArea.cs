/*
 * It keeps a list of enemies whose colliders are inside this trigger, and the healer reads that
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyHealerArea : MonoBehaviour {
    [HideInInspector]
    public List<Enemy> enemiesInRange = new List<Enemy>();

    void OnTriggerEnter(Collider c)
    {
        Enemy enemy = c.GetComponent<Enemy>();
        if (enemy != null)
        {
            // An enemy that enters twice before exiting is added twice, and each exit's Remove
            // drops only one entry.
            enemiesInRange.Add(enemy);
        }
    }

    void OnTriggerExit(Collider c)
    {
        Enemy enemy = c.GetComponent<Enemy>();
        if (enemy != null)
        {
            enemiesInRange.Remove(enemy);
        }
    }

}
