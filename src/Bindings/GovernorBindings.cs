/*
 * Holds the Axon governor screen's Inspector-assigned controls, on top of the bank controls
 * inherited from BankBindings.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Axon governor screen.
/// </summary>
public class GovernorBindings : BankBindings
{
    public Dropdown governorMode;
    public RadialSlider governorDelay;
    public RadialSlider channelGasStop;
    /// <summary>
    /// Each gas slider has a Text beside it.
    /// </summary>
    public Text textChannelGasStop;
    public RadialSlider channelGasMax;
    public Text textChannelGasMax;
    public RadialSlider governorRampup;
    public RadialSlider proportionalHardness;
    /// <summary>
    /// Image panels that group the controls.
    /// </summary>
    public Image panelControl;
    public Image panelCopyBank;
    public Image panelHardness;
}
