using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Axon vibration analysis screen.
/// </summary>
public class VibrationAnalysisBindings : MonoBehaviour
{
    public Image imageHeliHead;
    public Image imageHeliMotor;
    public Image imageHeliTail;
}
