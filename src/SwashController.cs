/*
 * A Unity scene controller that keeps swashplate and servo setup in step between UI controls and
 * `axonModel`. `Awake` finds the scene's `SwashBindings` and hides the servo panels and swash
 * image. `Init` puts the adapter into the no-clip setup state, copies model values into the
 * controls and then sets `SceneInitialized`. The UI handlers write back to the model only once
 * that flag is set, so they ignore anything raised while `Init` is filling controls in.
 * `OnSwashTypeChanged` picks the sprite, image size, visible panels and panel positions for each
 * swash type, and `Terminate` switches the adapter to the zero setup state.
 */
using RenveTor;
using UnityEngine;

public class SwashController : SceneController
{
    /// <summary>
    /// Set once in `Awake`, and read by every other method without a null check on the bindings
    /// object itself.
    /// </summary>
    private SwashBindings bindings;

    public override void Awake()
    {
        base.Awake();
        // Takes the first `SwashBindings` found; if the scene has none, indexing the empty array
        // throws and `Awake` stops here.
        this.bindings = (SwashBindings) Object.FindObjectsOfType(typeof (SwashBindings))[0];
        // Until a swash type is applied, all four servo panels and the swash image start hidden.
        this.SetPanelServoReversedVisible(false);
    }

    /// <summary>
    /// Drives all four panels and the swash image with one flag; only `Awake` calls it, with
    /// `false`.
    /// </summary>
    private void SetPanelServoReversedVisible(bool visible)
    {
        this.ToggleServoPanels(visible, visible, visible, visible);
        this.bindings.imageSwash.gameObject.SetActive(visible);
    }

    public override void Init()
    {
        // Cleared first so that handlers triggered while controls are being assigned below return
        // without writing back into the model.
        this.SceneInitialized = false;
        if (SingletonComponent<MenuBindings>.instance != null)
            this.SetActiveMenuButton(SingletonComponent<MenuBindings>.instance.buttonSwash);
        // Runs before the model check, so the adapter enters the no-clip setup state even when
        // `axonModel` is null.
        this.SetSetupStateNoClip();
        // With no model the method leaves `SceneInitialized` false, so every guarded handler stays
        // inert for this scene.
        if (this.axonModel == null)
            return;
        if (this.bindings.swashType != null)
        {
            // The enum value is used directly as the dropdown index, and `OnSwashTypeChanged` is
            // called explicitly to apply the matching layout; it also writes the same type back to
            // the model.
            this.bindings.swashType.value = (int) this.axonModel.SwashType;
            this.OnSwashTypeChanged();
        }
        // Each reversal flag selects one of a pair of toggles; only the toggle matching the model
        // is switched on, its partner is not touched here, and a missing toggle is skipped.
        if (this.axonModel.IsServoHead3Reversed)
        {
            if (this.bindings.servo3Reversed != null)
                this.bindings.servo3Reversed.isOn = true;
        }
        else if (this.bindings.servo3Norm != null)
            this.bindings.servo3Norm.isOn = true;
        if (this.axonModel.IsServoHead1Reversed)
        {
            if (this.bindings.servo1Reversed != null)
                this.bindings.servo1Reversed.isOn = true;
        }
        else if (this.bindings.servo1Norm != null)
            this.bindings.servo1Norm.isOn = true;
        if (this.axonModel.IsServoHead2Reversed)
        {
            if (this.bindings.servo2Reversed != null)
                this.bindings.servo2Reversed.isOn = true;
        }
        else if (this.bindings.servo2Norm != null)
            this.bindings.servo2Norm.isOn = true;
        if (this.axonModel.IsServoHead4Reversed)
        {
            if (this.bindings.servo4Reversed != null)
                this.bindings.servo4Reversed.isOn = true;
        }
        else if (this.bindings.servo4Norm != null)
            this.bindings.servo4Norm.isOn = true;
        if (this.axonModel.IsServoTailReversed)
        {
            if (this.bindings.servoTailReversed != null)
                this.bindings.servoTailReversed.isOn = true;
        }
        else if (this.bindings.servoTailNorm != null)
            this.bindings.servoTailNorm.isOn = true;
        if (this.axonModel.IsDirectionAileronReversed)
        {
            if (this.bindings.directionAileronReversed != null)
                this.bindings.directionAileronReversed.isOn = true;
        }
        else if (this.bindings.directionAileronNorm != null)
            this.bindings.directionAileronNorm.isOn = true;
        if (this.axonModel.IsDirectionElevatorReversed)
        {
            if (this.bindings.directionElevatorReversed != null)
                this.bindings.directionElevatorReversed.isOn = true;
        }
        else if (this.bindings.directionElevatorNorm != null)
            this.bindings.directionElevatorNorm.isOn = true;
        // Each numeric control is filled only if bound; unbound ones are skipped and their model
        // values are left untouched.
        if (this.bindings.swashRotation != null)
            this.bindings.swashRotation.Value = this.axonModel.SwashRotation;
        if (this.bindings.servoTravelAileron != null)
            this.bindings.servoTravelAileron.Value = this.axonModel.ServoTravelAileron;
        if (this.bindings.servoTravelElevator != null)
            this.bindings.servoTravelElevator.Value = this.axonModel.ServoTravelElevator;
        if (this.bindings.servoTravelPitch != null)
            this.bindings.servoTravelPitch.Value = this.axonModel.ServoTravelPitch;
        if (this.bindings.pitchOffset != null)
            this.bindings.pitchOffset.Value = this.axonModel.PitchOffset;
        // Left tail travel maps to `TailTravelNeg` and right tail travel to `TailTravelPos`; the
        // handlers below use the same pairing.
        if (this.bindings.servoTailTravelLeft != null)
            this.bindings.servoTailTravelLeft.Value = this.axonModel.TailTravelNeg;
        if (this.bindings.servoTailTravelRight != null)
            this.bindings.servoTailTravelRight.Value = this.axonModel.TailTravelPos;
        // From here on, UI handlers write user changes into `axonModel`.
        this.SceneInitialized = true;
    }

