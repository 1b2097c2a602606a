/*
 * Holds the Axon dashboard's Inspector-assigned controls: version texts, dropdowns for head and
 * tail servo type, model size and flight style, the Bluetooth id field and rotation toggles.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Axon dashboard.
/// </summary>
public class DashboardBindings : MonoBehaviour
{
    public Text textDeviceNumber;
    public Text textFirmwareVersion;
    public Text textSoftwareVersion;
    public Dropdown servoTypeHead;
    public Dropdown servoTypeTail;
    public Dropdown modelSize;
    public Dropdown flightStyle;
    public InputField bluetoothDeviceId;
    /// <summary>
    /// There is one toggle per rotation direction.
    /// </summary>
    public Toggle rotationClockwise;
    public Toggle rotationAntiClockwise;
    public SensorOrientation axonSensorOrientation;
}
