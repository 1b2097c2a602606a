/*
 * Tests of the Cortex expert screens drive the running program by control name through Do: "name
 * ?" reads what a control shows, "name = value" sets it, and "name Method" invokes it. They then
 * check the result in App.CortexModel and in the device's memory, through the settings, live and
 * csdata parts of RenveTorProcess.BD32_ARRAY. Each test begins with StartCortex. Most changes are
 * awaited through Until, whose result is asserted, because model, screen and device update over
 * frames rather than at once.
 */
using System;
using System.IO;
using RenveTor;
using UnityEngine;
using Xunit;

public class CortexTests : ScreenTest
{
    // A Cortex of its own (a fresh device), its expert screens open; returns its firmware.
    string StartCortex()
    {
        // Both the dashboard and the navigation panel must be shown before any test clicks
        // buttons, since their buttons are what Do reaches.
        string firmware = OpenExpert("40");
        Assert.True(Until(() => App.IsPanelShown("CortexDashboard") && App.IsPanelShown("CortexNavi")));
        return firmware;
    }

    /// <summary>
    /// An expression-bodied property reads BD32_ARRAY.settings again at every use, so a condition
    /// polled inside Until sees each new value.
    /// </summary>
    static NativeMethods.settings_t Settings => RenveTorProcess.BD32_ARRAY.settings;

    // Another receiver plugged into the device; the program reads the model again, as on connecting.
    void PlugReceiver(CortexModel.CortexInputSignal signal)
    {
        // The device is told the new signal first, and the models are reset only once its live
        // output shows that signal; resetting earlier would rebuild the model from the old
        // receiver.
        Environment.SetEnvironmentVariable("BD32_INPUT_SIGNAL", ((int)signal).ToString());
        Assert.True(Until(() => RenveTorProcess.BD32_ARRAY.live.output_signal == (int)signal));
        App.ResetModels();
        Assert.True(Until(() => App.CortexModel != null));
    }

    [Fact]
    public void DashboardShowsTheDeviceAndEditsItsIdAndMount()
    {
        string firmware = StartCortex();
        // Waited for because the dashboard fills its texts after the panel appears; the later
        // reads then need no wait.
        Assert.True(Until(() => Do("textDeviceNumber ?") == "12345"));
        Assert.Equal(firmware, Do("textFirmwareVersion ?"));
        Assert.Equal("1.01", Do("textSoftwareVersion ?"));
        Assert.Equal("renveTor-BT", Do("bluetoothDeviceId ?"));

        // The entered id has 21 characters, and the control answers with the first 16,
        // "CortexHeli-12345".
        Assert.Equal("CortexHeli-12345", Do("bluetoothDeviceId = CortexHeli-1234567890"));
        Do("buttonMountX OnPointerClick");
        Do("buttonMountY OnPointerClick");
        // Each mount button turns its axis to 90; the pause lets the change reach the model and
        // the device settings checked below.
        Host.RunFor(0.2f);
        Assert.Equal("CortexHeli-12345", App.CortexModel.BluetoothDeviceId);
        Assert.Equal(new Vector3(90, 90, 0), App.CortexModel.MountingOrientation);
        Assert.Equal(90, Settings.mount_x);
        Assert.Equal(90, Settings.mount_y);
    }

