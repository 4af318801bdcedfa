/*
 * A full-screen listener that forwards press, move and release to the skill that
 * PlayerSkillBase.onClick assigned, then clears it after release. Assigning a skill sets the
 * MouseListener's blocked flag and clears the stage selection; assigning null resets the flag.
 */
using UnityEngine;

[RequireComponent (typeof (MouseListener))]

public class PlayerSkillMouseListener : Singleton<PlayerSkillMouseListener> {
	MouseListener mouse;
	private PlayerSkillBase _skill = null;
	
	public PlayerSkillBase skill{
		get
		{
			return _skill;
		}
		set
		{
			_skill = value;
		
			if(_skill != null)
			{
				mouse.blocked = true;
				//deselect everything
				Singleton<StageManager>.instance.selected = null;
			}
			else
			{
				mouse.blocked = false;
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		mouse = GetComponent<MouseListener>();
		mouse.blocked = false;
		mouse.mouseDownFunc = onDown;
		mouse.mouseUpFunc = onUp;
		mouse.mouseMoveFunc = onMove;
	}
	
	public void updateSize()
	{

	}
	
	void onDown()
	{
		if(_skill)
		{
			_skill.onDown(mouse.currentPos);
			//Disable any pan gesture to prevent conflict
			Singleton<InputManager>.instance.panEnabled = false;
		}
	}

	void onUp()
	{
		if(_skill)
		{
			_skill.onUp();
			// Goes through the setter so the blocked flag is reset as well.
			skill = null;
			Singleton<InputManager>.instance.panEnabled = true;
		}
	}
	
	void onMove()
	{
		if(_skill)
		{
			_skill.onMove(mouse.currentPos);
		}
	}
}
