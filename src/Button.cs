/*
 * Swaps a sprite's image in response to pointer events. Start listens for presses. A press shows
 * the down image and attaches up and out handlers. While the pointer is held, leaving shows the
 * normal image and returning shows the down image again. The isEnable setter passes the state to
 * the listener and picks the normal or disable image.
 */
using UnityEngine;

[RequireComponent(typeof(exSprite))]
[RequireComponent(typeof(MouseListener))]
public class Button : MonoBehaviour {
	
	public Texture2D normal;
	public Texture2D down;
	public Texture2D disable;
	
	private exSprite _spr;
	private exSprite spr
	{
		get
		{
			if(_spr == null)
			{
				_spr = GetComponent<exSprite>();
			}
			return _spr;
		}
	}
	
	private MouseListener _mouse;
	private MouseListener mouse
	{
		get
		{
			if(_mouse == null)
			{
				_mouse = GetComponent<MouseListener>();
			}
			return _mouse;
		}
	}
	
	private bool _isEnable;
	
	public bool isEnable
	{
		get
		{
			return _isEnable;
		}
		set
		{
			_isEnable = value;
			mouse.setEnable (_isEnable);
			// Enabling with no normal texture, or disabling with no disable texture, leaves the
			// current image in place.
			if(normal != null && _isEnable)
			{
				spr.changeSprite(normal.name);
			}
			else if(disable != null && isEnable == false)
			{
				spr.changeSprite(disable.name);
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		// Only the press handler stays attached; the other handlers are added per press.
		mouse.mouseDownFunc += onDown;
	}
	
	void onDown()
	{
		mouse.mouseUpFunc += onUp;
		mouse.mouseOutFunc += onOut;
		if(down != null)
		{
			spr.changeSprite(down.name);
		}
	}
	
	/// <summary>
	/// Release detaches the out and in handlers too, so moving the pointer afterwards never
	/// changes the image and the next press attaches them once.
	/// </summary>
	void onUp()
	{
		mouse.mouseUpFunc -= onUp;
		mouse.mouseOutFunc -= onOut;
		mouse.mouseInFunc -= onIn;
		if(normal != null)
		{
			spr.changeSprite(normal.name);
		}
	}
	
	void onOut()
	{
		// The out and in handlers trade places, so only one of them is attached at a time.
		mouse.mouseInFunc += onIn;
		mouse.mouseOutFunc -= onOut;
		if(normal != null)
		{
			spr.changeSprite(normal.name);
		}
	}
	
	void onIn()
	{
		mouse.mouseInFunc -= onIn;
		mouse.mouseOutFunc += onOut;
		if(down != null)
		{
			spr.changeSprite(down.name);
		}
	}
}
