/*
 * Runs the loss summary screen. Start wires click handlers to the buttons, disables pinch zoom if
 * an instance exists and fades in the loss music. Update then waits about two seconds before
 * showing the replay, exit and shop buttons with their labels.
 */
using UnityEngine;

public class SummaryLose : MonoBehaviour 
{
	public MouseListener replayButton = null;
	public MouseListener exitButton = null;
	public MouseListener shopButton = null;

	public GameObject replayText = null;
	public GameObject exitText = null;
	public GameObject shopText = null;

	private enum AnimateState
	{
		BEGIN,
		DELAY,
		END,
	}

	private AnimateState state = AnimateState.BEGIN;
	private float animTimer = 0f;

	public MouseListener replayVideoButton = null;
	public GameObject replayVideoText = null;

	void Start()
	{
		replayButton.mouseClickFunc += onClickReplay;
		exitButton.mouseClickFunc += onClickExit;
		shopButton.mouseClickFunc += onClickShop;
		replayVideoButton.mouseClickFunc += onClickReplayVideo;

		// The check skips the call when no PinchZoom instance exists in this scene.
		if ( PinchZoom.instance)
		{
			PinchZoom.instance.enable = false;
		}

		MusicManager.instance.fadeChange(MusicManager.Music.SummaryLose, 0.25f);
	}

	void Update()
	{
		switch ( state)
		{
		case AnimateState.BEGIN:
			animBegin();
			break;

		case AnimateState.DELAY:
			animDelay();
			break;

		case AnimateState.END:
			onEnd();
			break;
		}
	}

	private void onClickReplay()
	{
		Application.LoadLevel("DefenseScene");
	}

	private void onClickExit()
	{
		Extension.loadSceneClearMem("selectScene");
	}

	private void onClickShop()
	{
		Application.LoadLevel("ShopScene");
	}

	private void onClickReplayVideo()
	{

	}

	private void animBegin()
	{
		// BEGIN lasts one frame, so the delay timer starts counting on the next frame.
		state = AnimateState.DELAY;
	}

	private void animDelay()
	{
		animTimer += Time.deltaTime;
		// At a steady 60 fps, about 120 frames pass before END.
		if ( animTimer >= 2f)
		{
			state = AnimateState.END;
		}
	}

	/// <summary>
	/// Runs every frame while the state is END, setting all six objects active again each time.
	/// </summary>
	private void onEnd()
	{
		replayButton.gameObject.SetActive(true);
		exitButton.gameObject.SetActive(true);
		shopButton.gameObject.SetActive(true);
		replayText.SetActive(true);
		exitText.SetActive(true);
		shopText.SetActive(true);
	}
}
