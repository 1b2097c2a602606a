/*
 * Shows the Cortex dashboard. Init fills the serial number, firmware and software versions, an
 * optional Bluetooth device id and the sensor mounting orientation from cortexModel. It sets
 * SceneInitialized only when a model exists. The handlers write edits back: Bluetooth id edits are
 * ignored until that flag is set, and each mount button rotates the 3D view by 90 degrees before
 * copying the view's rotation into the model.
 */
using System;
using System.Windows.Forms;
using UnityEngine;

[RequireComponent(typeof(OpenFileDialog))]
public class CortexDashboardController : SceneController
{
	public override void Awake()
	{
		base.Awake();
		// The scene must contain a CortexDashboardBindings object, or indexing the empty result
		// throws.
		this.bindings = (UnityEngine.Object.FindObjectsOfType(typeof(CortexDashboardBindings))[0] as CortexDashboardBindings);
	}

	public override void Init()
	{
		base.SetActiveMenuButton(SingletonComponent<CortexMenuBindings>.instance.buttonDashboard);
		if (this.cortexModel != null)
		{
			this.bindings.textDeviceNumber.text = this.cortexModel.DeviceSerialNumber;
			this.bindings.textFirmwareVersion.text = this.cortexModel.FirmwareVersion;
			this.bindings.textSoftwareVersion.text = SingletonComponentSelf<global::Version>.instance.GetVersionText();
			// The Bluetooth id field is optional in the scene, so it is only filled when bound.
			if (this.bindings.bluetoothDeviceId != null)
			{
				this.bindings.bluetoothDeviceId.text = this.cortexModel.BluetoothDeviceId;
			}
			Vector3 mountingOrientation = this.cortexModel.MountingOrientation;
			this.bindings.cortexSensorOrientation.SetRotation(mountingOrientation.x, mountingOrientation.y, mountingOrientation.z);
			// Stays false when the model is null, which keeps OnBluetoothDeviceIdEndEdit from
			// writing.
			base.SceneInitialized = true;
		}
	}

	public void OnBluetoothDeviceIdEndEdit()
	{
		UnityEngine.Debug.Log("OnBluetoothDeviceIdEndEdit");
		if (this.bindings.bluetoothDeviceId != null && base.SceneInitialized)
		{
			string text = this.bindings.bluetoothDeviceId.text;
			// Ids longer than 16 characters are cut. For example, a 20-character entry keeps its
			// first 16, and the field is rewritten to show what is stored.
			if (text.Length > MAX_LENGTH_DEVICE_ID)
			{
				text = text.Substring(0, MAX_LENGTH_DEVICE_ID);
				UnityEngine.Debug.Log("selected value truncated to " + text);
				this.bindings.bluetoothDeviceId.text = text;
			}
			UnityEngine.Debug.Log(text);
			this.cortexModel.BluetoothDeviceId = text;
		}
	}

	public void OnMountRotateNickX()
	{
		// The view is rotated first, and the model then reads the view's rotation back. The model
		// therefore stores the combined orientation, not just the 90-degree step.
		this.bindings.cortexSensorOrientation.RotateXNick(90f);
		this.cortexModel.MountingOrientation = this.bindings.cortexSensorOrientation.GetRotation();
	}

	public void OnMountRotateGearY()
	{
		this.bindings.cortexSensorOrientation.RotateYGear(90f);
		this.cortexModel.MountingOrientation = this.bindings.cortexSensorOrientation.GetRotation();
	}

	public void OnMountRotateRollZ()
	{
		this.bindings.cortexSensorOrientation.RotateZRoll(90f);
		this.cortexModel.MountingOrientation = this.bindings.cortexSensorOrientation.GetRotation();
	}

	public void OnFWUpdateClick()
	{
		// Opens the panel registered under FIRMWARE_UPDATE_POPUP_NAME.
		uGUIPanelManager.uGUIManager.ShowPanel(this.FIRMWARE_UPDATE_POPUP_NAME, true, false, false);
	}

	private CortexDashboardBindings bindings;

	private const int MAX_LENGTH_DEVICE_ID = 16;

	private string FIRMWARE_UPDATE_POPUP_NAME = "FirmwareUpdatePopup";
}
