/*
 * Drives the mobile start screen: on wake it marks the controller as mobile, sets the start panel
 * name and hides the scan button when Bluetooth LE capability is not reported, then shows that
 * panel on Start. Init sets which of the scan and reconnect buttons are visible, using the
 * connected, connecting and resetting flags shared through AppController, and Reconnect re-runs
 * Init after raising IsConnecting. ShowDeviceConnection adds Time.deltaTime on every call and maps
 * the same flags to a status text, a model logo and buttons. It starts each reset or failsafe
 * coroutine only once, guarded by IsDelayedMethodRunning. The button handlers open the setup
 * wizard, a dashboard or device selection, or switch between the Axon and Cortex models.
 */
using System;


using uGUIPanelManager;

using UnityEngine;
using UnityEngine.UI;

namespace RenveTor
{
    public class StartControllerM : StartController
    {
        /// <summary>
        /// Grows by Time.deltaTime on every ShowDeviceConnection call.
        /// </summary>
        private float timePassed = 0.0f;

        /// <summary>
        /// A stored SetupWizardStep of 0 leaves ResumeFromStep untouched, and any other value
        /// resumes one step earlier, so stored step 3 gives ResumeFromStep 2. The wizard panel
        /// opens either way.
        /// </summary>
        public override void OnClickSetupWizard()
        {
            if (SingletonComponent<AppController>.instance.AxonModel.SetupWizardStep != 0)
            {
                SetupAssiController.ResumeFromStep = SingletonComponent<AppController>.instance.AxonModel.SetupWizardStep - 1;
            }
            uGUIManager.ShowPanel("SetupAssiM", false, false, false);
        }

        public new void Awake()
        {
            // The base setup runs first, so the mobile values below are the last ones Awake
            // writes.
            base.Awake();
            isMobile = true;

            startSceneName = "StartM";

            // A scan button hidden here stays hidden until Init or ShowDeviceConnection activates
            // it again.
            if (!IsBluetoothLECapable())
            {
                SingletonComponent<StartBindings>.instance.buttonScan.gameObject.SetActive(false);
            }
        }

        public void Start()
        {
            // Unity calls Start after Awake, so startSceneName already holds the mobile panel
            // name.
            uGUIManager.ShowPanel(startSceneName, false, false, false);
        }

        public void OnDestroy()
        {
            Debug.Log("StartControllerM OnDestroy, Reset: " + SingletonComponent<AppController>.instance.Reset);
            // A pending Reset flag on AppController is cleared when this controller is destroyed,
            // so the next start screen begins with it false.
            if (SingletonComponent<AppController>.instance.Reset)
            {
                Reset();
            }

        }

        public void Reset()
        {
            SingletonComponent<AppController>.instance.Reset = false;
        }

        /// <summary>
        /// Runs base.Init first. Without a connected device but with a stored MAC address, the
        /// flags pick the buttons. While connecting, both are hidden and the connection checker
        /// thread starts. While resetting, both are hidden. Otherwise both are shown. When a device
        /// is connected or no address is stored, only scan is activated and reconnect keeps its
        /// previous state.
        /// </summary>
        public override void Init()
        {
            base.Init();
            Debug.Log("StartcontrollerM Init " + "ReceivingFailsafeValues:" + AppController.ReceivingFailsafeValues + ", IsConnecting:" + AppController.IsConnecting + "AppController.instance.SelectedMacAddress '" + SingletonComponent<AppController>.instance.SelectedMacAddress);

            if (!IsBluetoothLECapable())
            {
                return;
            }

            if (!RenveTorProcess.IsDeviceConnected && SingletonComponent<AppController>.instance.SelectedMacAddress != null)
            {
                if (SingletonComponent<AppController>.instance.SelectedMacAddress != null)
                {
                    if (AppController.IsConnecting)
                    {
                        SingletonComponent<StartBindings>.instance.buttonScan.gameObject.SetActive(false);
                        SingletonComponent<StartBindings>.instance.buttonReconnect.gameObject.SetActive(false);

                        // The active flag is set before the checker thread is started, so it is
                        // already true when the thread begins.
                        AppController.DeviceConnectionCheckActive = true;
                        SingletonComponent<AppController>.instance.StartDeviceConnectionCheckerThread();
                    }
                    else if (AppController.ResettingDevice)
                    {
                        SingletonComponent<StartBindings>.instance.buttonScan.gameObject.SetActive(false);
                        SingletonComponent<StartBindings>.instance.buttonReconnect.gameObject.SetActive(false);
                    }
                    else
                    {
                        SingletonComponent<StartBindings>.instance.buttonScan.gameObject.SetActive(true);
                        SingletonComponent<StartBindings>.instance.buttonReconnect.gameObject.SetActive(true);
                    }
                }
                else
                {
                    SingletonComponent<StartBindings>.instance.buttonScan.gameObject.SetActive(true);
                }
            }
            else
            {
                SingletonComponent<StartBindings>.instance.buttonScan.gameObject.SetActive(true);
            }
        }


        private bool IsBluetoothLECapable()
        {
            return SingletonComponent<AppController>.instance.IsBluetoothLeCapable;
        }

