using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Cortex diagnosis screen.
/// </summary>
public class CortexDiagnosisBindings : MonoBehaviour
{
    public RadialSlider diagnosisAileron;
    public RadialSlider diagnosisElevator;
    public RadialSlider diagnosisPitch;
    public RadialSlider diagnosisHeadGyro;
    public RadialSlider deadband;
    public Image panelFailsafe;
}
