using System;
using UnityEngine;

namespace RenveTor
{
	// Token: 0x02000322 RID: 802
	public class CortexAileronElevatorPitchController : CortexBankedSceneController
	{
		// Token: 0x06001544 RID: 5444 RVA: 0x00097AA0 File Offset: 0x00095CA0
		public override void Awake()
		{
			base.Awake();
			this.bindings = (UnityEngine.Object.FindObjectsOfType(typeof(CortexAileronElevatorPitchBindings))[0] as CortexAileronElevatorPitchBindings);
			base.SetBankBindings(this.bindings);
		}

		// Token: 0x06001545 RID: 5445 RVA: 0x00097AD3 File Offset: 0x00095CD3
		public override void Init()
		{
			base.Init();
			base.SetActiveMenuButton(SingletonComponent<CortexMenuBindings>.instance.buttonAileronElevatorPitch);
			if (this.cortexModel != null)
			{
				this.UpdateBankedValues();
			}
		}

		// Token: 0x06001546 RID: 5446 RVA: 0x00097B08 File Offset: 0x00095D08
		public override void UpdateBankedValues()
		{
			if (this.selectedBank == 1)
			{
				this.bindings.aileronGyroMode.value = (int)this.cortexModel.Bank1AileronGyroMode;
				this.bindings.aileronGyroGain.Value = this.cortexModel.Bank1AileronGyroGain;
				this.bindings.aileronStickPriority.Value = this.cortexModel.Bank1AileronStickPriority;
				this.bindings.aileronLockInCharacteristics.Value = this.cortexModel.Bank1AileronLockInCharacteristics;
				this.bindings.elevatorGyroMode.value = (int)this.cortexModel.Bank1ElevatorGyroMode;
				this.bindings.elevatorGyroGain.Value = this.cortexModel.Bank1ElevatorGyroGain;
				this.bindings.elevatorStickPriority.Value = this.cortexModel.Bank1ElevatorStickPriority;
				this.bindings.elevatorLockInCharacteristics.Value = this.cortexModel.Bank1ElevatorLockInCharacteristics;
				this.bindings.pitchGyroMode.value = (int)this.cortexModel.Bank1RudderGyroMode;
				this.bindings.pitchGyroGain.Value = this.cortexModel.Bank1RudderGyroGain;
				this.bindings.pitchStickPriority.Value = this.cortexModel.Bank1RudderStickPriority;
				this.bindings.pitchLockInCharacteristics.Value = this.cortexModel.Bank1RudderLockInCharacteristics;
			}
			else if (this.selectedBank == 2)
			{
				this.bindings.aileronGyroMode.value = (int)this.cortexModel.Bank2AileronGyroMode;
				this.bindings.aileronGyroGain.Value = this.cortexModel.Bank2AileronGyroGain;
				this.bindings.aileronStickPriority.Value = this.cortexModel.Bank2AileronStickPriority;
				this.bindings.aileronLockInCharacteristics.Value = this.cortexModel.Bank2AileronLockInCharacteristics;
				this.bindings.elevatorGyroMode.value = (int)this.cortexModel.Bank2ElevatorGyroMode;
				this.bindings.elevatorGyroGain.Value = this.cortexModel.Bank2ElevatorGyroGain;
				this.bindings.elevatorStickPriority.Value = this.cortexModel.Bank2ElevatorStickPriority;
				this.bindings.elevatorLockInCharacteristics.Value = this.cortexModel.Bank2ElevatorLockInCharacteristics;
				this.bindings.pitchGyroMode.value = (int)this.cortexModel.Bank2RudderGyroMode;
				this.bindings.pitchGyroGain.Value = this.cortexModel.Bank2RudderGyroGain;
				this.bindings.pitchStickPriority.Value = this.cortexModel.Bank2RudderStickPriority;
				this.bindings.pitchLockInCharacteristics.Value = this.cortexModel.Bank2RudderLockInCharacteristics;
			}
		}

		// Token: 0x06001547 RID: 5447 RVA: 0x00097FC0 File Offset: 0x000961C0
		public override void CopyBank(int targetBank)
		{
			if (targetBank == 1)
			{
				this.cortexModel.Bank1AileronGyroMode = (CortexModel.CortexGyroMode)this.bindings.aileronGyroMode.value;
				this.cortexModel.Bank1AileronGyroGain = this.bindings.aileronGyroGain.Value;
				this.cortexModel.Bank1AileronStickPriority = this.bindings.aileronStickPriority.Value;
				this.cortexModel.Bank1AileronLockInCharacteristics = this.bindings.aileronLockInCharacteristics.Value;
				this.cortexModel.Bank1ElevatorGyroMode = (CortexModel.CortexGyroMode)this.bindings.elevatorGyroMode.value;
				this.cortexModel.Bank1ElevatorGyroGain = this.bindings.elevatorGyroGain.Value;
				this.cortexModel.Bank1ElevatorStickPriority = this.bindings.elevatorStickPriority.Value;
				this.cortexModel.Bank1ElevatorLockInCharacteristics = this.bindings.elevatorLockInCharacteristics.Value;
				this.cortexModel.Bank1RudderGyroMode = (CortexModel.CortexGyroMode)this.bindings.pitchGyroMode.value;
				this.cortexModel.Bank1RudderGyroGain = this.bindings.pitchGyroGain.Value;
				this.cortexModel.Bank1RudderStickPriority = this.bindings.pitchStickPriority.Value;
				this.cortexModel.Bank1RudderLockInCharacteristics = this.bindings.pitchLockInCharacteristics.Value;
			}
			else if (targetBank == 2)
			{
				this.cortexModel.Bank2AileronGyroMode = (CortexModel.CortexGyroMode)this.bindings.aileronGyroMode.value;
				this.cortexModel.Bank2AileronGyroGain = this.bindings.aileronGyroGain.Value;
				this.cortexModel.Bank2AileronStickPriority = this.bindings.aileronStickPriority.Value;
				this.cortexModel.Bank2AileronLockInCharacteristics = this.bindings.aileronLockInCharacteristics.Value;
				this.cortexModel.Bank2ElevatorGyroMode = (CortexModel.CortexGyroMode)this.bindings.elevatorGyroMode.value;
				this.cortexModel.Bank2ElevatorGyroGain = this.bindings.elevatorGyroGain.Value;
				this.cortexModel.Bank2ElevatorStickPriority = this.bindings.elevatorStickPriority.Value;
				this.cortexModel.Bank2ElevatorLockInCharacteristics = this.bindings.elevatorLockInCharacteristics.Value;
				this.cortexModel.Bank2RudderGyroMode = (CortexModel.CortexGyroMode)this.bindings.pitchGyroMode.value;
				this.cortexModel.Bank2RudderGyroGain = this.bindings.pitchGyroGain.Value;
				this.cortexModel.Bank2RudderStickPriority = this.bindings.pitchStickPriority.Value;
				this.cortexModel.Bank2RudderLockInCharacteristics = this.bindings.pitchLockInCharacteristics.Value;
			}
		}

