/*
 * Slider subclass whose value snaps to multiples of ValueStep, plus an optional scene label named
 * ButtonSliderText that shows the snapped value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ValueStepSlider : Slider {
	private Text sliderText;

	[SerializeField] private int m_ValueStep;
	public  int  ValueStep {
		get { return m_ValueStep; }
		set
		{
			m_ValueStep = value;
		}
	}
	private  float stepSize {get
		{
			// The step is ValueStep for whole-number sliders, otherwise one tenth of the range: 0
			// to 1 gives 0.1.
			return wholeNumbers ? m_ValueStep : (maxValue - minValue) * 0.1f;
		}}
	public override float value {
		get {
			if (wholeNumbers)
			{

				if (m_ValueStep >= 1)
				{
					// Example: a stored value of 7 with ValueStep 5 reads as 5 * Round(1.4) = 5.
					return ValueStep * Mathf.Round(m_Value / ValueStep);
				}
				return Mathf.Round(m_Value);

			}
			return m_Value;
		}
		set
		{
			// The value is set once as given, then set again snapped when ValueStep is at least 1,
			// so listeners can be notified of both values.
			Set(value, true);
			if (m_ValueStep >= 1)
			{
				Set(ValueStep * Mathf.Round(m_Value / ValueStep), true);
			}


		}
	}
	// Use this for initialization
	protected override void Awake () {
		base.Awake ();
		GameObject textObj = GameObject.Find("ButtonSliderText");
		if (textObj != null) {
			sliderText = textObj.GetComponent<Text> ();
			UpdateSliderText ();
		}
	}



	public void UpdateSliderText() {
		if (sliderText != null ) {
			sliderText.text = value.ToString();
		}
	}


}
