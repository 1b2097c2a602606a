/*
 * Holds the Axon transmitter/receiver screen's Inspector-assigned controls: the input signal, nine
 * channel dropdowns, four failsafe groups, dual-receiver toggles and several Image panels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Axon transmitter/receiver screen.
/// </summary>
public class TxRxBindings : MonoBehaviour
{
    public Dropdown inputSignal;
    /// <summary>
    /// Nine channel dropdowns, from aileron to aux, the same nine as AxonModel's Channel
    /// properties.
    /// </summary>
    public Dropdown channelAileron;
    public Dropdown channelElevator;
    public Dropdown channelTail;
    public Dropdown channelPitch;
    public Dropdown channelThrottle;
    public Dropdown channelHeadGyro;
    public Dropdown channelTailGyro;
    public Dropdown channelHorizon;
    public Dropdown channelAux;
    /// <summary>
    /// Failsafe comes in four groups (pitch, throttle, horizon and aux), each with a dropdown, a
    /// value slider and a value panel.
    /// </summary>
    public Dropdown failSafePitch;
    public Dropdown failSafeThrottle;
    public Dropdown failSafeHorizon;
    public Dropdown failSafeAux;
    public RadialSlider failSafePitchValue;
    public RadialSlider failSafeThrottleValue;
    public RadialSlider failSafeHorizonValue;
    public RadialSlider failSafeAuxValue;
    public Image panelFailSafePitchValue;
    public Image panelFailSafeThrottleValue;
    public Image panelFailSafeHorizonValue;
    public Image panelFailSafeAuxValue;
    public Toggle dualRxOn;
    public Toggle dualRxOff;
    public Image panelDualRx;
    public Image panelAux;
    public Image panelBindSpektrum;
    public Image panelChannelAssigment;
}
