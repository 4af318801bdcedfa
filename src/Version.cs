/*
 * Shows a version string in the sibling SpriteFont, built from a localized template and optionally
 * a build number from a text asset.
 */
using UnityEngine;

public class Version : MonoBehaviour
{

		public string version = string.Empty;
		public TextAsset versionText;
		public bool showBuildNumber = false;

		public const string majorVersion = "1";
		public const string minorVersion = "2.1";

		// Use this for initialization
		void Start ()
		{
				string versionFormat = Extension.fromStringTable ("mainmenu.version");
				// The constants join to "1.2.1", which fills the template's placeholder.
				string newVersion = string.Format(versionFormat, majorVersion + "." + minorVersion);
				if (showBuildNumber) {
						newVersion += "." + versionText.text;
				}
				GetComponent<SpriteFont> ().text = newVersion;
		}
}
