/*
 * Copies an Axon's state between the unmanaged bd32_t struct and an AxonModel, and queues device
 * commands by writing the struct's command field. GetModelFromBDProcess builds a fresh model from
 * the csdata, settings and live blocks, using UpdateFailsafeValues, UpdateDiagnosisValues and
 * UpdateVibrationAnalysisValues, which are also public so they can be called on their own.
 * WriteToBDProcessFromModel is the reverse for settings only, and it clears the model's dirty
 * flag. Every method takes a raw pointer and none checks it, so the caller must pass a valid
 * bd32_t for the whole call.
 */
using System;
using UnityEngine;

namespace RenveTor
{
    /// <summary>
    /// Moves an Axon's settings and live values between an AxonModel and the engine's struct, and gives the device its commands.
    /// </summary>
    public class AxonAdapter
    {
        /// <summary>
        /// Returns a new AxonModel on every call. Each setting goes through a property setter, so
        /// the returned model already has IsDirty true; WriteToBDProcessFromModel clears it.
        /// Identity comes from csdata, settings from settings, and diagnosis and vibration values
        /// from live.
        /// </summary>
        public unsafe AxonModel GetModelFromBDProcess(NativeMethods.bd32_t* bd32)
        {
            // s points into bd32 and is not a copy, so each read below sees the struct as it is at
            // that moment.
            NativeMethods.settings_t* s = &bd32->settings;
            AxonModel model = new AxonModel();
            // Serial number and firmware version are kept as the text of ToString, while minimal
            // software version and flash version stay numeric.
            model.DeviceSerialNumber = bd32->csdata.serial_number.ToString();
            model.FirmwareVersion = bd32->csdata.firmware_version.ToString();
            model.MinimalMajorSoftwareVersion = bd32->csdata.minimal_software_version;
            model.FlashVersion = bd32->csdata.flash_version;
            // Language and wizard step are read here and written back by
            // WriteToBDProcessFromModel, but mergeModel leaves them out.
            model.SelectedLanguage = s->language;
            model.SetupWizardStep = s->setup_wizard_step;
            // Enum casts take the raw int as it is. C# does not check the range, so 7 for
            // AxonServoTypeHead, whose members are 0 to 3, becomes an unnamed value rather than an
            // error.
            model.ServoTypeHead = (AxonModel.AxonServoTypeHead)s->servo_type_head;
            model.ServoTypeTail = (AxonModel.AxonServoTypeTail)s->servo_type_tail;
            // ModelSize is set before FlightStyle on a new model whose defaults are SMALL and
            // Scale. As a result, OldModelSize ends up as the size just read and OldFlightStyle as
            // Scale.
            model.ModelSize = (AxonModel.AxonModelSize)s->model_size;
            model.FlightStyle = (AxonModel.AxonFlightStyle)s->flight_style;
            model.RotationDirection = (AxonModel.AxonRotationDirection)s->rotation_direction;
            // The sbyte* string constructor reads bytes up to the first zero byte, so bluetooth_id
            // must hold a terminating zero inside its buffer.
            model.BluetoothDeviceId = new string((sbyte*)s->bluetooth_id);
            // The three integer mount values become the float components of a Vector3;
            // WriteToBDProcessFromModel rounds them back.
            model.MountingOrientation = new Vector3(s->mount_x, s->mount_y, s->mount_z);
            model.ChannelAileron = s->channel_aileron;
            model.ChannelElevator = s->channel_elevator;
            model.ChannelTail = s->channel_tail;
            model.ChannelPitch = s->channel_pitch;
            model.ChannelThrottle = s->channel_throttle;
            model.ChannelHeadGyro = s->channel_head_gyro;
            model.ChannelTailGyro = s->channel_tail_gyro;
            model.ChannelHorizon = s->channel_horizon;
            model.ChannelAux = s->channel_aux;
            // The four failsafe values come from the shared helper here, while the write path
            // stores them inline. If a failsafe field is added, both places have to change.
            UpdateFailsafeValues(model, bd32);
            model.InputSignal = (AxonModel.AxonInputSignal)s->input_signal;
            // Any nonzero flag counts as true. The write path stores true as 1, so a 2 read from
            // the device goes back as 1.
            model.IsDualRxOn = s->dual_rx != 0;
            model.SwashType = (AxonModel.AxonSwashType)s->swash_type;
            model.IsServoHead1Reversed = s->servo_head1_reversed != 0;
            model.IsServoHead2Reversed = s->servo_head2_reversed != 0;
            model.IsServoHead3Reversed = s->servo_head3_reversed != 0;
            model.IsServoHead4Reversed = s->servo_head4_reversed != 0;
            model.IsServoTailReversed = s->servo_tail_reversed != 0;
            model.IsDirectionAileronReversed = s->direction_aileron_reversed != 0;
            model.IsDirectionElevatorReversed = s->direction_elevator_reversed != 0;
            model.SwashRotation = s->swash_rotation;
            model.ServoTravelAileron = s->servo_travel_aileron;
            model.ServoTravelElevator = s->servo_travel_elevator;
            model.ServoTravelPitch = s->servo_travel_pitch;
            model.PitchOffset = s->pitch_offset;
            model.TailTravelNeg = s->tail_travel_neg;
            model.TailTravelPos = s->tail_travel_pos;
            // The device holds a single head gain, and it goes to Bank3HeadGain.
            model.Bank3HeadGain = s->head_gain;
            // Index 0, 1 and 2 of each per-bank array map to Bank1, Bank2 and Bank3. The same
            // mapping is repeated in WriteToBDProcessFromModel and must change there too.
            model.Bank1RatioAileronElevator = s->ratio_aileron_elevator[0];
            model.Bank1HeadBypass = s->head_bypass[0];
            model.Bank1HeadAgility = s->head_agility[0];
            model.Bank1HeadDecay = s->head_decay[0];
            model.Bank1HeadDecayClip = s->head_decay_clip[0];
            model.Bank1HeadElevatorFilter = s->head_elevator_filter[0];
            model.Bank1TailGain = s->tail_gain[0];
            model.Bank1TailPGain = s->tail_p_gain[0];
            model.Bank1TailDGain = s->tail_d_gain[0];
            model.Bank1TailAgility = s->tail_agility[0];
            model.Bank1TailDelay = s->tail_delay[0];
            model.Bank1RevoMix = s->revo_mix[0];
            model.Bank2RatioAileronElevator = s->ratio_aileron_elevator[1];
            model.Bank2HeadBypass = s->head_bypass[1];
            model.Bank2HeadAgility = s->head_agility[1];
            model.Bank2HeadDecay = s->head_decay[1];
            model.Bank2HeadDecayClip = s->head_decay_clip[1];
            model.Bank2HeadElevatorFilter = s->head_elevator_filter[1];
            model.Bank2TailGain = s->tail_gain[1];
            model.Bank2TailPGain = s->tail_p_gain[1];
            model.Bank2TailDGain = s->tail_d_gain[1];
            model.Bank2TailAgility = s->tail_agility[1];
            model.Bank2TailDelay = s->tail_delay[1];
            model.Bank2RevoMix = s->revo_mix[1];
            model.Bank3RatioAileronElevator = s->ratio_aileron_elevator[2];
            model.Bank3HeadBypass = s->head_bypass[2];
            model.Bank3HeadAgility = s->head_agility[2];
            model.Bank3HeadDecay = s->head_decay[2];
            model.Bank3HeadDecayClip = s->head_decay_clip[2];
            model.Bank3HeadElevatorFilter = s->head_elevator_filter[2];
            model.Bank3TailGain = s->tail_gain[2];
            model.Bank3TailPGain = s->tail_p_gain[2];
            model.Bank3TailDGain = s->tail_d_gain[2];
            model.Bank3TailAgility = s->tail_agility[2];
            model.Bank3TailDelay = s->tail_delay[2];
            model.Bank3RevoMix = s->revo_mix[2];
            // The governor and horizon enums are cast unchecked, as above.
            model.GovernorMode = (AxonModel.AxonGovernorMode)s->governor_mode;
            model.GovernorDelay = s->governor_delay;
            model.ChannelGasStop = s->gas_stop;
            model.ChannelGasMaximumPosition = s->gas_max;
            model.GovernorRampup = s->governor_rampup;
            model.Bank1ProportionalHardness = s->proportional_hardness[0];
            model.Bank2ProportionalHardness = s->proportional_hardness[1];
            model.Bank3ProportionalHardness = s->proportional_hardness[2];
            model.HorizonOptions = (AxonModel.AxonHorizonOptions)s->horizon_options;
            model.RescueClimbRate = s->rescue_climb_rate;
            // head_servo holds four elements, mapped to HeadServo1 through HeadServo4.
            model.HeadServo1 = s->head_servo[0];
            model.HeadServo2 = s->head_servo[1];
            model.HeadServo3 = s->head_servo[2];
            model.HeadServo4 = s->head_servo[3];
            model.TailServo = s->tail_servo;
            model.Deadband = s->deadband;
            // Live values are filled last. Their properties are XmlIgnore auto-properties, so they
            // leave IsDirty as the settings left it, which is true.
            UpdateDiagnosisValues(model, bd32);
            UpdateVibrationAnalysisValues(model, bd32);
            return model;
        }

