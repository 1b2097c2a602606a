using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Axon horizon screen.
/// </summary>
public class HorizonBindings : MonoBehaviour
{
    public Dropdown horizonOptions;
    public RadialSlider rescueClimbRate;
    public Image panelRescueClimbRate;
}
