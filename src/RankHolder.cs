/*
 * Shows rank marks for the parent TowerBase by hooking its level callback. At level 3 it hides
 * every child, then shows the children named "1" and "2".
 */
using UnityEngine;

public class RankHolder : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		transform.parent.GetComponent<TowerBase>().onLevelChange = onLevelChange;
		onLevelChange(0);
	}
	
	void onLevelChange(int level)
	{
		for(int i=0; i < transform.childCount; ++i)
		{
			transform.GetChild(i).renderer.enabled = false;
		}
		for(int i=1; i < level; ++i)
		{
			transform.Find(i + string.Empty).renderer.enabled = true;
		}
	}
}
