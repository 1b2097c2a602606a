using System.Runtime.InteropServices;

namespace RenveTor
{
    /// <summary>
    /// The native engine (BD32) and the struct it shares with the program.
    /// The layout below is mirrored field for field by bd32_t in stubs/BD32/bd32.c; change both together.
    /// </summary>
    public static class NativeMethods
    {
        // the device: identity and the state the commands put it in
        [StructLayout(LayoutKind.Sequential)]
        public struct csdata_t
        {
            public int device_type;                 // 30 Axon, else Cortex
            public int firmware_version;
            public uint device_status;              // RenveTorProcess.DEVICESTATUS
            public int serial_number;
            public int minimal_software_version;
            public int flash_version;
            public int setup_state;                 // 0 zero, 1 no clip, 2 servos locked
            public int bind_state;                  // 0 none, 1 DSM2, 2 DSMX
            public int failsafe_state;              // 1 once failsafe values were taught in
        }

        // the settings the device keeps; written by the program, stored by the device
        [StructLayout(LayoutKind.Sequential)]
        public unsafe struct settings_t
        {
            // both devices
            public int language;
            public int setup_wizard_step;
            public fixed byte bluetooth_id[17];
            public int mount_x, mount_y, mount_z;
            public int deadband;
            public int dual_rx;
            // Axon
            public int servo_type_head, servo_type_tail, model_size, flight_style, rotation_direction;
            public int channel_aileron, channel_elevator, channel_tail, channel_pitch, channel_throttle, channel_head_gyro, channel_tail_gyro, channel_horizon, channel_aux;
            public int failsafe_pitch, failsafe_throttle, failsafe_horizon, failsafe_aux;
            public int input_signal;
            public int swash_type;
            public int servo_head1_reversed, servo_head2_reversed, servo_head3_reversed, servo_head4_reversed, servo_tail_reversed, direction_aileron_reversed, direction_elevator_reversed;
            public int swash_rotation, servo_travel_aileron, servo_travel_elevator, servo_travel_pitch, pitch_offset, tail_travel_neg, tail_travel_pos;
            public int head_gain;                   // bank 3 only
            // per bank 1..3
            public fixed int ratio_aileron_elevator[3];
            public fixed int head_bypass[3];
            public fixed int head_agility[3];
            public fixed int head_decay[3];
            public fixed int head_decay_clip[3];
            public fixed int head_elevator_filter[3];
            public fixed int tail_gain[3];
            public fixed int tail_p_gain[3];
            public fixed int tail_d_gain[3];
            public fixed int tail_agility[3];
            public fixed int tail_delay[3];
            public fixed int revo_mix[3];
            public int governor_mode, governor_delay, gas_stop, gas_max, governor_rampup;
            public fixed int proportional_hardness[3];
            public int horizon_options, rescue_climb_rate;
            public fixed int head_servo[4];
            public int tail_servo;
            // Cortex
            public int channel_a, channel_b, channel_c, channel_d, channel_e, channel_f, channel_a7, cortex_channel_throttle, channel_output2, channel_gyro;
            public int servo_type;
            public int cortex_input_signal;
            // per bank 1..2
            public fixed int aileron_gyro_mode[2];
            public fixed int aileron_gyro_gain[2];
            public fixed int aileron_stick_priority[2];
            public fixed int aileron_lock_in[2];
            public fixed int elevator_gyro_mode[2];
            public fixed int elevator_gyro_gain[2];
            public fixed int elevator_stick_priority[2];
            public fixed int elevator_lock_in[2];
            public fixed int rudder_gyro_mode[2];
            public fixed int rudder_gyro_gain[2];
            public fixed int rudder_stick_priority[2];
            public fixed int rudder_lock_in[2];
            // per channel 0..15
            public fixed int bank1_channel_selection[16];
            public fixed int bank2_channel_selection[16];
            public fixed int bank1_channel_gain[16];
            public fixed int bank2_channel_gain[16];
        }

        // the live values the device reports
        [StructLayout(LayoutKind.Sequential)]
        public unsafe struct live_t
        {
            // a Cortex reports its rudder in diag_tail and its gyro in diag_head_gyro
            public int diag_aileron, diag_elevator, diag_pitch, diag_tail, diag_throttle, diag_head_gyro, diag_tail_gyro, diag_horizon;
            public int vibration_head, vibration_tail, vibration_motor;
            public int output_signal, output_signal_value;
            public fixed int stabilized_channels[16];
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct bd32_t
        {
            public uint engine_control;             // RenveTorProcess.ENGINECONTROL
            public uint engine_status;              // RenveTorProcess.ENGINESTATUS
            public uint command;                    // RenveTorProcess.COMMAND
            public csdata_t csdata;
            public settings_t settings;
            public live_t live;
        }

        [DllImport("BD32")]
        public static extern unsafe int BD32_PROCESS(int port, bd32_t* data);

        // flashes the firmware image at path; 0 on success
        [DllImport("BD32")]
        public static extern int BD32_FLASH(int port, string path);

        // a string into a fixed byte field of size bytes, cut to fit and ended by 0
        public static unsafe void WriteString(byte* target, string value, int size)
        {
            value = value ?? string.Empty;
            int i = 0;
            for (; i < size - 1 && i < value.Length; i++)
            {
                target[i] = (byte)value[i];
            }
            target[i] = 0;
        }
    }
}
