/*
 * Turns a hidden target object in steps about the sensor's axes and eases the visible Sensor model
 * toward it every frame. After each turn, Translate re-expresses the target's orientation as a
 * turn about X or Z followed by one about Y, and stores those angles in xNick, zRoll and yGear.
 * SetRotation rebuilds the target from given angles and snaps the model to it, and GetRotation
 * reports the stored angles.
 */
using UnityEngine;

public class SensorOrientation : MonoBehaviour {

	public GameObject Sensor;
	private GameObject sensorFinalRotation;

	/// <summary>
	/// Created on first access, so any method can use it no matter which runs first.
	/// </summary>
	private GameObject SensorFinalRotation {
		get {
			if (sensorFinalRotation == null) {		
				sensorFinalRotation = new GameObject("sensorFinalRot");
			}
			return sensorFinalRotation;
		}
	}

	public float LerpTime = 1.0f;
	public AnimationCurve Curve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	public Quaternion FromRotation = Quaternion.identity;
	public Quaternion CurrentRotation = Quaternion.identity;
	public Quaternion TargetRotation = Quaternion.identity;

	public void RotateYGear(float value){
		// Keeps the angle in [0,360): 270 + 90 reaches 360 and becomes 0, and 0 - 90 becomes 270.
		yGear += value;

		if (yGear >= 360) {
			yGear = 0;
		}
		if (yGear < 0) {
			yGear += 360;
		}

		SensorFinalRotation.transform.Rotate (Vector3.up, value);
		Translate ();
	}

	public void RotateXNick(float value) {		
		xNick += value;

		if (xNick >= 360) {
			xNick = 0;
		}
		if (xNick < 0) {
			xNick += 360;
		}
		SensorFinalRotation.transform.Rotate (Vector3.right, value);
		Translate ();
	}

	public void RotateZRoll(float value) {		
		// Roll is applied negated. RotateZRoll(90) turns -90 about forward, Translate stores zRoll
		// 270, and GetRotation returns 360 - 270 = 90.
		value *= -1;

		zRoll += value;

		if (zRoll >= 360) {
			zRoll = 0;
		}
		if (zRoll < 0) {
			zRoll += 360;
		}
		SensorFinalRotation.transform.Rotate (Vector3.forward, value);
		Translate ();		
	}

	public float xNick = 0.0f;
	public float yGear = 0.0f;
	public float zRoll = 0.0f;

	private GameObject helper;

	public void Translate() {
		if (helper == null)
			helper = new GameObject ("helper");

		// Tries an X turn then a Y turn in 90-degree steps and compares the rotations within 0.1
		// degree (not their Euler angles, which differ for one pose at 0/360 and at nick 90 or 270).
		// The first match wins, so any pose reachable this way is stored with zRoll 0.
		for (int i = 0; i < 360; i += 90) {
			for (int j = 0; j < 360; j += 90) {
				helper.transform.rotation = Quaternion.identity;
				helper.transform.Rotate (Vector3.right, i);
				helper.transform.Rotate (Vector3.up, j);
				if (Quaternion.Angle(helper.transform.rotation, SensorFinalRotation.transform.rotation) < 0.1f) {
					xNick = i;
					zRoll = 0;
					yGear = j;
					return;
				}
			}
		}

		// When no X-then-Y pair matches, tries a Z turn then a Y turn. If that also fails, the
		// angles keep the values the Rotate call gave them.
		for (int i = 0; i < 360; i += 90) {
			for (int j = 0; j < 360; j += 90) {
				helper.transform.rotation = Quaternion.identity;
				helper.transform.Rotate (Vector3.forward, i);
				helper.transform.Rotate (Vector3.up, j);
				if (Quaternion.Angle(helper.transform.rotation, SensorFinalRotation.transform.rotation) < 0.1f) {
					xNick = 0;
					zRoll = i;
					yGear = j;
					return;
				}
			}
		}
		Debug.Log ("TAnslation not found");
	}

	/// <summary>
	/// Applies X, then Z, then Y, the same order ApplyRotation uses. The result is copied to the
	/// model so it jumps there instead of easing.
	/// </summary>
	public void SetRotation(float xNick, float yGear, float zRoll) {
		// reset rotation to get actual rotation
		SensorFinalRotation.transform.localRotation = Quaternion.identity;
		TargetRotation = Quaternion.identity;
		CurrentRotation = Quaternion.identity;
		currentTime = 0;
		Quaternion tmp = CurrentRotation;

		SensorFinalRotation.transform.rotation = Quaternion.identity;
		RotateXNick (xNick);
		RotateZRoll (zRoll);
		RotateYGear (yGear);

		Sensor.transform.rotation = SensorFinalRotation.transform.rotation;

		currentTime = LerpTime;
		FromRotation = tmp;
	}

	public void ApplyRotation() {
		SensorFinalRotation.transform.rotation = Quaternion.identity;
		SensorFinalRotation.transform.Rotate (Vector3.right, xNick);
		SensorFinalRotation.transform.Rotate (Vector3.forward, zRoll);
		SensorFinalRotation.transform.Rotate (Vector3.up, yGear);
	}

	public Vector3 GetRotation() {
		if (zRoll != 0) {
			return new Vector3 (xNick, yGear, 360 - zRoll);
		} else {
			return new Vector3 (xNick, yGear, 0);
		}
	}

	private float currentTime = 0.0f;

	public void Update() {
		// Covers 4·deltaTime of the remaining turn each frame, about 6.7% at 60 fps, so the motion
		// slows as it nears the target.
		Sensor.transform.rotation = Quaternion.Slerp (Sensor.transform.rotation, SensorFinalRotation.transform.rotation, 4f * Time.deltaTime);
	}
}
