/*
 * Keeps one persistent application controller that runs a native processing engine on a worker
 * thread and watches the device from a second, checker thread. Each pass of the checker starts the
 * engine if it is not running, waits for it to leave the not-ready state, and reads the shared
 * BD32_ARRAY to decide whether a device is connected. If none is, it sends boot commands or starts
 * a firmware update; once connected, it builds an Axon or Cortex model from that data whenever the
 * model is null. Update on the main thread then writes any dirty model back into BD32_ARRAY, the
 * memory that both threads and the native call share. Static flags coordinate the coroutines,
 * firmware updates and connection handling.
 */
using System.Threading;
using uGUIPanelManager;
using UnityEngine;
using System.Collections;

namespace RenveTor {
    public partial class AppController : SingletonComponent<AppController> {
        /// <summary>
        /// Set in the Inspector. On desktop Start launches the checker thread. On mobile, an engine
        /// exit and outdated or stuck firmware raise flags instead of resetting models directly or
        /// starting updates.
        /// </summary>
        [SerializeField]
        private bool isMobile = false;

        public bool IsMobile {
            get {
                return isMobile;
            }
            set {
                isMobile = value;
            }
        }

        /// <summary>
        /// Process-wide flags read and set by the worker threads, coroutines and callers.
        /// UpdatingFirmware keeps the checker from starting a second stuck-firmware repair, and
        /// forceMobileDisconnect is raised when the engine exits on mobile.
        /// </summary>
        public static bool UpdatingFirmware = false;
        public static bool ForcedUpdatingFirmware = false;
        public static bool ResettingDevice = false;
        public static bool ReceivingFailsafeValues = false;
        public static bool IsDelayedMethodRunning = false;
        public static bool IsConnecting = false;
        public static bool forceMobileDisconnect = false;

        /// <summary>
        /// Loop condition of the checker thread. Clearing it ends the loop after the current pass;
        /// ResetModelDelayedAfterReset sets it again before starting a new checker.
        /// </summary>
        public static bool DeviceConnectionCheckActive = true;
        /// <summary>
        /// Recorded in Start. OnDestroy tears down the threads only when the destroyed object's id
        /// matches this value.
        /// </summary>
        private int appControllerInstanceId;
        private Thread bdProcessThread;
        private Thread deviceConnectionCheckerThread;
        /// <summary>
        /// Counts consecutive boot commands. Each retry waits longer, and a finished engine run
        /// resets the count to 0.
        /// </summary>
        private int numBootRetries = 0;
        /// <summary>
        /// The wait after the n-th boot command is STANDARD_WAIT_TIME_BOOT + n *
        /// EXTENDED_BOOT_INTERVAL, so 10000 ms for the first retry and 15000 ms for the second.
        /// </summary>
        private static int STANDARD_WAIT_TIME_BOOT = 5000; // in ms
        private static int EXTENDED_BOOT_INTERVAL = 5000; // in ms (additional intervall for every boot retry)

        /// <summary>
        /// Port passed to the native engine call on every start.
        /// </summary>
        public int PORT_NUMBER_USB;
        public static int MAX_NUMBER_FLASHVERSION = 5;
        /// <summary>
        /// Firmware versions below these values, 2000 for both families, start a default firmware
        /// update on desktop or set ForcedUpdatingFirmware on mobile.
        /// </summary>
        public static int MINIMAL_FIRMWAREVERSION_AXON = 2000;
        public static int MINIMAL_FIRMWAREVERSION_CORTEX = 2000;

        /// <summary>
        /// Filled in Awake from Application.dataPath. The default firmware files are looked up
        /// under its StreamingAssets subfolder.
        /// </summary>
        public string PATH_DATA_FOLDER = string.Empty;

        /// <summary>
        /// A non-empty value makes OnDestroy disconnect on mobile. Disconnect clears it unless told
        /// not to.
        /// </summary>
        private string selectedMacAddress;
        public string SelectedMacAddress {
            get {
                return selectedMacAddress;
            }
            set {
                selectedMacAddress = value;
            }
        }

        private string infoPopupTranslationId;
        public string InfoPopupTranslationId {
            get {
                return infoPopupTranslationId;
            }
            set {
                infoPopupTranslationId = value;
            }
        }

