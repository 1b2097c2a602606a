/*
 * Finds and downloads firmware images for the connected device, then hands them on for flashing.
 * Init reads the update server's directory listing synchronously. From the files whose names start
 * with the Cortex or Axon prefix, chosen by AppController.UseCortex, it picks the highest version
 * number. It enables the download button only if that number is above the firmware version in
 * BD32_ARRAY. The download button saves that file under the persistent data folder. The manual
 * button lets the user pick a local file, whose name must carry the right prefix. Both routes
 * store the file location in the static path field and pass it to AppController.UpdateFirmware.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;

namespace RenveTor
{
    /// <summary>
    /// handles firmware update of the renveTor Axon device
    /// </summary>
    [RequireComponent(typeof(OpenFileDialog))]
    public class FirmwareUpdateController : MonoBehaviour
    {
        /// <summary>
        /// Filled in Start with the first FirmwareUpdateBindings in the scene.
        /// </summary>
        private FirmwareUpdateBindings bindings;

        private OpenFileDialog fileDialog;

        // URL FOR THE FIRMWARE UPDATES
        private string fwUpdateURL = "http://firmware.example/renveTor/";

        // Flag to show if a new firmware is available
        private bool firmwareFound = false;

        // URL of newest Firmware
        private string maxVersionFileUrl;

        // File Name of default firmware file
        public static string DEFAULT_FIRMWARE_AXON_FILENAME = "renveTor_Axon_Default.img";

        // File Name of default cortex firmware file
        public static string DEFAULT_FIRMWARE_CORTEX_FILENAME = "renveTor_Cortex_Default.img";

        // File name of firmware for renveTor Axon
        private string firmwareAxonBaseName = "renveTor_V";

        // File name of firmware for renveTor Cortex 
        private string firmwareCortexBaseName = "renveTor_CORTEXpro_V";

        // path for file to update
        public static string path = String.Empty;

        private string FIRMWARE_UPDATE_POPUP_NAME = "FirmwareUpdatePopup";
        private string INFORMATION_POPUP_NAME = "InformationPopup";

        private void Start()
        {
            fileDialog = this.GetComponent<OpenFileDialog>();
            // If no FirmwareUpdateBindings exists in the scene, indexing the empty array throws.
            bindings = (FirmwareUpdateBindings)FindObjectsOfType(typeof(FirmwareUpdateBindings))[0];
        }

        public void Init()
        {
            // Reset so that an earlier successful check cannot leave the download button enabled
            // when this check fails or finds nothing.
            firmwareFound = false;
            // GetResponse blocks, so Init waits here until the server answers or the request
            // fails.
            CheckForFWUpdates();
            if(firmwareFound)
            {
                bindings.newFirmwarePanelText.text = Loca.Translate("BD__menu.firmwareUpdate.available").ToUpper();
                bindings.getNewFirmwareButton.gameObject.SetActive(true);
            }
            else
            {
                bindings.newFirmwarePanelText.text = Loca.Translate("BD__menu.firmwareUpdate.notAvailable").ToUpper();
                bindings.getNewFirmwareButton.gameObject.SetActive(false);

            }

        }

        /// <summary>
        /// scans for new firmware updates on the server
        /// </summary>
        private void CheckForFWUpdates()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(fwUpdateURL);
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {

                    // Zero means no matching file was seen; versions are compared as plain
                    // integers.
                    int maxVersion = 0;
                    string result = sr.ReadToEnd();
                    // Group 1 holds the link target, and only targets ending in img, IMG, dat or
                    // DAT match.
                    Regex hrefRegex = new Regex("href=\"(.*((img)|(IMG)|(dat)|(DAT)))\"");
                    MatchCollection matches = hrefRegex.Matches(result);


                    if (matches.Count > 0)
                    {

                        foreach (Match match in matches)
                        {
                            if (match.Success)
                            {
                                string output = match.Groups[1].Value;
                                // Only files with the active device family's prefix are
                                // considered; all others are skipped.
                                if(SingletonComponent<AppController>.instance.UseCortex)
                                {
                                    if (!output.StartsWith(firmwareCortexBaseName))
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    if (!output.StartsWith(firmwareAxonBaseName))
                                    {
                                        continue;
                                    }
                                }
                                // The version is the first run of digits in the name; for example,
                                // "renveTor_V123.img" gives firstDigit 10, numberString "123.img",
                                // numberLength 3 and verInt 123.
                                int firstDigit = output.IndexOfAny("0123456789".ToCharArray());
                                string numberString = output.Substring(firstDigit);
                                int numberLength = numberString.TakeWhile(char.IsDigit).Count(); 
                                string verString = output.Substring(firstDigit, numberLength);
                                int verInt = Int32.Parse(verString);

                                // The comparison is strictly greater, so with equal versions the
                                // first file listed wins; the stored URL is the base URL plus the
                                // relative link.
                                if (verInt > maxVersion)
                                {
                                    maxVersion = verInt;
                                    maxVersionFileUrl = fwUpdateURL + output;
                                }
                            }
                        }
                    }

                    // An update is offered only when a matching file exists and its number is
                    // above the firmware version stored in BD32_ARRAY.
                    if (maxVersion > 0 && maxVersion > RenveTorProcess.BD32_ARRAY.csdata.firmware_version)
                    {
                        firmwareFound = true;
                    }

                }
            }
            catch (Exception ex)
            {
                // Network or parse failures are only logged, and firmwareFound stays false, so the
                // download button is hidden.
                Debug.Log(ex.ToString());
            }
        }

        public void OnManualFWUpdateClick()
        {
            // The popup is hidden before the native file dialog opens.
            uGUIPanelManager.uGUIManager.HidePanel(FIRMWARE_UPDATE_POPUP_NAME, false);
            path = fileDialog.OpenDialog();

            if (!string.IsNullOrEmpty(path))
            {

                // check if new updated file fits used devicetype
                int charLocation = path.LastIndexOf(Path.DirectorySeparatorChar) + 1;
                // Example: for a path ending in "/fw/renveTor_V12.img", charLocation points just
                // past the last separator and filename becomes "renveTor_V12.img"; with no
                // separator, LastIndexOf gives -1, so charLocation 0 keeps the whole path.
                var length = path.Length - charLocation;
                var filename = path.Substring(charLocation, length);

                Debug.Log(filename);
                // A file with the wrong family prefix shows the wrong-firmware popup and stops
                // before any update starts.
                if(SingletonComponent<AppController>.instance.UseCortex)
                {
                    if (!filename.StartsWith(firmwareCortexBaseName))
                    {
                        SingletonComponent<AppController>.instance.InfoPopupTranslationId = "BD__infopopup.wrongFirmware";
                        uGUIPanelManager.uGUIManager.ShowPanel(INFORMATION_POPUP_NAME, true);
                        return;
                    }
                
                }
                else
                {
                    if (!filename.StartsWith(firmwareAxonBaseName))
                    {
                        SingletonComponent<AppController>.instance.InfoPopupTranslationId = "BD__infopopup.wrongFirmware";
                        uGUIPanelManager.uGUIManager.ShowPanel(INFORMATION_POPUP_NAME, true);
                        return;
                    }
                }
                // The chosen file is passed on as is; no version comparison is made for manual
                // updates.
                SingletonComponent<AppController>.instance.UpdateFirmware(path);
            }



        }


        /// <summary>
        /// Reads in 4096-byte chunks until Read returns 0, so the whole stream is collected even
        /// when its length is not known in advance.
        /// </summary>
        public byte[] ReadAllBytes(BinaryReader reader)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] buffer = new byte[4096];
                int count;
                while ((count = reader.Read(buffer, 0, buffer.Length)) != 0)
                {
                    ms.Write(buffer, 0, count);
                }
                return ms.ToArray();
            }
        }

        public void OnFWUpdateClick()
        {

            // Relies on an earlier Init having found a file, since only that sets
            // maxVersionFileUrl.
            Debug.Log("maxVersionFileUrl is " + maxVersionFileUrl);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(maxVersionFileUrl);
            // Example: a URL ending in "/renveTor_V123.img" yields the local file name
            // "renveTor_V123.img".
            int charLocation = maxVersionFileUrl.LastIndexOf("/");
            var filename = maxVersionFileUrl.Substring(charLocation + 1);
            Debug.Log("filename is " + filename);
            
            try
            {
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                using (BinaryReader reader = new BinaryReader(response.GetResponseStream()))
                {
                    Byte[] lnByte = ReadAllBytes(reader);
                    string destinationPath = Application.persistentDataPath + "/Firmware/";
                    Debug.Log(destinationPath);
                    // Creates the Firmware folder under persistent data the first time a download
                    // is saved.
                    if (!Directory.Exists(destinationPath))
                    {
                        Directory.CreateDirectory(destinationPath);
                    }
                    // Overwrites the static path, so the UpdateFirmware call below uses the
                    // downloaded file.
                    path = destinationPath + filename;
                    File.WriteAllBytes(path, lnByte);
                }

            }
            catch (Exception ex)
            {
                Debug.Log(ex.ToString());
                // On any download or write failure, UpdateFirmware is not called.
                return;
            }

            // Reached only after the file has been written successfully.
            SingletonComponent<AppController>.instance.UpdateFirmware(path);
        }

        public void OnCancelClick()
        {
            // Only closes the popup; path and the found-firmware state stay as they are.
            uGUIPanelManager.uGUIManager.HidePanel(FIRMWARE_UPDATE_POPUP_NAME, false);
        }

    }
}
