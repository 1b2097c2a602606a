/*
 * Holds the start screen's Inspector-assigned objects: two logos, the device name, four buttons
 * and their layout, and one border image per language, DE and EN.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the start screen.
/// </summary>
public class StartBindings : SingletonComponent<StartBindings>
{
    public GameObject AxonLogo;
    public GameObject CortexLogo;
    public Text textDeviceName;
    public Button buttonSetup;
    public Button buttonExpert;
    public Button buttonScan;
    public Button buttonReconnect;
    public RectTransform buttonLayout;
    public Image imageBorderDE;
    public Image imageBorderEN;
}
