/*
 * Holds the Axon swash screen's Inspector-assigned controls. These are a swash-type dropdown with
 * its image and sprites, servo panels and texts, Norm/Reversed toggle pairs, and the travel,
 * rotation and offset sliders.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the Axon swash screen.
/// </summary>
public class SwashBindings : MonoBehaviour
{
    public Dropdown swashType;
    public Image imageSwash;
    /// <summary>
    /// Six sprites, named after the six AxonSwashType members from H1 to TANDEM.
    /// </summary>
    public Sprite spriteSwashH1;
    public Sprite spriteSwashH3_120;
    public Sprite spriteSwashH3_140;
    public Sprite spriteSwashH3_H4;
    public Sprite spriteSwashH4;
    public Sprite spriteSwashTandem;
    public Image panelServo1;
    public Image panelServo2;
    public Image panelServo3;
    public Image panelServo4;
    public Text textServo1;
    public Text textServo2;
    public Text textServo3;
    /// <summary>
    /// Toggles come in Norm/Reversed pairs, seven in all: four head servos, the tail servo, and the
    /// aileron and elevator directions. This matches AxonModel's seven reversal flags.
    /// </summary>
    public Toggle servo1Norm;
    public Toggle servo1Reversed;
    public Toggle servo2Norm;
    public Toggle servo2Reversed;
    public Toggle servo3Norm;
    public Toggle servo3Reversed;
    public Toggle servo4Norm;
    public Toggle servo4Reversed;
    public Toggle servoTailNorm;
    public Toggle servoTailReversed;
    public Toggle directionAileronNorm;
    public Toggle directionAileronReversed;
    public Toggle directionElevatorNorm;
    public Toggle directionElevatorReversed;
    public RadialSlider swashRotation;
    public RadialSlider servoTravelAileron;
    public RadialSlider servoTravelElevator;
    public RadialSlider servoTravelPitch;
    public RadialSlider pitchOffset;
    /// <summary>
    /// Tail travel has one slider for the left side and one for the right.
    /// </summary>
    public RadialSlider servoTailTravelLeft;
    public RadialSlider servoTailTravelRight;
}
