/*
 * Each frame, after Update, copies Dependecy's own active flag onto this object.
 */
using UnityEngine;

public class HideDependency : MonoCached {

	public GameObject Dependecy;

	void LateUpdate() {
		cachedGameObject.SetActive (Dependecy.activeSelf);
	}
}
