/*
 * Runs the end-of-stage summary screen. Start reads the results from StageManager, picks the star
 * art, star count and music, and starts the high-score post. Update then advances an AnimateState
 * machine one phase per frame, with animTimer shared by all phases and reset to zero at each
 * handoff. A win plays the stars, the score, an optional high-score badge, then the gold and
 * crystal counters; a loss skips the stars. The END phase shows the buttons, starts the ad and
 * recording coroutines and parks the machine in LAST.
 */
using UnityEngine;
using System.Collections;

public class SummaryWin : MonoBehaviour {

	public MouseListener replayButton;
	public MouseListener exitButton;
	
	public GameObject replayText;
	public GameObject exitText;
	public GameObject fbShareText;
	
	public Texture2D challengeLose;
	
	
	public Transform halo1;
	public Transform halo2;
	/// <summary>
	/// Accumulated z angles in degrees, as eulerAngles takes them; Update adds a fixed step to each
	/// every frame.
	/// </summary>
	private float halo1Rot;
	private float halo2Rot;
	
	public exSprite star1,star2,star3;
	/// <summary>
	/// Cached in Start; their scaleX and scaleY are the base scale that the star pop-in animations
	/// multiply.
	/// </summary>
	private UI star1UI, star2UI, star3UI;
	
	public SpriteFont score;
	public SpriteFont difficulty;
	public SpriteFont goldText;
	public SpriteFont crystalText;
	public Texture2D easyStar, normalStar, hardStar;
	public GameObject hellCrown;
	
	public exSprite highScoreImg;
	public UI highScoreUI;
		
	private AnimateState state = AnimateState.BEGIN;
	private float animTimer;
	/// <summary>
	/// One to three stars, decided once in Start from the remaining life.
	/// </summary>
	private int numStar;
	/// <summary>
	/// Holds this run's score from gameScore; it is the score counter's end value and the value
	/// posted and shared.
	/// </summary>
	private int highScore;
	private int goldGain;
	private int crystalGain;
	
	private bool mute;
	
	public MouseListener replayVideoButton;
	public GameObject replayVideoText;
	
	public GameObject highscorePadPrefab;
	private ChallengePadHolder challengePadHolder;
	
	public MouseListener fbShareButton;
	public MouseListener rateUsButton;
	
	public exSprite bgCircle;
	private bool isOccupy = false;
	
