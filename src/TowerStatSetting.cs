using UnityEngine;

/// <summary>
/// Shows a tower's attack-range sprite. updatePos centres it and sets its scale to radius/50, so a
/// radius of 100 gives a scale of 2.
/// </summary>
public class TowerAtkRange :  MonoBehaviour
{
	public bool _show;
	public bool show{
		set{
			_show = value;
			renderer.enabled = _show;
		}
		get{ return _show;}
	}
		
	public void updatePos(Vector3 pos, float radius)
	{
		float factor = radius / 100f * 2f;
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);
		GetComponent<exSprite>().scale = new Vector2(factor, factor);
	}
}

public class TowerStat
{
	float radius;
}
