/*
 * Clicking this object's MouseListener loads the MainMenu scene.
 */
using UnityEngine;

public class ToMainMenu : MonoBehaviour {
	
	void Start () {
		GetComponent<MouseListener>().mouseClickFunc += () => Application.LoadLevel("MainMenu");
	}
}
