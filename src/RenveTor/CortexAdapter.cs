/*
 * Copies a Cortex's settings between a CortexModel and the settings block of a native bd32_t
 * struct reached by raw pointer, reads the struct's live values into the model, and issues device
 * commands by writing a code into the struct's command field. GetModelFromBDProcess builds a fresh
 * model from settings and identity data, then calls the four Update methods to add the input
 * signal, output signal, stabilized channels and diagnosis values. WriteToBDProcessFromModel goes
 * the other way for settings only and then clears the model's dirty flag. The command methods do
 * nothing but store a value in command.
 */
using System;
using UnityEngine;

namespace RenveTor
{
    /// <summary>
    /// Moves a Cortex's settings and live values between a CortexModel and the engine's struct, and gives the device its commands.
    /// </summary>
    public class CortexAdapter
    {
        /// <summary>
        /// Because every setting setter marks the model dirty, the returned model has IsDirty true
        /// even though it matches the device. Identity values come from csdata, settings from
        /// settings; the pointer must stay valid for the whole call.
        /// </summary>
        public unsafe CortexModel GetModelFromBDProcess(NativeMethods.bd32_t* bd32)
        {
            NativeMethods.settings_t* s = &bd32->settings;
            CortexModel model = new CortexModel();
            model.DeviceSerialNumber = bd32->csdata.serial_number.ToString();
            model.FirmwareVersion = bd32->csdata.firmware_version.ToString();
            model.MinimalMajorSoftwareVersion = bd32->csdata.minimal_software_version;
            model.FlashVersion = bd32->csdata.flash_version;
            model.SelectedLanguage = s->language;
            // Reads bluetooth_id as a zero-terminated byte string; the write side limits the same
            // buffer by passing 17 to NativeMethods.WriteString.
            model.BluetoothDeviceId = new string((sbyte*)s->bluetooth_id);
            // The integer mounting values become float components here and are rounded back on
            // write, so they survive a round trip unchanged.
            model.MountingOrientation = new Vector3(s->mount_x, s->mount_y, s->mount_z);
            model.ChannelA = s->channel_a;
            model.ChannelB = s->channel_b;
            model.ChannelC = s->channel_c;
            model.ChannelD = s->channel_d;
            model.ChannelE = s->channel_e;
            model.ChannelF = s->channel_f;
            model.ChannelA7 = s->channel_a7;
            model.ChannelThrottle = s->cortex_channel_throttle;
            model.ChannelOutput2 = s->channel_output2;
            model.ChannelGyro = s->channel_gyro;
            // Enum casts from int are unchecked: a value the enum does not define is kept as is,
            // without an exception.
            model.ServoType = (CortexModel.CortexServoType)s->servo_type;
            model.IsDualRxOn = s->dual_rx != 0;
            model.Deadband = s->deadband;
            // Array index 0 of each per-axis setting holds bank 1 and index 1 holds bank 2; the
            // write side uses the same layout.
            model.Bank1AileronGyroMode = (CortexModel.CortexGyroMode)s->aileron_gyro_mode[0];
            model.Bank1AileronGyroGain = s->aileron_gyro_gain[0];
            model.Bank1AileronStickPriority = s->aileron_stick_priority[0];
            model.Bank1AileronLockInCharacteristics = s->aileron_lock_in[0];
            model.Bank1ElevatorGyroMode = (CortexModel.CortexGyroMode)s->elevator_gyro_mode[0];
            model.Bank1ElevatorGyroGain = s->elevator_gyro_gain[0];
            model.Bank1ElevatorStickPriority = s->elevator_stick_priority[0];
            model.Bank1ElevatorLockInCharacteristics = s->elevator_lock_in[0];
            model.Bank1RudderGyroMode = (CortexModel.CortexGyroMode)s->rudder_gyro_mode[0];
            model.Bank1RudderGyroGain = s->rudder_gyro_gain[0];
            model.Bank1RudderStickPriority = s->rudder_stick_priority[0];
            model.Bank1RudderLockInCharacteristics = s->rudder_lock_in[0];
            model.Bank2AileronGyroMode = (CortexModel.CortexGyroMode)s->aileron_gyro_mode[1];
            model.Bank2AileronGyroGain = s->aileron_gyro_gain[1];
            model.Bank2AileronStickPriority = s->aileron_stick_priority[1];
            model.Bank2AileronLockInCharacteristics = s->aileron_lock_in[1];
            model.Bank2ElevatorGyroMode = (CortexModel.CortexGyroMode)s->elevator_gyro_mode[1];
            model.Bank2ElevatorGyroGain = s->elevator_gyro_gain[1];
            model.Bank2ElevatorStickPriority = s->elevator_stick_priority[1];
            model.Bank2ElevatorLockInCharacteristics = s->elevator_lock_in[1];
            model.Bank2RudderGyroMode = (CortexModel.CortexGyroMode)s->rudder_gyro_mode[1];
            model.Bank2RudderGyroGain = s->rudder_gyro_gain[1];
            model.Bank2RudderStickPriority = s->rudder_stick_priority[1];
            model.Bank2RudderLockInCharacteristics = s->rudder_lock_in[1];
            // The 16 here matches CHANNEL_COUNT, which sizes the model's per-channel arrays, so
            // each index is in range unless an array property was replaced with a shorter one.
            for (int i = 0; i < 16; i++)
            {
                // Any nonzero byte or int counts as selected; the write side stores only 1 or 0.
                model.setBank1ChannelSelection(i, s->bank1_channel_selection[i] != 0);
                model.setBank2ChannelSelection(i, s->bank2_channel_selection[i] != 0);
                model.setBank1ChannelGyroGain(i, s->bank1_channel_gain[i]);
                model.setBank2ChannelGyroGain(i, s->bank2_channel_gain[i]);
            }
            // The update methods set XmlIgnore auto-properties with no dirty marking, and each
            // touches different properties, so their order does not matter.
            UpdateInputSignalFromBDProcess(model, bd32);
            UpdateOutputSignalFromBDProcess(model, bd32);
            UpdateStabilizedChannels(model, bd32);
            UpdateDiagnosisValues(model, bd32);
            return model;
        }

