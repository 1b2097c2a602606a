/*
 * Shows the Cortex channel assignment page. Awake finds the scene's bindings, and Init copies
 * channel numbers, servo type and signal names from cortexModel into them and decides which panels
 * are visible. Button and dropdown handlers write the user's choices back into the model. Spektrum
 * satellite binding passes a pinned pointer to the shared RenveTorProcess.BD32_ARRAY through
 * cortexAdapter, reloads both signals into the model and redraws their labels. Init relies on
 * Awake having filled bindings, and it changes nothing while cortexModel is null.
 */
using RenveTor;
using System;
using UnityEngine;

public class CortexChannelAssignmentController : SceneController
{
	public override void Awake()
	{
		base.Awake();
		// Takes the first bindings object in the scene; the scene must contain one, or indexing
		// the empty array throws.
		this.bindings = (UnityEngine.Object.FindObjectsOfType(typeof(CortexChannelAssignmentBindings))[0] as CortexChannelAssignmentBindings);
	}

	public override void Init()
	{
		base.SetActiveMenuButton(SingletonComponent<CortexMenuBindings>.instance.buttonChannelAssignment);
		// Without a model every field keeps whatever it showed before, and both panels keep their
		// current visibility.
		if (this.cortexModel != null)
		{
			this.bindings.channelA.text = this.cortexModel.ChannelA.ToString();
			this.bindings.channelB.text = this.cortexModel.ChannelB.ToString();
			this.bindings.channelC.text = this.cortexModel.ChannelC.ToString();
			this.bindings.channelD.text = this.cortexModel.ChannelD.ToString();
			this.bindings.channelE.text = this.cortexModel.ChannelE.ToString();
			this.bindings.channelF.text = this.cortexModel.ChannelF.ToString();
			this.bindings.channelA7.text = this.cortexModel.ChannelA7.ToString();
			this.bindings.channelThrottle.text = this.cortexModel.ChannelThrottle.ToString();
			this.bindings.channelOutput2.text = this.cortexModel.ChannelOutput2.ToString();
			this.bindings.channelGyro.text = this.cortexModel.ChannelGyro.ToString();
			// The dropdown index is the enum's integer value, so the option order must match
			// CortexServoType; OnServoTypeChanged casts back the same way.
			this.bindings.servoType.value = (int)this.cortexModel.ServoType;
			// Both labels are drawn before the visibility checks below, which read the same model
			// signals.
			this.ShowInputSignal();
			this.ShowOutputSignal();
			// The servo type choice only makes sense for single-channel PWM output, so the panel
			// is hidden for every other output signal.
			if (this.cortexModel.OutputSignal == CortexModel.CortexOutputSignal.PWM_SINGLE_CHANNEL)
			{
				this.bindings.panelServoType.gameObject.SetActive(true);
			}
			else
			{
				this.bindings.panelServoType.gameObject.SetActive(false);
			}
			// Only the toggle that matches the model is switched on. Each is null-checked, so a
			// scene without these toggles still initializes.
			if (this.cortexModel.IsDualRxOn)
			{
				if (this.bindings.dualRxOn != null)
				{
					this.bindings.dualRxOn.isOn = true;
				}
			}
			else if (this.bindings.dualRxOff != null)
			{
				this.bindings.dualRxOff.isOn = true;
			}
			// The dual receiver panel appears only for single-channel PWM output combined with an
			// input other than the five listed. For example, FUTABA_S_BUS input shows it, while
			// SPEKTRUM_SAT input hides it.
			if (this.cortexModel.OutputSignal == CortexModel.CortexOutputSignal.PWM_SINGLE_CHANNEL && this.cortexModel.InputSignal != CortexModel.CortexInputSignal.PWM_SINGLE_CHANNEL && this.cortexModel.InputSignal != CortexModel.CortexInputSignal.SPEKTRUM_SAT && this.cortexModel.InputSignal != CortexModel.CortexInputSignal.JR_X_BUS_B && this.cortexModel.InputSignal != CortexModel.CortexInputSignal.JR_DMSS && this.cortexModel.InputSignal != CortexModel.CortexInputSignal.HITEC_S_BUS)
			{
				this.bindings.panelDualRx.gameObject.SetActive(true);
			}
			else
			{
				this.bindings.panelDualRx.gameObject.SetActive(false);
			}
		}
	}

