using System;
using UnityEngine;

namespace RenveTor
{
	/// <summary>
	/// Shows the aileron, elevator and pitch gyro page. Each axis has four settings per bank: gyro
	/// mode, gyro gain, stick priority and lock-in characteristics. Awake finds and registers the
	/// bindings, and Init loads the selected bank. UpdateBankedValues and CopyBank move all twelve
	/// values between the controls and the chosen bank, and each change handler stores one value in
	/// the selected bank. The pitch controls are backed by the model's Rudder properties.
	/// </summary>
	public class CortexAileronElevatorPitchController : CortexBankedSceneController
	{
		public override void Awake()
		{
			base.Awake();
			// The scene must hold a CortexAileronElevatorPitchBindings object, or indexing the
			// empty array throws.
			this.bindings = (UnityEngine.Object.FindObjectsOfType(typeof(CortexAileronElevatorPitchBindings))[0] as CortexAileronElevatorPitchBindings);
			// Registering the bindings lets the base class work with this page's bank controls.
			base.SetBankBindings(this.bindings);
		}

		public override void Init()
		{
			base.Init();
			base.SetActiveMenuButton(SingletonComponent<CortexMenuBindings>.instance.buttonAileronElevatorPitch);
			if (this.cortexModel != null)
			{
				// Without a model the controls keep their previous values.
				this.UpdateBankedValues();
			}
		}

		/// <summary>
		/// Mode dropdowns take the enum's integer value as their index, while the other controls
		/// take int values through their Value property. Any selectedBank other than 1 or 2 changes
		/// nothing.
		/// </summary>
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
				// The pitch controls show the model's Rudder values, so both banks map pitch to
				// Rudder.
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

		/// <summary>
		/// Writes all twelve current control values into the target bank, whichever bank is on
		/// screen. Mode indices are cast back to CortexGyroMode.
		/// </summary>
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
				// Pitch controls are written into the Rudder properties, mirroring
				// UpdateBankedValues.
				this.cortexModel.Bank1RudderGyroMode = (CortexModel.CortexGyroMode)this.bindings.pitchGyroMode.value;
				this.cortexModel.Bank1RudderGyroGain = this.bindings.pitchGyroGain.Value;
				this.cortexModel.Bank1RudderStickPriority = this.bindings.pitchStickPriority.Value;
				this.cortexModel.Bank1RudderLockInCharacteristics = this.bindings.pitchLockInCharacteristics.Value;
			}
			else if (targetBank == 2)
			{
				// The bank 2 branch is the same apart from the target properties; other targetBank
				// values write nothing.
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

		public void OnAileronGyroModeValueChanged()
		{
			// Mode handlers cast the dropdown index to CortexGyroMode, so the option order must
			// match the enum.
			CortexModel.CortexGyroMode cortexGyroMode = (CortexModel.CortexGyroMode)this.bindings.aileronGyroMode.value;
			// Only the selected bank is changed, and the other bank keeps its value until CopyBank
			// is called.
			if (this.selectedBank == 1)
			{
				this.cortexModel.Bank1AileronGyroMode = cortexGyroMode;
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.Bank2AileronGyroMode = cortexGyroMode;
			}
		}

		public void OnAileronGyroGainValueChanged()
		{
			// Gain, stick priority and lock-in handlers copy the control's int Value into the
			// selected bank without any further check.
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

		/// <summary>
		/// Edits made while selectedBank is neither 1 nor 2 are dropped.
		/// </summary>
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

		/// <summary>
		/// The elevator handlers follow the same pattern as the aileron ones, using the Elevator
		/// properties.
		/// </summary>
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

		/// <summary>
		/// Pitch mode is stored as the Rudder gyro mode of the selected bank.
		/// </summary>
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

		/// <summary>
		/// Pitch gain is stored as the Rudder gyro gain.
		/// </summary>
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

		/// <summary>
		/// Pitch stick priority is stored as the Rudder stick priority.
		/// </summary>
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

		/// <summary>
		/// Pitch lock-in characteristics are stored as the Rudder lock-in characteristics.
		/// </summary>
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

		/// <summary>
		/// Filled in Awake and passed to the base class through SetBankBindings.
		/// </summary>
		private CortexAileronElevatorPitchBindings bindings;
	}
}
