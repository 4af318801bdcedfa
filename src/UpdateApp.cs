/*
 * Checks a server for a build update at start and on click. A coroutine waits for the request,
 * shows a status line, and sets newVersion when the reply starts with OK. Once newVersion is set,
 * clicks open the download page instead of checking again, and isChecking blocks overlapping
 * checks.
 */
using UnityEngine;
using System.Collections;

public class UpdateApp : MonoBehaviour {
	
	public exSpriteFont updateStatus;
	public  Version versionText;
	
	private bool isChecking = false;
	private bool newVersion = false;
	
	// Use this for initialization
	void Start () {
		// Assigning with = replaces any handler already on the listener.
		GetComponent<MouseListener>().mouseClickFunc = onClick;
		checkMD5();
	}
	
	private void onClick(){
		if(newVersion){
			Application.OpenURL("http://updates.example/build/msp.plist");
		}else{
			if(!isChecking){
				checkMD5();
			}
		}
	}
	
	private void checkMD5(){
		isChecking = true;
		WWW www = new WWW("http://updates.example/build/checkmspMD5.php");
		 
		 StartCoroutine(waitCheckMD5(www));
	}
	
	IEnumerator waitCheckMD5(WWW wwwData) {
    	yield return wwwData;
	    if (string.IsNullOrEmpty(wwwData.error)) {
	        // A reply shorter than two characters is not "OK".
	        if(wwwData.text.StartsWith("OK")){
				updateStatus.text = "Latest version Ready";
				newVersion = true;
			}else{
				updateStatus.text = "New version is uploading";
			}
	    }else {
	        updateStatus.text = "No Internet Connection";
	    }
		
		isChecking = false;
	}
}
