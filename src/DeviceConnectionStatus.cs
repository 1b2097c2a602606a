/*
 * Shows whether the device is connected by polling RenveTorProcess.IsDeviceConnected every frame:
 * it toggles a scene object named DeviceStatus and tints the assigned image green when connected
 * and gray otherwise.
 */
using UnityEngine;
using RenveTor;

public class DeviceConnectionStatus : MonoBehaviour
{
    private GameObject deviceStatus;
    public GameObject img;

    private void Awake()
    {
        // The object is looked up once by name. If no object has that name, the field stays null
        // and only the image tint changes.
        this.deviceStatus = GameObject.Find("DeviceStatus");
    }

    private void Update()
    {
        if (RenveTorProcess.IsDeviceConnected)
        {
            if (this.deviceStatus != null)
            {
                this.deviceStatus.SetActive(true);
            }
            this.img.GetComponent<UnityEngine.UI.Image>().color = new Color(20.0f / 255.0f, 186.0f / 255.0f, 18.0f / 255.0f);
        }
        else
        {
            if (this.deviceStatus != null)
            {

                this.deviceStatus.SetActive(false);
            }
            this.img.GetComponent<UnityEngine.UI.Image>().color = new Color(81.0f / 255.0f, 81.0f / 255.0f, 81.0f / 255.0f);
        }
    }
}