	private void ShowOutputSignal()
	{
		CortexModel.CortexOutputSignal outputSignal = this.cortexModel.OutputSignal;
		string text = string.Empty;
		// An OutputSignalValue of 2 or 3 adds a "2x " prefix in front of the signal name.
		if (this.cortexModel.OutputSignalValue == 2 || this.cortexModel.OutputSignalValue == 3)
		{
			text = "2x ";
		}
		// Each case appends a translated name in upper case. A value with no case leaves only the
		// prefix, or an empty label.
		switch (outputSignal)
		{
		case CortexModel.CortexOutputSignal.PWM_SINGLE_CHANNEL:
			text += Loca.Translate("Cortex__signal.option.singleChannels").ToUpper();
			break;
		case CortexModel.CortexOutputSignal.FUTABA_S_BUS:
			text += Loca.Translate("Cortex__signal.option.futaba").ToUpper();
			break;
		case CortexModel.CortexOutputSignal.JETI_EX:
			text += Loca.Translate("Cortex__signal.option.jeti").ToUpper();
			break;
		case CortexModel.CortexOutputSignal.GRAUPNER_SUM_D:
			text += Loca.Translate("Cortex__signal.option.graupner").ToUpper();
			break;
		case CortexModel.CortexOutputSignal.JR_X_BUS_A:
			text += Loca.Translate("Cortex__signal.option.xBusA").ToUpper();
			break;
		case CortexModel.CortexOutputSignal.JR_X_BUS_B:
			text += Loca.Translate("Cortex__signal.option.xBusB").ToUpper();
			break;
		case CortexModel.CortexOutputSignal.JR_DMSS:
			text += Loca.Translate("Cortex__signal.option.Dmss").ToUpper();
			break;
		case CortexModel.CortexOutputSignal.HITEC_S_BUS:
			text += Loca.Translate("Cortex__signal.option.hitec").ToUpper();
			break;
		case CortexModel.CortexOutputSignal.PPM_SUM:
			text += Loca.Translate("Cortex__signal.option.ppm").ToUpper();
			break;
		case CortexModel.CortexOutputSignal.SRXL:
			text += Loca.Translate("Cortex__signal.option.srxl").ToUpper();
			break;
		case CortexModel.CortexOutputSignal.SPEKTRUM_SAT:
			text += Loca.Translate("Cortex__signal.option.spektrumsat").ToUpper();
			break;
		case CortexModel.CortexOutputSignal.NO_SIGNAL:
			text += Loca.Translate("Cortex__signal.option.noSignal").ToUpper();
			break;
		}
		this.bindings.outputSignal.text = text;
	}

