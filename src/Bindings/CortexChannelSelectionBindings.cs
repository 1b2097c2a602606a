using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Cortex channel selection screen, 16 channels each.
/// </summary>
public class CortexChannelSelectionBindings : BankBindings
{
    public Toggle[] channelToggles;
    public Text[] channelLabels;
    public Slider[] channelGainSliders;
}
