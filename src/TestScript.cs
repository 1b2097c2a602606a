/*
 * Each public method logs its own name, so the console shows which show and hide callbacks ran and
 * in what order.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {  

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void CallBeforeShow () {
		Debug.Log ("CallBeforeShow");
	}

	public void CallAfterShow () {
		Debug.Log ("CallAfterShow");
	}

	public void CallBeforeHide () {
		Debug.Log ("CallBeforeHide");
	}

	public void CallAfterHide () {
		Debug.Log ("CallAfterHide");
	}
}