        /// <summary>
        /// Copies every setting into bd32-&gt;settings, including failsafe values, language and
        /// wizard step. It leaves csdata and live untouched, so the model's identity fields and
        /// live values are never written back.
        /// </summary>
        public unsafe void WriteToBDProcessFromModel(AxonModel model, NativeMethods.bd32_t* bd32)
        {
            NativeMethods.settings_t* s = &bd32->settings;
            s->language = model.SelectedLanguage;
            s->setup_wizard_step = model.SetupWizardStep;
            s->servo_type_head = (int)model.ServoTypeHead;
            s->servo_type_tail = (int)model.ServoTypeTail;
            s->model_size = (int)model.ModelSize;
            s->flight_style = (int)model.FlightStyle;
            s->rotation_direction = (int)model.RotationDirection;
            // The id goes into the raw bluetooth_id buffer through NativeMethods.WriteString, the
            // reverse of the sbyte* read above.
            NativeMethods.WriteString(s->bluetooth_id, model.BluetoothDeviceId, 17);
            // Math.Round rounds half to even by default: 44.6 becomes 45, 2.5 becomes 2 and 3.5
            // becomes 4. The cast to int then takes the already whole value.
            s->mount_x = (int)Math.Round(model.MountingOrientation.x);
            s->mount_y = (int)Math.Round(model.MountingOrientation.y);
            s->mount_z = (int)Math.Round(model.MountingOrientation.z);
            s->channel_aileron = model.ChannelAileron;
            s->channel_elevator = model.ChannelElevator;
            s->channel_tail = model.ChannelTail;
            s->channel_pitch = model.ChannelPitch;
            s->channel_throttle = model.ChannelThrottle;
            s->channel_head_gyro = model.ChannelHeadGyro;
            s->channel_tail_gyro = model.ChannelTailGyro;
            s->channel_horizon = model.ChannelHorizon;
            s->channel_aux = model.ChannelAux;
            s->failsafe_pitch = model.FailSafePitchValue;
            s->failsafe_throttle = model.FailSafeThrottleValue;
            s->failsafe_horizon = model.FailSafeHorizonValue;
            s->failsafe_aux = model.FailSafeAuxValue;
            s->input_signal = (int)model.InputSignal;
            // Booleans go out as 1 or 0.
            s->dual_rx = model.IsDualRxOn ? 1 : 0;
            s->swash_type = (int)model.SwashType;
            s->servo_head1_reversed = model.IsServoHead1Reversed ? 1 : 0;
            s->servo_head2_reversed = model.IsServoHead2Reversed ? 1 : 0;
            s->servo_head3_reversed = model.IsServoHead3Reversed ? 1 : 0;
            s->servo_head4_reversed = model.IsServoHead4Reversed ? 1 : 0;
            s->servo_tail_reversed = model.IsServoTailReversed ? 1 : 0;
            s->direction_aileron_reversed = model.IsDirectionAileronReversed ? 1 : 0;
            s->direction_elevator_reversed = model.IsDirectionElevatorReversed ? 1 : 0;
            s->swash_rotation = model.SwashRotation;
            s->servo_travel_aileron = model.ServoTravelAileron;
            s->servo_travel_elevator = model.ServoTravelElevator;
            s->servo_travel_pitch = model.ServoTravelPitch;
            s->pitch_offset = model.PitchOffset;
            s->tail_travel_neg = model.TailTravelNeg;
            s->tail_travel_pos = model.TailTravelPos;
            // The single head gain is taken from Bank3HeadGain; there is no per-bank head gain to
            // write.
            s->head_gain = model.Bank3HeadGain;
            s->ratio_aileron_elevator[0] = model.Bank1RatioAileronElevator;
            s->head_bypass[0] = model.Bank1HeadBypass;
            s->head_agility[0] = model.Bank1HeadAgility;
            s->head_decay[0] = model.Bank1HeadDecay;
            s->head_decay_clip[0] = model.Bank1HeadDecayClip;
            s->head_elevator_filter[0] = model.Bank1HeadElevatorFilter;
            s->tail_gain[0] = model.Bank1TailGain;
            s->tail_p_gain[0] = model.Bank1TailPGain;
            s->tail_d_gain[0] = model.Bank1TailDGain;
            s->tail_agility[0] = model.Bank1TailAgility;
            s->tail_delay[0] = model.Bank1TailDelay;
            s->revo_mix[0] = model.Bank1RevoMix;
            s->ratio_aileron_elevator[1] = model.Bank2RatioAileronElevator;
            s->head_bypass[1] = model.Bank2HeadBypass;
            s->head_agility[1] = model.Bank2HeadAgility;
            s->head_decay[1] = model.Bank2HeadDecay;
            s->head_decay_clip[1] = model.Bank2HeadDecayClip;
            s->head_elevator_filter[1] = model.Bank2HeadElevatorFilter;
            s->tail_gain[1] = model.Bank2TailGain;
            s->tail_p_gain[1] = model.Bank2TailPGain;
            s->tail_d_gain[1] = model.Bank2TailDGain;
            s->tail_agility[1] = model.Bank2TailAgility;
            s->tail_delay[1] = model.Bank2TailDelay;
            s->revo_mix[1] = model.Bank2RevoMix;
            s->ratio_aileron_elevator[2] = model.Bank3RatioAileronElevator;
            s->head_bypass[2] = model.Bank3HeadBypass;
            s->head_agility[2] = model.Bank3HeadAgility;
            s->head_decay[2] = model.Bank3HeadDecay;
            s->head_decay_clip[2] = model.Bank3HeadDecayClip;
            s->head_elevator_filter[2] = model.Bank3HeadElevatorFilter;
            s->tail_gain[2] = model.Bank3TailGain;
            s->tail_p_gain[2] = model.Bank3TailPGain;
            s->tail_d_gain[2] = model.Bank3TailDGain;
            s->tail_agility[2] = model.Bank3TailAgility;
            s->tail_delay[2] = model.Bank3TailDelay;
            s->revo_mix[2] = model.Bank3RevoMix;
            s->governor_mode = (int)model.GovernorMode;
            s->governor_delay = model.GovernorDelay;
            s->gas_stop = model.ChannelGasStop;
            s->gas_max = model.ChannelGasMaximumPosition;
            s->governor_rampup = model.GovernorRampup;
            s->proportional_hardness[0] = model.Bank1ProportionalHardness;
            s->proportional_hardness[1] = model.Bank2ProportionalHardness;
            s->proportional_hardness[2] = model.Bank3ProportionalHardness;
            s->horizon_options = (int)model.HorizonOptions;
            s->rescue_climb_rate = model.RescueClimbRate;
            s->head_servo[0] = model.HeadServo1;
            s->head_servo[1] = model.HeadServo2;
            s->head_servo[2] = model.HeadServo3;
            s->head_servo[3] = model.HeadServo4;
            s->tail_servo = model.TailServo;
            s->deadband = model.Deadband;
            // Cleared only after the last field is copied, so if anything above throws, the model
            // stays dirty.
            model.IsDirty = false;
        }