        /// <summary>
        /// Writes settings only: identity values, the input signal and live values are left as they
        /// are in the struct. IsDirty is cleared only at the very end, so an exception partway
        /// leaves the model marked dirty.
        /// </summary>
        public unsafe void WriteToBDProcessFromModel(CortexModel model, NativeMethods.bd32_t* bd32)
        {
            NativeMethods.settings_t* s = &bd32->settings;
            s->language = model.SelectedLanguage;
            NativeMethods.WriteString(s->bluetooth_id, model.BluetoothDeviceId, 17);
            // Math.Round on the float converts it to double and rounds halves to even, so 2.5
            // becomes 2 and 3.5 becomes 4.
            s->mount_x = (int)Math.Round(model.MountingOrientation.x);
            s->mount_y = (int)Math.Round(model.MountingOrientation.y);
            s->mount_z = (int)Math.Round(model.MountingOrientation.z);
            s->channel_a = model.ChannelA;
            s->channel_b = model.ChannelB;
            s->channel_c = model.ChannelC;
            s->channel_d = model.ChannelD;
            s->channel_e = model.ChannelE;
            s->channel_f = model.ChannelF;
            s->channel_a7 = model.ChannelA7;
            s->cortex_channel_throttle = model.ChannelThrottle;
            s->channel_output2 = model.ChannelOutput2;
            s->channel_gyro = model.ChannelGyro;
            s->servo_type = (int)model.ServoType;
            // Writes 1 or 0, which reads back as true or false via the nonzero test.
            s->dual_rx = model.IsDualRxOn ? 1 : 0;
            s->deadband = model.Deadband;
            s->aileron_gyro_mode[0] = (int)model.Bank1AileronGyroMode;
            s->aileron_gyro_gain[0] = model.Bank1AileronGyroGain;
            s->aileron_stick_priority[0] = model.Bank1AileronStickPriority;
            s->aileron_lock_in[0] = model.Bank1AileronLockInCharacteristics;
            s->elevator_gyro_mode[0] = (int)model.Bank1ElevatorGyroMode;
            s->elevator_gyro_gain[0] = model.Bank1ElevatorGyroGain;
            s->elevator_stick_priority[0] = model.Bank1ElevatorStickPriority;
            s->elevator_lock_in[0] = model.Bank1ElevatorLockInCharacteristics;
            s->rudder_gyro_mode[0] = (int)model.Bank1RudderGyroMode;
            s->rudder_gyro_gain[0] = model.Bank1RudderGyroGain;
            s->rudder_stick_priority[0] = model.Bank1RudderStickPriority;
            s->rudder_lock_in[0] = model.Bank1RudderLockInCharacteristics;
            s->aileron_gyro_mode[1] = (int)model.Bank2AileronGyroMode;
            s->aileron_gyro_gain[1] = model.Bank2AileronGyroGain;
            s->aileron_stick_priority[1] = model.Bank2AileronStickPriority;
            s->aileron_lock_in[1] = model.Bank2AileronLockInCharacteristics;
            s->elevator_gyro_mode[1] = (int)model.Bank2ElevatorGyroMode;
            s->elevator_gyro_gain[1] = model.Bank2ElevatorGyroGain;
            s->elevator_stick_priority[1] = model.Bank2ElevatorStickPriority;
            s->elevator_lock_in[1] = model.Bank2ElevatorLockInCharacteristics;
            s->rudder_gyro_mode[1] = (int)model.Bank2RudderGyroMode;
            s->rudder_gyro_gain[1] = model.Bank2RudderGyroGain;
            s->rudder_stick_priority[1] = model.Bank2RudderStickPriority;
            s->rudder_lock_in[1] = model.Bank2RudderLockInCharacteristics;
            for (int i = 0; i < 16; i++)
            {
                // Goes through the get methods, so each bank array needs at least 16 entries.
                s->bank1_channel_selection[i] = model.getBank1ChannelSelection(i) ? 1 : 0;
                s->bank2_channel_selection[i] = model.getBank2ChannelSelection(i) ? 1 : 0;
                s->bank1_channel_gain[i] = model.getBank1ChannelGyroGain(i);
                s->bank2_channel_gain[i] = model.getBank2ChannelGyroGain(i);
            }
            // Marks the model as matching the struct, so a dirty check by the caller will not
            // write it again until a setter runs.
            model.IsDirty = false;
        }

