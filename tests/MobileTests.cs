/*
 * Exercises the mobile start screen, the Axon/Cortex model switch, the device selection table and
 * the Cortex mobile screens through typed UI commands. Each test starts the program in mobile mode
 * and, where it needs a device, fakes the phone plugin's choice by setting a MAC address and
 * tapping Reconnect. Checks read both widget states and the app's models, and waits poll with
 * Until because connection and table filling complete over later frames.
 */
using System.Collections.Generic;
using System.Linq;
using RenveTor;
using UnityEngine;
using Xunit;

public class MobileTests : ProgramTest
{
    /// <summary>
    /// Looked up again on every use, because the start screen's objects are recreated when the
    /// panel is shown again.
    /// </summary>
    static StartBindings StartScreen => Find<StartBindings>();

    // The phone's plugin found and selected a device; the user taps Reconnect.
    void Connect()
    {
        // Any non-empty address stands for a device the plugin found. The Reconnect button then
        // appears after a few frames, which is why the next line polls for it.
        App.SelectedMacAddress = "00:11:22:33:44:55";
        Assert.True(Until(() => StartScreen.buttonReconnect.gameObject.activeSelf));
        Do("buttonReconnect OnPointerClick");
    }

    [Fact]
    public void StartScreenConnectsAndOpensExpertAndWizard()
    {
        Start(noDevice: true, mobile: true);
        Assert.True(Until(() => Do("textDeviceName ?") == "CONNECT DEVICE"));
        Assert.True(StartScreen.buttonScan.gameObject.activeSelf);
        Assert.False(StartScreen.buttonReconnect.gameObject.activeSelf);
        Assert.False(StartScreen.buttonExpert.gameObject.activeSelf);
        // Turning the capability flag off must override the connect prompt with the unsupported
        // message; it is set back on so the later connect can go ahead.
        App.IsBluetoothLeCapable = false;
        Assert.True(Until(() => Do("textDeviceName ?") == "BLUETOOTH LE IS NOT SUPPORTED"));
        App.IsBluetoothLeCapable = true;

        Connect();
        Assert.False(StartScreen.buttonScan.gameObject.activeSelf);
        Assert.False(StartScreen.buttonReconnect.gameObject.activeSelf);
        Host.RunFor(0.5f);
        // With BD32_NO_DEVICE still set, the app stays in the connecting state for at least half a
        // second; clearing the variable on the next line lets the simulated device answer.
        Assert.Equal("CONNECTING", Do("textDeviceName ?"));
        System.Environment.SetEnvironmentVariable("BD32_NO_DEVICE", null);
        Assert.True(Until(() => StartScreen.buttonExpert.gameObject.activeSelf && App.AxonModel != null), "device connects");
        Assert.True(StartScreen.AxonLogo.activeSelf);
        Assert.True(StartScreen.buttonSetup.gameObject.activeSelf);
        Assert.False(StartScreen.buttonScan.gameObject.activeSelf);

        Do("buttonSetup OnPointerClick");
        Assert.True(App.IsPanelShown("SetupAssiM"));
        // Returns to the start screen so that Expert is opened from there, the path a user takes
        // after closing setup.
        Do("show StartM");
        Do("buttonExpert OnPointerClick");
        Assert.True(App.IsPanelShown("NaviM") && App.IsPanelShown("DashboardM"));
        Assert.False(App.IsPanelShown("StartM"));

        // Pairs of hex digits become bytes, and the mixed-case "FfF" shows that upper and lower
        // case digits are both accepted.
        Assert.Equal(new byte[] { 0x0A, 0x1F, 0xFF }, StartControllerM.StringToByteArray("0A1FfF"));
    }

    [Fact]
    public void SwitchPicksTheOtherModelForExpert()
    {
        Start(mobile: true);
        Assert.True(Until(() => App.IsPanelShown("StartM")));
        Do("buttonSwitch OnPointerClick");
        // One tap switches to the Cortex model and builds it if needed; Expert then opens the
        // Cortex navigation and dashboard instead of the Axon ones.
        Assert.True(App.UseCortex);
        var cortex = App.CortexModel;
        Assert.NotNull(cortex);
        Do("StartM OnClickExpert");
        Assert.True(App.IsPanelShown("CortexNaviM") && App.IsPanelShown("CortexDashboardM"));

        Do("show StartM");
        Do("buttonSwitch OnPointerClick");
        Assert.False(App.UseCortex);
        Assert.NotNull(App.AxonModel);
        // Switching back must keep the same Cortex model instance rather than rebuilding it, so
        // changes made to it survive a round trip.
        Assert.Same(cortex, App.CortexModel);
        Do("StartM OnClickExpert");
        Assert.True(App.IsPanelShown("NaviM") && App.IsPanelShown("DashboardM"));
        Assert.False(App.IsPanelShown("CortexDashboardM"));
    }

