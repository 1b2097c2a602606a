/*
 * Holds the Axon head/tail screen's radial sliders, split into a head group and a tail group, with
 * the bank controls inherited from BankBindings; all are assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Axon head/tail screen.
/// </summary>
public class HeadTailBindings : BankBindings
{
    public RadialSlider gyroGainHead;
    /// <summary>
    /// Only the two gyro gain sliders have a Text next to them; the other sliders have none.
    /// </summary>
    public Text gyroGainHeadText;
    public RadialSlider ratioAileronElevatorHead;
    public RadialSlider bypassHead;
    public RadialSlider agilityHead;
    public RadialSlider decayRateHead;
    public RadialSlider altitudeHoldRangeHead;
    public RadialSlider elevatorFilterHead;
    public RadialSlider gyroGainTail;
    public Text gyroGainTailText;
    public RadialSlider pGainTail;
    public RadialSlider dGainTail;
    public RadialSlider agilityTail;
    public RadialSlider delayTail;
    public RadialSlider revoMixTail;
}
