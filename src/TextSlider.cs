/*
 * Shows the value of the Slider on the same object in a Text found anywhere in the scene by its
 * object name; UpdateSliderText must be called on each change, since nothing here subscribes to
 * the slider.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class TextSlider : MonoBehaviour {
	private Slider slider;
	private Text sliderText;

	// Use this for initialization
	protected void Awake () {
		slider = GetComponent<Slider>();
		// GameObject.Find returns only active objects, so if the label is inactive at Awake it
		// stays unbound and UpdateSliderText does nothing.
		GameObject textObj = GameObject.Find("TextSliderText");
		if (textObj != null) {
			sliderText = textObj.GetComponent<Text> ();
			UpdateSliderText ();
		}
	}

	public void UpdateSliderText() {
		if (sliderText != null && slider != null) {
			sliderText.text = slider.value.ToString ();
		}
	}
}