    [Fact]
    public void DeviceListSelectsADeviceAndEnablesConnect()
    {
        Start(mobile: true);
        Assert.True(Until(() => StartScreen.buttonScan.gameObject.activeSelf));
        Do("buttonScan OnPointerClick");
        Assert.True(App.IsPanelShown("DeviceSelectM"));
        Assert.False(App.IsPanelShown("StartM"));
        var table = Find<TableControllerDeviceSelect>();
        var devices = new List<Device> { new Device { name = "Axon A" }, new Device { name = "Cortex B" } };
        table.SetTableModel(devices);
        LineBinding[] rows = null;
        // Rows are filled over several frames, so the array is captured inside the wait and used
        // only once both rows exist.
        Assert.True(Until(() => (rows = table.root.GetComponentsInChildren<LineBinding>()).Length == 2));
        Assert.Equal(new[] { "Axon A", "Cortex B" }, rows.Select(r => r.Name.text));
        Assert.False(table.connectButton.interactable);

        // Checking one row selects its device and enables Connect; checking another unchecks the
        // first, so at most one row is on.
        rows[1].checkbox.isOn = true;
        Assert.Same(devices[1], table.SelectedDevice);
        Assert.True(table.connectButton.interactable);
        rows[0].checkbox.isOn = true;
        Assert.False(rows[1].checkbox.isOn);
        Assert.Same(devices[0], table.SelectedDevice);
        Assert.True(table.connectButton.interactable);

        // a new list replaces the rows, even one given while the last is still being filled
        table.SetTableModel(devices);
        // Starting a second list before the first has finished filling must leave only the second
        // list's rows, without leftovers or doubled rows.
        table.SetTableModel(new List<Device> { new Device { name = "Cortex C" } });
        Host.RunFor(0.2f);
        Assert.Equal(new[] { "Cortex C" }, table.root.GetComponentsInChildren<LineBinding>().Select(r => r.Name.text));
    }

    [Fact]
    public void CortexScreensSetTheirTitleAndShowTheModel()
    {
        // Device type "40" makes the simulated device a Cortex, so CortexModel rather than
        // AxonModel is the one expected to fill in.
        Start("40", "2135", mobile: true);
        Assert.True(Until(() => App.IsPanelShown("StartM")));
        Connect();
        Assert.True(Until(() => StartScreen.buttonExpert.gameObject.activeSelf && App.CortexModel != null), "Cortex connects");
        Do("buttonExpert OnPointerClick");
        Assert.True(App.IsPanelShown("CortexNaviM") && App.IsPanelShown("CortexDashboardM"));
        Assert.Equal("Dashboard", Do("title ?"));
        // The device number and channel values shown must come from the simulated device's data
        // read into the Cortex model.
        Assert.Equal("12345", Do("textDeviceNumber ?"));

        Do("buttonChannelAssignment OnPointerClick");
        Assert.True(App.IsPanelShown("CortexChannelAssignmentM") && !App.IsPanelShown("CortexDashboardM"));
        Assert.Equal("Channel assignment", Do("title ?"));
        Assert.Equal("10", Do("channelGyro ?"));

        Do("buttonChannelSelection OnPointerClick");
        Assert.Equal("Elevator channel", Do("title ?"));
        // Checks the label inside the first channel toggle, which reads "On" for the channel the
        // model has selected.
        Assert.Equal("On", Find<CortexChannelSelectionBindings>().channelToggles[0].GetComponentInChildren<UnityEngine.UI.Text>().text);

        Do("buttonAileronElevatorPitch OnPointerClick");
        Assert.Equal("Aileron / elevator / pitch", Do("title ?"));
        Assert.Equal("50", Do("aileronGyroGain ?"));
    }
}
