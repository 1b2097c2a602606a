namespace RenveTor
{
    /// <summary>
    /// The state shared with the native engine: the one struct it works on and the flags of the
    /// engine thread and the device connection.
    /// </summary>
    public static class RenveTorProcess
    {
        public enum ENGINECONTROL { STOP, RUN }

        public enum ENGINESTATUS { CS_NOT_READY, CS_READY, CS_ERROR }

        public enum DEVICESTATUS { UNCONNECTED, CONNECTED, BOOTED, BOOTLOADER }

        public enum COMMAND { NONE, BOOT, RESET, LOCK_SERVOS, SETUP_STATE_ZERO, SETUP_STATE_NOCLIP, TEACH_IN_FAILSAFE, BIND_DSM2, BIND_DSMX }

        public static NativeMethods.bd32_t BD32_ARRAY;

        public static volatile bool IsRunning = false;

        public static volatile bool IsDeviceConnected = false;

        public static void Reset()
        {
            IsRunning = false;
            IsDeviceConnected = false;
            BD32_ARRAY = new NativeMethods.bd32_t();
        }

        public static bool CheckIfDeviceConnected()
        {
            return BD32_ARRAY.csdata.device_status == (uint)DEVICESTATUS.BOOTED;
        }

        public static bool IsFirmwareUpdateStuck()
        {
            return BD32_ARRAY.csdata.device_status == (uint)DEVICESTATUS.BOOTLOADER;
        }
    }
}
