/*
 * Colours the label of the Toggle on the same object: one fixed colour when it is on and another
 * when it is off. UpdateLabelColor must be called on each change after the initial call in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToggleLabelColorChanger : MonoBehaviour
{
	private Toggle toggle;
	private Text label;

	private void Awake()
	{
		toggle = GetComponent<Toggle>();
		// Takes the first Text found on this object or its children; with no Text,
		// UpdateLabelColor does nothing.
		label = GetComponentInChildren<Text>();
		UpdateLabelColor();
	}

	public void UpdateLabelColor()
	{
		if (label != null)
		{
			if(toggle.isOn)
				label.color = new Color32(232, 232, 232, 255);
			else
				label.color = new Color32(26, 27, 27, 255);
		}
	}
}
