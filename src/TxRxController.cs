/*
 * Binds the transmitter and receiver settings page to the AxonModel. Init copies the channel
 * assignments, failsafe settings, input signal and dual receiver state from the model into the
 * bound dropdowns, sliders and toggles, and the change handlers write the user's edits back into
 * the model. Each failsafe has two linked controls, a mode dropdown and a value slider, which are
 * kept consistent through the values 127 and -128. The change and dual receiver handlers check
 * SceneInitialized, so controls being filled during Init do not write back. The button handlers
 * pin RenveTorProcess.BD32_ARRAY and pass it to the adapter to bind a Spektrum satellite or to
 * teach in failsafe values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using RenveTor;

public class TxRxController : SceneController
{
    /// <summary>
    /// Found once in Awake. Every handler reads its controls from here.
    /// </summary>
    private TxRxBindings bindings = null;

    /// <summary>
    /// When set in the inspector, OnInputSignalChanged leaves the visibility of the channel
    /// assignment panel alone.
    /// </summary>
    [SerializeField]
    private bool isInSetupWizard = false;

    public override void Awake()
    {
        base.Awake();

        // Uses the first TxRxBindings found in the scene. If there is none, indexing [0] throws.
        bindings = (TxRxBindings)FindObjectsOfType(typeof(TxRxBindings))[0];
        // The Spektrum bind panel starts hidden. OnInputSignalChanged shows it only for
        // SPEKTRUM_SAT.
        bindings.panelBindSpektrum.gameObject.SetActive(false);
    }

    public override void Init()
    {
        // Note: when setting the dropdown values this way the ValueChangedHandler is called also

        this.SceneInitialized = false;
        // SceneInitialized is cleared before any control is touched, so the change handlers fired
        // by the assignments below return without writing to the model.
        if (SingletonComponent<MenuBindings>.instance != null)
        {
            SetActiveMenuButton(SingletonComponent<MenuBindings>.instance.buttonTxRx);
        }

        // With no model, this method leaves SceneInitialized false, so the gated handlers on this
        // page stay inert.
        if (this.axonModel != null)
        {
            if (bindings.channelAileron != null)
            {
                // Each channel dropdown takes the model's channel number directly as its item
                // index.
                bindings.channelAileron.value = this.axonModel.ChannelAileron;
            }
            if (bindings.channelElevator != null)
            {
                bindings.channelElevator.value = this.axonModel.ChannelElevator;
            }
            if (bindings.channelTail != null)
            {
                bindings.channelTail.value = this.axonModel.ChannelTail;
            }
            if (bindings.channelPitch != null)
            {
                bindings.channelPitch.value = this.axonModel.ChannelPitch;
            }
            if (bindings.failSafePitch != null && bindings.panelFailSafePitchValue != null)
            {
                // The mode dropdown is set from the stored value before the slider is. For
                // example, a stored 127 selects item 0 and hides the value panel.
                this.UpdateFailsafeDropdown(bindings.failSafePitch, bindings.panelFailSafePitchValue, this.axonModel.FailSafePitchValue);
            }
            if (bindings.failSafePitchValue != null)
            {
                bindings.failSafePitchValue.Value = this.axonModel.FailSafePitchValue;
            }
            if (bindings.channelThrottle != null)
            {
                bindings.channelThrottle.value = this.axonModel.ChannelThrottle;
            }
            if (bindings.failSafeThrottle != null && bindings.panelFailSafeThrottleValue != null)
            {
                this.UpdateFailsafeDropdown(bindings.failSafeThrottle, bindings.panelFailSafeThrottleValue, this.axonModel.FailSafeThrottleValue);
            }
            if (bindings.failSafeThrottleValue != null)
            {
                bindings.failSafeThrottleValue.Value = this.axonModel.FailSafeThrottleValue;
            }
            if (bindings.channelHeadGyro != null)
            {
                bindings.channelHeadGyro.value = this.axonModel.ChannelHeadGyro;
            }
            if (bindings.channelTailGyro != null)
            {
                bindings.channelTailGyro.value = this.axonModel.ChannelTailGyro;
            }
            if (bindings.channelHorizon != null)
            {
                bindings.channelHorizon.value = this.axonModel.ChannelHorizon;
            }
            if (bindings.failSafeHorizon != null && bindings.panelFailSafeHorizonValue != null)
            {
                this.UpdateFailsafeDropdown(bindings.failSafeHorizon, bindings.panelFailSafeHorizonValue, this.axonModel.FailSafeHorizonValue);
            }
            if (bindings.failSafeHorizonValue != null)
            {
                bindings.failSafeHorizonValue.Value = this.axonModel.FailSafeHorizonValue;
            }
            if (bindings.channelAux != null)
            {
                bindings.channelAux.value = this.axonModel.ChannelAux; 
            }
            if (bindings.failSafeAux != null && bindings.panelFailSafeAuxValue != null)
            {
                this.UpdateFailsafeDropdown(bindings.failSafeAux, bindings.panelFailSafeAuxValue, this.axonModel.FailSafeAuxValue);
            }
            if (bindings.failSafeAuxValue != null)
            {
                bindings.failSafeAuxValue.Value = this.axonModel.FailSafeAuxValue;
            }
            if (bindings.inputSignal != null)
            {
                bindings.inputSignal.value = (int)this.axonModel.InputSignal;
            }

            // dual rx
            if (this.axonModel.IsDualRxOn)
            {
                // Only the toggle that matches the model is switched on. With dual receiver on,
                // the aux channel panel is hidden; otherwise it is shown.
                if (bindings.dualRxOn != null)
                {
                    bindings.dualRxOn.isOn = true;
                    bindings.panelAux.gameObject.SetActive(false);
                }
            }
            else
            {
                if (bindings.dualRxOff != null)
                {
                    bindings.dualRxOff.isOn = true;
                    bindings.panelAux.gameObject.SetActive(true);
                }
            }

            // This must be set before OnInputSignalChanged, which would otherwise return at once.
            // That call applies the panel visibility for the current input signal. For
            // SPEKTRUM_SAT or NONE it also forces dual receiver off, so a model loaded with dual
            // receiver on and input NONE ends up with IsDualRxOn false.
            this.SceneInitialized = true;
            this.OnInputSignalChanged();
        }
    }

    /// <summary>
    /// Stores DSM2 as the bind mode, then pins the shared BD32_ARRAY so the garbage collector
    /// cannot move it while the adapter uses its address.
    /// </summary>
    public unsafe void OnClickButtonBindSpektrumSatDSM2()
    {
        this.axonModel.BindSpektrumSat = AxonModel.AxonBindSpektrumSat.DSM2;
        fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
        {
            this.axonAdapter.BindSpektrumSat(bd32, this.axonModel.BindSpektrumSat);
        }
    }

    /// <summary>
    /// Same as the DSM2 handler, but with DSMX.
    /// </summary>
    public unsafe void OnClickButtonBindSpektrumSatDSMX()
    {
        this.axonModel.BindSpektrumSat = AxonModel.AxonBindSpektrumSat.DSMX;
        fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
        {
            this.axonAdapter.BindSpektrumSat(bd32, this.axonModel.BindSpektrumSat);
        }
    }

    /// <summary>
    /// Asks the adapter to teach in failsafe values, then starts the delayed coroutine that stops
    /// device polling or disconnects.
    /// </summary>
    public unsafe void OnClickButtonGetFailsafeValues()
    {
        fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
        {
            this.axonAdapter.TeachInFailsafeValues(bd32);
        }
        this.StartCoroutine(this.StopDeviceConnectionCheckerThreadDelayed());
    }

    /// <summary>
    /// After one second, sets AppController.ReceivingFailsafeValues. On mobile it waits one more
    /// second and then disconnects, about two seconds in all. On desktop it immediately stops the
    /// device connection checker thread and the RenveTor process thread.
    /// </summary>
    private IEnumerator StopDeviceConnectionCheckerThreadDelayed()
    {
        yield return new WaitForSeconds(1.0f);

        AppController.ReceivingFailsafeValues = true;

        if (SingletonComponent<AppController>.instance.IsMobile)
        {
            // wait some time so that new thread can receive data
            yield return new WaitForSeconds(1.0f);
            SingletonComponent<AppController>.instance.Disconnect(false);
        }
        else
        {
            SingletonComponent<AppController>.instance.StopDeviceConnectionCheckerThread();
            SingletonComponent<AppController>.instance.StopRenveTorProcessThread();
        }

    }

    /// <summary>
    /// Passes the model and the pinned BD32_ARRAY to the adapter's UpdateFailsafeValues.
    /// </summary>
    private unsafe void UpdateFailsafeValues()
    {
        fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
        {
            this.axonAdapter.UpdateFailsafeValues(this.axonModel, bd32);
        }
    }

    /// <summary>
    /// Maps a stored failsafe value to a dropdown item and to the visibility of the value panel.
    /// -128 selects item 1 and 127 selects item 0, both hiding the panel. Any other value, such as
    /// 40, selects item 2 and shows the panel. This is the reverse of
    /// GetFailsafeValueFromDropDownValue.
    /// </summary>
    private void UpdateFailsafeDropdown(Dropdown dropDown, Image panelFailsafe, int selectedValue)
    {
        if (selectedValue == -128)
        {
            dropDown.value = 1;
            panelFailsafe.gameObject.SetActive(false);
        }
        else if (selectedValue == 127)
        {
            dropDown.value = 0;
            panelFailsafe.gameObject.SetActive(false);
        }
        else
        {
            dropDown.value = 2;
            panelFailsafe.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the value slider panel only for the FIX mode.
    /// </summary>
    private void UpdateFailsafeValueVisibility(Image panelSlider, AxonModel.AxonFailSafe failsafe)
    {
        if (failsafe == AxonModel.AxonFailSafe.FIX)
        {
            panelSlider.gameObject.SetActive(true);
        }
        else
        {
            panelSlider.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns a chosen mode into the value to store: NO_PULSE gives 127 and HOLD gives -128. FIX
    /// keeps the current value unless it is one of those two, in which case it becomes 0. For
    /// example, switching from HOLD (-128) to FIX gives 0, while a current 35 stays 35. Any other
    /// mode returns the value unchanged.
    /// </summary>
    private int GetFailsafeValueFromDropDownValue(AxonModel.AxonFailSafe dropDownFailsafeValue, int failSafeValue)
    {
        if (dropDownFailsafeValue == AxonModel.AxonFailSafe.NO_PULSE)
        {
            failSafeValue = 127;
        }
        else if (dropDownFailsafeValue == AxonModel.AxonFailSafe.HOLD)
        {
            failSafeValue = -128;
        }
        else if (dropDownFailsafeValue == AxonModel.AxonFailSafe.FIX)
        {
            if (failSafeValue == 127 || failSafeValue == -128)
            {
                failSafeValue = 0;
            }
        }

        return failSafeValue;
    }

    /// <summary>
    /// Each channel handler stores the dropdown's item index as the channel number, matching how
    /// Init fills the dropdown.
    /// </summary>
    public void OnChannelAileronChanged()
    {
        if (bindings.channelAileron != null && this.SceneInitialized)
        {
            int selectedValue = bindings.channelAileron.value;
            this.axonModel.ChannelAileron = selectedValue;
        }        
    }

    public void OnChannelElevatorChanged()
    {
        if (bindings.channelElevator != null && this.SceneInitialized)
        {
            int selectedValue = bindings.channelElevator.value;
            this.axonModel.ChannelElevator = selectedValue;
        }        
    }

    public void OnChannelTailChanged()
    {
        if (bindings.channelTail != null && this.SceneInitialized)
        {
            int selectedValue = bindings.channelTail.value;
            this.axonModel.ChannelTail = selectedValue;
        }        
    }

    public void OnChannelPitchChanged()
    {
        if (bindings.channelPitch != null && this.SceneInitialized)
        {
            int selectedValue = bindings.channelPitch.value;
            this.axonModel.ChannelPitch = selectedValue;
        }        
    }

    /// <summary>
    /// The dropdown index is cast straight to AxonFailSafe, so the order of items in the dropdown
    /// decides the mode. The derived value goes to both the model and the slider, so the slider
    /// shows 127, -128 or the kept fixed value.
    /// </summary>
    public void OnFailsafePitchChanged()
    {
        if (bindings.failSafePitch != null && bindings.failSafePitchValue != null && this.SceneInitialized)
        {
            int selectedValue = bindings.failSafePitch.value;
            AxonModel.AxonFailSafe failsafeValue = (AxonModel.AxonFailSafe)selectedValue;

            int pitchFailSafeValue = this.axonModel.FailSafePitchValue;
            pitchFailSafeValue = GetFailsafeValueFromDropDownValue(failsafeValue, pitchFailSafeValue);
            this.axonModel.FailSafePitchValue = pitchFailSafeValue;
            bindings.failSafePitchValue.Value = pitchFailSafeValue;
            this.UpdateFailsafeValueVisibility(bindings.panelFailSafePitchValue, failsafeValue);
        }  
    }

    /// <summary>
    /// A slider edit goes to the model and then re-picks the dropdown item. Dragging to 127 or -128
    /// therefore moves the dropdown off the fixed item and hides the slider panel.
    /// </summary>
    public void OnFailsafePitchValueChanged()
    {
        if (bindings.failSafePitch != null && bindings.failSafePitchValue != null && this.SceneInitialized)
        {
            int selectedValue = bindings.failSafePitchValue.Value;
            this.axonModel.FailSafePitchValue = selectedValue;
            this.UpdateFailsafeDropdown(bindings.failSafePitch, bindings.panelFailSafePitchValue, selectedValue);
        }
    }

    public void OnChannelThrottleChanged()
    {
        if (bindings.channelThrottle != null && this.SceneInitialized)
        {
            int selectedValue = bindings.channelThrottle.value;
            this.axonModel.ChannelThrottle = selectedValue;
        }        
    }

    /// <summary>
    /// Same flow as the pitch failsafe handler, applied to throttle.
    /// </summary>
    public void OnFailsafeThrottleChanged()
    {
        if (bindings.failSafeThrottle != null && bindings.panelFailSafeThrottleValue != null && this.SceneInitialized)
        {
            int selectedValue = bindings.failSafeThrottle.value;
            AxonModel.AxonFailSafe failsafeValue = (AxonModel.AxonFailSafe)selectedValue;

            int throttleFailSafeValue = this.axonModel.FailSafeThrottleValue;
            throttleFailSafeValue = GetFailsafeValueFromDropDownValue(failsafeValue, throttleFailSafeValue);
            this.axonModel.FailSafeThrottleValue = throttleFailSafeValue;
            bindings.failSafeThrottleValue.Value = throttleFailSafeValue;
            this.UpdateFailsafeValueVisibility(bindings.panelFailSafeThrottleValue, failsafeValue);
        } 
    }

    public void OnFailsafeThrottleValueChanged()
    {
        if (bindings.failSafeThrottleValue != null && bindings.failSafeThrottle != null && this.SceneInitialized)
        {
            int selectedValue = bindings.failSafeThrottleValue.Value;
            this.axonModel.FailSafeThrottleValue = selectedValue;
            this.UpdateFailsafeDropdown(bindings.failSafeThrottle, bindings.panelFailSafeThrottleValue, selectedValue);
        }
    }

    public void OnChannelHeadGyroChanged()
    {
        if (bindings.channelHeadGyro != null && this.SceneInitialized)
        {
            int selectedValue = bindings.channelHeadGyro.value;
            this.axonModel.ChannelHeadGyro = selectedValue;
        }
    }

    public void OnChannelTailGyroChanged()
    {
        if (bindings.channelTailGyro != null && this.SceneInitialized)
        {
            int selectedValue = bindings.channelTailGyro.value;
            this.axonModel.ChannelTailGyro = selectedValue;
        }
    }

    public void OnChannelHorizonChanged()
    {
        if (bindings.channelHorizon != null && this.SceneInitialized)
        {
            int selectedValue = bindings.channelHorizon.value;
            this.axonModel.ChannelHorizon = selectedValue;
        }
    }

    /// <summary>
    /// Same flow as the pitch failsafe handler, applied to horizon.
    /// </summary>
    public void OnFailsafeHorizonChanged()
    {
        if (bindings.failSafeHorizon != null && bindings.panelFailSafeHorizonValue != null && this.SceneInitialized)
        {
            int selectedValue = bindings.failSafeHorizon.value;
            AxonModel.AxonFailSafe failsafeValue = (AxonModel.AxonFailSafe)selectedValue;
            int horizonFailSafeValue = this.axonModel.FailSafeHorizonValue;
            horizonFailSafeValue = GetFailsafeValueFromDropDownValue(failsafeValue, horizonFailSafeValue);
            this.axonModel.FailSafeHorizonValue = horizonFailSafeValue;
            bindings.failSafeHorizonValue.Value = horizonFailSafeValue;
            this.UpdateFailsafeValueVisibility(bindings.panelFailSafeHorizonValue, failsafeValue);
        }
    }

    public void OnFailsafeHorizonValueChanged()
    {
        if (bindings.failSafeHorizonValue != null && bindings.failSafeHorizon != null && this.SceneInitialized)
        {
            int selectedValue = bindings.failSafeHorizonValue.Value;
            this.axonModel.FailSafeHorizonValue = selectedValue;
            this.UpdateFailsafeDropdown(bindings.failSafeHorizon, bindings.panelFailSafeHorizonValue, selectedValue);
        }
    }

    public void OnChannelAuxChanged()
    {
        if (bindings.channelAux != null && this.SceneInitialized)
        {
            int selectedValue = bindings.channelAux.value;
            this.axonModel.ChannelAux = selectedValue;
        }
    }

    /// <summary>
    /// Turning dual receiver on hides the aux channel panel; turning it off shows the panel again.
    /// </summary>
    public void OnClickDualRxOn()
    {
        if (this.SceneInitialized)
        {
            this.axonModel.IsDualRxOn = true;
            bindings.panelAux.gameObject.SetActive(false);
        }
    }

    public void OnClickDualRxOff()
    {
        if (this.SceneInitialized)
        {
            this.axonModel.IsDualRxOn = false;
            bindings.panelAux.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same flow as the pitch failsafe handler, applied to aux.
    /// </summary>
    public void OnFailsafeAuxChanged()
    {
        if (bindings.failSafeAux != null && bindings.panelFailSafeAuxValue != null && this.SceneInitialized)
        {
            int selectedValue = bindings.failSafeAux.value;
            AxonModel.AxonFailSafe failsafeValue = (AxonModel.AxonFailSafe)selectedValue;
            int auxFailSafeValue = this.axonModel.FailSafeAuxValue;
            auxFailSafeValue = GetFailsafeValueFromDropDownValue(failsafeValue, auxFailSafeValue);
            this.axonModel.FailSafeAuxValue = auxFailSafeValue;
            bindings.failSafeAuxValue.Value = auxFailSafeValue;
            this.UpdateFailsafeValueVisibility(bindings.panelFailSafeAuxValue, failsafeValue);
        }
    }

    public void OnFailsafeAuxValueChanged()
    {
        if (bindings.failSafeAuxValue != null && bindings.failSafeAux != null && this.SceneInitialized)
        {
            int selectedValue = bindings.failSafeAuxValue.Value;
            this.axonModel.FailSafeAuxValue = selectedValue;
            this.UpdateFailsafeDropdown(bindings.failSafeAux, bindings.panelFailSafeAuxValue, selectedValue);
        }
    }

    /// <summary>
    /// Applies the input signal chosen in its dropdown, cast directly to AxonInputSignal, and sets
    /// panel visibility. The dual receiver options appear for any signal except SPEKTRUM_SAT and
    /// NONE; for those two, dual receiver is also forced off. The Spektrum bind panel appears only
    /// for SPEKTRUM_SAT. Outside the setup wizard, the channel assignment panel is hidden only for
    /// NONE.
    /// </summary>
    public void OnInputSignalChanged()
    {
        if (bindings.inputSignal != null && bindings.panelBindSpektrum != null && this.SceneInitialized)
        {
            int selectedValue = bindings.inputSignal.value;
            AxonModel.AxonInputSignal inputSignal = (AxonModel.AxonInputSignal)selectedValue;
            this.axonModel.InputSignal = inputSignal;

            if (inputSignal != AxonModel.AxonInputSignal.SPEKTRUM_SAT && inputSignal != AxonModel.AxonInputSignal.NONE)
            {
                bindings.panelDualRx.gameObject.SetActive(true);
            }
            else
            {
                bindings.panelDualRx.gameObject.SetActive(false);
                // Forcing dual receiver off writes IsDualRxOn false into the model, not just into
                // the toggles.
                ForceDualRxOff();
            }

            if (inputSignal != AxonModel.AxonInputSignal.SPEKTRUM_SAT)
            {
                bindings.panelBindSpektrum.gameObject.SetActive(false);
            }
            else
            {
                bindings.panelBindSpektrum.gameObject.SetActive(true);
            }

            if (!isInSetupWizard)
            {
                if (inputSignal == AxonModel.AxonInputSignal.NONE)
                {
                    bindings.panelChannelAssigment.gameObject.SetActive(false);
                }
                else
                {
                    bindings.panelChannelAssigment.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Sets both toggles to show off, then runs the off handler. That handler clears IsDualRxOn and
    /// shows the aux panel only while SceneInitialized is true.
    /// </summary>
    private void ForceDualRxOff()
    {
        bindings.dualRxOn.isOn = false;
        bindings.dualRxOff.isOn = true;
        OnClickDualRxOff();
    }
}