    [Fact]
    public void ChannelAssignmentShowsChannelsAndSignalsAndBindsASatellite()
    {
        StartCortex();
        Do("buttonChannelAssignment OnPointerClick");
        // A channel value of "10" shows the panel has read the model, so the reads below are not
        // of empty controls.
        Assert.True(Until(() => App.IsPanelShown("CortexChannelAssignment") && Do("channelGyro ?") == "10"));
        Assert.Equal("1", Do("channelA ?"));
        Assert.Equal("FUTABA S-BUS", Do("inputSignal ?"));
        Assert.Equal("FUTABA S-BUS", Do("outputSignal ?"));
        Assert.Equal("1", Do("servoType ?"));
        // With S-BUS in and out, neither the servo type panel nor the dual receiver panel is
        // shown.
        Assert.False(Find<CortexChannelAssignmentBindings>().panelServoType.gameObject.activeSelf);
        Assert.False(Find<CortexChannelAssignmentBindings>().panelDualRx.gameObject.activeSelf);
        Assert.Equal("True", Do("dualRxOff ?"));

        // Both edits go to the device, and the live output_signal_value follows them, which the
        // wait below checks.
        Do("servoType = 3");
        Do("dualRxOn = true");
        Assert.True(Until(() => Settings.servo_type == 3 && Settings.dual_rx == 1 && RenveTorProcess.BD32_ARRAY.live.output_signal_value == 2));
        // Binding DSMX switches the shown input to two satellites at once, while the device's
        // bind_state and stored input signal follow later.
        Do("buttonBindDSMX OnPointerClick");
        Assert.Equal("2x SPEKTRUM SATELLITE", Do("inputSignal ?"));
        Assert.True(Until(() => RenveTorProcess.BD32_ARRAY.csdata.bind_state == 2));
        Assert.Equal((int)CortexModel.CortexInputSignal.SPEKTRUM_SAT, Settings.cortex_input_signal);

        // single channels out (from a cable loom) get the servo type panel
        PlugReceiver(CortexModel.CortexInputSignal.PWM_SINGLE_CHANNEL);
        // Leaving the panel and opening it again makes it read the rebuilt model for the new
        // receiver.
        Do("buttonDashboard OnPointerClick");
        Do("buttonChannelAssignment OnPointerClick");
        Assert.True(Until(() => Find<CortexChannelAssignmentBindings>().panelServoType.gameObject.activeSelf));
        Assert.Equal("2x SINGLE CHANNELS", Do("outputSignal ?"));
        Assert.Equal("2x CABLE LOOM", Do("inputSignal ?"));
        Assert.False(Find<CortexChannelAssignmentBindings>().panelDualRx.gameObject.activeSelf);
    }

