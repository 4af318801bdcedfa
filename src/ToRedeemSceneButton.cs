/*
 * Clicking this object's MouseListener loads RedeemScene via Extension.loadSceneClearMem.
 */
using UnityEngine;

public class ToRedeemSceneButton : MonoBehaviour {

	void Start () {
		GetComponent<MouseListener>().mouseClickFunc += 
			delegate {
				Extension.loadSceneClearMem("RedeemScene");
			}
		;
	}
}
