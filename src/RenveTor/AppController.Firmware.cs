/*
 * Flashes firmware from a file path over USB, returning true when the native call returns 0.
 */
namespace RenveTor {
    public partial class AppController {
        public bool StartFirmwareUpdate(string path) {
            return NativeMethods.BD32_FLASH(PORT_NUMBER_USB, path) == 0;
        }
    }
}
