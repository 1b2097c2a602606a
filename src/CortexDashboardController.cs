using System;
using System.Windows.Forms;
using UnityEngine;

// Token: 0x02000327 RID: 807
[RequireComponent(typeof(OpenFileDialog))]
public class CortexDashboardController : SceneController
{
	// Token: 0x0600157B RID: 5499 RVA: 0x00099A34 File Offset: 0x00097C34
	public override void Awake()
	{
		base.Awake();
		this.bindings = (UnityEngine.Object.FindObjectsOfType(typeof(CortexDashboardBindings))[0] as CortexDashboardBindings);
	}

	// Token: 0x0600157C RID: 5500 RVA: 0x00099A5C File Offset: 0x00097C5C
	public override void Init()
	{
		base.SetActiveMenuButton(SingletonComponent<CortexMenuBindings>.instance.buttonDashboard);
		if (this.cortexModel != null)
		{
			this.bindings.textDeviceNumber.text = this.cortexModel.DeviceSerialNumber;
			this.bindings.textFirmwareVersion.text = this.cortexModel.FirmwareVersion;
			this.bindings.textSoftwareVersion.text = SingletonComponentSelf<global::Version>.instance.GetVersionText();
			if (this.bindings.bluetoothDeviceId != null)
			{
				this.bindings.bluetoothDeviceId.text = this.cortexModel.BluetoothDeviceId;
			}
			Vector3 mountingOrientation = this.cortexModel.MountingOrientation;
			this.bindings.cortexSensorOrientation.SetRotation(mountingOrientation.x, mountingOrientation.y, mountingOrientation.z);
			base.SceneInitialized = true;
		}
	}

	// Token: 0x0600157D RID: 5501 RVA: 0x00099B4C File Offset: 0x00097D4C
	public void OnBluetoothDeviceIdEndEdit()
	{
		UnityEngine.Debug.Log("OnBluetoothDeviceIdEndEdit");
		if (this.bindings.bluetoothDeviceId != null && base.SceneInitialized)
		{
			string text = this.bindings.bluetoothDeviceId.text;
			if (text.Length > 16)
			{
				text = text.Substring(0, 16);
				UnityEngine.Debug.Log("selected value truncated to " + text);
				this.bindings.bluetoothDeviceId.text = text;
			}
			UnityEngine.Debug.Log(text);
			this.cortexModel.BluetoothDeviceId = text;
		}
	}

	// Token: 0x0600157E RID: 5502 RVA: 0x00099BE0 File Offset: 0x00097DE0
	public void OnMountRotateNickX()
	{
		this.bindings.cortexSensorOrientation.RotateXNick(90f);
		this.cortexModel.MountingOrientation = this.bindings.cortexSensorOrientation.GetRotation();
	}

	// Token: 0x0600157F RID: 5503 RVA: 0x00099C2D File Offset: 0x00097E2D
	public void OnMountRotateGearY()
	{
		this.bindings.cortexSensorOrientation.RotateYGear(90f);
		this.cortexModel.MountingOrientation = this.bindings.cortexSensorOrientation.GetRotation();
	}

	// Token: 0x06001580 RID: 5504 RVA: 0x00099C7A File Offset: 0x00097E7A
	public void OnMountRotateRollZ()
	{
		this.bindings.cortexSensorOrientation.RotateZRoll(90f);
		this.cortexModel.MountingOrientation = this.bindings.cortexSensorOrientation.GetRotation();
	}

	// Token: 0x06001581 RID: 5505 RVA: 0x00099CC7 File Offset: 0x00097EC7
	public void OnFWUpdateClick()
	{
		uGUIPanelManager.uGUIManager.ShowPanel(this.FIRMWARE_UPDATE_POPUP_NAME, true, false, false);
	}

	// Token: 0x040013E3 RID: 5091
	private CortexDashboardBindings bindings;

	// Token: 0x040013E4 RID: 5092
	private const int MAX_LENGTH_DEVICE_ID = 16;

	// Token: 0x040013E5 RID: 5093
	private string FIRMWARE_UPDATE_POPUP_NAME = "FirmwareUpdatePopup";
}