        /// <summary>
        /// Reads two hex characters per byte, so "0A1F" gives {0x0A, 0x1F}. A null string throws on
        /// Length. With an odd length, Substring throws on the final single character. Non-hex
        /// characters make Convert.ToByte throw a FormatException.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            int NumberChars = hex.Length;
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// The dashboard panel follows the model currently chosen through OnClickSwitch.
        /// </summary>
        public override void OnClickExpert()
        {
            if (SingletonComponent<AppController>.instance.UseCortex)
            {
                SingletonComponent<AppController>.instance.ShowPanelMobile("CortexDashboardM");
            }
            else
            {
                SingletonComponent<AppController>.instance.ShowPanelMobile("DashboardM");
            }
        }

        /// <summary>
        /// Each switch gives the newly selected model a fresh instance, so any earlier state of
        /// that model is dropped. The other model's object is left as it was.
        /// </summary>
        public void OnClickSwitch()
        {
            if (!SingletonComponent<AppController>.instance.UseCortex)
            {
                SingletonComponent<AppController>.instance.UseCortex = true;
                SingletonComponent<AppController>.instance.CortexModel = new CortexModel();
            }
            else
            {
                SingletonComponent<AppController>.instance.UseCortex = false;
                SingletonComponent<AppController>.instance.AxonModel = new AxonModel();
            }
        }
        public void OnClickScan()
        {
            // All panels are hidden first, so device selection opens on an otherwise empty screen.
            uGUIManager.instance.HideAllPanels(string.Empty, -1, true);

            uGUIManager.ShowPanel("DeviceSelectM", true, true, true);
        }

        public void OnClickReconnect()
        {
            // Raising IsConnecting before Init makes Init take its connecting branch: both buttons
            // are hidden and the checker starts, provided no device is connected and a MAC address
            // is stored.
            AppController.IsConnecting = true;
            Init();
        }

        protected override void ShowDeviceConnection()
        {
            // The text is cleared on every call, so each branch below starts from an empty status
            // and sets only its own message.
            startBindings.textDeviceName.text = "";
            timePassed += Time.deltaTime;
            if (AppController.forceMobileDisconnect)
            {
                // The flag is reset right after the disconnect, so one request causes exactly one
                // Disconnect call.
                SingletonComponent<AppController>.instance.Disconnect(false);

                AppController.forceMobileDisconnect = false;
            }
            if (RenveTorProcess.IsDeviceConnected)
            {
                // A live connection ends the firmware-updating state.
                AppController.UpdatingFirmware = false;
                if (SingletonComponent<AppController>.instance.IsSoftwareVersionOutdated())
                {
                    ShowUpdateSoftware();
                }
                else
                {
                    startBindings.textDeviceName.text = "";
                    startBindings.CortexLogo.SetActive(SingletonComponent<AppController>.instance.UseCortex);
                    startBindings.AxonLogo.SetActive(!SingletonComponent<AppController>.instance.UseCortex);

                    if (AppController.ForcedUpdatingFirmware)
                    {
                        // A forced firmware update shows this message in place of the buttons.
                        startBindings.textDeviceName.text = Loca.Translate("BD__start.firmwareUpdatePcRequired").ToUpper();
                    }
                    else
                    {
                        ShowButtons();
                    }
                }
            }
            else
            {
                startBindings.CortexLogo.SetActive(false);
                startBindings.AxonLogo.SetActive(false);

                if (AppController.ResettingDevice)
                {
                    startBindings.textDeviceName.text = Loca.Translate("BD__start.resettingDevice").ToUpper();
                    // The guard starts the delayed reset coroutine, with argument 3, only once.
                    // Later calls only refresh the status text while IsDelayedMethodRunning stays
                    // true.
                    if (!AppController.IsDelayedMethodRunning)
                    {
                        Debug.Log("is resetting device");
                        ShowStart();
                        SingletonComponent<AppController>.instance.StartCoroutineResetModelDelayedAfterReset(3);
                        AppController.IsDelayedMethodRunning = true;
                    }
                }
                else if (AppController.ReceivingFailsafeValues)
                {
                    startBindings.textDeviceName.text = Loca.Translate("BD__start.receiveFailsafe").ToUpper();
                    if (!AppController.IsDelayedMethodRunning)
                    {
                        // Guarded the same way as the reset coroutine, so the failsafe wait starts
                        // once across repeated calls.
                        SingletonComponent<AppController>.instance.StartCoroutineWaitFailsafeDelayed();
                        AppController.IsDelayedMethodRunning = true;
                    }
                }
                else
                {
                    // On the idle path the buttons are hidden first, then the text is chosen. Scan
                    // returns only when not connecting, and reconnect returns only when a MAC
                    // address is stored.
                    HideButtons();
                    if (!SingletonComponent<AppController>.instance.IsBluetoothLeCapable)
                    {
                        SingletonComponent<StartBindings>.instance.textDeviceName.text = Loca.Translate("BD__start.btleNotSupported").ToUpper();
                    }
                    else if (AppController.IsConnecting)
                    {
                        SingletonComponent<StartBindings>.instance.textDeviceName.text = Loca.Translate("BD__start.connecting").ToUpper();
                    }
                    else
                    {
                        startBindings.textDeviceName.text = Loca.Translate("BD__start.connectDevice").ToUpper();
                        startBindings.buttonScan.gameObject.SetActive(true);
                        if (SingletonComponent<AppController>.instance.SelectedMacAddress != null)
                        {
                            startBindings.buttonReconnect.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }
}