	/// <summary>
	/// Update has no case for LAST, so once onEnd sets it the machine does nothing more.
	/// </summary>
	private enum AnimateState {
		BEGIN,
		STAR1,
		STAR2,
		STAR3,
		SCORE,
		HIGHSCORE,
		ITEM,
		END,
		LAST
	}
	
	
	// Use this for initialization
	void Start () {
		Singleton<AdManager>.instance.preLoadAds("Summary");
		// winStatus 2 takes the losing branches throughout this class (here a lose background with
		// no halos); 1 takes the winning ones.
		if(Singleton<StageManager>.instance.winStatus == 2){
			bgCircle.changeSprite(challengeLose.name);
			halo1.gameObject.SetActive(false);
			halo2.gameObject.SetActive(false);
		}
		mute = Singleton<SaveGameManager>.instance.getBool("soundMute",false);
		
		replayButton.mouseClickFunc += onClickReplay;
		exitButton.mouseClickFunc += onClickExit;
		replayVideoButton.mouseClickFunc += onClickReplayVideo;
		fbShareButton.mouseClickFunc += onClickShareFB;
		
		score.text		= "0";
		highScore		= Singleton<StageManager>.instance.gameScore.getData;
		goldGain		= Singleton<StageManager>.instance.stageGold;
		crystalGain		= Singleton<StageManager>.instance.dragonCrystal;
		
		// A fresh pad is created here; its stage is filled in by onPostCompleted after the post
		// returns.
		challengePadHolder				= ((GameObject)Instantiate(highscorePadPrefab)).GetComponent<ChallengePadHolder>();
		challengePadHolder.gameObject.SetActive(true);
		challengePadHolder.setLayer("SummaryOverlay");
		// Without a login the post waits for the Facebook data load; onFBLoggedin, or the exit and
		// replay handlers before leaving, remove this subscription.
		if(FB.IsLoggedIn){
			postHighscore();
		}
		else {
			Singleton<FacebookManager>.instance.onLoadedAllData += onFBLoggedin;
		}
		
		star1UI = star1.GetComponent<UI>();
		star2UI = star2.GetComponent<UI>();
		star3UI = star3.GetComponent<UI>();
		
		if(Extension.getIntFromSave("ratedUs") == 1){
			rateUsButton.gameObject.SetActive(false);
		}
		string starTexture = string.Empty;
		switch(Singleton<StageManager>.instance.difficulty){
			case GameDifficulty.EASY:
				starTexture = easyStar.name;
				difficulty.text = "global.difficulty.0".fromStringTable();
			break;
			case GameDifficulty.NORMAL:
				starTexture = normalStar.name;
				difficulty.text = "global.difficulty.1".fromStringTable();
			break;
			case GameDifficulty.HARD:
				starTexture = hardStar.name;
				difficulty.text = "global.difficulty.2".fromStringTable();
			break;
			// HELL reuses the hard star art and additionally shows the crown.
			case GameDifficulty.HELL:
				starTexture = hardStar.name;
				difficulty.text = "global.difficulty.3".fromStringTable();
				hellCrown.SetActive(true);
			break;
		}
		
		
		star1.changeSprite(starTexture);
		star2.changeSprite(starTexture);
		star3.changeSprite(starTexture);
		
		// Non-normal stages always get three stars; otherwise, for example, life 18 gives 3, life
		// 11 to 17 gives 2, and life 10 or less gives 1.
		if(Singleton<StageManager>.instance.life > 17 || Singleton<StageManager>.instance.stageType != StageType.NORMAL){ 
			numStar	 = 3;
		}
		else if(Singleton<StageManager>.instance.life > 10){
			numStar	 = 2;
		}
		else {
			numStar	 = 1;
		}
		// Any other winStatus leaves the current music playing.
		if(Singleton<StageManager>.instance.winStatus == 1){
			Singleton<MusicManager>.instance.fadeChange(MusicManager.Music.SummaryWin,0.25f);
		}
		else if(Singleton<StageManager>.instance.winStatus == 2){
			Singleton<MusicManager>.instance.fadeChange(MusicManager.Music.SummaryLose,0.25f);
		}
	}
	
	private void onClickReplay(){
		if(!FB.IsLoggedIn){
			Singleton<FacebookManager>.instance.onLoadedAllData -= onFBLoggedin;
		}
		Application.LoadLevel("DefenseScene");
	}
	
	private void onClickExit(){
		if(!FB.IsLoggedIn){
			Singleton<FacebookManager>.instance.onLoadedAllData -= onFBLoggedin;
		}
		
		string lname = Singleton<SceneParameter>.instance.getString("bgName",string.Empty);
		// The ending plays once: the first exit from stage "3-10" saves the unlockEnding flag and
		// loads Ending; every later exit goes to selectScene.
		if(lname == "3-10" && Extension.getIntFromSave("unlockEnding") == 0){
			Extension.setIntToSave("unlockEnding",1);
			Singleton<SaveGameManager>.instance.save();
			Application.LoadLevel("Ending");
		}else{
			Extension.loadSceneClearMem("selectScene");
		}
	}
	
	private void onClickReplayVideo(){
		
		
	}
	
	
	// Update is called once per frame
	void Update () {
		halo1Rot += Mathf.PI/7f;
		halo2Rot -= Mathf.PI/17f;
		halo1.eulerAngles = new Vector3(0f,0f,halo1Rot);
		halo2.eulerAngles = new Vector3(0f,0f,halo2Rot);
		// One phase method runs per frame; each phase sets state to hand over to the next.
		switch(state){
			case AnimateState.BEGIN:
				animBegin();
			break;
			case AnimateState.STAR1:
				animStar1();
			break;
			case AnimateState.STAR2:
				animStar2();
			break;
			case AnimateState.STAR3:
				animStar3();
			break;
			case AnimateState.SCORE:
				animScore();
			break;
			case AnimateState.HIGHSCORE:
				animHighScore();
			break;
			case AnimateState.ITEM:
				animItem();
			break;
			case AnimateState.END:
				onEnd();
			break;
		}
	}
	
	/// <summary>
	/// Waits one second, then branches on win or loss; if winStatus is neither, the timer resets
	/// and the state stays BEGIN.
	/// </summary>
	private void animBegin(){
		animTimer += Time.deltaTime;
		if(animTimer >= 1f){
			if(Singleton<StageManager>.instance.winStatus == 1){
				state = AnimateState.STAR1;
			}
			else if(Singleton<StageManager>.instance.winStatus == 2){
				state = AnimateState.SCORE;
			}
			animTimer = 0f;
		}
	}
	