        /// <summary>
        /// The rudder value comes from diag_tail and the gyro value from diag_head_gyro.
        /// </summary>
        public unsafe void UpdateDiagnosisValues(CortexModel model, NativeMethods.bd32_t* bd32)
        {
            model.DiagnosisAileron = bd32->live.diag_aileron;
            model.DiagnosisElevator = bd32->live.diag_elevator;
            model.DiagnosisRudder = bd32->live.diag_tail;
            model.DiagnosisGyro = bd32->live.diag_head_gyro;
        }

        public unsafe void UpdateStabilizedChannels(CortexModel model, NativeMethods.bd32_t* bd32)
        {
            for (int i = 0; i < 16; i++)
            {
                // Writes into the model's existing array element by element, so StabilizedChannels
                // must hold at least 16 entries.
                model.StabilizedChannels[i] = bd32->live.stabilized_channels[i] != 0;
            }
        }

        public unsafe void UpdateInputSignalFromBDProcess(CortexModel model, NativeMethods.bd32_t* bd32)
        {
            // Unlike the output signal, the input signal is read from the settings block, the same
            // field WriteInputSignalSpektrumSat sets.
            model.InputSignal = (CortexModel.CortexInputSignal)bd32->settings.cortex_input_signal;
        }

        public unsafe void UpdateOutputSignalFromBDProcess(CortexModel model, NativeMethods.bd32_t* bd32)
        {
            model.OutputSignal = (CortexModel.CortexOutputSignal)bd32->live.output_signal;
            model.OutputSignalValue = bd32->live.output_signal_value;
        }

        // a satellite is bound on the Spektrum satellite input
        public unsafe void WriteInputSignalSpektrumSat(CortexModel model, NativeMethods.bd32_t* bd32)
        {
            // Stores the enum ordinal, 10 for SPEKTRUM_SAT, in the settings block;
            // UpdateInputSignalFromBDProcess brings it into a model.
            bd32->settings.cortex_input_signal = (int)CortexModel.CortexInputSignal.SPEKTRUM_SAT;
        }

        /// <summary>
        /// Each command method overwrites the single command field, so calling two of them in a row
        /// leaves only the second code in place.
        /// </summary>
        public unsafe void ResetDevice(NativeMethods.bd32_t* bd32)
        {
            bd32->command = (uint)RenveTorProcess.COMMAND.RESET;
        }

        public unsafe void LockServos(NativeMethods.bd32_t* bd32)
        {
            bd32->command = (uint)RenveTorProcess.COMMAND.LOCK_SERVOS;
        }

        public unsafe void SetSetupStateZero(NativeMethods.bd32_t* bd32)
        {
            bd32->command = (uint)RenveTorProcess.COMMAND.SETUP_STATE_ZERO;
        }

        public unsafe void TeachInFailsafeValues(NativeMethods.bd32_t* bd32)
        {
            bd32->command = (uint)RenveTorProcess.COMMAND.TEACH_IN_FAILSAFE;
        }

        public unsafe void BindSpektrumSat(NativeMethods.bd32_t* bd32, CortexModel.CortexBindSpektrumSat bindSpektrumSat)
        {
            // Only DSM2 chooses BIND_DSM2; DSMX and any value the enum does not define choose
            // BIND_DSMX.
            bd32->command = (uint)(bindSpektrumSat == CortexModel.CortexBindSpektrumSat.DSM2 ? RenveTorProcess.COMMAND.BIND_DSM2 : RenveTorProcess.COMMAND.BIND_DSMX);
        }
    }
}
