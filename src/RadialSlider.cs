/*
 * Integer dial drawn as a full or half circle whose fill image shows the value. Awake and the
 * CircleType setter choose which child images and labels are visible and which image is the
 * current fill. Input comes from the plus/minus handlers or from the TrackPointer coroutine,
 * which, while the pointer is held, turns the mouse position into an angle, normalises it for the
 * slider and circle type, and converts it to a stepped value. Every change passes through the
 * Value setter, which sets fill direction, label text and fill amount, then raises onValueChanged.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// With ExecuteInEditMode, Awake also runs in the editor, so the chosen layout shows in the scene
/// view; the TrackPointer loop only runs while the application is playing.
/// </summary>
[ExecuteInEditMode] // to update and see changes in editor
public class RadialSlider : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Read only when the layout is built, so a later change shows only after EnableCircle or
	/// EnableHalfCircle runs again, for example through the CircleType setter.
	/// </summary>
	public bool HideMinMaxText = false;

	[SerializeField] public RadialSliderCircleType circleType = RadialSliderCircleType.CIRCLE;
	[SerializeField] public RadialSliderType sliderType;
	/// <summary>
	/// Dragged values snap to multiples of stepSize, not to offsets from minValue: with minValue 1
	/// and stepSize 2, a raw 4.6 becomes 2 * Round(2.3) = 4.
	/// </summary>
	[SerializeField] public int stepSize = 1;
	[SerializeField] protected int minValue = 0;
	[SerializeField] protected int maxValue = 10;
	[SerializeField] protected int value;
	[SerializeField] protected bool interactable = true;
	/// <summary>
	/// Set by OnPointerDown and OnPointerUp and read every frame by TrackPointer, so dragging only
	/// changes the value while the pointer is pressed.
	/// </summary>
	private bool isPointerDown;

	/// <summary>
	/// Each cached lookup takes a fixed index into GetComponentsInChildren with inactive objects
	/// included; that list starts with this object and follows hierarchy order, so reordering the
	/// prefab's children binds these properties to different images.
	/// </summary>
	private Image _radialSliderCircleImage;
	private Image radialSliderCircleImage
	{
		get
		{
			if (_radialSliderCircleImage == null)
				_radialSliderCircleImage = this.GetComponentsInChildren<Image>(true)[2];
			return _radialSliderCircleImage;
		}
	}
	private Image _radialSliderCircleFillImage;
	private Image radialSliderCircleFillImage
	{
		get
		{
			if (_radialSliderCircleFillImage == null)
				_radialSliderCircleFillImage = this.GetComponentsInChildren<Image>(true)[3];
			return _radialSliderCircleFillImage;
		}
	}

	private Image _radialSliderHalfCircleImage;
	private Image radialSliderHalfCircleImage
	{
		get
		{
			if (_radialSliderHalfCircleImage == null)
				_radialSliderHalfCircleImage = this.GetComponentsInChildren<Image>(true)[4];
			return _radialSliderHalfCircleImage;
		}
	}

	private Image _radialSliderHalfCircleFillImage;
	private Image radialSliderHalfCircleFillImage
	{
		get
		{
			if (_radialSliderHalfCircleFillImage == null)
				_radialSliderHalfCircleFillImage = this.GetComponentsInChildren<Image>(true)[5];
			return _radialSliderHalfCircleFillImage;
		}
	}

	private Image _radialSliderHalfCircleFillImageMiddle;
	private Image radialSliderHalfCircleFillImageMiddle
	{
		get
		{
			if (_radialSliderHalfCircleFillImageMiddle == null)
				_radialSliderHalfCircleFillImageMiddle = this.GetComponentsInChildren<Image>(true)[6];
			return _radialSliderHalfCircleFillImageMiddle;
		}
	}

	private Image _radialSliderImageMiddle;
	private Image radialSliderImageMiddle
	{
		get
		{
			if (_radialSliderImageMiddle == null)
				_radialSliderImageMiddle = this.GetComponentsInChildren<Image>(true)[7];
			return _radialSliderImageMiddle;
		}
	}

	private Image _offsetPanel;
	private Image offsetPanel
	{
		get
		{
			if (_offsetPanel == null)
				_offsetPanel = this.GetComponentsInChildren<Image>(true)[1];
			return _offsetPanel;
		}
	}

	private Image _currentRadialSliderFillImage;
	/// <summary>
	/// Only EnableCircle and EnableHalfCircle assign this, so the getter runs Awake when nothing is
	/// assigned yet; this lets value code work even if Awake has not run.
	/// </summary>
	private Image currentRadialSliderFillImage
	{
		get
		{
			if (_currentRadialSliderFillImage == null)
				Awake();
			return _currentRadialSliderFillImage;
		}
		set
		{
			_currentRadialSliderFillImage = value;
		}
	}

	/// <summary>
	/// Text indices follow hierarchy order: 0 is the value label, 1 and 2 the circle min/max
	/// labels, 3 and 4 the half-circle min/max labels.
	/// </summary>
	private Text _radialSliderTextValue;
	private Text radialSliderTextValue
	{
		get
		{
			if (_radialSliderTextValue == null)
				_radialSliderTextValue = this.GetComponentsInChildren<Text>(true)[0];
			return _radialSliderTextValue;
		}
	}

	private Text _radialSliderCircleTextMinValue;
	private Text radialSliderCircleTextMinValue
	{
		get
		{
			if (_radialSliderCircleTextMinValue == null)
				_radialSliderCircleTextMinValue = this.GetComponentsInChildren<Text>(true)[1];
			return _radialSliderCircleTextMinValue;
		}
	}

	private Text _radialSliderCircleTextMaxValue;
	private Text radialSliderCircleTextMaxValue
	{
		get
		{
			if (_radialSliderCircleTextMaxValue == null)
				_radialSliderCircleTextMaxValue = this.GetComponentsInChildren<Text>(true)[2];
			return _radialSliderCircleTextMaxValue;
		}
	}

	private Text _radialSliderHalfCircleTextMaxValue;
	private Text radialSliderHalfCircleTextMaxValue
	{
		get
		{
			if (_radialSliderHalfCircleTextMaxValue == null)
				_radialSliderHalfCircleTextMaxValue = this.GetComponentsInChildren<Text>(true)[4];
			return _radialSliderHalfCircleTextMaxValue;
		}
	}

	private Text _radialSliderHalfCircleTextMinValue;
	private Text radialSliderHalfCircleTextMinValue
	{
		get
		{
			if (_radialSliderHalfCircleTextMinValue == null)
				_radialSliderHalfCircleTextMinValue = this.GetComponentsInChildren<Text>(true)[3];
			return _radialSliderHalfCircleTextMinValue;
		}
	}

	private Button _buttonPlus;
	private Button buttonPlus
	{
		get
		{
			if (_buttonPlus == null)
				_buttonPlus = this.GetComponentsInChildren<Button>(true)[1];
			return _buttonPlus;
		}
	}

	private Button _buttonMinus;
	private Button buttonMinus
	{
		get
		{
			if (_buttonMinus == null)
				_buttonMinus = this.GetComponentsInChildren<Button>(true)[0];
			return _buttonMinus;
		}
	}

	/// <summary>
	/// Both must be found, or TrackPointer only logs a warning and drag input does nothing.
	/// </summary>
	private GraphicRaycaster ray;
	private StandaloneInputModule input;

	/// <summary>
	/// Size in degrees of the unused gap at each end of the full-circle dial: left-to-right values
	/// span 36 to 324 degrees (288 in all), and each side of a MIDDLE dial spans 144 degrees.
	/// </summary>
	private static float ANGLE_START_CIRCLE = 36f;

	/// <summary>
	/// Stays 0 until EnableCircle sets it; only the full-circle formulas read it.
	/// </summary>
	private float angleStart = 0f;

	/// <summary>
	/// Runs the layout setup last, so a dial built as non-interactable keeps its buttons hidden
	/// while its images are still chosen.
	/// </summary>
	private void Awake()
	{
		ray = GetComponentInParent<GraphicRaycaster>();

		if (!interactable)
		{
			DisableButtons();
		}

		// A scene-wide search; the result is used only as a presence check in TrackPointer.
		input = FindObjectOfType<StandaloneInputModule>();

		// setup circle type
		if (circleType == RadialSliderCircleType.CIRCLE)
			EnableCircle();
		else
			EnableHalfCircle();
	}

	/// <summary>
	/// Setting this rebuilds the layout at once, unlike SliderType, StepSize, MinValue and
	/// MaxValue, which only store the field.
	/// </summary>
	public RadialSliderCircleType CircleType
	{
		get { return circleType; }
		set
		{
			circleType = value;

			// setup circle type
			if (circleType == RadialSliderCircleType.CIRCLE)
				EnableCircle();
			else
				EnableHalfCircle();
		}
	}

	public RadialSliderType SliderType
	{
		get { return sliderType; }
		set
		{
			sliderType = value;
		}
	}

	public int StepSize
	{
		get { return stepSize; }
		set
		{
			stepSize = value;
		}
	}

	/// <summary>
	/// The min/max labels and the fill are not refreshed here; they update at the next layout
	/// rebuild or value change.
	/// </summary>
	public int MinValue
	{
		get { return minValue; }
		set
		{
			minValue = value;
		}
	}

	public int MaxValue
	{
		get { return maxValue; }
		set
		{
			maxValue = value;
		}
	}

	/// <summary>
	/// Stores the value as given, then updates fill direction, label and fill amount, in that
	/// order, because the fill amount depends on the fill direction.
	/// </summary>
	public int Value
	{
		get { return value; }

		set
		{
			this.value = value;

			AdaptFillDirection(this.value);
			radialSliderTextValue.text = this.value.ToString();
			AdaptAngleToNewStepSizedValue();

			// Fires on every set, even when the value did not change, so listeners get repeated
			// values on every frame of a drag.
			m_OnValueChanged.Invoke(this.value);
		}
	}

	public bool Interactable
	{
		get { return interactable; }
		set
		{
			interactable = value;

			if (!interactable)
			{
				isPointerDown = false;
				DisableButtons();
			}
			else
			{
				EnableButtons();
			}
		}
	}

	/// <summary>
	/// Turns off both the Button component and its Image, so the buttons disappear as well as stop
	/// responding.
	/// </summary>
	private void DisableButtons()
	{
		buttonMinus.enabled = false;
		buttonMinus.GetComponent<Image>().enabled = false;
		buttonPlus.enabled = false;
		buttonPlus.GetComponent<Image>().enabled = false;
	}

	private void EnableButtons()
	{
		buttonMinus.enabled = true;
		buttonMinus.GetComponent<Image>().enabled = true;
		buttonPlus.enabled = true;
		buttonPlus.GetComponent<Image>().enabled = true;
	}

	/// <summary>
	/// Only MIDDLE dials change direction: positive values fill clockwise, while zero and negative
	/// values fill counter-clockwise.
	/// </summary>
	private void AdaptFillDirection(int value)
	{
		// checked based on positiv or negativ value
		if (sliderType == RadialSliderType.MIDDLE)
		{
			if (value > 0)
				currentRadialSliderFillImage.fillClockwise = true;
			else
				currentRadialSliderFillImage.fillClockwise = false;
		}
	}

	/// <summary>
	/// A concrete subclass of UnityEvent&lt;int&gt;, so the event can be serialized and wired in
	/// the inspector.
	/// </summary>
	[System.Serializable]
	public class RadialSliderEvent : UnityEvent<int>
	{
	}

	[SerializeField]
	private RadialSliderEvent m_OnValueChanged = new RadialSliderEvent();

	public enum RadialSliderCircleType
	{
		HALF_CIRCLE,
		CIRCLE
	}

	public enum RadialSliderType
	{
		LEFT_TO_RIGHT,
		MIDDLE
	}

	public RadialSliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

	/// <summary>
	/// Adds one step, up to maxValue, whenever the current value is below maxValue; the Value setter
	/// then applies the new value's fill direction.
	/// </summary>
	public void OnClickButtonPlus()
	{
		if (value < maxValue)
		{
			AdaptFillDirection(value);
			Value = Mathf.Min(value + stepSize, maxValue);
		}
	}

	public void OnClickButtonMinus()
	{
		if (value > minValue)
		{
			AdaptFillDirection(value);
			Value = Mathf.Max(value - stepSize, minValue);
		}
	}

	/// <summary>
	/// Shows the full ring and its labels and hides the half-circle parts. Radial360 fill starts at
	/// the bottom (origin 0) for left-to-right and at the top (origin 2) for MIDDLE.
	/// </summary>
	private void EnableCircle()
	{
		// enable
		radialSliderCircleImage.enabled = true;
		radialSliderCircleFillImage.enabled = true;

		offsetPanel.transform.localPosition = new Vector2(0f, 0f);

		// disable
		radialSliderHalfCircleImage.enabled = false;
		radialSliderHalfCircleFillImage.enabled = false;
		radialSliderHalfCircleFillImageMiddle.enabled = false;

		// enable text
		if (HideMinMaxText)
		{
			radialSliderCircleTextMinValue.enabled = false;
			radialSliderCircleTextMaxValue.enabled = false;
		}
		else
		{
			radialSliderCircleTextMinValue.enabled = true;
			radialSliderCircleTextMaxValue.enabled = true;

			radialSliderCircleTextMinValue.text = minValue.ToString();
			radialSliderCircleTextMaxValue.text = maxValue.ToString();
		}

		// disable text
		radialSliderHalfCircleTextMinValue.enabled = false;
		radialSliderHalfCircleTextMaxValue.enabled = false;

		// assign circle fill current image
		currentRadialSliderFillImage = radialSliderCircleFillImage;
		currentRadialSliderFillImage.fillMethod = Image.FillMethod.Radial360;

		if (sliderType == RadialSliderType.LEFT_TO_RIGHT)
		{
			currentRadialSliderFillImage.fillOrigin = 0;
			radialSliderImageMiddle.enabled = false;
		}
		else if (sliderType == RadialSliderType.MIDDLE)
		{
			currentRadialSliderFillImage.fillOrigin = 2;
			radialSliderImageMiddle.enabled = true;
			radialSliderImageMiddle.transform.localPosition = new Vector2(0f, 33.5f);
		}

		angleStart = ANGLE_START_CIRCLE;
	}

	/// <summary>
	/// Hides the full ring, moves the panel up, and picks the horizontal fill for left-to-right or
	/// the top-origin radial fill for MIDDLE.
	/// </summary>
	private void EnableHalfCircle()
	{
		// disable
		radialSliderCircleImage.enabled = false;
		radialSliderCircleFillImage.enabled = false;

		offsetPanel.transform.localPosition = new Vector2(0f, 25f);

		// disable
		radialSliderCircleTextMinValue.enabled = false;
		radialSliderCircleTextMaxValue.enabled = false;

		// enable text
		if (HideMinMaxText)
		{
			radialSliderHalfCircleTextMinValue.enabled = false;
			radialSliderHalfCircleTextMaxValue.enabled = false;
		}
		else
		{
			radialSliderHalfCircleTextMinValue.enabled = true;
			radialSliderHalfCircleTextMaxValue.enabled = true;

			radialSliderHalfCircleTextMinValue.text = minValue.ToString();
			radialSliderHalfCircleTextMaxValue.text = maxValue.ToString();
		}

		if (sliderType == RadialSliderType.LEFT_TO_RIGHT)
		{
			// enable
			radialSliderHalfCircleImage.enabled = true;
			radialSliderHalfCircleFillImage.enabled = true;

			// disable
			radialSliderHalfCircleFillImageMiddle.enabled = false;

			// assign circle fill current image
			currentRadialSliderFillImage = radialSliderHalfCircleFillImage;

			// disable
			radialSliderImageMiddle.enabled = false;

			// Horizontal fill from the left, so the fill amount equals the value's fraction of the
			// range.
			currentRadialSliderFillImage.fillMethod = Image.FillMethod.Horizontal;
			currentRadialSliderFillImage.fillOrigin = 0;
		}
		else if (sliderType == RadialSliderType.MIDDLE)
		{
			// enable
			radialSliderHalfCircleImage.enabled = true;
			radialSliderHalfCircleFillImage.enabled = false;
			radialSliderHalfCircleFillImageMiddle.enabled = true;

			// assign circle fill current image
			currentRadialSliderFillImage = radialSliderHalfCircleFillImageMiddle;

			// enable
			radialSliderImageMiddle.enabled = true;
			radialSliderImageMiddle.transform.localPosition = new Vector2(0f, 28f);

			// In MIDDLE mode the fill grows from the top by at most a quarter turn each way, so
			// the fill amount stays between 0 and 0.25.
			currentRadialSliderFillImage.fillMethod = Image.FillMethod.Radial360;
			currentRadialSliderFillImage.fillOrigin = 2;
		}
	}

	/// <summary>
	/// Returned as a float so fractions of the range are not truncated; it is 0 when minValue
	/// equals maxValue.
	/// </summary>
	private float GetValueRange()
	{
		return maxValue - minValue;
	}

	/// <summary>
	/// Takes an angle already normalised by the adjust methods, turns it into a fraction of the
	/// dial's arc, scales it to a value, rounds it to the step, and assigns it through Value.
	/// </summary>
	private void SetStepSizedValueFromAngle(float angle)
	{
		if (sliderType == RadialSliderType.LEFT_TO_RIGHT)
		{
			float valuePercentageRaw = 0f;

			if (circleType == RadialSliderCircleType.CIRCLE)
			{
				// Example: min 0, max 10, drag angle 180: (180 - 36) / 288 = 0.5, giving a raw
				// value of 5.
				valuePercentageRaw = (angle - angleStart) / (360f - 2f * angleStart);
			}
			else
			{
				valuePercentageRaw = (angle) / (180f);
			}

			float rawValue = minValue + valuePercentageRaw * GetValueRange();

			// compute with stepsize
			if (stepSize != 1)
			{
				// Example with stepSize 2 and raw 5.6: 5.6 / 2 = 2.8 rounds to 3, giving 6.
				int value = (int)(stepSize * Mathf.Round(rawValue / stepSize));
				Value = value;
			}
			else
			{
				int value = (int)Mathf.Round(rawValue);
				Value = value;
			}
		}
		else // MIDDLE
		{
			// MIDDLE measures the angle from the top on either side, and the fill direction,
			// already set by GetAdjustedAngleForSliderType, decides whether the fraction scales
			// minValue or maxValue.
			float valuePercentageRaw = 0f;

			if (circleType == RadialSliderCircleType.CIRCLE)
			{
				// Example with min -10, max 10: a clockwise angle of 72 gives 72 / 144 = 0.5 and a
				// value of 5; a counter-clockwise one gives -5.
				valuePercentageRaw = angle / (180f - angleStart);
			}
			else
			{
				valuePercentageRaw = Mathf.Abs((angle) / (90f));
			}

			float rawValue = 0f;

			// if direction positiv jump from -X to 0 to +X (angles 0 to 90)
			if (!currentRadialSliderFillImage.fillClockwise)
			{
				// set xyz min to 0 and then from -X step to 0
				rawValue = minValue * valuePercentageRaw;
			}
			else // negativ jump -X to 0 to + X (angles 270 (-90) to 360 (0) )
			{
				// set xyz min to 0 and then from +X step to 0
				rawValue = maxValue * valuePercentageRaw;
			}

			// compute with stepsize
			if (stepSize != 1)
			{
				int value = (int)(stepSize * Mathf.Round(rawValue / stepSize));
				Value = value;
			}
			else
			{
				int value = (int)Mathf.Round(rawValue);
				Value = value;
			}
		}
	}

	/// <summary>
	/// The inverse of SetStepSizedValueFromAngle: rebuilds the angle from the stored value and
	/// writes it as the fill amount of the current fill image.
	/// </summary>
	private void AdaptAngleToNewStepSizedValue()
	{
		if (sliderType == RadialSliderType.LEFT_TO_RIGHT)
		{
			float valueRange = GetValueRange();
			float currentValueRaw = (this.Value - this.MinValue);
			float valuePercentage = currentValueRaw / valueRange;

			float currentAngle = 0f;

			// type circle
			float currentFillAmount = 0f;

			if (this.CircleType == RadialSliderCircleType.CIRCLE)
			{
				// Example: value 5 of 0 to 10 gives an angle of 36 + 0.5 * 288 = 180 and a fill of
				// 0.5; value 0 still fills 36 / 360 = 0.1, which covers the start gap.
				currentAngle = angleStart + valuePercentage * (360f - 2f * angleStart);
				currentFillAmount = currentAngle / 360f;
			}
			else // half circle
			{
				currentAngle = valuePercentage * (180f);
				currentFillAmount = currentAngle / 180f;
			}
			currentRadialSliderFillImage.fillAmount = currentFillAmount;
		}
		else
		{
			float currentAngle = 0f;

			float currentFillAmount = 0f;

			// if min to 0 to max direction
			if (!currentRadialSliderFillImage.fillClockwise)
			{
				// Value and MinValue are both negative on this side, so the ratio is positive: -5
				// over -10 is 0.5.
				float valuePercentage = ((float)Value / (float)MinValue);

				if (this.CircleType == RadialSliderCircleType.CIRCLE)
				{
					currentAngle = valuePercentage * (180f - angleStart);
					// Angles are divided by 360 because the MIDDLE fill is a Radial360 image
					// starting at the top.
					currentFillAmount = currentAngle / 360f;
				}
				else // half circle
				{
					currentAngle = valuePercentage * (90f);
					currentFillAmount = currentAngle / 360f;
				}
			}
			else // if max to 0 to min direction
			{
				float valuePercentage = ((float)Value / (float)MaxValue);

				if (this.CircleType == RadialSliderCircleType.CIRCLE)
				{
					currentAngle = valuePercentage * (180f - angleStart);
					currentFillAmount = currentAngle / 360f;
				}
				else // half circle
				{
					currentAngle = valuePercentage * (90f);
					currentFillAmount = currentAngle / 360f;
				}
			}

			currentRadialSliderFillImage.fillAmount = currentFillAmount;
		}
	}

	#region UI Controls

	/// <summary>
	/// Tracking starts when the pointer enters and stops when it leaves, so a drag that leaves the
	/// dial stops updating even while still pressed.
	/// </summary>
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (interactable)
			StartCoroutine("TrackPointer");
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (interactable)
			StopCoroutine("TrackPointer");
	}

	public void OnPointerClick(PointerEventData eventData)
	{
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (interactable)
			isPointerDown = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (interactable)
			isPointerDown = false;
	}

	/// <summary>
	/// Atan2(-y, x) + 180 degrees yields 0 on the left, 90 at the top, 180 on the right and 270 at
	/// the bottom, increasing clockwise on screen; this raw angle is then normalised and, for a
	/// full circle, clamped before it becomes a value.
	/// </summary>
	void TransformAndSetAngleFromMousePosition()
	{
		Vector2 localPoint;
		// Uses the raycaster's event camera to convert the mouse position into this
		// RectTransform's local space, centred on its pivot.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, Input.mousePosition, ray.eventCamera, out localPoint);

		// angle raw
		float angle = Mathf.Atan2(-localPoint.y, localPoint.x) * 180 / Mathf.PI + 180;

		// checks are only needed to compute stepwise mouse/finger clicks
		// map into normal coordinates from 0 to 360 from left to right
		angle = GetAdjustedAngleForSliderType(angle);

		// for circle lock angle at values
		if (circleType == RadialSliderCircleType.CIRCLE)
		{
			angle = GetAdjustedAngleForCircle(angle);
		}

		SetStepSizedValueFromAngle(angle);
	}

	/// <summary>
	/// Polls once per frame rather than using drag events; the StartCoroutine and StopCoroutine
	/// calls find it by its string name.
	/// </summary>
	IEnumerator TrackPointer()
	{
		if ((ray != null) && (input != null))
		{
			while (Application.isPlaying)
			{
				if (isPointerDown)
				{
					TransformAndSetAngleFromMousePosition();
				}
				yield return 0;
			}
		}
		else
		{
			Debug.LogWarning("Could not find GraphicRaycaster and/or StandaloneInputModule");
		}
	}

	#endregion UI Controls

	/// <summary>
	/// Normalises the raw angle so the value code can read it as progress along the dial. In MIDDLE
	/// mode it also sets the fill direction from the side of the dial the pointer is on.
	/// </summary>
	private float GetAdjustedAngleForSliderType(float angle)
	{
		if (sliderType == RadialSliderType.LEFT_TO_RIGHT)
		{
			if (circleType == RadialSliderCircleType.CIRCLE)
			{
				// map into normal coordinates from 0 to 360 from left to right
				if (angle >= 270 && angle <= 360)
				{
					// Shifts the origin to the bottom, increasing clockwise: bottom-left (270 to
					// 360) becomes 0 to 90, and everything from left through top to bottom (0 to
					// 270) becomes 90 to 360.
					angle -= 270f;
				}
				else if (angle > 0 && angle < 270)
				{
					angle += 90f;
				}
			}
			else // half circle
			{
				// Points in the lower half snap to the nearer end: the bottom-right quarter
				// becomes 180 (the maximum) and the bottom-left quarter becomes 0.
				if (angle >= 180 && angle < 270) // almost 180 degree position but higher than 180
					angle = 180f;
				else if (angle >= 270 && angle <= 360) // almost 0 degree but lower than 360
					angle = 0f;
			}
		}
		else // middle
		{
			if (circleType == RadialSliderCircleType.CIRCLE)
			{
				// angle equals percentage
				if (angle >= 90 && angle < 270)
				{
					// The right side, from top to bottom, fills clockwise: subtracting 90 measures
					// from the top, so right is 90 and bottom is 180.
					currentRadialSliderFillImage.fillClockwise = true;
					angle -= 90f;
				}
				else if ((angle >= 270 && angle <= 360) || (angle >= 0 && angle <= 90))
				{
					currentRadialSliderFillImage.fillClockwise = false;

					if (angle >= 0 && angle <= 90)
					{
						// The left side is measured counter-clockwise from the top: top stays 0,
						// left becomes 90, and via 450 - angle, 270 (bottom) becomes 180.
						angle = 90f - angle;
					}
					else if (angle >= 270 && angle <= 360)
					{
						angle = (-angle) + 450f;
					}
				}
			}
			else // half circle
			{
				if (angle >= 90 && angle < 270)
				{
					// On the right half the angle runs from 0 at the top to 90 at the right; the
					// bottom-right quarter is clamped to 90.
					currentRadialSliderFillImage.fillClockwise = true;
					angle -= 90f;
					angle = Mathf.Clamp(angle, -90f, 90f);
				}
				else if (angle <= 90 || angle >= 270)
				{
					currentRadialSliderFillImage.fillClockwise = false;

					if (angle >= 0 && angle < 90)
					{
						// The upper-left quarter gives -90 at the left up to 0 at the top;
						// SetStepSizedValueFromAngle uses its absolute value, and the bottom-left
						// quarter counts as a full 90.
						angle -= 90f;
					}
					else if (angle >= 270)
					{
						angle = 90f;
					}
				}
			}
		}

		return angle;
	}

	/// <summary>
	/// Clamps full-circle angles so values stay outside the bottom gap: left-to-right between 36
	/// and 324, MIDDLE up to 144 on each side.
	/// </summary>
	private float GetAdjustedAngleForCircle(float angle)
	{
		if (sliderType == RadialSliderType.LEFT_TO_RIGHT)
		{
			if (angle <= angleStart)
			{
				angle = angleStart;
			}
			else if (angle >= 360 - angleStart)
			{
				angle = 360 - angleStart;
			}
		}
		else // middle
		{
			if (angle >= 180 - angleStart)
			{
				angle = 180 - angleStart;
			}
		}

		return angle;
	}
}
