using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Cortex main menu.
/// </summary>
public class CortexMenuBindings : SingletonComponent<CortexMenuBindings>
{
    public Button[] allNavButtons;
    public Button buttonDashboard;
    public Button buttonChannelAssignment;
    public Button buttonChannelSelection;
    public Button buttonAileronElevatorPitch;
    public Button buttonDiagnosis;
}
