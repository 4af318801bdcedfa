/*
 * At start, destroys its own game object and any assigned text object when androidAutoDestroy is
 * set.
 */
using UnityEngine;

public class GameCenterButton : MonoBehaviour
{
	public GameObject text;
	public bool androidAutoDestroy;
	
	// Use this for initialization
	void Start ()
	{
		if (this.androidAutoDestroy)
		{
			this.destroy();
		}
	}
	
	public void destroy()
	{
		Destroy(this.gameObject);
		if (this.text != null)
		{
			Destroy(this.text);
		}
	}
}
