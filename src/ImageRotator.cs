/*
 * Spins its object about the view axis at 50 degrees per second.
 */
using UnityEngine;

public class ImageRotator : MonoCached {

	void Start () {
	
	}
	
	void Update () {
		transform.Rotate(Vector3.back * Time.deltaTime * 50);
	}
}
