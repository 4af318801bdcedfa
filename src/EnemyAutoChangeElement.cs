/*
 * Subscribes to the enemy's damage event and, when the hit's element is STRONG against the enemy's
 * current element, switches the enemy to the element's strong element.
 */
using UnityEngine;
using ex2D;

public class EnemyAutoChangeElement : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<Enemy>().onTakeDamage += HandleonTakeDamage;
	}

    void HandleonTakeDamage(Enemy e, ref float damage, float damageBeforeElement, Element element)
    {
        if(e.element.getElementStatus(element) == ElementStatus.STRONG)
        {
            e.element = element.getStrongElement();
        }
    }
}
