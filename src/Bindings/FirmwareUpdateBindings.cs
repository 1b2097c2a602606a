using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the firmware update popup.
/// </summary>
public class FirmwareUpdateBindings : MonoBehaviour
{
    public Text newFirmwarePanelText;
    public Button getNewFirmwareButton;
}
