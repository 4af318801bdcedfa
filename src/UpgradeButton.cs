/*
 * Spends a shared upgradePoint balance kept in PlayerPrefs to raise the level stored under the key
 * in parameter; the price of the next level is upgradePrice at the current level index. refresh
 * updates the level label and the balance text, and at the last level hides the button and drops
 * its click handler.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MouseListener))]
public class UpgradeButton : MonoBehaviour {
	
	public string parameter;
	public List<int> upgradePrice;
	
	// Use this for initialization
	void Start () {
		GetComponent<MouseListener>().mouseClickFunc = onClick;
		refresh();
	}
	
	private void refresh(){
		
		// At the maximum level the button sprite is hidden and the click handler detached.
		if(getUpgradedLevel(parameter) == upgradePrice.Count){
			renderer.enabled = false;
			GetComponent<MouseListener>().mouseClickFunc = null;
		}
		transform.FindChild("upgradeText").GetComponent<exSpriteFont>().text = "Level : "+getUpgradedLevel(parameter);
		
		if(GameObject.Find("upgradePointText")){
			GameObject.Find("upgradePointText").GetComponent<exSpriteFont>().text = getCurrentUpgradePoint() + string.Empty;
		}
		
	}
	
	private void onClick(){
		
		// For example, at level 1 with prices [2, 5] the next level costs 5; with 5 points the
		// balance becomes 0 and the level becomes 2, which equals the count, so refresh disables
		// the button.
		if(getCurrentUpgradePoint() >= upgradePrice[getUpgradedLevel(parameter)]){
			setCurrentUpgradePoint(getCurrentUpgradePoint()-upgradePrice[getUpgradedLevel(parameter)]);
			setUpgradedLevel(parameter,getUpgradedLevel(parameter)+1);
			refresh();
		}
	}
	
	public static int getUpgradedLevel(string parameter){
		return PlayerPrefs.GetInt(parameter,0);
	}
	
	public static void setUpgradedLevel(string parameter,int num){
		PlayerPrefs.SetInt(parameter,num);
		PlayerPrefs.Save();
	}
	
	public static int getMaxUpgradeLevel(){
		return 1;
	}
	
	public static int getCurrentUpgradePoint(){
		return PlayerPrefs.GetInt("upgradePoint",0);
	}
	
	public static void setCurrentUpgradePoint(int num){
		PlayerPrefs.SetInt("upgradePoint",num);
		PlayerPrefs.Save();
	}
	
}
