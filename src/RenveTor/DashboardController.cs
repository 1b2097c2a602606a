/*
 * Shows and edits the Axon device settings on the dashboard panel. Init copies the serial number,
 * firmware version, servo types, model size, flight style, Bluetooth ID, rotation direction and
 * mounting orientation from the model into the bindings. During that copy it keeps
 * SceneInitialized and ApplyPresetsOnChangeActive switched off. Afterwards each UI handler writes
 * one value back into the model. Changes to model size or flight style also open the preset
 * confirmation panel when presets-on-change is active. The mounting buttons turn the orientation
 * widget by 90° and store its resulting rotation in the model.
 */
using uGUIPanelManager;
using UnityEngine;
using UnityEngine.UI;

namespace RenveTor
{
    /// <summary>
    /// Controls everything concerning the dashboard view
    /// </summary>
    public class DashboardController : SceneController
    {
        /// <summary>
        /// Upper bound on the Bluetooth device ID length; longer entries are cut to this many
        /// characters.
        /// </summary>
        private const int MAX_LENGTH_DEVICE_ID = 16;

        private DashboardBindings bindings;
        private string PRESET_CONFIRMATION_PANEL_NAME = "PresetConfirmation";
        private string FIRMWARE_UPDATE_POPUP_NAME = "FirmwareUpdatePopup";

        public override void Awake()
        {
            base.Awake();
            // Takes the first DashboardBindings found; if there is none, indexing the empty array
            // throws.
            bindings = (DashboardBindings)FindObjectsOfType(typeof(DashboardBindings))[0];
        }

        public override void Init()
        {
            // Stays false when axonModel is null, so every handler that checks it does nothing in
            // that case.
            SceneInitialized = false;
            if (SingletonComponent<MenuBindings>.instance != null)
            {
                SetActiveMenuButton(SingletonComponent<MenuBindings>.instance.buttonDashboard);
            }

            // The software version is shown whether or not a model is present.
            bindings.textSoftwareVersion.text = SingletonComponentSelf<Version>.instance.GetVersionText();

            if (axonModel != null)
            {
                appController.ApplyPresetsOnChangeActive = false;
                if (bindings.textDeviceNumber != null)
                {
                    bindings.textDeviceNumber.text = axonModel.DeviceSerialNumber;
                }
                if (bindings.textFirmwareVersion != null)
                {
                    bindings.textFirmwareVersion.text = axonModel.FirmwareVersion;
                }

                if (bindings.servoTypeHead != null)
                {
                    // Enum values map straight to dropdown indices; for example, an enum value of
                    // 2 selects the third entry.
                    int ind = (int)axonModel.ServoTypeHead;
                    bindings.servoTypeHead.value = ind;
                }
                if (bindings.servoTypeTail != null)
                {
                    int ind = (int)axonModel.ServoTypeTail;
                    bindings.servoTypeTail.value = ind;
                }
                if (bindings.modelSize != null)
                {
                    bindings.modelSize.value = (int)axonModel.ModelSize;
                }
                if (bindings.flightStyle != null)
                {
                    bindings.flightStyle.value = (int)axonModel.FlightStyle;
                }
                if (bindings.bluetoothDeviceId != null)
                {
                    bindings.bluetoothDeviceId.text = axonModel.BluetoothDeviceId;
                }

                // Any direction other than CLOCKWISE selects the anti-clockwise toggle and clears
                // the clockwise one.
                if (axonModel.RotationDirection == AxonModel.AxonRotationDirection.CLOCKWISE)
                {
                    if (bindings.rotationClockwise != null)
                    {
                        bindings.rotationClockwise.isOn = true;
                        bindings.rotationAntiClockwise.isOn = false;
                    }
                }
                else
                {
                    if (bindings.rotationAntiClockwise != null)
                    {
                        bindings.rotationAntiClockwise.isOn = true;
                        bindings.rotationClockwise.isOn = false;
                    }
                }

                // axonSensorOrientation has no null check, so it must be assigned for Init to
                // finish; its x, y and z come from the stored Vector3.
                Vector3 vec = axonModel.MountingOrientation;
                bindings.axonSensorOrientation.SetRotation(vec.x, vec.y, vec.z);
                // Re-enabled before SceneInitialized is set, so user changes from now on can
                // trigger the preset prompt.
                appController.ApplyPresetsOnChangeActive = true;
                SceneInitialized = true;
            }

        }

        /// <summary>
        /// Refreshes only these two dropdowns from the model and leaves SceneInitialized and the
        /// preset flag unchanged.
        /// </summary>
        public void UpdateModelSizeAndFlightStyleDropDown()
        {
            if (bindings.modelSize != null)
            {
                bindings.modelSize.value = (int)axonModel.ModelSize;
            }
            if (bindings.flightStyle != null)
            {
                bindings.flightStyle.value = (int)axonModel.FlightStyle;
            }

        }