	private void ShowInputSignal()
	{
		CortexModel.CortexInputSignal inputSignal = this.cortexModel.InputSignal;
		string text = string.Empty;
		// As in ShowOutputSignal, the "2x " prefix depends on OutputSignalValue being 2 or 3, not
		// on an input value.
		if (this.cortexModel.OutputSignalValue == 2 || this.cortexModel.OutputSignalValue == 3)
		{
			text = "2x ";
		}
		// Single-channel PWM input uses the "cableloom" text key rather than the output's
		// "singleChannels" key. Values not listed leave the label as the prefix alone or empty.
		switch (inputSignal)
		{
		case CortexModel.CortexInputSignal.PWM_SINGLE_CHANNEL:
			text += Loca.Translate("Cortex__signal.option.cableloom").ToUpper();
			break;
		case CortexModel.CortexInputSignal.FUTABA_S_BUS:
			text += Loca.Translate("Cortex__signal.option.futaba").ToUpper();
			break;
		case CortexModel.CortexInputSignal.JETI_EX:
			text += Loca.Translate("Cortex__signal.option.jeti").ToUpper();
			break;
		case CortexModel.CortexInputSignal.GRAUPNER_SUM_D:
			text += Loca.Translate("Cortex__signal.option.graupner").ToUpper();
			break;
		case CortexModel.CortexInputSignal.JR_X_BUS_A:
			text += Loca.Translate("Cortex__signal.option.xBusA").ToUpper();
			break;
		case CortexModel.CortexInputSignal.JR_X_BUS_B:
			text += Loca.Translate("Cortex__signal.option.xBusB").ToUpper();
			break;
		case CortexModel.CortexInputSignal.JR_DMSS:
			text += Loca.Translate("Cortex__signal.option.Dmss").ToUpper();
			break;
		case CortexModel.CortexInputSignal.HITEC_S_BUS:
			text += Loca.Translate("Cortex__signal.option.hitec").ToUpper();
			break;
		case CortexModel.CortexInputSignal.PPM_SUM:
			text += Loca.Translate("Cortex__signal.option.ppm").ToUpper();
			break;
		case CortexModel.CortexInputSignal.SRXL:
			text += Loca.Translate("Cortex__signal.option.srxl").ToUpper();
			break;
		case CortexModel.CortexInputSignal.SPEKTRUM_SAT:
			text += Loca.Translate("Cortex__signal.option.spektrumsat").ToUpper();
			break;
		}
		this.bindings.inputSignal.text = text;
	}

	public void OnClickButtonBindSpektrumSatDSM2()
	{
		// The mode must be stored in the model before binding, because BindSpektrumSat passes
		// cortexModel.BindSpektrumSat to the adapter.
		this.cortexModel.BindSpektrumSat = CortexModel.CortexBindSpektrumSat.DSM2;
		this.BindSpektrumSat();
	}

	public void OnClickButtonBindSpektrumSatDSMX()
	{
		this.cortexModel.BindSpektrumSat = CortexModel.CortexBindSpektrumSat.DSMX;
		this.BindSpektrumSat();
	}

	public void OnClickDualRxOn()
	{
		// Only the model changes; the toggles already reflect the click that raised this call.
		this.cortexModel.IsDualRxOn = true;
	}

	public void OnClickDualRxOff()
	{
		this.cortexModel.IsDualRxOn = false;
	}

	/// <summary>
	/// The fixed block pins BD32_ARRAY so the pointer stays valid during the adapter calls; it must
	/// not be kept after the block. The steps run in order: write the Spektrum input setting, bind
	/// in the chosen mode, then read input and output signals back into the model. The labels are
	/// redrawn last, so they show the state after binding.
	/// </summary>
	private unsafe void BindSpektrumSat()
	{
		fixed (RenveTor.NativeMethods.bd32_t* bd32 = &RenveTor.RenveTorProcess.BD32_ARRAY)
		{
			this.cortexAdapter.WriteInputSignalSpektrumSat(this.cortexModel, bd32);
			this.cortexAdapter.BindSpektrumSat(bd32, this.cortexModel.BindSpektrumSat);
			this.cortexAdapter.UpdateInputSignalFromBDProcess(this.cortexModel, bd32);
			this.cortexAdapter.UpdateOutputSignalFromBDProcess(this.cortexModel, bd32);
		}
		this.ShowInputSignal();
		this.ShowOutputSignal();
	}

	public void OnServoTypeChanged()
	{
		// The dropdown index is cast straight to CortexServoType, so any index value becomes that
		// enum value.
		int value = this.bindings.servoType.value;
		CortexModel.CortexServoType servoType = (CortexModel.CortexServoType)value;
		this.cortexModel.ServoType = servoType;
	}

	/// <summary>
	/// Sets both toggles explicitly and then the model. Neither toggle is null-checked here, so
	/// both must exist.
	/// </summary>
	private void ForceDualRxOff()
	{
		this.bindings.dualRxOn.isOn = false;
		this.bindings.dualRxOff.isOn = true;
		this.OnClickDualRxOff();
	}

	/// <summary>
	/// Filled in Awake and used by every other method here.
	/// </summary>
	private CortexChannelAssignmentBindings bindings;
}
