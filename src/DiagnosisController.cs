/*
 * Drives the Axon diagnosis panel through the Axon adapter and model. Init locks the servos and
 * fills the view. Update refreshes the view while either of two diagnosis panel names is shown.
 * Terminate or quitting the app unlocks the servos. Each adapter call pins the shared BD32_ARRAY
 * struct. The value-changed handlers copy the four head servo values, the tail servo value and the
 * deadband from the bindings back into the model, but only once SceneInitialized is set.
 */
using uGUIPanelManager;
using UnityEngine;

/// <summary>
/// Controls everything regarding the diagnosis view.
/// </summary>
public class DiagnosisController : SceneController
{

    private DiagnosisBindings bindings;
    private float timePassed = 0.0f;

    private string[] diagnosisSceneNames;

    public override void Awake()
    {
        base.Awake();
        // Uses the first match; with no DiagnosisBindings in the scene, indexing the empty array
        // throws.
        bindings = (DiagnosisBindings) FindObjectsOfType(typeof(DiagnosisBindings))[0];

        // Update checks exactly these two names, at index 0 and index 1.
        diagnosisSceneNames = new string[] { "Diagnosis", "3_Diagnosis" };

    }

    public void Update()
    {
        timePassed += Time.deltaTime;
        // Either panel being visible is enough; for example, if only "3_Diagnosis" is shown, the
        // second check still triggers a refresh.
        if (appController.IsPanelShown(diagnosisSceneNames[0]) || appController.IsPanelShown(diagnosisSceneNames[1]))
        {
            UpdateDiagnosisValues();

        }
    }

    /// <summary>
    /// unlocks servos when app is quit
    /// </summary>
    private void OnApplicationQuit()
    {
        // Releases servos locked by Init even when Terminate was never called.
        UnlockServos();
        appController.CheckIfWriteToBDIsNeeded();

    }
    public override void Init()
    {
        Debug.Log("DiagnosisController Init");
        // Cleared so that the value-changed handlers ignore the binding updates made by
        // UpdateDiagnosisValues during Init.
        SceneInitialized = false;
        if (SingletonComponent<MenuBindings>.instance != null)
        {
            SetActiveMenuButton(SingletonComponent<MenuBindings>.instance.buttonDiagnosis);
        }

        // Terminate and OnApplicationQuit undo this lock.
        LockServos();

        UpdateDiagnosisValues();
        SceneInitialized = true;
    }

    public void Terminate()
    {
        Debug.Log("DiagnosisController Terminate: Unlock Servos");
        UnlockServos();
    }

    private unsafe void LockServos()
    {
        // Pins the static struct, so the pointer stays valid for the adapter call inside the
        // block.
        fixed (RenveTor.NativeMethods.bd32_t* bd32 = &global::RenveTor.RenveTorProcess.BD32_ARRAY)
        {
            axonAdapter.LockServos(bd32);
        }
    }
    private unsafe void UnlockServos()
    {
        fixed (RenveTor.NativeMethods.bd32_t* bd32 = &global::RenveTor.RenveTorProcess.BD32_ARRAY)
        {
            axonAdapter.SetSetupStateZero(bd32);
        }
    }


    private unsafe void UpdateDiagnosisValues()
    {

        if(axonModel != null)
        {
            // The adapter call runs before the model properties below are read.
            fixed (RenveTor.NativeMethods.bd32_t* bd32 = &global::RenveTor.RenveTorProcess.BD32_ARRAY)
            {
                axonAdapter.UpdateDiagnosisValues(axonModel, bd32);
            }

            // Each binding is optional and skipped when null; only the servo and deadband bindings
            // have handlers below that write back to the model.
            if (bindings.diagnosisAileron != null)
            {
                bindings.diagnosisAileron.Value = axonModel.DiagnosisAileron;
            }
            if (bindings.diagnosisElevator != null)
            {
                bindings.diagnosisElevator.Value = axonModel.DiagnosisElevator;
            }
            if (bindings.diagnosisPitch != null)
            {
                bindings.diagnosisPitch.Value = axonModel.DiagnosisPitch;
            }
            if (bindings.diagnosisTail != null)
            {
                bindings.diagnosisTail.Value = axonModel.DiagnosisTail;
            }
            if (bindings.diagnosisThrottle != null)
            {
                bindings.diagnosisThrottle.Value = axonModel.DiagnosisThrottle;
            }
            if (bindings.diagnosisHeadGyro != null)
            {
                bindings.diagnosisHeadGyro.Value = axonModel.DiagnosisHeadGyro;
            }
            if (bindings.diagnosisTailGyro != null)
            {
                bindings.diagnosisTailGyro.Value = axonModel.DiagnosisTailGyro;
            }

            if (bindings.diagnosisHorizon != null)
            {
                bindings.diagnosisHorizon.Value = axonModel.DiagnosisHorizon;
            }

            if (bindings.headServo1 != null)
            {
                bindings.headServo1.Value = axonModel.HeadServo1;
            }
            if (bindings.headServo2 != null)
            {
                bindings.headServo2.Value = axonModel.HeadServo2;
            }
            if (bindings.headServo3 != null)
            {
                bindings.headServo3.Value = axonModel.HeadServo3;
            }
            if (bindings.headServo4 != null)
            {
                bindings.headServo4.Value = axonModel.HeadServo4;
            }
            if (bindings.tailServo != null)
            {
                bindings.tailServo.Value = axonModel.TailServo;
            }

            if (bindings.deadband != null)
            {
                bindings.deadband.Value = axonModel.Deadband;
            }
        }
    }

    public void OnHeadServo1ValueChanged()
    {
        // Guarded by SceneInitialized, so changes before Init completes are not written to the
        // model.
        if (bindings.headServo1 != null  && SceneInitialized)
        {
            int val = bindings.headServo1.Value;

            // The raw int from the binding goes straight to the model setter, with no range check
            // made here.
            axonModel.HeadServo1 = val;
        }
    }
    public void OnHeadServo2ValueChanged()
    {
        if (bindings.headServo2 != null  && SceneInitialized)
        {
            int val = bindings.headServo2.Value;
            
            // Same guard and pass-through as the first head servo handler.
            axonModel.HeadServo2 = val;
        }
    }
    public void OnHeadServo3ValueChanged()
    {
        if (bindings.headServo3 != null  && SceneInitialized)
        {
            int val = bindings.headServo3.Value;

            axonModel.HeadServo3 = val;
        }
    }

    public void OnHeadServo4ValueChanged()
    {
        if (bindings.headServo4 != null  && SceneInitialized)
        {
            int val = bindings.headServo4.Value;

            axonModel.HeadServo4 = val;
        }
    }

    public void OnTailServoValueChanged()
    {
        if (bindings.tailServo != null  && SceneInitialized)
        {
            int val = bindings.tailServo.Value;

            // The tail servo value is copied unchanged, like the head servo values.
            axonModel.TailServo = val;
        }
    }

    public void OnDeadbandValueChanged()
    {
        // The deadband is copied only after Init, like the servo handlers.
        if(bindings.deadband != null  && SceneInitialized)
        {
            int val = bindings.deadband.Value;

            axonModel.Deadband = val;
        }
    }



  

 


}