    /// <summary>
    /// Leaves `SceneInitialized` as it is; it only moves the adapter to the zero setup state.
    /// </summary>
    public void Terminate() => this.SetSetupStateZero();

    private unsafe void SetSetupStateNoClip()
    {
        // `fixed` pins the static `BD32_ARRAY` field so the pointer handed to the native call
        // stays valid for the call's duration.
        fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
            this.axonAdapter.SetSetupStateNoClip(bd32);
    }

    private unsafe void SetSetupStateZero()
    {
        // Same pinning pattern as the no-clip variant, only the adapter call differs.
        fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
            this.axonAdapter.SetSetupStateZero(bd32);
    }

    private void ToggleServoPanels(bool showServo1, bool showServo2, bool showServo3, bool showServo4)
    {
        // Each panel is checked for null, so a layout missing a servo panel can still be toggled.
        if (this.bindings.panelServo1 != null)
            this.bindings.panelServo1.gameObject.SetActive(showServo1);
        if (this.bindings.panelServo2 != null)
            this.bindings.panelServo2.gameObject.SetActive(showServo2);
        if (this.bindings.panelServo3 != null)
            this.bindings.panelServo3.gameObject.SetActive(showServo3);
        if (this.bindings.panelServo4 == null)
            return;
        this.bindings.panelServo4.gameObject.SetActive(showServo4);
    }

