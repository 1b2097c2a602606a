/*
 * Holds the Inspector-assigned controls of the Cortex channel assignment screen: one text per
 * channel, the input and output signal texts, a servo-type dropdown, and dual-receiver toggles,
 * with Image panels around them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Cortex channel assignment screen.
/// </summary>
public class CortexChannelAssignmentBindings : MonoBehaviour
{
    public Text channelA;
    public Text channelB;
    public Text channelC;
    public Text channelD;
    public Text channelE;
    public Text channelF;
    public Text channelA7;
    public Text channelThrottle;
    public Text channelOutput2;
    public Text channelGyro;
    public Text inputSignal;
    public Text outputSignal;
    public Dropdown servoType;
    public Image panelServoType;
    /// <summary>
    /// The dual-receiver switch is two toggles, one for on and one for off.
    /// </summary>
    public Toggle dualRxOn;
    public Toggle dualRxOff;
    public Image panelDualRx;
}
