/*
 * Binds one list row to a Device: Init shows the device name and keeps the device, and clicks log
 * that name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineBinding : MonoBehaviour 
{
	public Text Name;
	public Toggle checkbox;

	public Device device;
	
	void Start () {
		
		
	
	}

	public void Init(Device device){
		Name.text = device.name;
		this.device = device;
	}

	/// <summary>
	/// Logs the label text, which Init set from the device name.
	/// </summary>
	public void OnLineClicked(){
		Debug.Log("clicked on " + Name.text);
		
	}
}