        private CortexAdapter cortexAdapter;
        public CortexAdapter CortexAdapter {
            get {
                return cortexAdapter;
            }
        }

        private CortexModel cortexModel;
        public CortexModel CortexModel {
            get {
                return cortexModel;
            }
            set {
                cortexModel = value;
            }
        }

        private AxonAdapter axonAdapter;
        public AxonAdapter AxonAdapter {
            get {
                return axonAdapter;
            }
        }

        private AxonModel axonModel;
        public AxonModel AxonModel {
            get {
                return axonModel;
            }
            set {
                axonModel = value;
            }
        }

        private bool reset = false;
        public bool Reset {
            get {
                return reset;
            }
            set {
                reset = value;
            }
        }

        private bool isBluetoothLeCapable = false;
        public bool IsBluetoothLeCapable {
            get {
                return isBluetoothLeCapable;
            }
            set {
                isBluetoothLeCapable = value;
            }
        }

        private bool applyPresetsOnChangeActive = false;
        public bool ApplyPresetsOnChangeActive {
            get {
                return applyPresetsOnChangeActive;
            }
            set {
                applyPresetsOnChangeActive = value;
            }
        }

        /// <summary>
        /// Set by the checker thread from the device type. ShowPanelMobile, SetSetupStateZero and
        /// IsSoftwareVersionOutdated read it to choose between the Cortex and Axon paths.
        /// </summary>
        private bool useCortex;
        public bool UseCortex {
            get {
                return useCortex;
            }
            set {
                useCortex = value;
            }
        }

        /// <summary>
        /// Caps the frame rate at 25 and keeps a single controller across scene loads.
        /// FindObjectsOfType also returns this instance, so a count above one means another
        /// controller exists and this one destroys itself.
        /// </summary>
        void Awake() {
            Application.targetFrameRate = 25;

            PATH_DATA_FOLDER = Application.dataPath;

            AppController[] appControllers = FindObjectsOfType<AppController>();
            if (appControllers.Length > 1) {
                Destroy(gameObject);
                return;
            } else {
                DontDestroyOnLoad(transform.gameObject);
            }
        }

        // Use this for initialization
        void Start() {
            Debug.Log("instance id of appcontroller " + gameObject.GetInstanceID());
            // Records this instance's id and creates both adapters. Only on desktop does it start
            // the checker thread here; on mobile that is left to the restart coroutines.
            appControllerInstanceId = gameObject.GetInstanceID();

            axonAdapter = new AxonAdapter();
            cortexAdapter = new CortexAdapter();

            if (!isMobile) {
                StartDeviceConnectionCheckerThread();
            }
        }

        void OnDestroy() {
            // Only the instance recorded in Start stops the checker and the engine. On mobile,
            // with an address selected, it also disconnects, which shows the start screen.
            if (gameObject.GetInstanceID() == appControllerInstanceId) {
                Debug.Log("Destroying original Appcontroller instance " + gameObject.GetInstanceID());
                AppController.DeviceConnectionCheckActive = false;
                StopDeviceConnectionCheckerThread();
                StopRenveTorProcessThread();
                if (isMobile && selectedMacAddress != null && selectedMacAddress != string.Empty) {
                    Disconnect(true);
                }
            }
        }

        void Update() {
            // Runs each frame on the main thread, so model edits reach the engine data within a
            // frame.
            CheckIfWriteToBDIsNeeded();
        }

        private StartBindings startBindings {
            get {
                return SingletonComponent<StartBindings>.instance;
            }
        }

        public void CloseBdProcess() {
            // Asks the engine to stop by writing STOP into engine_control of the shared structure,
            // the same memory that the native process call is given.
            RenveTorProcess.BD32_ARRAY.engine_control = (uint)RenveTorProcess.ENGINECONTROL.STOP;
        }

        /// <summary>
        /// Waits one second before disconnecting, so it must be started as a coroutine.
        /// </summary>
        public IEnumerator DisconnectDelayed(bool clearDeviceAddress = true) {
            yield return new WaitForSeconds(1.0f);
            Disconnect(clearDeviceAddress);
        }

