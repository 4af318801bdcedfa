/*
 * Attaches this sprite object to a target GameObject and keeps its Layer bias just below the
 * target's. Setting target places the object at the target's position plus offset and parents it
 * there. It also subscribes to the new target's LayerAutoSortY.onLayerChange. The old target's
 * handler is removed on each change, and the current one is removed on disable.
 */
using UnityEngine;

public class EffectSprite : MonoBehaviour {

    public Vector3 offset;
    public bool autoDisable;

    [SerializeField]
    private GameObject _target;

    public GameObject target {
        get {
            return _target;
        } set {
            // The previous target is passed on to setTarget, which stops following its layer.
            GameObject oldTarget = _target;
            _target = value;
            setTarget(oldTarget);
        }
    }

    Layer thisLayer;

    void Start() {
        init();
    }

    /// <summary>
    /// The Layer is looked up lazily so setTarget can run before Start has cached it.
    /// </summary>
    void init() {
        if (thisLayer == null) {
            thisLayer = GetComponent<Layer>();
        }
    }

    void setTarget(GameObject old) {
        
        if (old) {
            old.GetComponent<LayerAutoSortY>().onLayerChange -= onTargetLayerChange;
        }
        if (_target) {
            transform.position = _target.transform.position + offset;
            transform.parent = _target.transform;
            init();
            _target.GetComponent<LayerAutoSortY>().onLayerChange += onTargetLayerChange;
            onTargetLayerChange(_target.GetComponent<Layer>());
        }
    }

    void OnDisable() {
        if (autoDisable) {
            renderer.enabled = false;
        }
        if (_target) {
            _target.GetComponent<LayerAutoSortY>().onLayerChange -= onTargetLayerChange;
        }
    }

    void onTargetLayerChange(Layer layer) {
        // Sits just below the target; for example, a target bias of 2.0 gives 1.999. The Layer is
        // then marked dirty.
        thisLayer.bias = layer.bias - 0.001f;
        thisLayer.dirty = true;
    }
}
