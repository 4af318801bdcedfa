/*
 * Places a ring of tower-choice items around a target object and keeps the ring on screen. Start
 * spawns the items, spreads them evenly on a circle and records each item's offset. It also builds
 * a screen rectangle inset by the ring size and subscribes to camera changes. onPosChange keeps
 * the ring within that rectangle when the target is near an edge, then moves every item by its
 * offset. enable and disable switch all items and clear their confirmation state.
 */
using UnityEngine;

using System.Collections.Generic;
using System;


	public class TowerChooser : MonoBehaviour {

		
		public List<GameObject> chooser = new List<GameObject>();
		private List<TowerChooserItem> chooserInstance = new List<TowerChooserItem>();
		private List<Vector3> chooserPos = new List<Vector3>();
		public bool isEnable;
		
		private Transform thisTransform;
		
		public float radius = 60f;
		
		public Vector2 checkerTopLeft, checkerBottomRight;
		public Rect checkerRect;
		
		private Transform _target;
		/// <summary>
		/// Setting the target needs a non-null object and repositions the ring at once.
		/// </summary>
		public GameObject target{
			set{
				_target = value.transform;
				onPosChange();
			}
		}
		
		public SpriteFont upgradeText;
		public void showUpgradeText(string text)
		{
			if(upgradeText)
			{
				upgradeText.gameObject.SetActive(true);
				upgradeText.text = text;
			}
		}
		
		// Use this for initialization
		void Start ()
		{
			thisTransform = transform;
			
			// The radius is scaled against a 640-pixel-high reference: 60 becomes 120 on a
			// 1280-pixel-high screen.
			radius = radius * (Screen.height / 640f);
			
			for(int i=0; i < chooser.Count; ++i)
			{
				chooserInstance.Add(((GameObject) Instantiate(chooser[i])).GetComponent<TowerChooserItem>());
			}
			
			
			// Items are spaced evenly, for example 90° apart for four items. This requires chooser
			// to be non-empty.
			float step = 360f / chooserInstance.Count;
			Vector3 pos = transform.position;
			pos.y +=  radius;
			
			// The first item's width is used for all items when computing the edge margin.
			float itemSize = chooserInstance[0].GetComponent<exSprite>().width;
			
			float padding = radius + itemSize / 2f;
			
			for(int i=0; i < chooserInstance.Count; ++i)
			{
				TowerChooserItem towerChooserItem = chooserInstance[i];
				towerChooserItem.parentChooser = this;
				
				towerChooserItem.transform.position = pos;
				
				float angle = step * i;
				towerChooserItem.transform.RotateAround(thisTransform.position, 
													Vector3.forward, angle);
				
				// These offsets from the centre are stored so that updatePos can reposition the
				// items later without rotating them again.
				chooserPos.Add(towerChooserItem.transform.position - transform.position);
				
				// Resetting the rotation keeps each item's sprite upright after the RotateAround
				// call.
				towerChooserItem.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			}
			
			
			checkerTopLeft = new Vector2(padding, padding);
			checkerBottomRight = new Vector2(Screen.width - padding, Screen.height - padding);
			
			// The rectangle is inset by the radius plus half an item on every side, so a centred
			// ring stays fully on screen.
			checkerRect = new Rect(padding, padding, Screen.width - padding * 2f, Screen.height - padding * 2f);
			
			Camera.main.GetComponent<PinchZoom>().onCameraChange += this.onPosChange;
		}
		
		public void onPosChange()
		{
			if(!isEnable)
				return;
			
			// Each axis is clamped separately. A target beyond the left edge keeps its y value and
			// is moved to checkerRect.x.
			Vector2 posOnScreen = Camera.main.WorldToScreenPoint(_target.position);
			if(!checkerRect.Contains(posOnScreen))
			{
				if(posOnScreen.x < checkerRect.x)
				{
					posOnScreen.x = checkerRect.x;
				}
				else if(posOnScreen.x > checkerRect.x + checkerRect.width)
				{
					posOnScreen.x = checkerRect.x + checkerRect.width;
				}
				
				if(posOnScreen.y < checkerRect.y)
				{
					posOnScreen.y = checkerRect.y;
				}
				else if(posOnScreen.y > checkerRect.y + checkerRect.height)
				{
					posOnScreen.y = checkerRect.y + checkerRect.height;
				}
				
				thisTransform.position = Camera.main.ScreenToWorldPoint(new Vector3(posOnScreen.x, posOnScreen.y, 0));
			}
			else
			{
				thisTransform.position = _target.position;
			}
			
			for(int i=0; i < chooserInstance.Count; ++i)
			{
				chooserInstance[i].updatePos(thisTransform.position, chooserPos[i]);
			}
		}
		
		public void disable()
		{
			isEnable = false;
			foreach(TowerChooserItem chooserItem in chooserInstance)
			{
				chooserItem.disable();
			}
			unConfirmAll();
		}
		
		public void enable()
		{
			isEnable = true;
			bool isEnoughMoney = true;
			foreach(TowerChooserItem chooserItem in chooserInstance)
			{
				chooserItem.enable(isEnoughMoney);
			}
			unConfirmAll();
			if(upgradeText)
				upgradeText.gameObject.SetActive(false);
		}
		
		public void recalTowerPrice()
		{
			bool isEnoughMoney = true;
			foreach(TowerChooserItem chooserItem in chooserInstance)
			{
				chooserItem.recalTowerPrice(isEnoughMoney);
			}
		}
		

		
		public void unConfirmAll()
		{
			foreach(TowerChooserItem chooserItem in chooserInstance)
			{
				chooserItem.unConfirm();
				
			}
			if(upgradeText)
				upgradeText.gameObject.SetActive(false);
		}
	}
