/*
 * Keeps its object alive across scene loads. With OnlyOneInstance set, it destroys a newly awakened
 * copy when another object with the same name also carries this component.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	public bool OnlyOneInstance = true;

	void Awake() {
		DontDestroyOnLoad(gameObject);

		// The count includes this object, so a count above one means a duplicate.
		int count = 0;
		DontDestroy[] objs = GameObject.FindObjectsOfType<DontDestroy> ();
		for (int i = 0;i < objs.Length; i++) {
			if (objs [i].name == name) {
				count++;
			}
		}

		if (OnlyOneInstance && count > 1) {
			Destroy (gameObject);
			return;
		}
	}
}
