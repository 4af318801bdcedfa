/*
 * A skill button that waits out a cooldown, keeps a saved count of remaining uses, and on click
 * either applies its effect at once or hands itself to a shared screen listener that reports
 * press, drag and release. Start wires the click handler, finds the child objects, registers a
 * cooldown timer whose completion calls skillReady, and loads the use count stored under saveName.
 * The static currentSkill lets only one skill wait for input at a time. Each subclass overrides
 * applySkill and ends its effect by calling skillUsed, which spends and saves a use, restarts the
 * timer and greys the button. refreshTex keeps the sprite in step with status.
 */
using UnityEngine;

[RequireComponent (typeof (exSprite))]
[RequireComponent (typeof (MouseListener))]

public class PlayerSkillBase : MonoBehaviour {
	private enum STATUS
	{
		READY,
		ACTIVE,
		DISABLE
	}

	public bool needTarget;
	protected bool isReady = false;
	
	public float coolDown = 10f;
	private GameObject skillMouseListener;
	public GameObject target;

	private int _maxUse;

	/// <summary>
	/// The setter keeps the label in step with the count and forces DISABLE at zero, but it does
	/// not redraw the sprite; its callers run refreshTex afterwards.
	/// </summary>
	public int maxUse {
		get{
			return _maxUse;
		}
		set{
			_maxUse = value;
			maxUseText.text = _maxUse + "";
			if(_maxUse == 0)
			{
				status = STATUS.DISABLE;
			}
		}
	}
	
	public SpriteFont maxUseText;

	public GameObject selectTargetText;
	public GameObject selectTargetTextBg;

	private TimerEventData timerEvent;
	public bool noTargetScreenClick= true;
	public ItemHolderBagButton bagButton;
	public string saveName;
	private STATUS status;

	// Use this for initialization
	protected void Start () {
		GetComponent<MouseListener>().mouseClickFunc = onClick;

		spr = GetComponent<exSprite>();
	
		if(transform.FindChild("target"))
		{ 
			target = transform.FindChild("target").gameObject;
			// The marker's sprite scale is the collider's diameter divided by 100, so a radius of
			// 150 gives a scale of 3.
			float targetScale = target.GetComponent<SphereCollider>().radius/100f * 2;
			target.GetComponent<exSprite>().scale = new Vector2(targetScale , targetScale);
			target.renderer.enabled = false;
		}
		
		if(transform.FindChild("textSelectTarget") != null)
		{
			selectTargetText = transform.FindChild("textSelectTarget").gameObject;
		}
		// Unlike textSelectTarget, this child is looked up with no null check, so every skill
		// object needs a textSelectTargetBg child.
		selectTargetTextBg = transform.FindChild("textSelectTargetBg").gameObject;

		skillMouseListener = GameObject.Find("playerSkillMouseListener");
		
		timerEvent = new TimerEventData(coolDown, delegate {skillReady(); }, false , true , false);
		timerEvent.counter = coolDown; // set initial counter
		Singleton<TimerEvent>.instance.addOnComplete(timerEvent);

		// This goes through the setter, so a saved count of 0, or no saved value, starts the
		// button disabled.
		maxUse = Singleton<SaveGameManager>.instance.getInt(saveName , 0);

		Singleton<StageManager>.instance.onItemDataInitialized += delegate {
			// Both the period and the running counter scale by the item multiplier; a 10 second
			// cooldown with 0.8 becomes 8 seconds.
			timerEvent.when *= Singleton<StageManager>.instance.playerItemData.usableItemCooldown;
			timerEvent.counter *= Singleton<StageManager>.instance.playerItemData.usableItemCooldown;
		};

		if(soundClip)
		{
			clip = Singleton<StageManager>.instance.AudioPrefab.requestFromPool();
			clip.audio.clip = soundClip;
			clip.GetComponent<AudioEvent>().autoRemove = false;
		}
		
		refreshTex();
	}

