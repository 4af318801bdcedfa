using UnityEngine;

/// <summary>
/// A "+N gold" / "+N gem" popup: shown at the given world position with its SpriteFont,
/// rises riseSpeed units a second for lifeTime seconds, then goes back to the pool.
/// </summary>
[RequireComponent (typeof (SpriteFont))]
public class GamePlayGain : MonoBehaviour {
	public enum GAIN_TYPE {
		GOLD,
		GEM
	}

	const float lifeTime = 1f;
	const float riseSpeed = 40f;
	private float timer;

	public void setData (int amount, Vector3 pos, GAIN_TYPE type) {
		transform.position = pos;
		GetComponent<SpriteFont> ().text = "+" + amount + (type == GAIN_TYPE.GOLD ? " gold" : " gem");
		timer = 0f;
	}

	void Update () {
		timer += Time.deltaTime;
		transform.position += new Vector3 (0f, riseSpeed * Time.deltaTime, 0f);
		if (timer >= lifeTime) {
			gameObject.releaseToPool ();
		}
	}
}
