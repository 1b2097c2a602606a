/*
 * Holds the program version as Major and Minor and formats it as text or as a single number. The
 * first time the program runs, it records the text in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Version : SingletonComponentSelf<Version> {

	public int Major = 1;
	public int Minor = 1;

	public string url = "https://files.example/VersionNumber.txt";

	public bool NewVersion {
		get {
			return false;
		}
	}

	public string GetVersionText() {
		// Minor is padded to two digits, so Major 1 with Minor 1 gives 1.01.
		string minor = Minor.ToString ();
		if (Minor < 10) {
			minor = "0" + Minor.ToString ();
		}
		return string.Format ("{0}.{1}", Major, minor);
	}

	public int GetVersionInt () {
		// Major 1 with Minor 1 gives 101. The number is unique only while Minor stays below 100.
		int result = 100 * Major;
		result += Minor;
		return result;
	}

	IEnumerator Start() {
		// Written only when the key is absent, so a version already stored is never overwritten.
		if (!PlayerPrefs.HasKey (PlayerPrefsConstants.CURRENT_VERSION)) {
			PlayerPrefs.SetString (PlayerPrefsConstants.CURRENT_VERSION, GetVersionText ());
		}
		yield return null;
	}

	public void OnGUI () {
		// While NewVersion is true, draws a red notice in a 200×25 box at the bottom-right corner.
		if (NewVersion) {
			GUIStyle newVersionStyle = new GUIStyle (GUI.skin.GetStyle ("label"));
			newVersionStyle.fontSize = 32;
			GUI.color = Color.red;
			GUILayout.BeginArea (new Rect (Screen.width - 200, Screen.height - 25, 200, 25));
			GUILayout.BeginHorizontal ();

			GUILayout.FlexibleSpace ();
			GUILayout.Label ("NEW VERSION AVAILABLE");

			GUILayout.EndHorizontal ();
			GUILayout.EndArea ();
		}
	}

	// Where the version stands in a firmware image: the digits right after the marker.
	public class VersionLocation {
		public int Offset;
		public int Length;
		public int Number;
	}

	public VersionLocation GetVersionLocation (string path, string marker) {
		VersionLocation location = new VersionLocation ();
		if (!System.IO.File.Exists (path)) {
			return location;
		}
		// Latin-1 keeps one character per byte, so string offsets are file offsets.
		string image = System.Text.Encoding.GetEncoding (28591).GetString (System.IO.File.ReadAllBytes (path));
		int markerIndex = image.IndexOf (marker, System.StringComparison.Ordinal);
		if (markerIndex < 0) {
			return location;
		}
		location.Offset = markerIndex + marker.Length;
		while (location.Offset + location.Length < image.Length && char.IsDigit (image [location.Offset + location.Length])) {
			location.Length++;
		}
		int.TryParse (image.Substring (location.Offset, location.Length), out location.Number);
		return location;
	}
}
