/*
 * Drives the Cortex diagnosis panel. Awake takes the scene's bindings. Init locks the servos
 * through the Cortex adapter and fills the view, and Update refreshes the values while the panel
 * is shown. Each adapter call pins the shared BD32_ARRAY struct so that the adapter gets a fixed
 * pointer. Terminate or quitting the app unlocks the servos again. The failsafe button asks the
 * device to teach in failsafe values and then ends the connection after a delay.
 */
using uGUIPanelManager;
using UnityEngine;

/// <summary>
/// Controls everything regarding the Cortex diagnosis view.
/// </summary>
public class CortexDiagnosisController : SceneController
{

    private CortexDiagnosisBindings bindings;
    private float timePassed = 0.0f;

    private string diagnosisSceneName;

    public override void Awake()
    {
        base.Awake();
        // Takes the first match found; if the scene holds no CortexDiagnosisBindings, indexing the
        // empty array throws.
        bindings = (CortexDiagnosisBindings) FindObjectsOfType(typeof(CortexDiagnosisBindings))[0];

        diagnosisSceneName = "CortexDiagnosis";

    }

    public void Update()
    {
        timePassed += Time.deltaTime;
        // Values are polled only while the diagnosis panel is visible, so the adapter is not
        // queried from here while it is hidden.
        if (appController.IsPanelShown(diagnosisSceneName))
        {
            UpdateDiagnosisValues();
        }
    }

    private void OnApplicationQuit()
    {
        // Servos locked by Init are released here even if Terminate was never called.
        UnlockServos();
        appController.CheckIfWriteToBDIsNeeded();

    }

    private unsafe void LockServos()
    {
        // The fixed block pins the static struct, so the pointer handed to the adapter stays valid
        // until the block ends.
        fixed (RenveTor.NativeMethods.bd32_t* bd32 = &global::RenveTor.RenveTorProcess.BD32_ARRAY)
        {
            cortexAdapter.LockServos(bd32);
        }
    }

    private unsafe void UnlockServos()
    {
        fixed (RenveTor.NativeMethods.bd32_t* bd32 = &global::RenveTor.RenveTorProcess.BD32_ARRAY)
        {
            cortexAdapter.SetSetupStateZero(bd32);
        }
    }

    public override void Init()
    {
        // Cleared so that the deadband handler ignores the binding updates Init makes below; it is
        // set to true again at the end.
        SceneInitialized = false;
        if (SingletonComponent<CortexMenuBindings>.instance != null)
        {
            SetActiveMenuButton(SingletonComponent<CortexMenuBindings>.instance.buttonDiagnosis);
        }

        LockServos();

        // The failsafe panel is visible only for the PPM_SUM output signal and hidden for any
        // other.
        if (cortexModel.OutputSignal == RenveTor.CortexModel.CortexOutputSignal.PPM_SUM)
        {
            bindings.panelFailsafe.gameObject.SetActive(true);
        }
        else
        {
            bindings.panelFailsafe.gameObject.SetActive(false);
        }
        UpdateDiagnosisValues();
        SceneInitialized = true;
    }

    public void Terminate()
    {
        UnlockServos();
    }

    private unsafe void UpdateDiagnosisValues()
    {

        if(cortexModel != null)
        {
            fixed (RenveTor.NativeMethods.bd32_t* bd32 = &global::RenveTor.RenveTorProcess.BD32_ARRAY)
            {
                // The adapter call comes before the reads below, which take their values from the
                // model.
                cortexAdapter.UpdateDiagnosisValues(cortexModel, bd32);
            }

            // Every binding is optional, and a null one is simply skipped.
            if (bindings.diagnosisAileron != null)
            {
                bindings.diagnosisAileron.Value = cortexModel.DiagnosisAileron;
            }
            if (bindings.diagnosisElevator != null)
            {
                bindings.diagnosisElevator.Value = cortexModel.DiagnosisElevator;
            }
            if (bindings.diagnosisPitch != null)
            {
                bindings.diagnosisPitch.Value = cortexModel.DiagnosisRudder;
            }
            if (bindings.diagnosisHeadGyro != null)
            {
                bindings.diagnosisHeadGyro.Value = cortexModel.DiagnosisGyro;
            }

            if (bindings.deadband != null)
            {
                bindings.deadband.Value = cortexModel.Deadband;
            }
        }
    }
    public void OnDeadbandValueChanged()
    {
        // Ignored until Init has finished, so values written during Init are not copied back into
        // the model.
        if(bindings.deadband != null && SceneInitialized)
        {
            int val = bindings.deadband.Value;
            cortexModel.Deadband = val;
        }
    }

    public unsafe void OnClickButtonGetFailsafeValues()
    {
        fixed (RenveTor.NativeMethods.bd32_t* bd32 = &global::RenveTor.RenveTorProcess.BD32_ARRAY)
        {
            cortexAdapter.TeachInFailsafeValues(bd32);
        }
        // The connection is shut down from a coroutine after a delay rather than at once.
        StartCoroutine(StopDeviceConnectionCheckerThreadDelayed());

    }


    private System.Collections.IEnumerator  StopDeviceConnectionCheckerThreadDelayed()
    {
        // Waits one second, then flags that failsafe values are being received; on mobile it waits
        // another second and disconnects (about 2 s in all), elsewhere it stops the
        // connection-checker and process threads right away (about 1 s).
        yield return new WaitForSeconds(1f);
        global::RenveTor.AppController.ReceivingFailsafeValues = true;
        if(SingletonComponent<RenveTor.AppController>.instance.IsMobile)
        {
            yield return new WaitForSeconds(1f);
            SingletonComponent<RenveTor.AppController>.instance.Disconnect();    
        }
        else
        {
            SingletonComponent<RenveTor.AppController>.instance.StopDeviceConnectionCheckerThread();
            SingletonComponent<RenveTor.AppController>.instance.StopRenveTorProcessThread();            
        }

    }


}
