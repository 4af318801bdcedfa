using UnityEngine;

/// <summary>
/// Tutorial overlay for the help pages. No overlay art ships with the scripts, so showing a page
/// writes a log line naming it (Help already shows the page texture itself).
/// </summary>
public class Tutorial {
	public static Tutorial instance = new Tutorial ();

	public void refresh (string page, Transform parent, float scaleX, float scaleY, bool show) {
		if (show) {
			Debug.Log ("Tutorial " + page + " on " + parent.name + " at scale " + scaleX + "x" + scaleY);
		}
	}
}
