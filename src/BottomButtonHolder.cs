/*
 * At startup, rearranges the bottom buttons: shop takes help's horizontal spot, help moves to the
 * archivementButton's spot, and then that button's GameCenterButton destroy is called.
 */
using UnityEngine;

public class BottomButtonHolder : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GameObject center = GameObject.Find("archivementButton");
		GameObject centerText = GameObject.Find("archivementText");

		UI left = GameObject.Find ("helpButton").GetComponent<UI>();
		UI leftText = GameObject.Find ("helpText").GetComponent<UI>();
		UI right = GameObject.Find ("shopButton").GetComponent<UI>();
		UI rightText = GameObject.Find ("shopText").GetComponent<UI>();
		
		// Shop copies help's old position before help is overwritten below; reversing these steps
		// would leave shop and help both at the center.
		right.percentScreenPosX = left.percentScreenPosX;
		rightText.percentScreenPosX = leftText.percentScreenPosX;
		left.percentScreenPosX = center.GetComponent<UI> ().percentScreenPosX;
		leftText.percentScreenPosX = (centerText.GetComponent<UI> ().percentScreenPosX - 0.007f);

		right.refreshUI ();
		rightText.refreshUI ();
		left.refreshUI ();
		leftText.refreshUI ();
		center.GetComponent<GameCenterButton> ().destroy ();
	}
}