        /// <summary>
        /// Reads the eight receiver inputs from bd32-&gt;live into auto-properties that do not
        /// touch IsDirty. It can therefore be called repeatedly without marking the model for
        /// writing.
        /// </summary>
        public unsafe void UpdateDiagnosisValues(AxonModel model, NativeMethods.bd32_t* bd32)
        {
            model.DiagnosisAileron = bd32->live.diag_aileron;
            model.DiagnosisElevator = bd32->live.diag_elevator;
            model.DiagnosisPitch = bd32->live.diag_pitch;
            model.DiagnosisTail = bd32->live.diag_tail;
            model.DiagnosisThrottle = bd32->live.diag_throttle;
            model.DiagnosisHeadGyro = bd32->live.diag_head_gyro;
            model.DiagnosisTailGyro = bd32->live.diag_tail_gyro;
            model.DiagnosisHorizon = bd32->live.diag_horizon;
        }

        /// <summary>
        /// The three live ints are cast to AxonVibrationState, where 0 is NONE, 1 is YELLOW and 2
        /// is RED. As with the diagnosis values, IsDirty is left alone.
        /// </summary>
        public unsafe void UpdateVibrationAnalysisValues(AxonModel model, NativeMethods.bd32_t* bd32)
        {
            model.VibrationsHead = (AxonModel.AxonVibrationState)bd32->live.vibration_head;
            model.VibrationsTail = (AxonModel.AxonVibrationState)bd32->live.vibration_tail;
            model.VibrationsMotor = (AxonModel.AxonVibrationState)bd32->live.vibration_motor;
        }

