using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Axon main menu.
/// </summary>
public class MenuBindings : SingletonComponent<MenuBindings>
{
    public Button[] allNavButtons;
    public Button buttonDashboard;
    public Button buttonTxRx;
    public Button buttonSwash;
    public Button buttonHeadTail;
    public Button buttonGovernor;
    public Button buttonHorizon;
    public Button buttonDiagnosis;
    public Button buttonVibrationAnalysis;
}
