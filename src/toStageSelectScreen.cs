/*
 * A button that, on first click, shows a child label and counts timer seconds down, then loads
 * targetScene. A second click cancels the countdown.
 */
using UnityEngine;
using System;

public class toStageSelectScreen : MonoBehaviour {

	public float timer = 10;
	private float counter = 0;
	private bool clicked = false;
	public string targetScene = "MainMenu";
	// Use this for initialization
	void Start () {
		GetComponent<MouseListener>().mouseClickFunc = onClick;
	}
	
	// Update is called once per frame
	void Update () {
		if(clicked)
		{
			// Uses unscaled-by-game-speed frame time, so the countdown runs in real seconds.
			counter += Time.deltaTime;
			if(transform.childCount > 0)
			{
				// Convert.ToInt32 rounds to the nearest integer, so 10 − 2.6 = 7.4 shows 7.
				transform.GetChild(0).GetComponent<exSpriteFont>().text = "Time left : " + 
					Convert.ToInt32(timer - counter);
			}
			if(counter >= timer)
			{
				Application.LoadLevel(targetScene);
			}
		}
	}
	
	void onClick()
	{
		if(!clicked)
		{
			clicked = true;
			if(transform.childCount > 0)
			{
				transform.GetChild(0).renderer.enabled = true;  
			}
			counter = 0;
			
			// A timer of nearly zero loads the scene straight away, without waiting for Update.
			if(timer <= 0.01f)
			{
				Application.LoadLevel(targetScene);
			}
		}
		else
		{
			// The counter is left as is here; a later click resets it to zero.
			clicked = false;
			if(transform.childCount > 0)
			{
				transform.GetChild(0).renderer.enabled = false;
			}
		}
	}
}
