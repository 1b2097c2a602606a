/*
 * Confirmation dialog for a device reset. Yes stores Racing as the flight-style preference and
 * sends the reset through the Cortex or Axon adapter, depending on UseCortex. It then marks a
 * reset in progress, turns off connection checking, marks the device disconnected and stops the
 * checker thread. No only hides the panel; Yes does not hide it here.
 */
using UnityEngine;
using uGUIPanelManager;
using RenveTor;

public class ResetConfirmationController : MonoBehaviour
{
    private string RESET_CONFIRMATION_PANEL_NAME = "ResetConfirmation";

    /// <summary>
    /// Called when Yes-Button is clicked.
    /// </summary>
    public void OnYesClick()
    {
        SendResetCommand();
    }

    /// <summary>
    /// Called when No-Button is clicked.
    /// </summary>
    public void OnNoClick()
    {
        uGUIManager.HidePanel(RESET_CONFIRMATION_PANEL_NAME);
    }

    /// <summary>
    /// Sends the reset command.
    /// </summary>
    public unsafe void SendResetCommand()
    {        
        PlayerPrefs.SetInt(PlayerPrefsConstants.FLIGHTSTYLE, (int)AxonModel.AxonFlightStyle.Racing);

        // Only one adapter receives the reset command, chosen by UseCortex.
        fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
        {
            if (SingletonComponent<AppController>.instance.UseCortex)
            {                
                SingletonComponent<AppController>.instance.CortexAdapter.ResetDevice(bd32);
            }
            else
            {
                SingletonComponent<AppController>.instance.AxonAdapter.ResetDevice(bd32);
            }
        }

        // These flags are set after the command has been sent, and the checker thread is stopped
        // last.
        AppController.ResettingDevice = true;
        AppController.DeviceConnectionCheckActive = false;
        Debug.Log("disabled device coonection check");
        RenveTorProcess.IsDeviceConnected = false;
        AppController.IsConnecting = false;
        SingletonComponent<AppController>.instance.StopDeviceConnectionCheckerThread();
    }
}
