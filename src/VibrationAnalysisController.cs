/*
 * Colors a helicopter diagram by vibration level. While the VibrationAnalysis panel is shown,
 * Update reads fresh values every frame: the adapter fills the AxonModel from the pinned
 * BD32_ARRAY, and the diagram is recolored. Init recolors from the model as it already stands. The
 * three state methods run in the order head, tail, motor, and each can overwrite colors set by the
 * one before. Together they paint everything green when all three parts are NONE; otherwise they
 * mark one YELLOW or RED part in its color and gray the others.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Windows.Forms;
using RenveTor;

public class VibrationAnalysisController : SceneController
{
    private VibrationAnalysisBindings bindings = null;
    private string vibrationAnalysisSceneName;

    public override void Awake()
    {
        base.Awake();
        // Takes the first VibrationAnalysisBindings in the scene. If there is none, indexing [0]
        // throws.
        this.bindings = (VibrationAnalysisBindings)FindObjectsOfType(typeof(VibrationAnalysisBindings))[0];        
        // This name is passed to IsPanelShown each frame to decide whether to read new values.
        this.vibrationAnalysisSceneName = "VibrationAnalysis";
    }

    public void Update()
    {
        if (appController.IsPanelShown(this.vibrationAnalysisSceneName))
        {            
            this.UpdateVibrationValues();
        }
    }

    private unsafe void UpdateVibrationValues()
    {
        // Without a model, nothing is read or recolored.
        if (this.axonModel != null)
        {
            fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
            {
                this.axonAdapter.UpdateVibrationAnalysisValues(this.axonModel, bd32);
            }

            this.UpdateVibrationStateHead();
            this.UpdateVibrationStateTail();
            this.UpdateVibrationStateMotor();
        }
    }

    public override void Init()
    {
        if (SingletonComponent<MenuBindings>.instance != null)
        {
            SetActiveMenuButton(SingletonComponent<MenuBindings>.instance.buttonVibrationAnalysis);
        }

        if (this.axonModel != null)
        {
            this.UpdateVibrationStateHead();
            this.UpdateVibrationStateTail();
            this.UpdateVibrationStateMotor();
        }
    }

    /// <summary>
    /// Paints the head green when all parts are NONE. When the head is YELLOW or RED, paints it in
    /// that color and grays the motor and tail. When the head is NONE but another part vibrates,
    /// this method changes nothing.
    /// </summary>
    private void UpdateVibrationStateHead()
    {
        if (this.axonModel.VibrationsHead == AxonModel.AxonVibrationState.NONE && this.axonModel.VibrationsTail == AxonModel.AxonVibrationState.NONE && this.axonModel.VibrationsMotor == AxonModel.AxonVibrationState.NONE)
        {
            this.bindings.imageHeliHead.color = COLOR_GREEN;
        }
        else if (this.axonModel.VibrationsHead == AxonModel.AxonVibrationState.YELLOW)
        {
            this.bindings.imageHeliHead.color = COLOR_YELLOW;
            this.bindings.imageHeliMotor.color = COLOR_GRAY;
            this.bindings.imageHeliTail.color = COLOR_GRAY;
        }
        else if (this.axonModel.VibrationsHead == AxonModel.AxonVibrationState.RED)
        {
            this.bindings.imageHeliHead.color = COLOR_RED;
            this.bindings.imageHeliMotor.color = COLOR_GRAY;
            this.bindings.imageHeliTail.color = COLOR_GRAY;
        }
    }

    /// <summary>
    /// The tail takes over only when its state is at least the head's. With head and tail both
    /// YELLOW, the head method first paints the head yellow, then this method paints the tail
    /// yellow and the head gray, so the tail wins the tie.
    /// </summary>
    private void UpdateVibrationStateTail()
    {
        if (this.axonModel.VibrationsHead == AxonModel.AxonVibrationState.NONE && this.axonModel.VibrationsTail == AxonModel.AxonVibrationState.NONE && this.axonModel.VibrationsMotor == AxonModel.AxonVibrationState.NONE)
        {
            this.bindings.imageHeliTail.color = COLOR_GREEN;
            this.bindings.imageHeliMotor.color = COLOR_GREEN;
            this.bindings.imageHeliHead.color = COLOR_GREEN;
        }
        else if (this.axonModel.VibrationsTail == AxonModel.AxonVibrationState.YELLOW && this.axonModel.VibrationsTail >= this.axonModel.VibrationsHead)
        {
            this.bindings.imageHeliTail.color = COLOR_YELLOW;
            this.bindings.imageHeliMotor.color = COLOR_GRAY;
            this.bindings.imageHeliHead.color = COLOR_GRAY;
        }
        else if (this.axonModel.VibrationsTail == AxonModel.AxonVibrationState.RED && this.axonModel.VibrationsTail >= this.axonModel.VibrationsHead)
        {
            this.bindings.imageHeliTail.color = COLOR_RED;
            this.bindings.imageHeliMotor.color = COLOR_GRAY;
            this.bindings.imageHeliHead.color = COLOR_GRAY;
        }
    }

    /// <summary>
    /// The motor takes over only when its state is strictly above both head and tail, so on a tie
    /// with either part the earlier highlight stays. The YELLOW and RED checks are separate ifs,
    /// but at most one of them can match.
    /// </summary>
    private void UpdateVibrationStateMotor()
    {
        if (this.axonModel.VibrationsHead == AxonModel.AxonVibrationState.NONE && this.axonModel.VibrationsTail == AxonModel.AxonVibrationState.NONE && this.axonModel.VibrationsMotor == AxonModel.AxonVibrationState.NONE)
        {
            this.bindings.imageHeliMotor.color = COLOR_GREEN;
            this.bindings.imageHeliTail.color = COLOR_GREEN;
            this.bindings.imageHeliHead.color = COLOR_GREEN;
        }

        if (this.axonModel.VibrationsMotor == AxonModel.AxonVibrationState.YELLOW && 
            this.axonModel.VibrationsMotor > this.axonModel.VibrationsHead &&
            this.axonModel.VibrationsMotor > this.axonModel.VibrationsTail)
        {
            this.bindings.imageHeliMotor.color = COLOR_YELLOW;
            this.bindings.imageHeliTail.color = COLOR_GRAY;
            this.bindings.imageHeliHead.color = COLOR_GRAY;
        }

        if (this.axonModel.VibrationsMotor == AxonModel.AxonVibrationState.RED &&
            this.axonModel.VibrationsMotor > this.axonModel.VibrationsHead &&
            this.axonModel.VibrationsMotor > this.axonModel.VibrationsTail)
        {
            this.bindings.imageHeliMotor.color = COLOR_RED;
            this.bindings.imageHeliTail.color = COLOR_GRAY;
            this.bindings.imageHeliHead.color = COLOR_GRAY;
        }
    }

    /// <summary>
    /// Fully opaque colors shared by all three methods. Gray marks the parts that are not
    /// highlighted.
    /// </summary>
    private static Color32 COLOR_GREEN = new Color32(0, 255, 0, 255);
    private static Color32 COLOR_YELLOW = new Color32(255, 255, 0, 255);
    private static Color32 COLOR_RED = new Color32(255, 0, 0, 255);
    private static Color32 COLOR_GRAY = new Color32(132, 132, 132, 255);
}