		// Token: 0x06001548 RID: 5448 RVA: 0x00098364 File Offset: 0x00096564
		public void OnAileronGyroModeValueChanged()
		{
			CortexModel.CortexGyroMode cortexGyroMode = (CortexModel.CortexGyroMode)this.bindings.aileronGyroMode.value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1AileronGyroMode = cortexGyroMode;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2AileronGyroMode = cortexGyroMode;
			}
		}

		// Token: 0x06001549 RID: 5449 RVA: 0x000983BC File Offset: 0x000965BC
		public void OnAileronGyroGainValueChanged()
		{
			int value = this.bindings.aileronGyroGain.Value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1AileronGyroGain = value;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2AileronGyroGain = value;
			}
		}

		// Token: 0x0600154A RID: 5450 RVA: 0x0009840C File Offset: 0x0009660C
		public void OnAileronStickPriorityValueChanged()
		{
			int value = this.bindings.aileronStickPriority.Value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1AileronStickPriority = value;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2AileronStickPriority = value;
			}
		}

		// Token: 0x0600154B RID: 5451 RVA: 0x0009845C File Offset: 0x0009665C
		public void OnAileronLockInCharacteristicsValueChanged()
		{
			int value = this.bindings.aileronLockInCharacteristics.Value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1AileronLockInCharacteristics = value;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2AileronLockInCharacteristics = value;
			}
		}

		// Token: 0x0600154C RID: 5452 RVA: 0x000984AC File Offset: 0x000966AC
		public void OnElevatorGyroModeValueChanged()
		{
			CortexModel.CortexGyroMode cortexGyroMode = (CortexModel.CortexGyroMode)this.bindings.elevatorGyroMode.value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1ElevatorGyroMode = cortexGyroMode;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2ElevatorGyroMode = cortexGyroMode;
			}
		}

		// Token: 0x0600154D RID: 5453 RVA: 0x00098504 File Offset: 0x00096704
		public void OnElevatorGyroGainValueChanged()
		{
			int value = this.bindings.elevatorGyroGain.Value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1ElevatorGyroGain = value;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2ElevatorGyroGain = value;
			}
		}

		// Token: 0x0600154E RID: 5454 RVA: 0x00098554 File Offset: 0x00096754
		public void OnElevatorStickPriorityValueChanged()
		{
			int value = this.bindings.elevatorStickPriority.Value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1ElevatorStickPriority = value;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2ElevatorStickPriority = value;
			}
		}

		// Token: 0x0600154F RID: 5455 RVA: 0x000985A4 File Offset: 0x000967A4
		public void OnElevatorLockInCharacteristicsValueChanged()
		{
			int value = this.bindings.elevatorLockInCharacteristics.Value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1ElevatorLockInCharacteristics = value;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2ElevatorLockInCharacteristics = value;
			}
		}

		// Token: 0x06001550 RID: 5456 RVA: 0x000985F4 File Offset: 0x000967F4
		public void OnPitchGyroModeValueChanged()
		{
			CortexModel.CortexGyroMode cortexGyroMode = (CortexModel.CortexGyroMode)this.bindings.pitchGyroMode.value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1RudderGyroMode = cortexGyroMode;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2RudderGyroMode = cortexGyroMode;
			}
		}

		// Token: 0x06001551 RID: 5457 RVA: 0x0009864C File Offset: 0x0009684C
		public void OnPitchGyroGainValueChanged()
		{
			int value = this.bindings.pitchGyroGain.Value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1RudderGyroGain = value;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2RudderGyroGain = value;
			}
		}

		// Token: 0x06001552 RID: 5458 RVA: 0x0009869C File Offset: 0x0009689C
		public void OnPitchStickPriorityValueChanged()
		{
			int value = this.bindings.pitchStickPriority.Value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1RudderStickPriority = value;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2RudderStickPriority = value;
			}
		}

		// Token: 0x06001553 RID: 5459 RVA: 0x000986EC File Offset: 0x000968EC
		public void OnPitchLockInCharacteristicsValueChanged()
		{
			int value = this.bindings.pitchLockInCharacteristics.Value;
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1RudderLockInCharacteristics = value;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2RudderLockInCharacteristics = value;
			}
		}

		// Token: 0x040013D5 RID: 5077
		private CortexAileronElevatorPitchBindings bindings;
	}
}