	private void animStar1(){
		animTimer += Time.deltaTime;
		// Progress normalised over 0.5 s; Lerp clamps it, so scale goes from 5 to 1 times the base
		// and alpha from 0 to 1. At 0.25 s, lTimer is 0.5, giving scale 3 and alpha 0.5.
		float lTimer = animTimer/0.5f;
		float lScale = Mathf.Lerp(5f,1f,lTimer);
		star1.color = new Color(1f,1f,1f,Mathf.Lerp(0f,1f,lTimer));
		star1.scale = new Vector2(lScale*star1UI.scaleX,lScale*star1UI.scaleY);
		if(lTimer >= 1f){
			animTimer = 0f;
			
			if(!mute){
				star1.audio.Play();
			}
			
			// A one-star result goes straight to the score count.
			if(numStar > 1){
				state = AnimateState.STAR2;
			}else{
				state = AnimateState.SCORE;
			}
		}
	}
	
	
	/// <summary>
	/// Same half-second pop-in as animStar1, then STAR3 only when numStar is 3.
	/// </summary>
	private void animStar2(){
		animTimer += Time.deltaTime;
		float lTimer = animTimer/0.5f;
		float lScale = Mathf.Lerp(5f,1f,lTimer);
		star2.color = new Color(1f,1f,1f,Mathf.Lerp(0f,1f,lTimer));
		star2.scale = new Vector2(lScale*star2UI.scaleX,lScale*star2UI.scaleY);
		if(lTimer >= 1f){
			animTimer = 0f;
			
			if(!mute){
				star2.audio.Play();
			}
			
			if(numStar > 2){
				state = AnimateState.STAR3;
			}else{
				state = AnimateState.SCORE;
			}
		}
	}
	
	/// <summary>
	/// Last star; it always hands over to SCORE.
	/// </summary>
	private void animStar3(){
		animTimer += Time.deltaTime;
		float lTimer = animTimer/0.5f;
		float lScale = Mathf.Lerp(5f,1f,lTimer);
		star3.color = new Color(1f,1f,1f,Mathf.Lerp(0f,1f,lTimer));
		star3.scale = new Vector2(lScale*star3UI.scaleX,lScale*star3UI.scaleY);
		if(lTimer >= 1f){
			
			if(!mute){
				star3.audio.Play();
			}
			animTimer = 0f;
			state = AnimateState.SCORE;
		}
	}
	
	private void animScore(){
		float duration = 2f;
		animTimer += Time.deltaTime;
		// Lerp clamps its t and the cast truncates; with highScore 1000, at 0.5 s this shows 250.
		// Setting lScore to highScore on completion guarantees the exact final value.
		int lScore = (int)Mathf.Lerp(0f,highScore,animTimer/duration);
		if(animTimer >= duration){
			animTimer = 0;
			lScore = highScore;
			if(Singleton<StageManager>.instance.isNewHighScore){
				state = AnimateState.HIGHSCORE;
				highScoreImg.gameObject.SetActive(true);
			}
			else {
				state = AnimateState.ITEM;
			}
		}
		// "N0" prints whole numbers with the current culture's group separators.
		score.text = lScore.ToString("N0");
	}
	
	private void animHighScore(){
		animTimer += Time.deltaTime;
		float lTimer = animTimer/0.5f;
		// Same pop-in as the stars but starting at eight times the base scale.
		float lScale = Mathf.Lerp(8f,1f,lTimer);
		highScoreImg.color = new Color(1f,1f,1f,Mathf.Lerp(0f,1f,lTimer));
		highScoreImg.scale = new Vector2(lScale*highScoreUI.scaleX,lScale*highScoreUI.scaleY);
		if(animTimer >= 0.5f){
			if(!mute){
				highScoreImg.audio.Play();
			}
			// Reset so animItem counts up from zero.
			animTimer = 0;
			state = AnimateState.ITEM;
		}
		animTimer += Time.deltaTime;
	}
	
