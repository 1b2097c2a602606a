/*
 * Holds a Cortex's settings, its identity data and its live values in one object that
 * XmlSerializer can save and load. Each setting's setter marks IsDirty, which
 * CortexAdapter.WriteToBDProcessFromModel clears after copying the settings to the native struct.
 * Live values and IsDirty carry XmlIgnore, so they are neither saved nor merged; identity values
 * are saved but kept out of mergeModel by name through NOT_MERGED. mergeModel copies the remaining
 * writable public properties from a loaded model by reflection and leaves the model dirty.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;

namespace RenveTor
{
    /// <summary>
    /// Settings and live values of a Cortex. Setting a setting marks the model dirty, so it is written to the device.
    /// </summary>
    public class CortexModel
    {
        /// <summary>
        /// Sizes the four per-channel setting arrays and StabilizedChannels; the adapter loops to a
        /// literal 16 that must match it.
        /// </summary>
        private const int CHANNEL_COUNT = 16;

        /// <summary>
        /// The adapter stores these as int ordinals, so their order is part of the native layout:
        /// PWM_SINGLE_CHANNEL is 0 and SPEKTRUM_SAT is 10. The output enum repeats the same order
        /// and adds NO_SIGNAL as 11.
        /// </summary>
        public enum CortexInputSignal { PWM_SINGLE_CHANNEL, FUTABA_S_BUS, JETI_EX, GRAUPNER_SUM_D, JR_X_BUS_A, JR_X_BUS_B, JR_DMSS, HITEC_S_BUS, PPM_SUM, SRXL, SPEKTRUM_SAT }
        public enum CortexOutputSignal { PWM_SINGLE_CHANNEL, FUTABA_S_BUS, JETI_EX, GRAUPNER_SUM_D, JR_X_BUS_A, JR_X_BUS_B, JR_DMSS, HITEC_S_BUS, PPM_SUM, SRXL, SPEKTRUM_SAT, NO_SIGNAL }
        /// <summary>
        /// Written to servo_type as its ordinal, 0 to 3.
        /// </summary>
        public enum CortexServoType { ANALOG_50HZ, DIGITAL_120HZ, DIGITAL_200HZ, DIGITAL_333HZ }
        /// <summary>
        /// Written per axis and bank as ordinal 0, 1 or 2.
        /// </summary>
        public enum CortexGyroMode { OFF, NORMAL, HEADING_LOCK }
        /// <summary>
        /// Picks BIND_DSM2 or BIND_DSMX when CortexAdapter.BindSpektrumSat sends the bind command.
        /// </summary>
        public enum CortexBindSpektrumSat { DSM2, DSMX }

        // not taken over by mergeModel: the device's identity and the program's own state on it
        private static readonly string[] NOT_MERGED = { "DeviceSerialNumber", "FirmwareVersion", "MinimalMajorSoftwareVersion", "FlashVersion", "SelectedLanguage" };

        #region device identity (read from the device, saved, not merged)
        /// <summary>
        /// Plain auto-properties: setting them does not mark the model dirty, and the adapter never
        /// writes them back to the struct.
        /// </summary>
        public string DeviceSerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public int MinimalMajorSoftwareVersion { get; set; }
        public int FlashVersion { get; set; }
        #endregion

        #region settings (set marks dirty)
        /// <summary>
        /// Starts at -1 until read from the device or set. Although it is a setting that marks
        /// dirty, it is listed in NOT_MERGED, so loading a saved model keeps the current language.
        /// </summary>
        private int selectedLanguage = -1;
        public int SelectedLanguage { get => selectedLanguage; set { selectedLanguage = value; IsDirty = true; } }

        // dashboard
        private string bluetoothDeviceId;
        /// <summary>
        /// Vector3 is a struct, so assigning a single component through MountingOrientation is a
        /// compile error; only a whole new vector goes through the setter, which marks the model
        /// dirty.
        /// </summary>
        private Vector3 mountingOrientation;
        public string BluetoothDeviceId { get => bluetoothDeviceId; set { bluetoothDeviceId = value; IsDirty = true; } }
        public Vector3 MountingOrientation { get => mountingOrientation; set { mountingOrientation = value; IsDirty = true; } }

        // channel assignment
        private int channelA, channelB, channelC, channelD, channelE, channelF, channelA7, channelThrottle, channelOutput2, channelGyro, deadband;
        /// <summary>
        /// Cast to int for servo_type on write.
        /// </summary>
        private CortexServoType servoType;
        /// <summary>
        /// Written as 1 or 0 to dual_rx.
        /// </summary>
        private bool isDualRxOn;
        public int ChannelA { get => channelA; set { channelA = value; IsDirty = true; } }
        public int ChannelB { get => channelB; set { channelB = value; IsDirty = true; } }
        public int ChannelC { get => channelC; set { channelC = value; IsDirty = true; } }
        public int ChannelD { get => channelD; set { channelD = value; IsDirty = true; } }
        public int ChannelE { get => channelE; set { channelE = value; IsDirty = true; } }
        public int ChannelF { get => channelF; set { channelF = value; IsDirty = true; } }
        public int ChannelA7 { get => channelA7; set { channelA7 = value; IsDirty = true; } }
        public int ChannelThrottle { get => channelThrottle; set { channelThrottle = value; IsDirty = true; } }
        public int ChannelOutput2 { get => channelOutput2; set { channelOutput2 = value; IsDirty = true; } }
        public int ChannelGyro { get => channelGyro; set { channelGyro = value; IsDirty = true; } }
        public CortexServoType ServoType { get => servoType; set { servoType = value; IsDirty = true; } }
        public bool IsDualRxOn { get => isDualRxOn; set { isDualRxOn = value; IsDirty = true; } }
        public int Deadband { get => deadband; set { deadband = value; IsDirty = true; } }

        // aileron/elevator/rudder, per bank
        private CortexGyroMode bank1AileronGyroMode, bank1ElevatorGyroMode, bank1RudderGyroMode, bank2AileronGyroMode, bank2ElevatorGyroMode, bank2RudderGyroMode;
        /// <summary>
        /// Gains, stick priorities and lock-in values are copied to and from the struct as plain
        /// ints, with no range check on either side.
        /// </summary>
        private int bank1AileronGyroGain, bank1AileronStickPriority, bank1AileronLockInCharacteristics, bank1ElevatorGyroGain, bank1ElevatorStickPriority, bank1ElevatorLockInCharacteristics, bank1RudderGyroGain, bank1RudderStickPriority, bank1RudderLockInCharacteristics;
        private int bank2AileronGyroGain, bank2AileronStickPriority, bank2AileronLockInCharacteristics, bank2ElevatorGyroGain, bank2ElevatorStickPriority, bank2ElevatorLockInCharacteristics, bank2RudderGyroGain, bank2RudderStickPriority, bank2RudderLockInCharacteristics;
        public CortexGyroMode Bank1AileronGyroMode { get => bank1AileronGyroMode; set { bank1AileronGyroMode = value; IsDirty = true; } }
        public int Bank1AileronGyroGain { get => bank1AileronGyroGain; set { bank1AileronGyroGain = value; IsDirty = true; } }
        public int Bank1AileronStickPriority { get => bank1AileronStickPriority; set { bank1AileronStickPriority = value; IsDirty = true; } }
        public int Bank1AileronLockInCharacteristics { get => bank1AileronLockInCharacteristics; set { bank1AileronLockInCharacteristics = value; IsDirty = true; } }
        public CortexGyroMode Bank1ElevatorGyroMode { get => bank1ElevatorGyroMode; set { bank1ElevatorGyroMode = value; IsDirty = true; } }
        public int Bank1ElevatorGyroGain { get => bank1ElevatorGyroGain; set { bank1ElevatorGyroGain = value; IsDirty = true; } }
        public int Bank1ElevatorStickPriority { get => bank1ElevatorStickPriority; set { bank1ElevatorStickPriority = value; IsDirty = true; } }
        public int Bank1ElevatorLockInCharacteristics { get => bank1ElevatorLockInCharacteristics; set { bank1ElevatorLockInCharacteristics = value; IsDirty = true; } }
        public CortexGyroMode Bank1RudderGyroMode { get => bank1RudderGyroMode; set { bank1RudderGyroMode = value; IsDirty = true; } }
        public int Bank1RudderGyroGain { get => bank1RudderGyroGain; set { bank1RudderGyroGain = value; IsDirty = true; } }
        public int Bank1RudderStickPriority { get => bank1RudderStickPriority; set { bank1RudderStickPriority = value; IsDirty = true; } }
        public int Bank1RudderLockInCharacteristics { get => bank1RudderLockInCharacteristics; set { bank1RudderLockInCharacteristics = value; IsDirty = true; } }
        public CortexGyroMode Bank2AileronGyroMode { get => bank2AileronGyroMode; set { bank2AileronGyroMode = value; IsDirty = true; } }
        public int Bank2AileronGyroGain { get => bank2AileronGyroGain; set { bank2AileronGyroGain = value; IsDirty = true; } }
        public int Bank2AileronStickPriority { get => bank2AileronStickPriority; set { bank2AileronStickPriority = value; IsDirty = true; } }
        public int Bank2AileronLockInCharacteristics { get => bank2AileronLockInCharacteristics; set { bank2AileronLockInCharacteristics = value; IsDirty = true; } }
        public CortexGyroMode Bank2ElevatorGyroMode { get => bank2ElevatorGyroMode; set { bank2ElevatorGyroMode = value; IsDirty = true; } }
        public int Bank2ElevatorGyroGain { get => bank2ElevatorGyroGain; set { bank2ElevatorGyroGain = value; IsDirty = true; } }
        public int Bank2ElevatorStickPriority { get => bank2ElevatorStickPriority; set { bank2ElevatorStickPriority = value; IsDirty = true; } }
        public int Bank2ElevatorLockInCharacteristics { get => bank2ElevatorLockInCharacteristics; set { bank2ElevatorLockInCharacteristics = value; IsDirty = true; } }
        public CortexGyroMode Bank2RudderGyroMode { get => bank2RudderGyroMode; set { bank2RudderGyroMode = value; IsDirty = true; } }
        public int Bank2RudderGyroGain { get => bank2RudderGyroGain; set { bank2RudderGyroGain = value; IsDirty = true; } }
        public int Bank2RudderStickPriority { get => bank2RudderStickPriority; set { bank2RudderStickPriority = value; IsDirty = true; } }
        public int Bank2RudderLockInCharacteristics { get => bank2RudderLockInCharacteristics; set { bank2RudderLockInCharacteristics = value; IsDirty = true; } }

        // channel selection, per bank and channel (0..15)
        private bool[] bank1ChannelSelection = new bool[CHANNEL_COUNT], bank2ChannelSelection = new bool[CHANNEL_COUNT];
        /// <summary>
        /// Assigning a whole array through a property marks the model dirty, but changing an
        /// element through the array a getter returns does not; the set methods below mark dirty.
        /// </summary>
        private int[] bank1ChannelGyroGain = new int[CHANNEL_COUNT], bank2ChannelGyroGain = new int[CHANNEL_COUNT];
        public bool[] Bank1ChannelSelection { get => bank1ChannelSelection; set { bank1ChannelSelection = value; IsDirty = true; } }
        public bool[] Bank2ChannelSelection { get => bank2ChannelSelection; set { bank2ChannelSelection = value; IsDirty = true; } }
        public int[] Bank1ChannelGyroGain { get => bank1ChannelGyroGain; set { bank1ChannelGyroGain = value; IsDirty = true; } }
        public int[] Bank2ChannelGyroGain { get => bank2ChannelGyroGain; set { bank2ChannelGyroGain = value; IsDirty = true; } }
        /// <summary>
        /// Indices outside the array, normally 0 to 15, throw IndexOutOfRangeException.
        /// </summary>
        public bool getBank1ChannelSelection(int channel) => bank1ChannelSelection[channel];
        public bool getBank2ChannelSelection(int channel) => bank2ChannelSelection[channel];
        public int getBank1ChannelGyroGain(int channel) => bank1ChannelGyroGain[channel];
        public int getBank2ChannelGyroGain(int channel) => bank2ChannelGyroGain[channel];
        /// <summary>
        /// Marks the model dirty even when the stored value does not change, as every setter here
        /// does.
        /// </summary>
        public void setBank1ChannelSelection(int channel, bool selected) { bank1ChannelSelection[channel] = selected; IsDirty = true; }
        public void setBank2ChannelSelection(int channel, bool selected) { bank2ChannelSelection[channel] = selected; IsDirty = true; }
        public void setBank1ChannelGyroGain(int channel, int gain) { bank1ChannelGyroGain[channel] = gain; IsDirty = true; }
        public void setBank2ChannelGyroGain(int channel, int gain) { bank2ChannelGyroGain[channel] = gain; IsDirty = true; }
        #endregion

        #region live values and program state (not saved, not dirty)
        /// <summary>
        /// Excluded from saving and from mergeModel by its XmlIgnore attribute; mergeModel sets it
        /// afterwards.
        /// </summary>
        [XmlIgnore] public bool IsDirty { get; set; }
        // parameter of the bind command
        [XmlIgnore] public CortexBindSpektrumSat BindSpektrumSat { get; set; }
        // signals the device detects; OutputSignalValue 2 or 3 means a doubled signal ("2x")
        [XmlIgnore] public CortexInputSignal InputSignal { get; set; }
        /// <summary>
        /// Read from the live block, so it reports what the device sees rather than a setting.
        /// </summary>
        [XmlIgnore] public CortexOutputSignal OutputSignal { get; set; }
        [XmlIgnore] public int OutputSignalValue { get; set; }
        // channels the device can stabilize, 0..15
        [XmlIgnore] public bool[] StabilizedChannels { get; set; } = new bool[CHANNEL_COUNT];
        /// <summary>
        /// Throws IndexOutOfRangeException for channels outside the array, normally 0 to 15.
        /// </summary>
        public bool IsChannelStabilized(int channel) => StabilizedChannels[channel];
        /// <summary>
        /// Copied from the live block by UpdateDiagnosisValues; their scale is whatever the device
        /// reports.
        /// </summary>
        [XmlIgnore] public int DiagnosisAileron { get; set; }
        [XmlIgnore] public int DiagnosisElevator { get; set; }
        [XmlIgnore] public int DiagnosisRudder { get; set; }
        [XmlIgnore] public int DiagnosisGyro { get; set; }
        #endregion

        /// <summary>
        /// Takes the settings of a loaded model, not the device identity nor live values.
        /// </summary>
        public void mergeModel(CortexModel loaded)
        {
            // Takes the public properties of CortexModel, including the four per-channel array
            // properties, which are therefore merged too.
            foreach (PropertyInfo p in typeof(CortexModel).GetProperties())
            {
                // A property is copied only if it has a setter, lacks XmlIgnore and is not named
                // in NOT_MERGED; renaming an identity property without updating NOT_MERGED would
                // let merges overwrite it.
                if (p.CanWrite && !Attribute.IsDefined(p, typeof(XmlIgnoreAttribute)) && Array.IndexOf(NOT_MERGED, p.Name) < 0)
                {
                    // The value goes through this model's setter, so each copied setting marks
                    // dirty. Arrays are copied by reference, so after a merge both models share
                    // the same per-channel arrays. A null loaded model makes GetValue throw.
                    p.SetValue(this, p.GetValue(loaded, null), null);
                }
            }
            // Ensures the model is dirty even if no property was copied, so the merged settings
            // get written to the device.
            IsDirty = true;
        }

        public override string ToString()
        {
            // Lists identity and signal values only, not settings; a null serial number appears as
            // an empty string.
            return "CortexModel serial " + DeviceSerialNumber + ", firmware " + FirmwareVersion + ", flash version " + FlashVersion + ", input " + InputSignal + ", output " + OutputSignal + (IsDirty ? ", dirty" : "");
        }
    }
}