	protected virtual void skillReady()
	{
		// The button is re-enabled only while uses remain; isReady is still set, and onClick
		// checks maxUse as well.
		if(maxUse > 0)
		{
			collider.enabled = true;
			status = STATUS.READY;
			refreshTex();
		}
		
		isReady = true;
	}
	
	/// <summary>
	/// Shared by every skill, so clicking a new skill can cancel the pending one.
	/// </summary>
	static PlayerSkillBase currentSkill = null;
	protected virtual void skillUsed()
	{
		collider.enabled = true;
		timerEvent.reset();
		isReady = false;
		currentSkill = null;
		// The decremented count is written back under saveName and saved at once, so spent uses
		// carry over between sessions.
		maxUse--;
		Singleton<SaveGameManager>.instance.setInt(saveName ,maxUse);
		Singleton<SaveGameManager>.instance.save();
		status = STATUS.DISABLE;
		refreshTex();
		
		if(selectTargetText != null)
			selectTargetText.SetActive(false);
		selectTargetTextBg.SetActive(false);
		bagButton.skillUsed();

		if(clip != null)
		{
			bool mute = Singleton<SaveGameManager>.instance.getBool("soundMute" , false);
			if(!mute)
				clip.audio.PlayDelayed(soundDelay);
		}
		if(needTarget)
			target.SetActive(false);
	}

	public virtual void applySkill ()
	{
	}
	
	
	
	//============== Skill Clicked =================== 
	
	
	public void onClick()
	{
		// Clearing the pending skill first also covers clicking the same button twice: it cancels
		// itself and then activates again.
		if(currentSkill != null)
			currentSkill.cancel();
		
		if(isReady && maxUse > 0)
		{
			if(selectTargetText != null)
				selectTargetText.SetActive(true);
			selectTargetTextBg.SetActive(true);
			if(needTarget)
			{
				target.SetActive(true);
				target.renderer.enabled = false;
			}
			
			//set skill click component
			if(needTarget || noTargetScreenClick)
			{
				skillMouseListener.GetComponent<PlayerSkillMouseListener>().skill = this;
			}
			else
			{
				applySkill();	
			}
			
			currentSkill = this;
			bagButton.skillClicked(this);
			
			status = STATUS.ACTIVE;
			refreshTex();
		}
	}
	
	/// <summary>
	/// Called by PlayerSkillMouseListener on press; it moves the hidden marker to the pointer and
	/// shows it.
	/// </summary>
	public void onDown(Vector3 currentPos)
	{
		if(needTarget)
		{
			target.transform.position = currentPos;
			target.renderer.enabled = true;
		}
	}

	public void onUp()
	{
		// Release applies the skill at the marker's last position; the listener clears its skill
		// reference afterwards.
		applySkill();
		if(needTarget)
		{	
			target.renderer.enabled = false;
			target.SetActive(false);
		}
	}
	
	public void onMove(Vector3 currentPos)
	{
		if(needTarget)
		{
			target.transform.position = currentPos;
		}
	}
	
	//cancel click skill
	public virtual void cancel()
	{
		if(selectTargetText != null)
			selectTargetText.SetActive(false);
		selectTargetTextBg.SetActive(false);
		if(needTarget)
			target.SetActive(false);
		skillMouseListener.GetComponent<PlayerSkillMouseListener>().skill = null;
		currentSkill = null;
		
		status = STATUS.READY;
		refreshTex();
	}

	private void refreshTex()
	{
		if (status == STATUS.READY)
		{
			// Sprites are looked up by the texture's name, so each texture needs a sprite of the
			// same name in the exSprite's atlas.
			spr.changeSprite(normalTex.name);
		}
		else if (status == STATUS.ACTIVE)
		{
			spr.changeSprite(activeTex.name);
		}
		else if (status == STATUS.DISABLE)
		{
			spr.changeSprite(disableTex.name);
		}
	}


	public Texture2D normalTex;
	public Texture2D activeTex;
	public Texture2D disableTex;

	private exSprite spr;

	public AudioClip soundClip;
	public float soundDelay;
	private GameObject clip;
}