	private void animItem(){
		float duration = 2f;
		animTimer += Time.deltaTime;
		// Both counters climb over the same 2 s and snap to their exact totals at the end.
		int lGold = (int)Mathf.Lerp(0f,goldGain,animTimer/duration);
		int lCrystal = (int)Mathf.Lerp(0f,crystalGain,animTimer/duration);
		if(animTimer >= duration){
			animTimer = 0;
			lGold = goldGain;
			lCrystal = crystalGain;
			state = AnimateState.END;
		}
		
		goldText.text = lGold.ToString("N0");
		crystalText.text = lCrystal.ToString("N0");
	}
	
	
	
	
	/// <summary>
	/// Runs only once, because it moves the state to LAST.
	/// </summary>
	private void onEnd(){
		replayButton.gameObject.SetActive(true);
		exitButton.gameObject.SetActive(true);
		fbShareButton.gameObject.SetActive(true);
		
		replayText.SetActive(true);
		exitText.SetActive(true);
		fbShareText.SetActive(true);
		
		StartCoroutine(showAds());
		
		StartCoroutine(delayEveryPlay());
		
		state = AnimateState.LAST;
	}
	
	/// <summary>
	/// Unsubscribes first so a repeated data load posts at most once; the this != null test uses
	/// Unity's overloaded comparison to skip the post if the object has already been destroyed.
	/// </summary>
	private void onFBLoggedin(){
		Singleton<FacebookManager>.instance.onLoadedAllData -= onFBLoggedin;
		if(this != null && enabled){
			postHighscore();
		}
	}
	
	private void postHighscore(){
		// Normal stages post wave 0; other stage types post CellManager's wave count.
		int lWave;
		if(Singleton<StageManager>.instance.stageType == StageType.NORMAL){
			lWave = 0;
		}
		else{
			lWave = Singleton<CellManager>.instance.numWave;
		}
		
		
		
		Singleton<HighScoreManager>.instance.postHighscore(highScore,
			Singleton<SceneParameter>.instance.getString("stageName","Unknown"),
			lWave,onPostCompleted
			);
		
	}
	
	
	private void onPostCompleted(){
		// The post callback can arrive after the scene has been left, so a destroyed object is
		// skipped.
		if(this != null){
			challengePadHolder.changeStage(Singleton<SceneParameter>.instance.getString("stageName","Unknown"),Singleton<StageManager>.instance.stageType != StageType.NORMAL);
		}
	}
	
	
	private IEnumerator delayEveryPlay(){
		
		// Stops the recording 0.2 s after the summary ends.
		yield return new WaitForSeconds(0.2f);
		string lStageName	= Singleton<SceneParameter>.instance.getString("stageShowName","Undefined");
		
		if (Everyplay.SharedInstance.IsRecording()) {
	      	Everyplay.SharedInstance.StopRecording();
			Everyplay.SharedInstance.SetMetadata ("Stage Name", lStageName);
			Everyplay.SharedInstance.SetMetadata ("Score", highScore);
			// The difficulty label comes from SceneParameter's int and the English table, not from
			// StageManager.difficulty.
			string difficulty = SingletonScriptable<StringTable>.instance.getString("global.difficulty."+Singleton<SceneParameter>.instance.getInt("difficulty",0),"en");
			Everyplay.SharedInstance.SetMetadata ("Difficulty", difficulty);
			Everyplay.SharedInstance.SetMetadata ("Game Name", "Eldoron Defense");
			
			replayVideoButton.gameObject.SetActive(true);
			// The button is activated with its renderer hidden and is only drawn 0.1 s later,
			// together with its text.
			replayVideoButton.renderer.enabled = false;
			
			replayVideoText.SetActive(true);
			replayVideoText.renderer.enabled = false;
			yield return new WaitForSeconds(0.1f);
			
			replayVideoButton.renderer.enabled = true;
			replayVideoText.renderer.enabled = true;
	    }
	}
	
	private IEnumerator showAds(){
		// Ads are shown only while the removeAds save flag is 0.
		if(Extension.getIntFromSave("removeAds") == 0){
			Debug.Log("Show Ads Summary");
			Singleton<AdManager>.instance.showAds("Summary");
			yield return new WaitForSeconds(2f);
		}
	}
	
	
	private void OnApplicationPause(bool isPause){
		isOccupy = isPause;	
	}
	
	private void onClickShareFB(){
		
		// winStatus is passed so the share can tell a win from a loss.
		Singleton<HighScoreManager>.instance.shareHighscore(
			highScore,
			Singleton<SceneParameter>.instance.getString("stageShowName","Undefined"),
			Singleton<SceneParameter>.instance.getString("bgName","Undefined"),
			Singleton<StageManager>.instance.winStatus
		);
	}
		
}
