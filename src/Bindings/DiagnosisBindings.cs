/*
 * Holds the Axon diagnosis screen's radial sliders, which are assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Axon diagnosis screen.
/// </summary>
public class DiagnosisBindings : MonoBehaviour
{
    /// <summary>
    /// Eight input readouts, from aileron to horizon, named like AxonModel's Diagnosis properties.
    /// </summary>
    public RadialSlider diagnosisAileron;
    public RadialSlider diagnosisElevator;
    public RadialSlider diagnosisPitch;
    public RadialSlider diagnosisTail;
    public RadialSlider diagnosisThrottle;
    public RadialSlider diagnosisHeadGyro;
    public RadialSlider diagnosisTailGyro;
    public RadialSlider diagnosisHorizon;
    /// <summary>
    /// The four head servos, the tail servo and the deadband, named like AxonModel's settings of
    /// the same names.
    /// </summary>
    public RadialSlider headServo1;
    public RadialSlider headServo2;
    public RadialSlider headServo3;
    public RadialSlider headServo4;
    public RadialSlider tailServo;
    public RadialSlider deadband;
}