        /// <summary>
        /// Stops the checker loop and thread, clears the connecting state, resets the engine data
        /// and shows the start screen. The engine thread itself is not aborted here. Passing false
        /// keeps the selected address.
        /// </summary>
        public void Disconnect(bool clearDeviceAddress = true) {
            Debug.Log("calling disconnect with clear " + clearDeviceAddress + "!!!");
            AppController.DeviceConnectionCheckActive = false;
            IsConnecting = false;
            Reset = true;
            StopDeviceConnectionCheckerThread();
            RenveTorProcess.Reset();

            if (clearDeviceAddress) {
                selectedMacAddress = null;
            }

            StartController.Instance.ShowStart();
        }

        private void DisconnectFromDevice() {
            
        }

        /// <summary>
        /// Starts the native engine on a new thread after stopping any earlier engine thread. The
        /// thread pins BD32_ARRAY with fixed, so the native call keeps a stable pointer for the
        /// whole blocking call, and it sets IsRunning just before that call.
        /// </summary>
        public void StartRenveTorProcess() {
            if (this.bdProcessThread != null) {
                Debug.Log("bdProcessThread != null");
                StopRenveTorProcessThread();
            }

            bdProcessThread = new Thread(() => {
                Debug.Log("starting BD process");
                unsafe {
                    fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY) {
                        try {
                            RenveTorProcess.IsRunning = true;
                            int bdReturnValue = NativeMethods.BD32_PROCESS(this.PORT_NUMBER_USB, bd32);

                            Debug.Log(": return value of BD32 Process is " + bdReturnValue);

                            // Once the native call returns, desktop always resets the engine data
                            // and models. On mobile a return of -5, logged as the engine already
                            // running, changes nothing; any other value also raises
                            // forceMobileDisconnect.
                            if (isMobile) {
                                if (bdReturnValue == -5) {
                                    Debug.Log("StartRenveTorProcess return value: engine already running.");
                                } else {
                                    Debug.Log("StartRenveTorProcess: now force mobile device disconnect");
                                    forceMobileDisconnect = true;
                                    RenveTorProcess.Reset();
                                    ResetModels();
                                }
                            } else {
                                RenveTorProcess.Reset();
                                ResetModels();
                            }

                            // A finished engine run clears the boot retry count, so the next boot
                            // wait starts from the shortest delay.
                            numBootRetries = 0;
                        } catch {
                            //Need to exit thread!
                            // An abort skips the lines after the call, but the engine has stopped all the same
                            RenveTorProcess.Reset();
                            ResetModels();
                        }
                    }
                }
            });

            if (!bdProcessThread.IsAlive) {
                bdProcessThread.Start();
            }
        }

