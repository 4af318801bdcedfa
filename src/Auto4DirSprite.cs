/*
 * Flips an exSprite horizontally so it faces a target's side; setDir flips only when it faces the
 * wrong way, and enabling resets it unflipped.
 */
using UnityEngine;

public class Auto4DirSprite : MonoBehaviour {

	private exSprite spr;
	
	// Use this for initialization
	void Start () {
		spr = GetComponent<exSprite>();
		
	}
	
	public void setDir(Vector3 pos, Vector3 target){
		float x1 = pos.x; 
		float x2 = target.x;
		
		if(x1 < x2 && !spr.isHFlipped){
			flip();
		}
		else if(x1 > x2 && spr.isHFlipped){
			flip();
		}
	}
	
	private void flip(){
		spr.HFlip();
		spr.offset = new Vector2(-spr.offset.x,spr.offset.y);
	}
	
	private void OnEnable(){
		// spr is null on the first enable, which runs before Start.
		if(spr && spr.isHFlipped){
			flip();
		}
	}
}