        // the head/tail screen asks for it; nothing of the program reads a gyro's availability
        public unsafe void UpdateGyroAvailabilityValues(AxonModel model, NativeMethods.bd32_t* bd32)
        {
        }

        /// <summary>
        /// Unlike the diagnosis and vibration helpers, this reads from settings and goes through
        /// setters, so calling it on its own marks the model dirty.
        /// </summary>
        public unsafe void UpdateFailsafeValues(AxonModel model, NativeMethods.bd32_t* bd32)
        {
            model.FailSafePitchValue = bd32->settings.failsafe_pitch;
            model.FailSafeThrottleValue = bd32->settings.failsafe_throttle;
            model.FailSafeHorizonValue = bd32->settings.failsafe_horizon;
            model.FailSafeAuxValue = bd32->settings.failsafe_aux;
        }

        /// <summary>
        /// Each command method only stores one COMMAND value in bd32-&gt;command. The field holds
        /// one value, so calling two of these in a row leaves only the second, and nothing here
        /// clears it.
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

        public unsafe void SetSetupStateNoClip(NativeMethods.bd32_t* bd32)
        {
            bd32->command = (uint)RenveTorProcess.COMMAND.SETUP_STATE_NOCLIP;
        }

        /// <summary>
        /// The model is not touched; its failsafe values change only when UpdateFailsafeValues or
        /// GetModelFromBDProcess reads them again.
        /// </summary>
        public unsafe void TeachInFailsafeValues(NativeMethods.bd32_t* bd32)
        {
            bd32->command = (uint)RenveTorProcess.COMMAND.TEACH_IN_FAILSAFE;
        }

        /// <summary>
        /// DSM2 selects BIND_DSM2. Every other value, whether DSMX or an out-of-range cast, selects
        /// BIND_DSMX.
        /// </summary>
        public unsafe void BindSpektrumSat(NativeMethods.bd32_t* bd32, AxonModel.AxonBindSpektrumSat bindSpektrumSat)
        {
            bd32->command = (uint)(bindSpektrumSat == AxonModel.AxonBindSpektrumSat.DSM2 ? RenveTorProcess.COMMAND.BIND_DSM2 : RenveTorProcess.COMMAND.BIND_DSMX);
        }
    }
}
