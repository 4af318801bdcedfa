using UnityEngine;

/// <summary>
///  Clears the selected stage when this object is clicked.
/// </summary>
public class CancelSelect : MonoBehaviour {
	private static MouseListener.basicMouseFunc dm;
	void Start(){
		MouseListener listener = GetComponent<MouseListener> ();
		// Adds to the listener's click handlers; Start assumes a MouseListener exists here.
		listener.mouseClickFunc += () => {
			// Clearing only happens when something is selected.
			if (Singleton<StageManager>.instance.selected != null) {
				Singleton<StageManager>.instance.selected = null;
			}
		};
	}
}
