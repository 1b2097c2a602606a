/*
 * Each frame, writes the labels of the selected heli and controller orientation options into the
 * text element named labelSelectedOption, one per line. Start looks up the three scene objects by
 * name once. The label is written only when that text element was found.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateOrientationLabel : MonoBehaviour {

	Text labelOrientation;
	ImageOptions optionsHeli;
	ImageOptions optionsController;

	void Start () {
		GameObject go1 = GameObject.Find ("labelSelectedOption");
		if (go1 != null) {
			labelOrientation = go1.GetComponent<Text>();
		}

		GameObject go2 = GameObject.Find ("heliOrientationOptions");
		if (go2 != null) {
			optionsHeli = go2.GetComponent<ImageOptions> ();
		}

		GameObject go3 = GameObject.Find ("controllerOrientationOptions");
		if (go3 != null) {
			optionsController = go3.GetComponent<ImageOptions> ();
		}
	}
	
	void Update () {
		if (labelOrientation != null) {
			labelOrientation.text = optionsHeli.GetLabelTextForSelectedIndex () + "\n" + optionsController.GetLabelTextForSelectedIndex ();
		}
	}
}
