/*
 * Sets the main orthographic camera's size from the screen height, shows that size in a debug text
 * and starts the main theme music.
 */
using UnityEngine;

public class CameraAutoScaleUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// A screen 600 pixels high gives 300; a screen 1080 high is capped at 384.
		int size = Mathf.Min(Screen.height / 2, 384);
		GameObject.Find("debugText").GetComponent<exSpriteFont>().text = size.ToString();
		Camera.main.orthographicSize = size;		
		
		if(Singleton<MusicManager>.instance != null)
		{
			Singleton<MusicManager>.instance.currentClip = MusicManager.Music.MainTheme;
		}
	}
}
