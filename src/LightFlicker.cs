/*
 * Dims its Light at random below the intensity the light had at Awake.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour {
	float baseIntensity;
	public bool flicker = true;
	public float flickerIntensity = 0.5f;

	Light lightComp;

	void Awake() {
		lightComp = gameObject.GetComponent<Light> ();
		baseIntensity = lightComp.intensity;

	}

	void Update() {
		if (flicker) {
			// Perlin noise in [0,1] picks a point between base minus flickerIntensity and base.
			// With base 1 and flickerIntensity 0.5, the intensity ranges from 0.5 to 1.
			float noise = Mathf.PerlinNoise(Random.Range(0.0f, 1000.0f), Time.time); 
			lightComp.intensity = Mathf.Lerp(baseIntensity - flickerIntensity, baseIntensity, noise);
		}

	}
}
