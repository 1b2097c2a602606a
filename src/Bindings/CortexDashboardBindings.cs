using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Cortex dashboard.
/// </summary>
public class CortexDashboardBindings : MonoBehaviour
{
    public Text textDeviceNumber;
    public Text textFirmwareVersion;
    public Text textSoftwareVersion;
    public InputField bluetoothDeviceId;
    public SensorOrientation cortexSensorOrientation;
}