    /// <summary>
    /// Unlike the other handlers, this one has no `SceneInitialized` guard and no null check on
    /// `swashType`, and it writes the selected type to the model immediately.
    /// </summary>
    public void OnSwashTypeChanged()
    {
        AxonModel.AxonSwashType axonSwashType = (AxonModel.AxonSwashType) this.bindings.swashType.value;
        this.axonModel.SwashType = axonSwashType;
        // The image is shown before the switch; a value matching no case leaves the previous
        // sprite, size, panel visibility and positions in place.
        this.bindings.imageSwash.gameObject.SetActive(true);
        switch (axonSwashType)
        {
            case AxonModel.AxonSwashType.H1:
                this.bindings.imageSwash.sprite = this.bindings.spriteSwashH1;
                // The H1 image is 120 by 44, shorter than the 120 by 120 used for the three- and
                // four-servo types.
                this.bindings.imageSwash.rectTransform.sizeDelta = new Vector2(120f, 44f);
                // Three-servo types (H1, H3_120, H3_140) hide panel 4; only H3_H4, H4 and TANDEM
                // show it.
                this.ToggleServoPanels(true, true, true, false);
                // Panels are positioned without null checks, unlike in `ToggleServoPanels`, so a
                // missing panel throws here.
                this.bindings.panelServo1.rectTransform.anchoredPosition = SwashController.SERVO1_POS_H1;
                this.bindings.panelServo2.rectTransform.anchoredPosition = SwashController.SERVO2_POS_H1;
                this.bindings.panelServo3.rectTransform.anchoredPosition = SwashController.SERVO3_POS_H1;
                break;
            case AxonModel.AxonSwashType.H3_120:
                this.bindings.imageSwash.sprite = this.bindings.spriteSwashH3_120;
                this.bindings.imageSwash.rectTransform.sizeDelta = new Vector2(120f, 120f);
                this.ToggleServoPanels(true, true, true, false);
                this.bindings.panelServo1.rectTransform.anchoredPosition = SwashController.SERVO1_POS_H3_120;
                this.bindings.panelServo2.rectTransform.anchoredPosition = SwashController.SERVO2_POS_H3_120;
                this.bindings.panelServo3.rectTransform.anchoredPosition = SwashController.SERVO3_POS_H3_120;
                break;
            case AxonModel.AxonSwashType.H3_140:
                this.bindings.imageSwash.sprite = this.bindings.spriteSwashH3_140;
                // H3_140 differs from H3_120 only in servo 1 and 2 positions, (40, -120) and (244,
                // -120) instead of (30, -130) and (254, -130).
                this.bindings.imageSwash.rectTransform.sizeDelta = new Vector2(120f, 120f);
                this.ToggleServoPanels(true, true, true, false);
                this.bindings.panelServo1.rectTransform.anchoredPosition = SwashController.SERVO1_POS_H3_140;
                this.bindings.panelServo2.rectTransform.anchoredPosition = SwashController.SERVO2_POS_H3_140;
                this.bindings.panelServo3.rectTransform.anchoredPosition = SwashController.SERVO3_POS_H3_140;
                break;
            case AxonModel.AxonSwashType.H3_H4:
                this.bindings.imageSwash.sprite = this.bindings.spriteSwashH3_H4;
                this.bindings.imageSwash.rectTransform.sizeDelta = new Vector2(120f, 120f);
                this.ToggleServoPanels(true, true, true, true);
                this.bindings.panelServo1.rectTransform.anchoredPosition = SwashController.SERVO1_POS_H3_H4;
                this.bindings.panelServo2.rectTransform.anchoredPosition = SwashController.SERVO2_POS_H3_H4;
                this.bindings.panelServo3.rectTransform.anchoredPosition = SwashController.SERVO3_POS_H3_H4;
                this.bindings.panelServo4.rectTransform.anchoredPosition = SwashController.SERVO4_POS_H3_H4;
                break;
            case AxonModel.AxonSwashType.H4:
                this.bindings.imageSwash.sprite = this.bindings.spriteSwashH4;
                this.bindings.imageSwash.rectTransform.sizeDelta = new Vector2(120f, 120f);
                this.ToggleServoPanels(true, true, true, true);
                this.bindings.panelServo1.rectTransform.anchoredPosition = SwashController.SERVO1_POS_H4;
                this.bindings.panelServo2.rectTransform.anchoredPosition = SwashController.SERVO2_POS_H4;
                this.bindings.panelServo3.rectTransform.anchoredPosition = SwashController.SERVO3_POS_H4;
                this.bindings.panelServo4.rectTransform.anchoredPosition = SwashController.SERVO4_POS_H4;
                break;
            case AxonModel.AxonSwashType.TANDEM:
                this.bindings.imageSwash.sprite = this.bindings.spriteSwashTandem;
                // Tandem doubles the image height to 240 while keeping four panels, using the same
                // coordinates as H4.
                this.bindings.imageSwash.rectTransform.sizeDelta = new Vector2(120f, 240f);
                this.ToggleServoPanels(true, true, true, true);
                this.bindings.panelServo1.rectTransform.anchoredPosition = SwashController.SERVO1_POS_TANDEM;
                this.bindings.panelServo2.rectTransform.anchoredPosition = SwashController.SERVO2_POS_TANDEM;
                this.bindings.panelServo3.rectTransform.anchoredPosition = SwashController.SERVO3_POS_TANDEM;
                this.bindings.panelServo4.rectTransform.anchoredPosition = SwashController.SERVO4_POS_TANDEM;
                break;
        }
        // Only H1 labels the three servo panels, with translated names converted to upper case;
        // every other type clears those labels.
        if (axonSwashType == AxonModel.AxonSwashType.H1)
        {
            this.bindings.textServo1.text = Loca.Translate("BD__servo.aileron").ToUpper();
            this.bindings.textServo2.text = Loca.Translate("BD__servo.elevator").ToUpper();
            this.bindings.textServo3.text = Loca.Translate("BD__servo.pitch").ToUpper();
        }
        else
        {
            this.bindings.textServo1.text = string.Empty;
            this.bindings.textServo2.text = string.Empty;
            this.bindings.textServo3.text = string.Empty;
        }
    }