        /// <summary>
        /// Creates the checker thread. Each pass restarts the engine if IsRunning is false and
        /// spins while the engine is running and still not ready. It then classifies the device,
        /// builds missing models and sleeps one second.
        /// </summary>
        unsafe public void StartDeviceConnectionCheckerThread() {
            deviceConnectionCheckerThread = new Thread(() => {
                while (AppController.DeviceConnectionCheckActive) {
                    if (!RenveTorProcess.IsRunning) {
                        this.StartRenveTorProcess();
                    }
                    //Wait until Engine is ready or is in error state or is switched off
                    while ((RenveTorProcess.IsRunning && (RenveTorProcess.BD32_ARRAY.engine_status == (uint)RenveTorProcess.ENGINESTATUS.CS_NOT_READY) && (RenveTorProcess.BD32_ARRAY.engine_status != (uint)RenveTorProcess.ENGINESTATUS.CS_ERROR))) {
                    }

                    // A firmware version of 0 in the engine data marks the device as not
                    // connected.
                    if ((short)RenveTorProcess.BD32_ARRAY.csdata.firmware_version == 0) {
                        RenveTorProcess.IsDeviceConnected = false;
                    }

                    // For any status other than UNCONNECTED, a device that passes
                    // CheckIfDeviceConnected is marked connected. Otherwise a stuck firmware
                    // update is repaired, or else BOOT is held for the growing retry delay and
                    // then cleared back to NONE.
                    if (RenveTorProcess.BD32_ARRAY.csdata.device_status != (uint)RenveTorProcess.DEVICESTATUS.UNCONNECTED) {
                        if (RenveTorProcess.CheckIfDeviceConnected()) {
                            RenveTorProcess.IsDeviceConnected = true;
                        } else {
                            if (RenveTorProcess.IsFirmwareUpdateStuck()) {
                                if (isMobile) {
                                    ForcedUpdatingFirmware = true;
                                } else if (!AppController.UpdatingFirmware) {
                                    Debug.Log("fixing stuck firmware");
                                    AppController.UpdatingFirmware = true;
                                    UpdateDefaultFirmware(false);
                                }
                            } else {
                                RenveTorProcess.BD32_ARRAY.command = (uint)RenveTorProcess.COMMAND.BOOT;
                                numBootRetries++;
                                // Holds BOOT for 5000 + numBootRetries * 5000 ms, for example
                                // 15000 ms on the second retry, and blocks this loop meanwhile.
                                Thread.Sleep(STANDARD_WAIT_TIME_BOOT + (numBootRetries * EXTENDED_BOOT_INTERVAL));
                                RenveTorProcess.BD32_ARRAY.command = (uint)RenveTorProcess.COMMAND.NONE;
                            }
                        }

                    }

                    // Models are handled only while no firmware update is stuck. A connected
                    // device with a positive firmware version gets them built; otherwise the
                    // device is marked disconnected.
                    if (!RenveTorProcess.IsFirmwareUpdateStuck()) {
                        if (RenveTorProcess.IsDeviceConnected && (short)RenveTorProcess.BD32_ARRAY.csdata.firmware_version > 0) {

                            UseCortex = IsCortex();

                            // Below the minimum version, desktop starts a forced default update
                            // and ends this thread with return. Mobile only sets
                            // ForcedUpdatingFirmware and carries on.
                            if (!IsMinimumFirmwareInstalled()) {
                                if (isMobile) {
                                    ForcedUpdatingFirmware = true;
                                } else {
                                    UpdateDefaultFirmware(true);
                                    return;
                                }
                            }

                            // A model is read from the engine data only while it is null, so an
                            // existing model and its pending edits survive later passes until
                            // ResetModels. IsDirty is cleared so Update does not write the freshly
                            // read values straight back.
                            if (UseCortex) {

                                if (cortexModel == null) {
                                    fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY) {
                                        cortexModel = cortexAdapter.GetModelFromBDProcess(bd32);
                                    }
                                    cortexModel.IsDirty = false;
                                    Debug.Log(cortexModel);
                                }
                            } else if (axonModel == null) {

                                fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY) {
                                    axonModel = axonAdapter.GetModelFromBDProcess(bd32);
                                }
                                axonModel.IsDirty = false;
                                Debug.Log(axonModel);
                            }
                        } else {
                            RenveTorProcess.IsDeviceConnected = false;
                        }
                    }

                    // A pass usually takes about a second, but much longer while boot retries are
                    // waiting.
                    Thread.Sleep(1000);
                }
            });

            if (!deviceConnectionCheckerThread.IsAlive) {
                deviceConnectionCheckerThread.Start();
            }
        }

        /// <summary>
        /// Picks the default firmware file of the family given by IsCortex under the data folder
        /// and starts an update with it.
        /// </summary>
        private void UpdateDefaultFirmware(bool forcedUpdate = false) {
            if (IsCortex()) {
                UpdateFirmware(PATH_DATA_FOLDER + "/StreamingAssets/" + FirmwareUpdateController.DEFAULT_FIRMWARE_CORTEX_FILENAME, forcedUpdate);
            } else {
                UpdateFirmware(PATH_DATA_FOLDER + "/StreamingAssets/" + FirmwareUpdateController.DEFAULT_FIRMWARE_AXON_FILENAME, forcedUpdate);
            }
        }

        /// <summary>
        /// Compares the signed 16-bit view of firmware_version with the family minimum. For
        /// example, 1999 on a Cortex device returns false and 2000 returns true.
        /// </summary>
        private bool IsMinimumFirmwareInstalled() {
            if (IsCortex()) {
                if ((short)RenveTorProcess.BD32_ARRAY.csdata.firmware_version < MINIMAL_FIRMWAREVERSION_CORTEX) {
                    return false;
                }
            } else {
                if ((short)RenveTorProcess.BD32_ARRAY.csdata.firmware_version < MINIMAL_FIRMWAREVERSION_AXON) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Device type 30 selects the Axon family; any other value, including 0, counts as Cortex.
        /// </summary>
        private bool IsCortex() {
            bool result = false;

            int devicetype = RenveTorProcess.BD32_ARRAY.csdata.device_type;
            if (devicetype == 30) {
                result = false;
            } else {
                result = true;
            }

            return result;
        }

        public void StopDeviceConnectionCheckerThread() {
            // Aborts the checker unless its state already carries the Aborted bit. A thread that
            // was never created is left alone.
            if (deviceConnectionCheckerThread != null && !((ThreadState.Aborted & deviceConnectionCheckerThread.ThreadState) == ThreadState.Aborted)) {
                deviceConnectionCheckerThread.Abort();
            }
        }

        public void StopRenveTorProcessThread() {
            // Requests an engine stop before aborting the thread. The catch in the thread body
            // then resets the engine data and models.
            this.CloseBdProcess();
            if (this.bdProcessThread != null && !((ThreadState.Aborted & bdProcessThread.ThreadState) == ThreadState.Aborted)) {
                bdProcessThread.Abort();
            }
        }

        //Check if the software version used is too outdated. To do that the MinimalMajorSoftwareVersion saved in the model is checked
        public bool IsSoftwareVersionOutdated() {
            // Reads the singleton rather than this instance. It returns true only when the loaded
            // model of the current family requires a higher major version than the app reports,
            // and false while that model is null.
            if (SingletonComponent<AppController>.instance.UseCortex) {
                if (SingletonComponent<AppController>.instance.CortexModel != null) {
                    if (SingletonComponent<AppController>.instance.CortexModel.MinimalMajorSoftwareVersion > SingletonComponentSelf<Version>.instance.GetVersionInt()) {
                        return true;
                    }
                }
            } else if (SingletonComponent<AppController>.instance.AxonModel != null) {
                if (SingletonComponent<AppController>.instance.AxonModel.MinimalMajorSoftwareVersion > SingletonComponentSelf<Version>.instance.GetVersionInt()) {
                    return true;
                }
            }
            return false;
        }

        public void StartCoroutineRestartDeviceConnectionCheckerThreadDelayed(bool resetModels = true) {
            this.StartCoroutine(RestartDeviceConnectionCheckerThreadDelayed(resetModels));
        }

        public void StartCoroutineWaitFailsafeDelayed() {
            this.StartCoroutine(WaitFailsafe());
        }

        public IEnumerator WaitFailsafe() {
            // Two seconds after it starts, this clears ReceivingFailsafeValues and
            // IsDelayedMethodRunning.
            yield return new WaitForSeconds(2.0f);
            ReceivingFailsafeValues = false;
            AppController.IsDelayedMethodRunning = false;
        }

        public IEnumerator RestartDeviceConnectionCheckerThreadDelayed(bool resetModels = true) {
            // After two seconds it optionally drops both models, so the checker reads them again
            // from the engine data, then starts a new checker thread. DeviceConnectionCheckActive
            // is not set here, so the loop runs only if that flag is still true.
            yield return new WaitForSeconds(2.0f);

            if (resetModels) {
                ResetModels();
            }
            ReceivingFailsafeValues = false;
            StartDeviceConnectionCheckerThread();
            AppController.IsDelayedMethodRunning = false;
        }

        public void ResetModels() {
            // Null models are rebuilt by the checker on its next qualifying pass and are skipped
            // by the per-frame write in Update.
            this.axonModel = null;
            this.cortexModel = null;
        }

        public void StartCoroutineResetModelDelayedAfterReset(int numSeconds) {
            this.StartCoroutine(ResetModelDelayedAfterReset(numSeconds));
        }

        public IEnumerator ResetModelDelayedAfterReset(int numSeconds) {
            Debug.Log("ResetModelDelayedAfterReset1");
            // After the given wait, stops the engine and waits two more seconds. It then
            // re-enables connection checking and starts a new checker thread, which restarts the
            // engine.
            yield return new WaitForSeconds(numSeconds);
            Debug.Log("ResetModelDelayedAfterReset2");
            CloseBdProcess();
            yield return new WaitForSeconds(2);
            ResettingDevice = false;
            AppController.IsConnecting = true;
            AppController.DeviceConnectionCheckActive = true;
            StartDeviceConnectionCheckerThread();
            AppController.IsDelayedMethodRunning = false;
        }

        public void ShowPanelMobile(string managedPanelName) {
            // Hides every panel, shows the navigation panel for the current family, then shows the
            // requested panel.
            uGUIManager.instance.HideAllPanels(string.Empty, -1, true);

            if (useCortex) {
                uGUIManager.ShowPanel("CortexNaviM", true, true, true);
            } else {
                uGUIManager.ShowPanel("NaviM", true, true, true);
            }

            uGUIManager.ShowPanel(managedPanelName, true, true, true);
        }

        public bool IsPanelShown(string sceneName) {
            // A panel counts as shown when a managed panel with that name is SHOWN, or failing
            // that, when a moving panel with that name is heading to SHOWN. Null entries are
            // skipped.
            bool result = false;
            foreach (uGUIManagedPanel managedPanel in uGUIManager.instance.managedPanels) {
                if (managedPanel == null) {
                    continue;
                }
                if (managedPanel.name == sceneName && managedPanel.panelState == uGUIPanel.UGUI_PANELSTATE.SHOWN) {
                    result = true;
                    break;
                }
            }
            if (!result) {
                foreach (uGUIMovingPanel movingPanel in uGUIManager.instance.movingPanels) {
                    if (movingPanel == null || movingPanel.panel == null) {
                        continue;
                    }
                    if (movingPanel.panel.name == sceneName && movingPanel.targetState == uGUIPanel.UGUI_PANELSTATE.SHOWN) {
                        result = true;
                        break;
                    }
                }
            } 
            return result;
        }

        unsafe public void CheckIfWriteToBDIsNeeded() {
            // Does nothing while no device is connected. Otherwise it copies each dirty model into
            // the pinned engine data.
            if(!RenveTorProcess.IsDeviceConnected) {
                return;
            }

            if (axonModel != null) {
                if (axonModel.IsDirty) {
                    fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY) {
                        axonAdapter.WriteToBDProcessFromModel(axonModel, bd32);
                    }
                    Debug.Log("Writing axonModel to BDProcess " + axonModel);
                }
            }


            if (cortexModel != null) {
                if (cortexModel.IsDirty) {
                    fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY) {
                        cortexAdapter.WriteToBDProcessFromModel(cortexModel, bd32);
                    }
                    Debug.Log("Writing cortexModel to BDProcess");
                }
            }        
        }

        unsafe public void SetSetupStateZero() {
            // Pins the engine data and has the current family's adapter set its setup state to
            // zero.
            fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY) {
                if (useCortex) {
                    cortexAdapter.SetSetupStateZero(bd32);
                } else {
                    axonAdapter.SetSetupStateZero(bd32);
                }
            }
        }

        public void UpdateFirmware(string path, bool forcedUpdate = false) {
            var appControllerInstance = SingletonComponent<AppController>.instance;
            // Runs on its own thread so the main thread keeps running. It stops the engine, waits
            // one second and holds UpdatingFirmware true until one second after the last attempt.
            Thread updateFirmWareThread = new Thread(() => {
                appControllerInstance.CloseBdProcess();
                Thread.Sleep(1000);
                AppController.UpdatingFirmware = true;
                Version version = new Version();
                Version.VersionLocation location = version.GetVersionLocation(path, "@");
                bool result = appControllerInstance.StartFirmwareUpdate(path);
                Debug.Log("StartFirmwareUpdateProcess " + path + " result   " + result);
                if (appControllerInstance.IsMobile) {
                    // On mobile, a failed start is retried up to five more times, one second
                    // apart, stopping at the first success.
                    for (int flashTries = 0; !result && flashTries < 5; flashTries++) {
                        Thread.Sleep(1000);
                        result = appControllerInstance.StartFirmwareUpdate(path);
                        Thread.Sleep(10);
                        Debug.Log("updatefirmvalue " + result);
                        Debug.Log("StartFirmwareUpdateProcess2 " + path + " " + flashTries + " result   " + result);
                    }
                }
                Thread.Sleep(1000);
                AppController.UpdatingFirmware = false;
            });

            updateFirmWareThread.Start();
        }
    }
}