    [Fact]
    public void ChannelSelectionActivatesStabilizedChannelsPerBankAndCopiesABank()
    {
        StartCortex();
        Do("buttonChannelSelection OnPointerClick");
        // The first toggle reading "True" shows the panel has loaded the bank values.
        Assert.True(Until(() => App.IsPanelShown("CortexChannelSelection") && Do("channelToggles0 ?") == "True"));
        var bindings = Find<CortexChannelSelectionBindings>();
        // the device stabilizes the channels assigned to A..F and A7: 1..7
        for (int i = 0; i < 16; i++)
        {
            // Channels 0 to 6 (the seven stabilized ones) can be toggled, are fully opaque and
            // show a gain slider; channels 7 to 15 are dimmed to 0.5 and hide it.
            Assert.Equal(i < 7, bindings.channelToggles[i].interactable);
            Assert.Equal(i < 7 ? 1f : 0.5f, bindings.channelToggles[i].GetComponentInParent<CanvasGroup>().alpha);
            Assert.Equal(i < 7, bindings.channelGainSliders[i].transform.parent.gameObject.activeSelf);
        }
        Assert.Equal("On", bindings.channelToggles[3].GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal("50", Do("channelGainSliders2 ?"));

        // These edits change bank 1 only: turning channel 3 off hides its slider and leaves bank
        // 2's channel 3 selected.
        Do("channelToggles3 = false");
        Do("channelGainSliders2 = 70");
        Assert.Equal("Off", bindings.channelToggles[3].GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.False(bindings.channelGainSliders[3].transform.parent.gameObject.activeSelf);
        Assert.False(App.CortexModel.getBank1ChannelSelection(3));
        Assert.Equal(70, App.CortexModel.getBank1ChannelGyroGain(2));
        Assert.True(App.CortexModel.getBank2ChannelSelection(3));

        // Blue shows bank 2, whose values differ, with a gain of 60 and channel 3 still on.
        Do("buttonBankBlue OnPointerClick");
        Assert.Equal("60", Do("channelGainSliders2 ?"));
        Assert.Equal("True", Do("channelToggles3 ?"));
        Do("buttonBankYellow OnPointerClick");
        // Copying from the yellow bank writes bank 1 into bank 2, so bank 2 now has channel 3 off
        // and gain 70.
        Do("buttonCopyBank OnPointerClick");
        Assert.False(App.CortexModel.getBank2ChannelSelection(3));
        Assert.Equal(70, App.CortexModel.getBank2ChannelGyroGain(2));
    }

    [Fact]
    public void AileronElevatorPitchEditsEachBankAndCopiesABank()
    {
        StartCortex();
        Do("buttonAileronElevatorPitch OnPointerClick");
        // The pitch controls write the model's rudder values, as the pitch mode set to 1 appearing
        // as Bank1RudderGyroMode NORMAL shows below.
        Assert.True(Until(() => App.IsPanelShown("CortexAileronElevatorPitch") && Do("aileronGyroGain ?") == "50"));
        Assert.Equal("2", Do("pitchGyroMode ?"));
        Do("aileronGyroGain = 77");
        Do("elevatorLockInCharacteristics = 33");
        Do("pitchGyroMode = 1");
        Assert.Equal(77, App.CortexModel.Bank1AileronGyroGain);
        Assert.Equal(33, App.CortexModel.Bank1ElevatorLockInCharacteristics);
        Assert.Equal(CortexModel.CortexGyroMode.NORMAL, App.CortexModel.Bank1RudderGyroMode);
        Assert.Equal(60, App.CortexModel.Bank2AileronGyroGain);

        Do("buttonBankBlue OnPointerClick");
        Assert.Equal("60", Do("aileronGyroGain ?"));
        Assert.Equal("2", Do("pitchGyroMode ?"));
        // With blue selected, the edit goes to bank 2 and bank 1 keeps its 50.
        Do("pitchStickPriority = -20");
        Assert.Equal(-20, App.CortexModel.Bank2RudderStickPriority);
        Assert.Equal(50, App.CortexModel.Bank1RudderStickPriority);
        // from bank 2 the copy goes to bank 1
        Do("buttonCopyBank OnPointerClick");
        // The copy overwrites all of bank 1, so the earlier 77, mode NORMAL and priority 50 give
        // way to 60, HEADING_LOCK and -20.
        Assert.Equal(60, App.CortexModel.Bank1AileronGyroGain);
        Assert.Equal(-20, App.CortexModel.Bank1RudderStickPriority);
        Assert.Equal(CortexModel.CortexGyroMode.HEADING_LOCK, App.CortexModel.Bank1RudderGyroMode);
    }

    [Fact]
    public void DiagnosisLocksShowsLiveValuesEditsDeadbandAndShowsFailsafeForPpm()
    {
        StartCortex();
        Do("buttonDiagnosis OnPointerClick");
        // Opening diagnosis locks the servos, with setup_state 2, and the panel hides failsafe for
        // the S-BUS receiver.
        Assert.True(Until(() => App.IsPanelShown("CortexDiagnosis") && RenveTorProcess.BD32_ARRAY.csdata.setup_state == 2), "servos locked");
        var bindings = Find<CortexDiagnosisBindings>();
        Assert.False(bindings.panelFailsafe.gameObject.activeSelf);
        int first = bindings.diagnosisAileron.Value;
        // The first value is kept so the wait proves the live value changes rather than that a
        // value exists.
        Assert.True(Until(() => bindings.diagnosisAileron.Value != first), "live values move");
        // One frame lets the bindings take the model's current values; the pitch display is fed by
        // the model's rudder value.
        Host.Frame();
        Assert.Equal(App.CortexModel.DiagnosisAileron, bindings.diagnosisAileron.Value);
        Assert.Equal(App.CortexModel.DiagnosisRudder, bindings.diagnosisPitch.Value);

        Do("deadband = 7");
        Assert.True(Until(() => Settings.deadband == 7));
        Assert.Equal("7", Do("deadband ?"));

        Do("buttonDashboard OnPointerClick");
        // Going to the dashboard puts setup_state back to 0.
        Assert.True(Until(() => RenveTorProcess.BD32_ARRAY.csdata.setup_state == 0), "unlocked on leaving");

        // a PPM output gets the failsafe panel
        PlugReceiver(CortexModel.CortexInputSignal.PPM_SUM);
        Do("buttonDiagnosis OnPointerClick");
        // The same bindings object is reused after the plug, so the failsafe panel is checked on
        // the panel shown again.
        Assert.True(Until(() => bindings.panelFailsafe.gameObject.activeSelf));

        // teach-in: the device takes its inputs as failsafe values, the program reconnects, the servos are free again
        Do("buttonGetFailsafeValues OnPointerClick");
        Assert.True(Until(() => Do("textDeviceName ?") == "RECEIVE FAILSAFE VALUES"));
        Assert.True(Until(() => !AppController.ReceivingFailsafeValues && App.CortexModel != null && RenveTorProcess.IsDeviceConnected));
        Assert.Equal(1, RenveTorProcess.BD32_ARRAY.csdata.failsafe_state);
        Assert.True(Until(() => RenveTorProcess.BD32_ARRAY.csdata.setup_state == 0), "unlocked after the reconnect");
    }

    [Fact]
    public void SaveAndLoadSettingsAsXml()
    {
        StartCortex();
        // Saving the fresh device's settings writes its default deadband of 2 into the XML.
        string file = Path.Combine(DataFolder, "cortex.xml");
        AnswerFileDialog(file, "buttonSave OnPointerClick");
        Assert.Contains("<Deadband>2</Deadband>", File.ReadAllText(file));

        Do("bluetoothDeviceId = Changed");
        Do("buttonChannelSelection OnPointerClick");
        // Loading restores the id saved before the change and returns to the dashboard, closing
        // the channel selection panel.
        AnswerFileDialog(file, "buttonLoad OnPointerClick");
        Assert.Equal("renveTor-BT", App.CortexModel.BluetoothDeviceId);
        Assert.True(App.IsPanelShown("CortexDashboard"));
        Assert.False(App.IsPanelShown("CortexChannelSelection"));
        Assert.True(Until(() => Do("bluetoothDeviceId ?") == "renveTor-BT"));

        // a file another program has open for reading loads too
        Do("bluetoothDeviceId = Changed");
        // The load runs while this handle keeps the file open for reading.
        using (File.OpenRead(file))
            AnswerFileDialog(file, "buttonLoad OnPointerClick");
        Assert.Equal("renveTor-BT", App.CortexModel.BluetoothDeviceId);

        // a file of a newer data version is not loaded
        File.WriteAllText(file, File.ReadAllText(file).Replace("<FlashVersion>5<", "<FlashVersion>6<").Replace("<Deadband>2<", "<Deadband>9<"));
        // The raised FlashVersion makes the load refuse the file, so the deadband of 9 in it never
        // reaches the model, which keeps 2.
        AnswerFileDialog(file, "buttonLoad OnPointerClick");
        Assert.True(Until(() => Do("infoText ?") == "THE DATA IN THIS FILE IS TOO OLD TO BE LOADED."));
        Assert.Equal(2, App.CortexModel.Deadband);
        // The information popup has to be closed before the next command.
        Do("buttonOk OnPointerClick");

        // Saving through the navigation's Save with a path in a folder that does not exist brings
        // up the no-permission popup.
        Do("CortexNavi Save " + Path.Combine(DataFolder, "missing", "cortex.xml"));
        Assert.True(Until(() => App.IsPanelShown("InformationPopup") && Do("infoText ?") == "NO PERMISSION TO SAVE HERE."));
    }
}

