/*
 * Drives the program's screens end to end. Each test starts the program against a device process
 * with StartConnected, works the controls by name through Do strings ("name OnPointerClick" to
 * click, "name = value" to set, "name ?" to read back as text), and then checks AxonModel, the
 * panel states, the device record under RenveTorProcess.BD32_ARRAY and PlayerPrefs. Conditions
 * that come true only on a later frame or after the device answers are wrapped in Until.
 * ScreenTest holds the shared helpers; its static firmware counter hands each test a device that
 * no other test has touched.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using RenveTor;
using uGUIPanelManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the screen tests share.</summary>
public abstract class ScreenTest : ProgramTest
{
    /// <summary>
    /// The screens write their edits to this model, and the tests both read it and set it directly
    /// to see the screens follow.
    /// </summary>
    protected static AxonModel Model => App.AxonModel;

    /// <summary>
    /// The device's live record; setup_state there is the setup mode the screens put the device in,
    /// which the tests expect to be 1 on the swash screen, 2 in diagnosis and 0 otherwise.
    /// </summary>
    protected static NativeMethods.csdata_t Device => RenveTorProcess.BD32_ARRAY.csdata;

    /// <summary>
    /// FindPanel gives null for a name the manager does not know, so such a name throws here rather
    /// than reading as not shown.
    /// </summary>
    protected static bool Shown(string panel) => uGUIManager.FindPanel(panel).panelState == uGUIPanel.UGUI_PANELSTATE.SHOWN;

    /// <summary>
    /// Uses activeSelf, so a part counts as on even while a parent of it is inactive.
    /// </summary>
    protected static bool On(Component part) => part.gameObject.activeSelf;

    /// <summary>
    /// Gives the colour as three byte channels, so expected values read like "132,132,132" rather
    /// than as 0 to 1 floats.
    /// </summary>
    protected static string Rgb(Graphic graphic)
    {
        Color32 c = graphic.color;
        return c.r + "," + c.g + "," + c.b;
    }

    /// <summary>
    /// Static and only ever incremented, so successive NewDevice calls give "2300", "2301" and so
    /// on, and no two calls in one run share a device.
    /// </summary>
    static int nextFirmware = 2300;

    /// <summary>A new device in its factory settings: a firmware number no test has used makes one.</summary>
    protected static string NewDevice() => (nextFirmware++).ToString();

    /// <summary>Starts with a new device and opens the expert screens; returns the device's firmware.</summary>
    protected string OpenExpert(string deviceType = "30")
    {
        string firmware = NewDevice();
        StartConnected(deviceType, firmware);
        // The Expert button turns active only some frames after connecting, so the click is sent
        // only once Until has seen it active.
        Assert.True(Until(() => Find<StartBindings>().buttonExpert.gameObject.activeSelf));
        Do("buttonExpert OnPointerClick");
        return firmware;
    }

    protected static void Open(string screen)
    {
        // The button name is built from the screen name: Open("TxRx") clicks buttonTxRx and then
        // expects the panel TxRx to be shown at once, with no Until.
        Do("button" + screen + " OnPointerClick");
        Assert.True(Shown(screen));
    }
}

public class AxonScreenTests : ScreenTest
{
    [Fact]
    public void LanguageFollowsTheSystemFirstThenTheChosenButton()
    {
        var culture = Thread.CurrentThread.CurrentUICulture;
        try
        {
            // The UI culture is changed only for the start, when the program reads the system
            // language, and is restored in finally so that later tests run under the thread's own
            // culture even if starting throws.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            StartConnected(firmware: NewDevice());
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = culture;
        }
        var start = Find<StartBindings>();
        Assert.True(Until(() => On(start.buttonExpert)));
        Assert.Equal("EXPERTE", Do("buttonExpert ?"));
        Assert.Equal("EINRICHTUNG", Do("buttonSetup ?"));
        Assert.Equal(LOCA_LANG.DE_DE, Model.SelectedLanguage);
        Assert.True(On(start.imageBorderDE));

        // The chosen language goes to PlayerPrefs under LANGUAGE as well as to the model, and the
        // highlight border moves from DE to EN.
        Do("buttonEN OnPointerClick");
        Assert.Equal("EXPERT", Do("buttonExpert ?"));
        Assert.Equal("SETUP", Do("buttonSetup ?"));
        Assert.Equal(LOCA_LANG.EN_US, PlayerPrefs.GetInt(PlayerPrefsConstants.LANGUAGE));
        Assert.Equal(LOCA_LANG.EN_US, Model.SelectedLanguage);
        Assert.True(On(start.imageBorderEN));
        Assert.False(On(start.imageBorderDE));
        Do("buttonDE OnPointerClick");
        Assert.Equal(LOCA_LANG.DE_DE, Model.SelectedLanguage);
    }

    [Fact]
    public void ExpertOpensMainAndDashboardAndHomeReturnsToStart()
    {
        OpenExpert();
        Assert.True(Shown("Main") && Shown("Navi") && Shown("Dashboard"));
        Assert.False(Shown("Start"));

        Do("buttonStart OnPointerClick");
        // Checks both that Start is shown and that the Main scene root is gone, since a merely
        // hidden panel keeps its root loaded.
        Assert.True(Until(() => Shown("Start") && GameObject.Find("Main") == null));
    }

    [Fact] // the Cortex branch
    public void ExpertOpensTheCortexScreensForACortex()
    {
        // Device type "40" in place of the default "30" makes the Expert button open the Cortex
        // set of screens.
        OpenExpert("40");
        Assert.True(Shown("CortexMain") && Shown("CortexNavi") && Shown("CortexDashboard"));
        Assert.False(Shown("Main") || Shown("Dashboard"));
    }

    [Fact]
    public void DashboardShowsTheDeviceAndStoresItsSettings()
    {
        string firmware = OpenExpert();
        // The device number and software version are what the device process reports; the firmware
        // text is the number NewDevice handed out.
        Assert.Equal("12345", Do("textDeviceNumber ?"));
        Assert.Equal(firmware, Do("textFirmwareVersion ?"));
        Assert.Equal("1.01", Do("textSoftwareVersion ?"));

        Do("servoTypeHead = 3");
        Do("servoTypeTail = 0");
        Do("rotationAntiClockwise OnPointerClick");
        Assert.Equal("DIGITAL_333HZ ANALOG_1520US ANTI_CLOCKWISE", Model.ServoTypeHead + " " + Model.ServoTypeTail + " " + Model.RotationDirection);

        // Setting the ID returns what the field holds afterwards: the 20-character
        // "Heli-0123456789ABCDEF" is cut to its first 16 characters, "Heli-0123456789A".
        Assert.Equal("Heli-0123456789A", Do("bluetoothDeviceId = Heli-0123456789ABCDEF"));
        Assert.Equal("Heli-0123456789A", Model.BluetoothDeviceId);

        // Each mount button changes the orientation left by the one before, so the three expected
        // vectors hold only in this order.
        Do("buttonMountX OnPointerClick");
        Assert.Equal(new Vector3(90, 0, 0), Model.MountingOrientation);
        Do("buttonMountY OnPointerClick");
        Assert.Equal(new Vector3(90, 90, 0), Model.MountingOrientation);
        Do("buttonMountZ OnPointerClick");
        Assert.Equal(new Vector3(0, 90, 0), Model.MountingOrientation);
    }

    [Fact]
    public void ModelSizeAppliesThePresetsAndCancelRestoresTheFlightStyle()
    {
        OpenExpert();
        // A new model size asks for confirmation first; Apply writes the preset to the model at
        // once, while the device's own settings catch up later, hence Until.
        Do("modelSize = 2");
        Assert.True(Shown("PresetConfirmation"));
        Do("buttonApply OnPointerClick");
        Assert.False(Shown("PresetConfirmation"));
        // the preset row of a large model flown racing
        Assert.Equal(new[] { 65, 70, 30 }, new[] { Model.Bank3HeadGain, Model.Bank2TailGain, Model.Bank1TailDGain });
        Assert.True(Until(() => RenveTorProcess.BD32_ARRAY.settings.model_size == 2 && RenveTorProcess.BD32_ARRAY.settings.head_gain == 65));

        // Cancel keeps the model at Racing and sets the dropdown back to 2, and the bank gain
        // stays at the preset's 65.
        Do("flightStyle = 0");
        Assert.True(Shown("PresetConfirmation"));
        Do("buttonCancel OnPointerClick");
        Assert.False(Shown("PresetConfirmation"));
        Assert.Equal("LARGE/Racing", Model.ModelSize + "/" + Model.FlightStyle);
        Assert.Equal("2", Do("flightStyle ?"));
        Assert.Equal(65, Model.Bank3HeadGain);
    }

    [Fact]
    public void TxRxEditsChannelsFailsafeInputSignalAndDualRx()
    {
        OpenExpert();
        Open("TxRx");
        var b = Find<TxRxBindings>();
        Assert.Equal("1", Do("channelAileron ?"));
        Do("channelAileron = 4");
        Assert.Equal(4, Model.ChannelAileron);

        // hold: no value; a fixed value starts at 0 and is edited; no pulse
        Assert.Equal("1", Do("failSafePitch ?"));
        Assert.False(On(b.panelFailSafePitchValue));
        // Switching to the fixed value shows its panel with 0, the 40 set next is kept while the
        // mode stays 2, and switching to 0 writes 127 and hides the panel again.
        Do("failSafePitch = 2");
        Assert.Equal(0, Model.FailSafePitchValue);
        Assert.True(On(b.panelFailSafePitchValue));
        Do("failSafePitchValue = 40");
        Assert.Equal(40, Model.FailSafePitchValue);
        Assert.Equal("2", Do("failSafePitch ?"));
        Do("failSafePitch = 0");
        Assert.Equal(127, Model.FailSafePitchValue);
        Assert.False(On(b.panelFailSafePitchValue));

        // no input signal: no channels
        Assert.False(On(b.panelChannelAssigment));
        // Input signal 1 is PPM: the channel and dual RX panels appear, the Spektrum bind panel
        // does not.
        Do("inputSignal = 1");
        Assert.Equal(AxonModel.AxonInputSignal.PPM, Model.InputSignal);
        Assert.True(On(b.panelChannelAssigment) && On(b.panelDualRx));
        Assert.False(On(b.panelBindSpektrum));
        Do("dualRxOn OnPointerClick");
        Assert.True(Model.IsDualRxOn);
        Assert.False(On(b.panelAux));
        // on and off are one choice
        Assert.Equal("False", Do("dualRxOff ?"));
        Do("dualRxOff OnPointerClick");
        Assert.False(Model.IsDualRxOn);
        Assert.Equal("False", Do("dualRxOn ?"));
        Do("dualRxOn OnPointerClick");

        // a Spektrum satellite binds and has no dual RX
        Do("inputSignal = 9");
        Assert.True(On(b.panelBindSpektrum));
        Assert.False(On(b.panelDualRx));
        Assert.False(Model.IsDualRxOn);
        Assert.True(On(b.panelAux));
    }

    [Fact]
    public void SwashTypePicksImageAndServosAndTheScreenHoldsTheNoClipState()
    {
        OpenExpert();
        Open("Swash");
        Assert.True(Until(() => Device.setup_state == 1));
        var b = Find<SwashBindings>();
        // Swash type 0 shows the H1 image with three servos and the AILERON label on servo 1; type
        // 4 shows the H4 image, adds servo 4 and clears that label.
        Do("swashType = 0");
        Assert.Same(b.spriteSwashH1, b.imageSwash.sprite);
        Assert.False(On(b.panelServo4));
        Assert.Equal("AILERON", b.textServo1.text);
        Do("swashType = 4");
        Assert.Equal(AxonModel.AxonSwashType.H4, Model.SwashType);
        Assert.Same(b.spriteSwashH4, b.imageSwash.sprite);
        Assert.True(On(b.panelServo4));
        Assert.Equal("", b.textServo1.text);

        Do("servo2Reversed OnPointerClick");
        Do("directionElevatorReversed OnPointerClick");
        Do("swashRotation = -12");
        Do("servoTravelPitch = 80");
        Do("pitchOffset = 5");
        Do("servoTailTravelLeft = 90");
        Do("servoTailTravelRight = 95");
        Assert.True(Model.IsServoHead2Reversed && Model.IsDirectionElevatorReversed);
        // The left and right tail travel fields are stored as TailTravelNeg and TailTravelPos
        // respectively, and a negative swash rotation of -12 is kept as given.
        Assert.Equal(new[] { -12, 80, 5, 90, 95 }, new[] { Model.SwashRotation, Model.ServoTravelPitch, Model.PitchOffset, Model.TailTravelNeg, Model.TailTravelPos });

        Do("buttonDashboard OnPointerClick");
        Assert.True(Until(() => Device.setup_state == 0));
        // leaving by Start ends the screen too
        Open("Swash");
        Assert.True(Until(() => Device.setup_state == 1));
        Do("buttonStart OnPointerClick");
        Assert.True(Until(() => Device.setup_state == 0 && Shown("Start")));
    }

    [Fact]
    public void HeadTailEditsEachBankCopiesABankAndRefreshes()
    {
        OpenExpert();
        Open("HeadTail");
        var b = Find<HeadTailBindings>();
        // In bank 1 the head gyro gain is hidden; choosing the red bank, whose values are stored
        // as Bank3, shows it with that bank's agility of 60.
        Assert.False(On(b.gyroGainHead));
        Assert.Equal("40", Do("agilityHead ?"));
        Do("agilityHead = 33");
        Assert.Equal(33, Model.Bank1HeadAgility);

        Do("buttonBankRed OnPointerClick");
        Assert.True(On(b.gyroGainHead));
        Assert.Equal("60", Do("agilityHead ?"));
        Do("gyroGainHead = 70");
        Assert.Equal(70, Model.Bank3HeadGain);

        // Dropdown index 1 picks bank 2 as the target of the copy from the red bank, while bank
        // 1's edited agility of 33 is left untouched.
        Do("dropdownCopyBankRed = 1");
        Do("buttonCopyBank OnPointerClick");
        Assert.Equal(new[] { 60, 60, 33 }, new[] { Model.Bank2HeadAgility, Model.Bank2TailGain, Model.Bank1HeadAgility });

        // A change made straight to the model, with no input on the screen, still has to reach the
        // tail gain control.
        Model.Bank3TailGain = 77;
        Assert.True(Until(() => b.gyroGainTail.Value == 77, 2));
    }

    [Fact]
    public void GovernorModeShowsItsPanelsAndValuesAreStoredPerBank()
    {
        OpenExpert();
        Open("Governor");
        var b = Find<GovernorBindings>();
        Assert.False(On(b.panelControl));
        // Mode 1 reads as the electric governor, without the gas max channel; mode 2 is
        // COMBUSTOR_HELI, which adds that channel and changes the stop label to nitro/gas.
        Do("governorMode = 1");
        Assert.True(On(b.panelControl) && On(b.panelHardness));
        Assert.False(On(b.channelGasMax));
        Assert.Equal("THROTTLE CHANNEL STOP (ELECTRIC)", b.textChannelGasStop.text);
        Do("governorMode = 2");
        Assert.Equal(AxonModel.AxonGovernorMode.COMBUSTOR_HELI, Model.GovernorMode);
        Assert.True(On(b.channelGasMax));
        Assert.Equal("THROTTLE CHANNEL STOP (NITRO/GAS)", b.textChannelGasStop.text);

        Do("governorDelay = 8");
        Do("channelGasStop = -90");
        Do("channelGasMax = 95");
        Do("governorRampup = 12");
        Assert.Equal(new[] { 8, -90, 95, 12 }, new[] { Model.GovernorDelay, Model.ChannelGasStop, Model.ChannelGasMaximumPosition, Model.GovernorRampup });

        // After choosing the blue bank only Bank2 takes the new hardness, and Bank1 keeps its 50.
        Do("buttonBankBlue OnPointerClick");
        Do("proportionalHardness = 44");
        Assert.Equal(44, Model.Bank2ProportionalHardness);
        Assert.Equal(50, Model.Bank1ProportionalHardness);
    }

    [Fact]
    public void HorizonScaleHidesTheRescueClimbRate()
    {
        OpenExpert();
        Open("Horizon");
        var panel = Find<HorizonBindings>().panelRescueClimbRate.gameObject;
        Assert.True(panel.activeSelf);
        Do("rescueClimbRate = 35");
        Assert.Equal(35, Model.RescueClimbRate);
        // SCALE hides the climb rate panel; switching to 2 shows it again with the 35 set before
        // still held.
        Do("horizonOptions = 1");
        Assert.Equal(AxonModel.AxonHorizonOptions.SCALE, Model.HorizonOptions);
        Assert.False(panel.activeSelf);
        Do("horizonOptions = 2");
        Assert.True(panel.activeSelf);
        Assert.Equal("35", Do("rescueClimbRate ?"));
    }

    [Fact]
    public void DiagnosisLocksTheServosShowsLiveValuesAndUnlocksOnLeavingAndOnQuit()
    {
        string firmware = OpenExpert();
        Open("Diagnosis");
        Assert.True(Until(() => Device.setup_state == 2));
        var aileron = Find<DiagnosisBindings>().diagnosisAileron;
        int first = aileron.Value;
        // The aileron value is live: the test waits for it to differ from its first reading.
        Assert.True(Until(() => aileron.Value != first, 2));
        Do("headServo1 = 6");
        Do("deadband = 4");
        Assert.Equal("6", Do("headServo1 ?"));
        Assert.Equal(new[] { 6, 4 }, new[] { Model.HeadServo1, Model.Deadband });

        Do("buttonDashboard OnPointerClick");
        Assert.True(Until(() => Device.setup_state == 0));

        Open("Diagnosis");
        Assert.True(Until(() => Device.setup_state == 2));
        Do("quit");
        // Waits up to 300 times 10 ms, 3 seconds in all, for the device process to stop;
        // restarting with the same firmware reaches the same device, which must have left
        // diagnosis mode on quit.
        for (int i = 0; i < 300 && RenveTorProcess.IsRunning; i++)
            Thread.Sleep(10);
        StartConnected(firmware: firmware);
        Assert.Equal(0, Device.setup_state);
    }

    [Fact]
    public void VibrationAnalysisColoursThePartThatVibrates()
    {
        OpenExpert();
        Open("VibrationAnalysis");
        var b = Find<VibrationAnalysisBindings>();
        var images = new[] { b.imageHeliHead, b.imageHeliTail, b.imageHeliMotor };
        // A Func, so that each call reads the three states fresh from the model rather than
        // keeping one snapshot.
        Func<AxonModel.AxonVibrationState[]> states = () => new[] { Model.VibrationsHead, Model.VibrationsTail, Model.VibrationsMotor };

        Assert.True(Until(() => states().Any(s => s != AxonModel.AxonVibrationState.NONE)));
        var now = states();
        // Only the first vibrating part is expected in colour, yellow 255,255,0 or red 255,0,0;
        // every other part must read gray 132,132,132.
        int part = Array.FindIndex(now, s => s != AxonModel.AxonVibrationState.NONE);
        for (int i = 0; i < 3; i++)
            Assert.Equal(i != part ? "132,132,132" : now[i] == AxonModel.AxonVibrationState.YELLOW ? "255,255,0" : "255,0,0", Rgb(images[i]));

        Assert.True(Until(() => states().All(s => s == AxonModel.AxonVibrationState.NONE)));
        // Once no part vibrates, all three images turn green.
        Assert.All(images, image => Assert.Equal("0,255,0", Rgb(image)));

        // of two parts the worse shows: a red head over a yellow tail (the screen hidden, so the device's values stay out)
        Do("buttonDashboard OnPointerClick");
        Model.VibrationsHead = AxonModel.AxonVibrationState.RED;
        Model.VibrationsTail = AxonModel.AxonVibrationState.YELLOW;
        // Init recomputes the colours straight from the model: the red head is shown and the
        // yellow tail stays gray.
        Find<VibrationAnalysisController>().Init();
        Assert.Equal(new[] { "255,0,0", "132,132,132", "132,132,132" }, images.Select(Rgb));
    }

    [Fact]
    public void SaveWritesTheSettingsLoadMergesThemAndTheChecksOpenPopups()
    {
        OpenExpert();
        var nav = Find<NavController>();
        Model.GovernorDelay = 9;
        Model.FlightStyle = AxonModel.AxonFlightStyle.Sport;
        string file = Path.Combine(DataFolder, "config.xml");
        nav.Save(file);
        Model.GovernorDelay = 3;
        Open("Governor");
        // Answers the file dialog with the path and then sends the Navi load click; a good load
        // leaves Dashboard and Navi shown, hides Governor and stores the file's flight style in
        // PlayerPrefs.
        AnswerFileDialog(file, "Navi OnLoadButtonClick");
        Assert.Equal(9, Model.GovernorDelay);
        Assert.True(Shown("Dashboard") && Shown("Navi") && !Shown("Governor"));
        Assert.Equal((int)AxonModel.AxonFlightStyle.Sport, PlayerPrefs.GetInt(PlayerPrefsConstants.FLIGHTSTYLE));
        Assert.False(Shown("InformationPopup"));

        // a file another program has open for reading loads too
        Model.GovernorDelay = 3;
        // File.OpenRead lets other readers in but not writers, so this load succeeds only while
        // the loader asks for read access alone.
        using (File.OpenRead(file))
            AnswerFileDialog(file, "Navi OnLoadButtonClick");
        Assert.Equal(9, Model.GovernorDelay);

        // Only works if the saved file holds the exact text "<FlashVersion>5<"; the changed file
        // is refused, the model keeps its 3 and a popup explains.
        File.WriteAllText(file, File.ReadAllText(file).Replace("<FlashVersion>5<", "<FlashVersion>6<"));
        Model.GovernorDelay = 3;
        AnswerFileDialog(file, "Navi OnLoadButtonClick");
        Assert.Equal(3, Model.GovernorDelay);
        Assert.True(Shown("InformationPopup"));
        Assert.Equal("THE DATA IN THIS FILE IS TOO OLD TO BE LOADED.", Do("infoText ?"));

        Do("InformationPopup OnOkClick");
        // A folder that does not exist cannot be written to; the popup appears only after one more
        // Host.Frame.
        nav.Save(Path.Combine(DataFolder, "missing", "config.xml"));
        Host.Frame();
        Assert.True(Shown("InformationPopup"));
        Assert.Equal("NO PERMISSION TO SAVE HERE.", Do("infoText ?"));
    }

    [Fact]
    public void SetupWizardStepsSkipsDualRxForPpmResumesAndFinishes()
    {
        // from the menu while the receiver screen is open: the wizard's own receiver step takes over
        OpenExpert();
        Open("TxRx");
        // The wizard opens on its own receiver step, 1_TxRx, and first asks about a factory reset;
        // answering No closes that question and changes nothing.
        Do("buttonSetupAssi OnPointerClick");
        var wizard = Find<SetupAssiController>();
        Assert.Equal("1", Do("channelAileron ?"));
        Assert.Equal("1 Receiver", wizard.StepText.text + " " + wizard.HeaderText.text);
        Assert.Equal("Reset the device to its factory settings first?", wizard.MessageText.text);
        Assert.True(Shown("1_TxRx") && Shown("ResetToDefaultConfirmation"));
        Do("buttonNo OnPointerClick");
        Assert.False(Shown("ResetToDefaultConfirmation"));

        Do("DropdownInputSignal = 1");
        // The dropdown change reaches the device's settings only later, hence Until.
        Assert.True(Until(() => RenveTorProcess.BD32_ARRAY.settings.input_signal == 1));
        Do("buttonNext OnPointerClick");
        Assert.Equal("2", wizard.StepText.text);
        var dropdown = GameObject.Find("DropdownInputSignal").GetComponent<Dropdown>();
        // On step 2 the input signal dropdown expands by itself after a short wait.
        Assert.True(Until(() => dropdown.IsExpanded, 3));

        // PPM has no dual RX: its step is skipped both ways
        Do("buttonNext OnPointerClick");
        // The shown step is one more than SetupWizardStep: text "4" stands for stored step 3, and
        // PPM skips the dual RX step both forward and back.
        Assert.Equal("4", wizard.StepText.text);
        Assert.Equal("Assign the channels of your receiver.", wizard.MessageText.text);
        Assert.Equal(3, Model.SetupWizardStep);
        // The progress fill is compared to 0.5 within three decimal places.
        Assert.Equal(0.5f, wizard.ProgressBar.fillAmount, 3);
        Do("buttonPrevious OnPointerClick");
        Assert.Equal("2", wizard.StepText.text);

        Do("buttonDone OnPointerClick");
        // Done clears the stored step to 0, goes back to Start and unloads the wizard.
        Assert.Equal(0, Model.SetupWizardStep);
        Assert.True(Until(() => Shown("Start") && Find<SetupAssiController>() == null));

        // a step stored earlier: the wizard opens there, with its scene and the earlier panels dimmed
        Model.SetupWizardStep = 5;
        Assert.True(Until(() => Find<StartBindings>().buttonSetup.gameObject.activeSelf));
        Do("buttonSetup OnPointerClick");
        wizard = Find<SetupAssiController>();
        Assert.Equal("6 Swashplate", wizard.StepText.text + " " + wizard.HeaderText.text);
        Assert.True(Shown("2_Swash"));
        // Resuming at stored step 5 opens "6 Swashplate" with the 2_Swash scene; panelServo1 stays
        // at full alpha while swashType is dimmed to 0.25.
        Assert.Equal(1f, GameObject.Find("panelServo1").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0.25f, GameObject.Find("swashType").GetComponent<CanvasGroup>().alpha);
        // done: the device leaves the setup state the swash step put it in
        Assert.True(Until(() => Device.setup_state == 1));
        Do("buttonDone OnPointerClick");
        // Done from the swash step also takes the device back out of setup_state 1.
        Assert.True(Until(() => Device.setup_state == 0));
    }
}
