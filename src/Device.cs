/// <summary>
/// A device offered in the device list (TableControllerDeviceSelect, one LineBinding row each).
/// </summary>
public class Device
{
    public string name;
}
