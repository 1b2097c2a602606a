/*
 * Holds the Inspector-assigned controls of a screen with three axes: aileron, elevator and pitch.
 * Each axis has a gyro-mode dropdown and three radial sliders, and the bank buttons and copy
 * dropdowns come from BankBindings.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Cortex aileron/elevator/pitch screen.
/// </summary>
public class CortexAileronElevatorPitchBindings : BankBindings
{
    public Dropdown aileronGyroMode;
    public RadialSlider aileronGyroGain;
    public RadialSlider aileronStickPriority;
    public RadialSlider aileronLockInCharacteristics;
    public Dropdown elevatorGyroMode;
    public RadialSlider elevatorGyroGain;
    public RadialSlider elevatorStickPriority;
    public RadialSlider elevatorLockInCharacteristics;
    public Dropdown pitchGyroMode;
    public RadialSlider pitchGyroGain;
    public RadialSlider pitchStickPriority;
    public RadialSlider pitchLockInCharacteristics;
}
