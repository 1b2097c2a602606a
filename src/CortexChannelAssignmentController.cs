using RenveTor;
using System;
using UnityEngine;

// Token: 0x02000325 RID: 805
public class CortexChannelAssignmentController : SceneController
{
	// Token: 0x06001566 RID: 5478 RVA: 0x00098D98 File Offset: 0x00096F98
	public override void Awake()
	{
		base.Awake();
		this.bindings = (UnityEngine.Object.FindObjectsOfType(typeof(CortexChannelAssignmentBindings))[0] as CortexChannelAssignmentBindings);
	}

	// Token: 0x06001567 RID: 5479 RVA: 0x00098DC0 File Offset: 0x00096FC0
	public override void Init()
	{
		base.SetActiveMenuButton(SingletonComponent<CortexMenuBindings>.instance.buttonChannelAssignment);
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
			this.bindings.servoType.value = (int)this.cortexModel.ServoType;
			this.ShowInputSignal();
			this.ShowOutputSignal();
			if (this.cortexModel.OutputSignal == CortexModel.CortexOutputSignal.PWM_SINGLE_CHANNEL)
			{
				this.bindings.panelServoType.gameObject.SetActive(true);
			}
			else
			{
				this.bindings.panelServoType.gameObject.SetActive(false);
			}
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

	// Token: 0x06001568 RID: 5480 RVA: 0x00099098 File Offset: 0x00097298
	private void ShowOutputSignal()
	{
		CortexModel.CortexOutputSignal outputSignal = this.cortexModel.OutputSignal;
		string text = string.Empty;
		if (this.cortexModel.OutputSignalValue == 2 || this.cortexModel.OutputSignalValue == 3)
		{
			text = "2x ";
		}
		switch (outputSignal)
		{
		case CortexModel.CortexOutputSignal.PWM_SINGLE_CHANNEL:
			text += Loca.Translate("Cortex__signal.option.singleChannels", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexOutputSignal.FUTABA_S_BUS:
			text += Loca.Translate("Cortex__signal.option.futaba", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexOutputSignal.JETI_EX:
			text += Loca.Translate("Cortex__signal.option.jeti", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexOutputSignal.GRAUPNER_SUM_D:
			text += Loca.Translate("Cortex__signal.option.graupner", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexOutputSignal.JR_X_BUS_A:
			text += Loca.Translate("Cortex__signal.option.xBusA", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexOutputSignal.JR_X_BUS_B:
			text += Loca.Translate("Cortex__signal.option.xBusB", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexOutputSignal.JR_DMSS:
			text += Loca.Translate("Cortex__signal.option.Dmss", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexOutputSignal.HITEC_S_BUS:
			text += Loca.Translate("Cortex__signal.option.hitec", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexOutputSignal.PPM_SUM:
			text += Loca.Translate("Cortex__signal.option.ppm", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexOutputSignal.SRXL:
			text += Loca.Translate("Cortex__signal.option.srxl", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexOutputSignal.SPEKTRUM_SAT:
			text += Loca.Translate("Cortex__signal.option.spektrumsat", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexOutputSignal.NO_SIGNAL:
			text += Loca.Translate("Cortex__signal.option.noSignal", new TranslateOption[0]).ToUpper();
			break;
		}
		this.bindings.outputSignal.text = text;
	}

	// Token: 0x06001569 RID: 5481 RVA: 0x00099298 File Offset: 0x00097498
	private void ShowInputSignal()
	{
		CortexModel.CortexInputSignal inputSignal = this.cortexModel.InputSignal;
		string text = string.Empty;
		if (this.cortexModel.OutputSignalValue == 2 || this.cortexModel.OutputSignalValue == 3)
		{
			text = "2x ";
		}
		switch (inputSignal)
		{
		case CortexModel.CortexInputSignal.PWM_SINGLE_CHANNEL:
			text += Loca.Translate("Cortex__signal.option.cableloom", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexInputSignal.FUTABA_S_BUS:
			text += Loca.Translate("Cortex__signal.option.futaba", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexInputSignal.JETI_EX:
			text += Loca.Translate("Cortex__signal.option.jeti", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexInputSignal.GRAUPNER_SUM_D:
			text += Loca.Translate("Cortex__signal.option.graupner", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexInputSignal.JR_X_BUS_A:
			text += Loca.Translate("Cortex__signal.option.xBusA", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexInputSignal.JR_X_BUS_B:
			text += Loca.Translate("Cortex__signal.option.xBusB", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexInputSignal.JR_DMSS:
			text += Loca.Translate("Cortex__signal.option.Dmss", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexInputSignal.HITEC_S_BUS:
			text += Loca.Translate("Cortex__signal.option.hitec", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexInputSignal.PPM_SUM:
			text += Loca.Translate("Cortex__signal.option.ppm", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexInputSignal.SRXL:
			text += Loca.Translate("Cortex__signal.option.srxl", new TranslateOption[0]).ToUpper();
			break;
		case CortexModel.CortexInputSignal.SPEKTRUM_SAT:
			text += Loca.Translate("Cortex__signal.option.spektrumsat", new TranslateOption[0]).ToUpper();
			break;
		}
		this.bindings.inputSignal.text = text;
	}

	// Token: 0x0600156A RID: 5482 RVA: 0x0009945F File Offset: 0x0009765F
	public void OnClickButtonBindSpektrumSatDSM2()
	{
		this.cortexModel.BindSpektrumSat = CortexModel.CortexBindSpektrumSat.DSM2;
		this.BindSpektrumSat();
	}

	// Token: 0x0600156B RID: 5483 RVA: 0x00099473 File Offset: 0x00097673
	public void OnClickButtonBindSpektrumSatDSMX()
	{
		this.cortexModel.BindSpektrumSat = CortexModel.CortexBindSpektrumSat.DSMX;
		this.BindSpektrumSat();
	}

	// Token: 0x0600156C RID: 5484 RVA: 0x00099487 File Offset: 0x00097687
	public void OnClickDualRxOn()
	{
		this.cortexModel.IsDualRxOn = true;
	}

	// Token: 0x0600156D RID: 5485 RVA: 0x00099495 File Offset: 0x00097695
	public void OnClickDualRxOff()
	{
		this.cortexModel.IsDualRxOn = false;
	}

	// Token: 0x0600156E RID: 5486 RVA: 0x000994A4 File Offset: 0x000976A4
	private unsafe void BindSpektrumSat()
	{
		fixed (RenveTor.NativeMethods.bd32_t* ptr = &RenveTor.RenveTorProcess.BD32_ARRAY)
		{
			this.cortexAdapter.WriteInputSignalSpektrumSat(this.cortexModel, ptr);
			this.cortexAdapter.BindSpektrumSat(ptr, this.cortexModel.BindSpektrumSat);
			this.cortexAdapter.UpdateInputSignalFromBDProcess(this.cortexModel, ptr);
			this.cortexAdapter.UpdateOutputSignalFromBDProcess(this.cortexModel, ptr);
		}
		this.ShowInputSignal();
		this.ShowOutputSignal();
	}

	// Token: 0x0600156F RID: 5487 RVA: 0x00099554 File Offset: 0x00097754
	public void OnServoTypeChanged()
	{
		int value = this.bindings.servoType.value;
		CortexModel.CortexServoType servoType = (CortexModel.CortexServoType)value;
		this.cortexModel.ServoType = servoType;
	}

	// Token: 0x06001570 RID: 5488 RVA: 0x00099580 File Offset: 0x00097780
	private void ForceDualRxOff()
	{
		this.bindings.dualRxOn.isOn = false;
		this.bindings.dualRxOff.isOn = true;
		this.OnClickDualRxOff();
	}

	// Token: 0x040013DA RID: 5082
	private CortexChannelAssignmentBindings bindings;
}