        public void OnServoTypeHeadChanged()
        {
            if (bindings.servoTypeHead != null && SceneInitialized)
            {
                int val = bindings.servoTypeHead.value;
                // The dropdown index is cast straight to the enum; for example, index 1 becomes
                // the member with value 1, and no range check is done.
                AxonModel.AxonServoTypeHead servoTypeHead = (AxonModel.AxonServoTypeHead)val;
                axonModel.ServoTypeHead = servoTypeHead;
            }
        }

        public void OnBluetoothDeviceIdEndEdit()
        {
            if(bindings.bluetoothDeviceId != null && SceneInitialized)
            {
                string val = bindings.bluetoothDeviceId.text;
                // Example: a 20-character entry keeps its first 16 characters, and the shortened
                // text is also written back into the input field.
                if(val.Length > MAX_LENGTH_DEVICE_ID)
                {                    
                    val = val.Substring(0, MAX_LENGTH_DEVICE_ID);
                    Debug.Log("selected value truncated to " + val);
                    bindings.bluetoothDeviceId.text = val;
                }
                Debug.Log(val);
                axonModel.BluetoothDeviceId = val;
            }
        }

        public void OnServoTypeTailChanged()
        {
            if (bindings.servoTypeTail != null && SceneInitialized)
            {

                int val = bindings.servoTypeTail.value;
                AxonModel.AxonServoTypeTail servoTypeTail = (AxonModel.AxonServoTypeTail)val;
                axonModel.ServoTypeTail = servoTypeTail;
            }
        }

        public void OnModelSizeChanged()
        {
            if (bindings.modelSize != null && SceneInitialized)
            {
                // The current size is saved as OldModelSize before the new size replaces it, so
                // the previous value stays available.
                axonModel.OldModelSize = axonModel.ModelSize;

                int val = bindings.modelSize.value;
                AxonModel.AxonModelSize modelSize = (AxonModel.AxonModelSize)val;
                appController.AxonModel.ModelSize = modelSize;
                // The confirmation panel opens only while presets-on-change is active, and Init
                // keeps that off while it loads values.
                if (appController.ApplyPresetsOnChangeActive)
                {
                    uGUIManager.ShowPanel(PRESET_CONFIRMATION_PANEL_NAME, true);
                }
            }
        }

        public void OnFlightStyleChanged()
        {
            if (bindings.flightStyle != null && SceneInitialized)
            {
                int val = bindings.flightStyle.value;
                AxonModel.AxonFlightStyle flightStyle = (AxonModel.AxonFlightStyle)val;
                // Flight style follows the same index-to-enum cast and preset prompt as model
                // size.
                axonModel.FlightStyle = flightStyle;
                if (appController.ApplyPresetsOnChangeActive)
                {
                    uGUIManager.ShowPanel(PRESET_CONFIRMATION_PANEL_NAME , true);
                }
            }
        }

        public void OnClickRotationClockwise()
        {

            // Ignored before Init finishes, so the toggle states Init sets are not written back.
            if (SceneInitialized)
            {
                axonModel.RotationDirection = AxonModel.AxonRotationDirection.CLOCKWISE;
            }
        }

        public void OnClickRotationAntiClockwise()
        {
            if (SceneInitialized)
            {
                axonModel.RotationDirection = AxonModel.AxonRotationDirection.ANTI_CLOCKWISE;
            }
        }
      

        /// <summary>
        /// Mount Position X  - Nick +90°
        /// </summary>
        public void OnMountRotateNickX()
        {
            // These mounting handlers have no SceneInitialized check; the widget's whole resulting
            // rotation, not the 90° step, is stored in the model.
            bindings.axonSensorOrientation.RotateXNick(90f);
            axonModel.MountingOrientation = bindings.axonSensorOrientation.GetRotation();
        }

        /// <summary>
        /// Mount Position Y - Gear +90°
        /// </summary>
        public void OnMountRotateGearY()
        {
            bindings.axonSensorOrientation.RotateYGear(90f);
            axonModel.MountingOrientation = bindings.axonSensorOrientation.GetRotation();

        }

        /// <summary>
        /// Mount Position Z - Roll +90°
        /// </summary>
        public void OnMountRotateRollZ()
        {
            bindings.axonSensorOrientation.RotateZRoll(90f);
            axonModel.MountingOrientation = bindings.axonSensorOrientation.GetRotation();
        }

        public void OnFWUpdateClick()
        {
            // Only opens the firmware update popup; the update logic runs in
            // FirmwareUpdateController.
            uGUIManager.ShowPanel(FIRMWARE_UPDATE_POPUP_NAME, true);
        }

    }
}