    /// <summary>
    /// Each reversal handler sets one model flag to a fixed value, and does nothing before `Init`
    /// has finished with a model present.
    /// </summary>
    public void OnClickServo3Norm()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsServoHead3Reversed = false;
    }

    public void OnClickServo3Reversed()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsServoHead3Reversed = true;
    }

    public void OnClickServo1Norm()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsServoHead1Reversed = false;
    }

    public void OnClickServo1Reversed()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsServoHead1Reversed = true;
    }

    public void OnClickServo2Norm()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsServoHead2Reversed = false;
    }

    public void OnClickServo2Reversed()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsServoHead2Reversed = true;
    }

    public void OnClickServo4Norm()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsServoHead4Reversed = false;
    }

    public void OnClickServo4Reversed()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsServoHead4Reversed = true;
    }

    public void OnClickServoTailNorm()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsServoTailReversed = false;
    }

    public void OnClickServoTailReversed()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsServoTailReversed = true;
    }

    /// <summary>
    /// Value handlers also require their control to be bound, then copy the control's current
    /// `Value` straight into the model.
    /// </summary>
    public void OnSwashRotationValueChanged()
    {
        if (this.bindings.swashRotation == null || !this.SceneInitialized)
            return;
        this.axonModel.SwashRotation = this.bindings.swashRotation.Value;
    }

    public void OnClickDirectionAileronNorm()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsDirectionAileronReversed = false;
    }

    public void OnClickDirectionAileronReversed()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsDirectionAileronReversed = true;
    }

    public void OnClickDirectionElevatorNorm()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsDirectionElevatorReversed = false;
    }

    public void OnClickDirectionElevatorReversed()
    {
        if (!this.SceneInitialized)
            return;
        this.axonModel.IsDirectionElevatorReversed = true;
    }

    /// <summary>
    /// Aileron travel is stored as given; no range is enforced here.
    /// </summary>
    public void OnServoTravelAileronValueChanged()
    {
        if (this.bindings.servoTravelAileron == null || !this.SceneInitialized)
            return;
        this.axonModel.ServoTravelAileron = this.bindings.servoTravelAileron.Value;
    }

    public void OnServoTravelElevatorValueChanged()
    {
        if (this.bindings.servoTravelElevator == null || !this.SceneInitialized)
            return;
        this.axonModel.ServoTravelElevator = this.bindings.servoTravelElevator.Value;
    }

    public void OnServoTravelPitchValueChanged()
    {
        if (this.bindings.servoTravelPitch == null || !this.SceneInitialized)
            return;
        this.axonModel.ServoTravelPitch = this.bindings.servoTravelPitch.Value;
    }

    /// <summary>
    /// Pitch offset follows the same copy-on-change rule as the travel values.
    /// </summary>
    public void OnPitchOffsetValueChanged()
    {
        if (this.bindings.pitchOffset == null || !this.SceneInitialized)
            return;
        this.axonModel.PitchOffset = this.bindings.pitchOffset.Value;
    }

    public void OnServoTailTravelLeftValueChanged()
    {
        if (this.bindings.servoTailTravelLeft == null || !this.SceneInitialized)
            return;
        this.axonModel.TailTravelNeg = this.bindings.servoTailTravelLeft.Value;
    }

    public void OnServoTailTravelRightValueChanged()
    {
        if (this.bindings.servoTailTravelRight == null || !this.SceneInitialized)
            return;
        this.axonModel.TailTravelPos = this.bindings.servoTailTravelRight.Value;
    }

    /// <summary>
    /// Panel anchor positions per swash type; the z component is dropped when a `Vector3` is
    /// assigned to the 2D `anchoredPosition`, so only x and y matter.
    /// </summary>
    private static Vector3 SERVO1_POS_H1 = new Vector3(30f, -130f, 0f);
    private static Vector3 SERVO2_POS_H1 = new Vector3(144f, -130f, 0f);
    private static Vector3 SERVO3_POS_H1 = new Vector3(254f, -130f, 0f);
    private static Vector3 SERVO1_POS_H3_120 = new Vector3(30f, -130f, 0f);
    private static Vector3 SERVO2_POS_H3_120 = new Vector3(254f, -130f, 0f);
    private static Vector3 SERVO3_POS_H3_120 = new Vector3(144f, -370f, 0f);
    private static Vector3 SERVO1_POS_H3_140 = new Vector3(40f, -120f, 0f);
    private static Vector3 SERVO2_POS_H3_140 = new Vector3(244f, -120f, 0f);
    private static Vector3 SERVO3_POS_H3_140 = new Vector3(144f, -370f, 0f);
    /// <summary>
    /// In H3_H4, servo 4 sits at the top (y = -110) and servos 1–3 sit lower, reflecting the
    /// four-panel arrangement for that type.
    /// </summary>
    private static Vector3 SERVO1_POS_H3_H4 = new Vector3(27f, -236f, 0f);
    private static Vector3 SERVO2_POS_H3_H4 = new Vector3(260f, -236f, 0f);
    private static Vector3 SERVO3_POS_H3_H4 = new Vector3(144f, -375f, 0f);
    private static Vector3 SERVO4_POS_H3_H4 = new Vector3(141f, -110f, 0f);
    private static Vector3 SERVO1_POS_H4 = new Vector3(27f, -112f, 0f);
    private static Vector3 SERVO2_POS_H4 = new Vector3(255f, -355f, 0f);
    private static Vector3 SERVO3_POS_H4 = new Vector3(35f, -355f, 0f);
    private static Vector3 SERVO4_POS_H4 = new Vector3(255f, -112f, 0f);
    /// <summary>
    /// TANDEM copies the H4 coordinates exactly, so changing one table does not change the other.
    /// </summary>
    private static Vector3 SERVO1_POS_TANDEM = new Vector3(27f, -112f, 0f);
    private static Vector3 SERVO2_POS_TANDEM = new Vector3(255f, -355f, 0f);
    private static Vector3 SERVO3_POS_TANDEM = new Vector3(35f, -355f, 0f);
    private static Vector3 SERVO4_POS_TANDEM = new Vector3(255f, -112f, 0f);
}
