/*
 * Returns the explosion object to its pool when onAnimCompleted is called.
 */
using UnityEngine;

public class TimedBomb_BombEffect : MonoBehaviour {

    void onAnimCompleted() {
        gameObject.releaseToPool();
    }

}
