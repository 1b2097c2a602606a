/*
 * Holds one Axon's settings, identity and live readings, and tracks whether the settings need
 * writing. Every settings property sets IsDirty in its setter, even when the value does not
 * change. AxonAdapter.WriteToBDProcessFromModel clears the flag after copying the settings out,
 * and mergeModel sets it after taking settings from another model. Properties marked XmlIgnore are
 * skipped by XmlSerializer and by mergeModel, so live values and program state are neither saved
 * nor merged. Each enum member's position is the int used by AxonAdapter's casts and by
 * PresetValues' row index, so reordering or inserting members changes what reaches the device.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;

namespace RenveTor
{
    /// <summary>
    /// Settings and live values of an Axon. Setting a setting marks the model dirty, so it is written to the device.
    /// </summary>
    public class AxonModel
    {
        /// <summary>
        /// Enum values are cast straight to and from the device's ints, so each member's position
        /// is its code; for example, DIGITAL_200HZ is 2.
        /// </summary>
        public enum AxonServoTypeHead { ANALOG_50HZ, DIGITAL_120HZ, DIGITAL_200HZ, DIGITAL_333HZ }
        public enum AxonServoTypeTail { ANALOG_1520US, DIGITAL_1520US, DIGITAL_760US }
        /// <summary>
        /// PresetValues computes its row as size * 3 + style, so this enum and AxonFlightStyle must
        /// keep their three members in order. For example, LARGE with Sport gives 2 * 3 + 1 = 7.
        /// </summary>
        public enum AxonModelSize { SMALL, MEDIUM, LARGE }
        public enum AxonFlightStyle { Scale, Sport, Racing }
        public enum AxonRotationDirection { CLOCKWISE, ANTI_CLOCKWISE }
        public enum AxonFailSafe { NO_PULSE, HOLD, FIX }
        public enum AxonInputSignal { NONE, PPM, FUTABA_S_BUS, JETI_EX, GRAUPNER_SUM_D, JR_X_BUS_A, JR_X_BUS_B, HITEC_S_BUS, SRXL, SPEKTRUM_SAT }
        /// <summary>
        /// BindSpektrumSat holds one of these as the parameter of AxonAdapter.BindSpektrumSat.
        /// </summary>
        public enum AxonBindSpektrumSat { DSM2, DSMX }
        public enum AxonSwashType { H1, H3_120, H3_140, H3_H4, H4, TANDEM }
        public enum AxonGovernorMode { OFF, ELECTRIC_HELI, COMBUSTOR_HELI }
        public enum AxonHorizonOptions { RESCUE, SCALE, RESCUE_AND_SCALE }
        /// <summary>
        /// Cast from the device's live ints 0, 1 and 2.
        /// </summary>
        public enum AxonVibrationState { NONE, YELLOW, RED }

        // not taken over by mergeModel: the device's identity and the program's own state on it
        private static readonly string[] NOT_MERGED = { "DeviceSerialNumber", "FirmwareVersion", "MinimalMajorSoftwareVersion", "FlashVersion", "SelectedLanguage", "SetupWizardStep" };

        #region device identity (read from the device, saved, not merged)
        /// <summary>
        /// Plain auto-properties. Unlike the settings, setting them does not mark the model dirty,
        /// and WriteToBDProcessFromModel never writes them back. They carry no XmlIgnore, so they
        /// are saved.
        /// </summary>
        public string DeviceSerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public int MinimalMajorSoftwareVersion { get; set; }
        public int FlashVersion { get; set; }
        #endregion

        #region settings (set marks dirty)
        /// <summary>
        /// A new model starts with selectedLanguage at -1, and GetModelFromBDProcess replaces it
        /// with the value read from the device.
        /// </summary>
        private int selectedLanguage = -1, setupWizardStep;
        /// <summary>
        /// Both are saved but listed in NOT_MERGED, so mergeModel keeps this model's values.
        /// </summary>
        public int SelectedLanguage { get => selectedLanguage; set { selectedLanguage = value; IsDirty = true; } }
        public int SetupWizardStep { get => setupWizardStep; set { setupWizardStep = value; IsDirty = true; } }

        // dashboard
        private AxonServoTypeHead servoTypeHead;
        private AxonServoTypeTail servoTypeTail;
        private AxonModelSize modelSize;
        private AxonFlightStyle flightStyle;
        private AxonRotationDirection rotationDirection;
        private string bluetoothDeviceId;
        private Vector3 mountingOrientation;
        /// <summary>
        /// Setters mark the model dirty unconditionally, so assigning the value a property already
        /// has still sets IsDirty.
        /// </summary>
        public AxonServoTypeHead ServoTypeHead { get => servoTypeHead; set { servoTypeHead = value; IsDirty = true; } }
        public AxonServoTypeTail ServoTypeTail { get => servoTypeTail; set { servoTypeTail = value; IsDirty = true; } }
        // a change of model size or flight style remembers the flight style (and, for flight style, the model size) before it
        public AxonModelSize ModelSize { get => modelSize; set { if (value != modelSize) OldFlightStyle = flightStyle; modelSize = value; IsDirty = true; } }
        /// <summary>
        /// FlightStyle records both old values on every set, even when the style stays the same.
        /// ModelSize records only OldFlightStyle, and only on a real change, so OldModelSize moves
        /// only through FlightStyle. For example, with MEDIUM and Sport, setting ModelSize to LARGE
        /// stores OldFlightStyle as Sport and leaves OldModelSize unchanged.
        /// </summary>
        public AxonFlightStyle FlightStyle { get => flightStyle; set { OldFlightStyle = flightStyle; OldModelSize = modelSize; flightStyle = value; IsDirty = true; } }
        public AxonRotationDirection RotationDirection { get => rotationDirection; set { rotationDirection = value; IsDirty = true; } }
        public string BluetoothDeviceId { get => bluetoothDeviceId; set { bluetoothDeviceId = value; IsDirty = true; } }
        /// <summary>
        /// The components are floats here but ints on the device; the write path rounds them.
        /// </summary>
        public Vector3 MountingOrientation { get => mountingOrientation; set { mountingOrientation = value; IsDirty = true; } }

        // tx/rx
        private int channelAileron, channelElevator, channelTail, channelPitch, channelThrottle, channelHeadGyro, channelTailGyro, channelHorizon, channelAux;
        /// <summary>
        /// Failsafe values are read through AxonAdapter.UpdateFailsafeValues, which uses the
        /// setters and so marks the model dirty.
        /// </summary>
        private int failSafePitchValue, failSafeThrottleValue, failSafeHorizonValue, failSafeAuxValue;
        private AxonInputSignal inputSignal;
        private bool isDualRxOn;
        /// <summary>
        /// Channel numbers are stored as given, with no range check.
        /// </summary>
        public int ChannelAileron { get => channelAileron; set { channelAileron = value; IsDirty = true; } }
        public int ChannelElevator { get => channelElevator; set { channelElevator = value; IsDirty = true; } }
        public int ChannelTail { get => channelTail; set { channelTail = value; IsDirty = true; } }
        public int ChannelPitch { get => channelPitch; set { channelPitch = value; IsDirty = true; } }
        public int ChannelThrottle { get => channelThrottle; set { channelThrottle = value; IsDirty = true; } }
        public int ChannelHeadGyro { get => channelHeadGyro; set { channelHeadGyro = value; IsDirty = true; } }
        public int ChannelTailGyro { get => channelTailGyro; set { channelTailGyro = value; IsDirty = true; } }
        public int ChannelHorizon { get => channelHorizon; set { channelHorizon = value; IsDirty = true; } }
        public int ChannelAux { get => channelAux; set { channelAux = value; IsDirty = true; } }
        // failsafe: 127 no pulse, -128 hold, else the fixed value
        public int FailSafePitchValue { get => failSafePitchValue; set { failSafePitchValue = value; IsDirty = true; } }
        public int FailSafeThrottleValue { get => failSafeThrottleValue; set { failSafeThrottleValue = value; IsDirty = true; } }
        public int FailSafeHorizonValue { get => failSafeHorizonValue; set { failSafeHorizonValue = value; IsDirty = true; } }
        public int FailSafeAuxValue { get => failSafeAuxValue; set { failSafeAuxValue = value; IsDirty = true; } }
        public AxonInputSignal InputSignal { get => inputSignal; set { inputSignal = value; IsDirty = true; } }
        public bool IsDualRxOn { get => isDualRxOn; set { isDualRxOn = value; IsDirty = true; } }

        // swash
        private AxonSwashType swashType;
        /// <summary>
        /// Stored on the device as 1 or 0; on reading, any nonzero value means reversed.
        /// </summary>
        private bool isServoHead1Reversed, isServoHead2Reversed, isServoHead3Reversed, isServoHead4Reversed, isServoTailReversed, isDirectionAileronReversed, isDirectionElevatorReversed;
        private int swashRotation, servoTravelAileron, servoTravelElevator, servoTravelPitch, pitchOffset, tailTravelNeg, tailTravelPos;
        public AxonSwashType SwashType { get => swashType; set { swashType = value; IsDirty = true; } }
        public bool IsServoHead1Reversed { get => isServoHead1Reversed; set { isServoHead1Reversed = value; IsDirty = true; } }
        public bool IsServoHead2Reversed { get => isServoHead2Reversed; set { isServoHead2Reversed = value; IsDirty = true; } }
        public bool IsServoHead3Reversed { get => isServoHead3Reversed; set { isServoHead3Reversed = value; IsDirty = true; } }
        public bool IsServoHead4Reversed { get => isServoHead4Reversed; set { isServoHead4Reversed = value; IsDirty = true; } }
        public bool IsServoTailReversed { get => isServoTailReversed; set { isServoTailReversed = value; IsDirty = true; } }
        public bool IsDirectionAileronReversed { get => isDirectionAileronReversed; set { isDirectionAileronReversed = value; IsDirty = true; } }
        public bool IsDirectionElevatorReversed { get => isDirectionElevatorReversed; set { isDirectionElevatorReversed = value; IsDirty = true; } }
        public int SwashRotation { get => swashRotation; set { swashRotation = value; IsDirty = true; } }
        public int ServoTravelAileron { get => servoTravelAileron; set { servoTravelAileron = value; IsDirty = true; } }
        public int ServoTravelElevator { get => servoTravelElevator; set { servoTravelElevator = value; IsDirty = true; } }
        public int ServoTravelPitch { get => servoTravelPitch; set { servoTravelPitch = value; IsDirty = true; } }
        public int PitchOffset { get => pitchOffset; set { pitchOffset = value; IsDirty = true; } }
        public int TailTravelNeg { get => tailTravelNeg; set { tailTravelNeg = value; IsDirty = true; } }
        public int TailTravelPos { get => tailTravelPos; set { tailTravelPos = value; IsDirty = true; } }

        // head/tail, per bank (the head gain exists in bank 3 only)
        private int bank3HeadGain;
        /// <summary>
        /// Fields are grouped by bank. AxonAdapter maps index 0, 1 and 2 of each device array to
        /// Bank1, Bank2 and Bank3.
        /// </summary>
        private int bank1RatioAileronElevator, bank1HeadBypass, bank1HeadAgility, bank1HeadDecay, bank1HeadDecayClip, bank1HeadElevatorFilter, bank1TailGain, bank1TailPGain, bank1TailDGain, bank1TailAgility, bank1TailDelay, bank1RevoMix;
        private int bank2RatioAileronElevator, bank2HeadBypass, bank2HeadAgility, bank2HeadDecay, bank2HeadDecayClip, bank2HeadElevatorFilter, bank2TailGain, bank2TailPGain, bank2TailDGain, bank2TailAgility, bank2TailDelay, bank2RevoMix;
        private int bank3RatioAileronElevator, bank3HeadBypass, bank3HeadAgility, bank3HeadDecay, bank3HeadDecayClip, bank3HeadElevatorFilter, bank3TailGain, bank3TailPGain, bank3TailDGain, bank3TailAgility, bank3TailDelay, bank3RevoMix;
        /// <summary>
        /// The only head gain. PresetValues writes just this one, while it writes its agility and
        /// tail values to all three banks.
        /// </summary>
        public int Bank3HeadGain { get => bank3HeadGain; set { bank3HeadGain = value; IsDirty = true; } }
        public int Bank1RatioAileronElevator { get => bank1RatioAileronElevator; set { bank1RatioAileronElevator = value; IsDirty = true; } }
        public int Bank1HeadBypass { get => bank1HeadBypass; set { bank1HeadBypass = value; IsDirty = true; } }
        public int Bank1HeadAgility { get => bank1HeadAgility; set { bank1HeadAgility = value; IsDirty = true; } }
        public int Bank1HeadDecay { get => bank1HeadDecay; set { bank1HeadDecay = value; IsDirty = true; } }
        public int Bank1HeadDecayClip { get => bank1HeadDecayClip; set { bank1HeadDecayClip = value; IsDirty = true; } }
        public int Bank1HeadElevatorFilter { get => bank1HeadElevatorFilter; set { bank1HeadElevatorFilter = value; IsDirty = true; } }
        public int Bank1TailGain { get => bank1TailGain; set { bank1TailGain = value; IsDirty = true; } }
        public int Bank1TailPGain { get => bank1TailPGain; set { bank1TailPGain = value; IsDirty = true; } }
        public int Bank1TailDGain { get => bank1TailDGain; set { bank1TailDGain = value; IsDirty = true; } }
        public int Bank1TailAgility { get => bank1TailAgility; set { bank1TailAgility = value; IsDirty = true; } }
        public int Bank1TailDelay { get => bank1TailDelay; set { bank1TailDelay = value; IsDirty = true; } }
        public int Bank1RevoMix { get => bank1RevoMix; set { bank1RevoMix = value; IsDirty = true; } }
        public int Bank2RatioAileronElevator { get => bank2RatioAileronElevator; set { bank2RatioAileronElevator = value; IsDirty = true; } }
        public int Bank2HeadBypass { get => bank2HeadBypass; set { bank2HeadBypass = value; IsDirty = true; } }
        public int Bank2HeadAgility { get => bank2HeadAgility; set { bank2HeadAgility = value; IsDirty = true; } }
        public int Bank2HeadDecay { get => bank2HeadDecay; set { bank2HeadDecay = value; IsDirty = true; } }
        public int Bank2HeadDecayClip { get => bank2HeadDecayClip; set { bank2HeadDecayClip = value; IsDirty = true; } }
        public int Bank2HeadElevatorFilter { get => bank2HeadElevatorFilter; set { bank2HeadElevatorFilter = value; IsDirty = true; } }
        public int Bank2TailGain { get => bank2TailGain; set { bank2TailGain = value; IsDirty = true; } }
        public int Bank2TailPGain { get => bank2TailPGain; set { bank2TailPGain = value; IsDirty = true; } }
        public int Bank2TailDGain { get => bank2TailDGain; set { bank2TailDGain = value; IsDirty = true; } }
        public int Bank2TailAgility { get => bank2TailAgility; set { bank2TailAgility = value; IsDirty = true; } }
        public int Bank2TailDelay { get => bank2TailDelay; set { bank2TailDelay = value; IsDirty = true; } }
        public int Bank2RevoMix { get => bank2RevoMix; set { bank2RevoMix = value; IsDirty = true; } }
        public int Bank3RatioAileronElevator { get => bank3RatioAileronElevator; set { bank3RatioAileronElevator = value; IsDirty = true; } }
        public int Bank3HeadBypass { get => bank3HeadBypass; set { bank3HeadBypass = value; IsDirty = true; } }
        public int Bank3HeadAgility { get => bank3HeadAgility; set { bank3HeadAgility = value; IsDirty = true; } }
        public int Bank3HeadDecay { get => bank3HeadDecay; set { bank3HeadDecay = value; IsDirty = true; } }
        public int Bank3HeadDecayClip { get => bank3HeadDecayClip; set { bank3HeadDecayClip = value; IsDirty = true; } }
        public int Bank3HeadElevatorFilter { get => bank3HeadElevatorFilter; set { bank3HeadElevatorFilter = value; IsDirty = true; } }
        public int Bank3TailGain { get => bank3TailGain; set { bank3TailGain = value; IsDirty = true; } }
        public int Bank3TailPGain { get => bank3TailPGain; set { bank3TailPGain = value; IsDirty = true; } }
        public int Bank3TailDGain { get => bank3TailDGain; set { bank3TailDGain = value; IsDirty = true; } }
        public int Bank3TailAgility { get => bank3TailAgility; set { bank3TailAgility = value; IsDirty = true; } }
        public int Bank3TailDelay { get => bank3TailDelay; set { bank3TailDelay = value; IsDirty = true; } }
        public int Bank3RevoMix { get => bank3RevoMix; set { bank3RevoMix = value; IsDirty = true; } }

        // governor
        private AxonGovernorMode governorMode;
        /// <summary>
        /// Gas stop, gas maximum, delay and rampup are plain ints with no range check; proportional
        /// hardness exists once per bank.
        /// </summary>
        private int governorDelay, channelGasStop, channelGasMaximumPosition, governorRampup, bank1ProportionalHardness, bank2ProportionalHardness, bank3ProportionalHardness;
        public AxonGovernorMode GovernorMode { get => governorMode; set { governorMode = value; IsDirty = true; } }
        public int GovernorDelay { get => governorDelay; set { governorDelay = value; IsDirty = true; } }
        public int ChannelGasStop { get => channelGasStop; set { channelGasStop = value; IsDirty = true; } }
        public int ChannelGasMaximumPosition { get => channelGasMaximumPosition; set { channelGasMaximumPosition = value; IsDirty = true; } }
        public int GovernorRampup { get => governorRampup; set { governorRampup = value; IsDirty = true; } }
        public int Bank1ProportionalHardness { get => bank1ProportionalHardness; set { bank1ProportionalHardness = value; IsDirty = true; } }
        public int Bank2ProportionalHardness { get => bank2ProportionalHardness; set { bank2ProportionalHardness = value; IsDirty = true; } }
        public int Bank3ProportionalHardness { get => bank3ProportionalHardness; set { bank3ProportionalHardness = value; IsDirty = true; } }

        // horizon
        private AxonHorizonOptions horizonOptions;
        private int rescueClimbRate;
        public AxonHorizonOptions HorizonOptions { get => horizonOptions; set { horizonOptions = value; IsDirty = true; } }
        public int RescueClimbRate { get => rescueClimbRate; set { rescueClimbRate = value; IsDirty = true; } }

        // diagnosis: servo center positions and deadband
        private int headServo1, headServo2, headServo3, headServo4, tailServo, deadband;
        /// <summary>
        /// Servo centers and deadband are settings, so they mark the model dirty and get written,
        /// unlike the live Diagnosis values below.
        /// </summary>
        public int HeadServo1 { get => headServo1; set { headServo1 = value; IsDirty = true; } }
        public int HeadServo2 { get => headServo2; set { headServo2 = value; IsDirty = true; } }
        public int HeadServo3 { get => headServo3; set { headServo3 = value; IsDirty = true; } }
        public int HeadServo4 { get => headServo4; set { headServo4 = value; IsDirty = true; } }
        public int TailServo { get => tailServo; set { tailServo = value; IsDirty = true; } }
        public int Deadband { get => deadband; set { deadband = value; IsDirty = true; } }
        #endregion

        #region live values and program state (not saved, not dirty)
        /// <summary>
        /// IsDirty is XmlIgnore and never copied by mergeModel, which instead sets it once at the
        /// end. A new model starts clean until its first setting is assigned.
        /// </summary>
        [XmlIgnore] public bool IsDirty { get; set; }
        /// <summary>
        /// These are written only by the ModelSize and FlightStyle setters; a new model starts with
        /// SMALL and Scale.
        /// </summary>
        [XmlIgnore] public AxonModelSize OldModelSize { get; set; }
        [XmlIgnore] public AxonFlightStyle OldFlightStyle { get; set; }
        // parameter of the bind command
        [XmlIgnore] public AxonBindSpektrumSat BindSpektrumSat { get; set; }
        // receiver inputs shown on the diagnosis screen
        [XmlIgnore] public int DiagnosisAileron { get; set; }
        [XmlIgnore] public int DiagnosisElevator { get; set; }
        [XmlIgnore] public int DiagnosisPitch { get; set; }
        [XmlIgnore] public int DiagnosisTail { get; set; }
        [XmlIgnore] public int DiagnosisThrottle { get; set; }
        [XmlIgnore] public int DiagnosisHeadGyro { get; set; }
        [XmlIgnore] public int DiagnosisTailGyro { get; set; }
        [XmlIgnore] public int DiagnosisHorizon { get; set; }
        /// <summary>
        /// Live vibration states, refreshed by AxonAdapter.UpdateVibrationAnalysisValues without
        /// marking the model dirty.
        /// </summary>
        [XmlIgnore] public AxonVibrationState VibrationsHead { get; set; }
        [XmlIgnore] public AxonVibrationState VibrationsTail { get; set; }
        [XmlIgnore] public AxonVibrationState VibrationsMotor { get; set; }
        #endregion

        /// <summary>
        /// Takes the settings of a loaded model, not the device identity nor live values.
        /// </summary>
        public void mergeModel(AxonModel loaded)
        {
            // GetProperties with no arguments returns public properties in an order the
            // documentation does not promise. After a merge, the Old values left by the ModelSize
            // and FlightStyle setters therefore depend on which of the two is set first.
            foreach (PropertyInfo p in typeof(AxonModel).GetProperties())
            {
                // A property is copied only if it has a setter, is not XmlIgnore, and is not named
                // in NOT_MERGED. For example, FirmwareVersion is skipped through NOT_MERGED and
                // IsDirty through XmlIgnore, while Bank2TailGain is copied.
                if (p.CanWrite && !Attribute.IsDefined(p, typeof(XmlIgnoreAttribute)) && Array.IndexOf(NOT_MERGED, p.Name) < 0)
                {
                    // Values are read through loaded's getters and stored through this model's
                    // setters, so each copy sets IsDirty and runs the ModelSize and FlightStyle
                    // bookkeeping. A null loaded makes GetValue throw a TargetException at the
                    // first copied property.
                    p.SetValue(this, p.GetValue(loaded, null), null);
                }
            }
            // Marks the merged settings for writing, whatever the setters left behind.
            IsDirty = true;
        }

        public override string ToString()
        {
            // For example, serial "123", firmware "4", flash version 2, MEDIUM, Sport and dirty
            // give "AxonModel serial 123, firmware 4, flash version 2, MEDIUM/Sport, dirty". A
            // clean model leaves off the last part.
            return "AxonModel serial " + DeviceSerialNumber + ", firmware " + FirmwareVersion + ", flash version " + FlashVersion + ", " + ModelSize + "/" + FlightStyle + (IsDirty ? ", dirty" : "");
        }
    }
}
