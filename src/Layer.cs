using UnityEngine;

/// <summary>
/// Draw and pick order of an object. A lower bias is nearer the viewer: drawn over higher ones and
/// picked first by InputManager (LayerAutoSortY gives objects higher on screen a higher bias, so they
/// sit behind; EffectSprite takes 0.001 less than its target to sit in front). When dirty, the bias
/// becomes the transform's z (the camera looks along +z, so depth follows) and dirty is cleared.
/// </summary>
public class Layer : MonoBehaviour {
	public float bias = 0f;
	public bool dirty = true;

	void Update () {
		if (dirty) {
			Vector3 pos = transform.position;
			transform.position = new Vector3 (pos.x, pos.y, bias);
			dirty = false;
		}
	}
}
