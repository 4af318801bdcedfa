/*
 * Sets the layer's bias from the object's height within the pinch-zoom view, adds a fixed offset,
 * marks the layer dirty and notifies any listener.
 */
using UnityEngine;

[RequireComponent (typeof (Layer))]
public class LayerAutoSortY : MonoBehaviour {
	Layer layer;
	Transform thisTransform;
	public float bias = 0f;
	
	public delegate void OnLayerChange(Layer l);
	public OnLayerChange onLayerChange;
	
	// Use this for initialization
	public void Start () {
		layer = GetComponent<Layer>();
		thisTransform = transform;
		updateLayer();
	}
	
	public void updateLayer()
	{
		float viewHeight = Singleton<PinchZoom>.instance.topLeft.y - Singleton<PinchZoom>.instance.bottomRight.y;
		// A y of 2 in a view 10 high gives 0.2.
		float layerBias = thisTransform.position.y / viewHeight;
		layer.bias = layerBias + bias;
		layer.dirty = true;
		
		if(onLayerChange != null)
		{
			onLayerChange(layer);
		}
	}
}
