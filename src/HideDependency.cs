/*
 * Each frame, after Update, copies Dependecy's own active flag onto what this object draws (its
 * graphics and its children's). The object itself stays active, so this keeps running.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideDependency : MonoCached {

	public GameObject Dependecy;

	void LateUpdate() {
		foreach (Graphic graphic in cachedGameObject.GetComponentsInChildren<Graphic> (true))
			graphic.enabled = Dependecy.activeSelf;
	}
}
