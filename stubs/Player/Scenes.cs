// Stands in for the Unity player's part: the program's scenes as the editor held them, one per panel
// name the code shows (its root named after the panel, with its controller and bindings), the setup
// wizard's data, the small behaviours in their places, and the Help prefab.
using System;
using System.Collections.Generic;
using System.Reflection;
using RenveTor;
using uGUIPanelManager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        // Group tags: showing a panel hides the other shown panels of its group.
        const string Top = "Screen", Nav = "Nav", Expert = "Expert", Popup = "Popup", Wizard = "Wizard";

        const string Language = "buttonDE:OnClickLanguageDE buttonEN:OnClickLanguageEN";
        const string CopyBank = "buttonCopyBank:OnClickButtonCopyBank";
        const string Mount = "buttonMountX:OnMountRotateNickX buttonMountY:OnMountRotateGearY buttonMountZ:OnMountRotateRollZ buttonFirmwareUpdate:OnFWUpdateClick";
        const string Bind = "buttonBindDSM2:OnClickButtonBindSpektrumSatDSM2 buttonBindDSMX:OnClickButtonBindSpektrumSatDSMX";
        const string Failsafe = "buttonGetFailsafeValues:OnClickButtonGetFailsafeValues";

        // Registers every scene and the Help resource with the host; returns each panel's group tag.
        public static Dictionary<string, string> Register()
        {
            var groups = new Dictionary<string, string>();
            Add(groups, "Start", Top, T(typeof(StartBindings), typeof(StartController)), Language, StartExtras);
            Add(groups, "StartM", Top, T(typeof(StartBindings), typeof(StartControllerM)), Language + " buttonSwitch:OnClickSwitch", root =>
            {
                StartExtras(root);
                // Reconnect starts hidden: it is offered once a device address is stored.
                root.GetComponent<StartBindings>().buttonReconnect.gameObject.SetActive(false);
            });
            Add(groups, "Main", Top, T(typeof(DeviceConnectionStatus)), null, DeviceStatus);
            Add(groups, "CortexMain", Top, T(typeof(DeviceConnectionStatus)), null, DeviceStatus);
            Add(groups, "SetupAssi", Top, T(typeof(SetupAssiController)), "buttonNext:Next buttonPrevious:Previous buttonDone:OnClickDone", WizardData);
            Add(groups, "SetupAssiM", Top, T(typeof(SetupAssiController)), "buttonNext:Next buttonPrevious:Previous buttonDone:OnClickDone", WizardData);

            Add(groups, "Navi", Nav, T(typeof(MenuBindings), typeof(NavController)),
                "buttonSave:OnSaveButtonClick buttonLoad:OnLoadButtonClick buttonSetupAssi:OnSetupAssiButtonClick buttonStart:OnStartButtonClick buttonReset:OnResetClick");
            Add(groups, "CortexNavi", Nav, T(typeof(CortexMenuBindings), typeof(CortexNavController), typeof(OpenFileDialog), typeof(SaveFileDialog)),
                "buttonSave:OnSaveButtonClick buttonLoad:OnLoadButtonClick buttonReset:OnResetClick buttonHome:OnHomeButtonClick");
            Add(groups, "NaviM", Nav, T(typeof(TitleBindings)));
            Add(groups, "CortexNaviM", Nav, T(typeof(TitleBindings), typeof(CortexMenuBindings)));

            Add(groups, "Dashboard", Expert, T(typeof(DashboardBindings), typeof(DashboardController)), Mount, root =>
            {
                Help(root, "BD__help.dashboard");
                Builder.Child(root, "labelSelectedOption", typeof(Text));
                Builder.Child(root, "heliOrientationOptions", typeof(ImageOptions)).GetComponent<ImageOptions>().labels = new[] { "NOSE FORWARD", "NOSE BACKWARD" };
                Builder.Child(root, "controllerOrientationOptions", typeof(ImageOptions)).GetComponent<ImageOptions>().labels = new[] { "LABEL UP", "LABEL DOWN" };
                Builder.Child(root, "orientationLabel", typeof(UpdateOrientationLabel));
            });
            Add(groups, "TxRx", Expert, T(typeof(TxRxBindings), typeof(TxRxController)), Bind + " " + Failsafe, root => Help(root, "BD__help.txrx"));
            Add(groups, "Swash", Expert, T(typeof(SwashBindings), typeof(SwashController)));
            Add(groups, "HeadTail", Expert, T(typeof(HeadTailBindings), typeof(HeadTailController)), CopyBank);
            Add(groups, "Governor", Expert, T(typeof(GovernorBindings), typeof(GovernorController)), CopyBank);
            Add(groups, "Horizon", Expert, T(typeof(HorizonBindings), typeof(HorizonController)));
            Add(groups, "Diagnosis", Expert, T(typeof(DiagnosisBindings), typeof(DiagnosisController)));
            Add(groups, "VibrationAnalysis", Expert, T(typeof(VibrationAnalysisBindings), typeof(VibrationAnalysisController)));
            Add(groups, "CortexDashboard", Expert, T(typeof(CortexDashboardBindings), typeof(CortexDashboardController)), Mount);
            Add(groups, "CortexDiagnosis", Expert, T(typeof(CortexDiagnosisBindings), typeof(CortexDiagnosisController)), Failsafe);
            Add(groups, "CortexChannelAssignment", Expert, T(typeof(CortexChannelAssignmentBindings), typeof(CortexChannelAssignmentController)), Bind);
            Add(groups, "CortexChannelSelection", Expert, T(typeof(CortexChannelSelectionBindings), typeof(CortexChannelSelectionController)), CopyBank);
            Add(groups, "CortexAileronElevatorPitch", Expert, T(typeof(CortexAileronElevatorPitchBindings), typeof(CortexAileronElevatorPitchController)), CopyBank);
            Add(groups, "DashboardM", Expert, T(typeof(DashboardBindings), typeof(DashboardController)));
            Add(groups, "CortexDashboardM", Expert, T(typeof(CortexDashboardBindings), typeof(CortexDashboardControllerM)));
            Add(groups, "CortexChannelAssignmentM", Expert, T(typeof(CortexChannelAssignmentBindings), typeof(CortexChannelAssignmentControllerM)), Bind);
            Add(groups, "CortexChannelSelectionM", Expert, T(typeof(CortexChannelSelectionBindings), typeof(CortexChannelSelectionControllerM)), CopyBank);
            Add(groups, "CortexAileronElevatorPitchM", Expert, T(typeof(CortexAileronElevatorPitchBindings), typeof(CortexAileronElevatorPitchControllerM)), CopyBank);
            Add(groups, "DeviceSelectM", Expert, T(typeof(TableControllerDeviceSelect)), null, DeviceList);

            Add(groups, "PresetConfirmation", Popup, T(typeof(PresetConfirmationController)), "buttonApply:OnApplyClick buttonCancel:OnCancelClick");
            Add(groups, "FirmwareUpdatePopup", Popup, T(typeof(FirmwareUpdateBindings), typeof(FirmwareUpdateController)),
                "buttonManualUpdate:OnManualFWUpdateClick buttonCancel:OnCancelClick");
            Add(groups, "InformationPopup", Popup, T(typeof(InfoPopupController), typeof(TestScript)), "buttonOk:OnOkClick");
            Add(groups, "ResetConfirmation", Popup, T(typeof(ResetConfirmationController)), "buttonYes:OnYesClick buttonNo:OnNoClick");
            // Its controller's No hides ResetConfirmation; this popup's No hides itself.
            Add(groups, "ResetToDefaultConfirmation", Popup, T(typeof(ResetConfirmationController)), "buttonYes:OnYesClick",
                root => Builder.MakeButton(root, "buttonNo").onClick.AddListener(() => uGUIManager.HidePanel("ResetToDefaultConfirmation")));

            // The setup wizard's numbered scenes reuse the screens' controllers.
            Add(groups, "1_TxRx", Wizard, T(typeof(TxRxBindings), typeof(TxRxController)), null, root =>
            {
                typeof(TxRxController).GetField("isInSetupWizard", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(root.GetComponent<TxRxController>(), true);
                root.GetComponent<TxRxBindings>().inputSignal.name = "DropdownInputSignal";
            });
            Add(groups, "2_Swash", Wizard, T(typeof(SwashBindings), typeof(SwashController)));
            Add(groups, "3_Diagnosis", Wizard, T(typeof(DiagnosisBindings), typeof(DiagnosisController)));

            Host.RegisterResource("Help", HelpPrefab);
            return groups;
        }

        static Type[] T(params Type[] types) { return types; }

        static void Add(Dictionary<string, string> groups, string name, string group, Type[] components, string buttons = null, Action<GameObject> setup = null)
        {
            groups[name] = group;
            Host.RegisterScene(name, () => Builder.Scene(name, components, buttons, setup));
        }

        static void StartExtras(GameObject root)
        {
            // The event system, kept across loads (a second copy destroys itself).
            new GameObject("EventSystem").AddComponent<StandaloneInputModule>().gameObject.AddComponent<DontDestroy>();
            Builder.Child(root, "Light", typeof(Light), typeof(LightFlicker));
            Builder.Child(root, "Spinner", typeof(Image), typeof(ImageRotator));
            Builder.Child(root, "AxonLogoLabel", typeof(Text), typeof(HideDependency)).GetComponent<HideDependency>().Dependecy = root.GetComponent<StartBindings>().AxonLogo;
            root.GetComponent<StartBindings>().buttonSetup.transform.Find("Text").gameObject.AddComponent<LocaLabel>().key = "BD__start.setup";
        }

        static void DeviceStatus(GameObject root)
        {
            Builder.Child(root, "DeviceStatus", typeof(Image));
        }

        static void Help(GameObject root, string textId)
        {
            Builder.Child(root, "buttonHelp", typeof(Image), typeof(Button), typeof(HelpTextPanel)).GetComponent<HelpTextPanel>().HelpTextLocaID = textId;
        }

        static UnityEngine.Object HelpPrefab()
        {
            var help = new GameObject("Help");
            Builder.Child(help, "HelpText", typeof(Text));
            Builder.Fill(help.AddComponent<HelpTextComponent>());
            return help;
        }

        // The list: a row prefab (LineBinding with its name and checkbox), kept inactive, copied under
        // root, which a scroll view sized by DropDownSizeFitter holds.
        static void DeviceList(GameObject root)
        {
            var table = root.GetComponent<TableControllerDeviceSelect>();
            var row = table.prefab.AddComponent<LineBinding>();
            var checkbox = Builder.Child(table.prefab, "checkbox", typeof(Image), typeof(Toggle));
            Builder.Child(checkbox, "Label", typeof(Text));
            row.checkbox = checkbox.GetComponent<Toggle>();
            Builder.Fill(row);
            table.prefab.SetActive(false);
            var list = Builder.Child(root, "DeviceList", typeof(ScrollRect), typeof(DropDownSizeFitter));
            list.GetComponent<ScrollRect>().content = table.root;
            table.root.SetParent(list.transform, false);
            table.connectButton.interactable = false;
        }

        static void WizardData(GameObject root)
        {
            var wizard = root.GetComponent<SetupAssiController>();
            wizard.ScenesAndText = new[]
            {
                Part("SetupAssistantText__header.receiver", "1_TxRx",
                    Step("txrx.reset", "", "", wizard.ResetDeviceConfirmationPopup),
                    Step("txrx.inputSignal", "DropdownInputSignal", "", wizard.OpenInputSignalDropdown),
                    Step("txrx.dualRx", "panelDualRx,dualRxOn,dualRxOff", "DropdownInputSignal", wizard.SkipIfPWM),
                    // a skipped step is followed by one of its own scene: SetStep ends the skipped one after the skip
                    Step("txrx.channels", "panelChannelAssigment", "", null)),
                Part("SetupAssistantText__header.swash", "2_Swash",
                    Step("swash.type", "swashType,imageSwash", "", null),
                    Step("swash.servos", "panelServo1,panelServo2,panelServo3,panelServo4", "swashType", null)),
                Part("SetupAssistantText__header.check", "3_Diagnosis",
                    Step("diagnosis.check", "diagnosisAileron,diagnosisElevator,diagnosisPitch,diagnosisTail", "", null)),
            };
        }

        static SetupAssiController.SetupScene Part(string header, string scene, params SetupAssiController.SetupStep[] steps)
        {
            return new SetupAssiController.SetupScene { HeaderText = header, Scene = scene, Steps = steps };
        }

        static SetupAssiController.SetupStep Step(string textId, string show, string disable, UnityAction call)
        {
            var step = new SetupAssiController.SetupStep { TextLocaID = textId, ShowPanel = show, DisablePanel = disable, CallEvent = new UnityEvent() };
            if (call != null)
                step.CallEvent.AddListener(call);
            return step;
        }
    }
}
