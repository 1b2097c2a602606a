using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using RenveTor;
using UnityEngine;
using Xunit;

/// <summary>The start screen and the device: connecting, firmware, reset, device commands.</summary>
public class DeviceTests : ProgramTest
{
    static StartBindings StartScreen => Find<StartBindings>();

    static string Status => SingletonComponent<StartBindings>.instance.textDeviceName.text;

    static NativeMethods.csdata_t Device => RenveTorProcess.BD32_ARRAY.csdata;

    // The Player started as a user does, in a process of its own; true once it offers EXPERT.
    static bool PlayerConnects()
    {
        var info = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player.exe"))
        {
            UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true,
        };
        var lines = new ConcurrentQueue<string>();
        using (var player = Process.Start(info))
        {
            player.OutputDataReceived += (sender, e) => lines.Enqueue(e.Data);
            player.BeginOutputReadLine();
            bool expert = false;
            for (int i = 0; i < 60 && !expert; i++)
            {
                player.StandardInput.WriteLine("buttonExpert ?");
                System.Threading.Thread.Sleep(500);
                expert = lines.Contains("EXPERT");
            }
            player.StandardInput.WriteLine("quit");
            player.WaitForExit(10000);
            return expert;
        }
    }

    [Fact]
    public void WithoutADeviceTheStartScreenAsksForOne()
    {
        Start(noDevice: true);
        Assert.True(Until(() => Status == "CONNECT DEVICE"));
        Host.RunFor(0.5f);
        Assert.Equal("CONNECT DEVICE", Status);
        Assert.False(StartScreen.buttonSetup.gameObject.activeSelf || StartScreen.buttonExpert.gameObject.activeSelf);
        Assert.False(StartScreen.AxonLogo.activeSelf || StartScreen.CortexLogo.activeSelf);
        // the first start fills the desktop less a margin; the size the user gives the window is the next start's
        Assert.Equal(1820, Screen.width);
        Screen.SetResolution(1000, 700, false);
        Host.Frame();
        Host.Quit();
        Assert.True(Until(() => !RenveTorProcess.IsRunning));
        Start(noDevice: true);
        Host.Frame();
        Assert.Equal(1000, Screen.width);
        Assert.Equal(700, Screen.height);
    }

    [Fact]
    public void AnAxonConnects()
    {
        StartConnected();
        Assert.True(Until(() => StartScreen.buttonExpert.gameObject.activeSelf));
        Assert.Equal("EXPERT", Do("buttonExpert ?"));
        Assert.True(StartScreen.AxonLogo.activeSelf);
        Assert.False(StartScreen.CortexLogo.activeSelf);
        Assert.True(StartScreen.buttonSetup.gameObject.activeSelf);
        Assert.Equal("2100", App.AxonModel.FirmwareVersion);
        Assert.Null(App.CortexModel);
    }

    [Fact]
    public void ACortexConnects()
    {
        StartConnected("40");
        Assert.True(Until(() => StartScreen.buttonExpert.gameObject.activeSelf));
        Assert.Equal("START", Do("buttonExpert ?"));
        Assert.True(StartScreen.CortexLogo.activeSelf);
        Assert.False(StartScreen.AxonLogo.activeSelf);
        Assert.False(StartScreen.buttonSetup.gameObject.activeSelf);
        Assert.Equal("2100", App.CortexModel.FirmwareVersion);
        Assert.Null(App.AxonModel);
    }

    [Fact]
    public void OldFirmwareGetsTheDefaultImage()
    {
        Start(firmware: "1500");
        // the device keeps its memory in a file while no program runs (set before the first frame starts the engine)
        Environment.SetEnvironmentVariable("BD32_MEMORY", Path.Combine(DataFolder, "device.mem"));
        Assert.True(Until(() => Status == "UPDATING FIRMWARE"));
        Assert.True(Until(() => !AppController.UpdatingFirmware));
        // the program flashes and stops; the user starts it again and the device has kept the image's firmware
        Host.Quit();
        Assert.True(PlayerConnects(), "the restarted program connects without flashing again");
    }

    [Fact]
    public void AStuckDeviceIsFlashedOnceAndConnects()
    {
        // Old firmware alone is flashed without a reconnect (above), so connecting shows the stuck path. The
        // stand-in flashes at once, so here the reconnect races the UPDATING FIRMWARE text the test above sees.
        var log = new StringWriter();
        TextWriter output = Console.Out;
        Console.SetOut(log);
        try
        {
            Start("40", "1900", stuck: true);
            Assert.True(Until(() => App.CortexModel != null && StartScreen.buttonExpert.gameObject.activeSelf));
            Host.RunFor(1f);
        }
        finally
        {
            Console.SetOut(output);
        }
        Assert.Equal("2100", App.CortexModel.FirmwareVersion);
        Assert.Single(log.ToString().Split('\n'), line => line.StartsWith("StartFirmwareUpdateProcess"));
    }

    [Fact]
    public void ADeviceAskingForANewerProgramShowsNoButtons()
    {
        Start(minimalSoftware: "102");
        Assert.True(Until(() => Status == "NEW SOFTWARE VERSION REQUIRED"));
        Host.RunFor(0.5f);
        Assert.Equal("NEW SOFTWARE VERSION REQUIRED", Status);
        Assert.False(StartScreen.buttonSetup.gameObject.activeSelf || StartScreen.buttonExpert.gameObject.activeSelf);
        Assert.False(StartScreen.AxonLogo.activeSelf);
        // a Cortex's own model says so too
        Dispose();
        Start("40", minimalSoftware: "102");
        Assert.True(Until(() => App.CortexModel != null && Status == "NEW SOFTWARE VERSION REQUIRED"));
        Host.RunFor(0.5f);
        Assert.False(StartScreen.buttonExpert.gameObject.activeSelf || StartScreen.CortexLogo.activeSelf);
    }

    [Fact]
    public void AChangedSettingIsKeptByTheDevice()
    {
        // a device of its own (a firmware no other test uses), so its settings start at the defaults
        StartConnected("30", "2105");
        App.AxonModel.GovernorDelay = 42;
        Assert.True(Until(() => RenveTorProcess.BD32_ARRAY.settings.governor_delay == 42));
        Host.RunFor(0.2f);
        Dispose();
        StartConnected("30", "2105");
        Assert.Equal(42, App.AxonModel.GovernorDelay);
    }

    [Fact]
    public void ResetBringsTheDeviceBackToItsDefaults()
    {
        StartConnected("30", "2104");
        App.AxonModel.GovernorDelay = 42;
        Do("Start OnClickExpert");
        Do("Navi OnResetClick");
        Assert.True(App.IsPanelShown("ResetConfirmation"));
        Do("buttonNo OnPointerClick");
        Assert.False(App.IsPanelShown("ResetConfirmation"));
        Assert.True(RenveTorProcess.IsDeviceConnected);
        Assert.Equal(42, RenveTorProcess.BD32_ARRAY.settings.governor_delay);
        Do("Navi OnResetClick");
        Do("buttonYes OnPointerClick");
        Assert.True(Until(() => Status == "RESETTING DEVICE"));
        Assert.True(Until(() => !AppController.ResettingDevice && App.AxonModel != null && StartScreen.buttonExpert.gameObject.activeSelf));
        Assert.Equal(5, App.AxonModel.GovernorDelay);
    }

    [Fact]
    public void AxonCommandsReachTheDevice()
    {
        StartConnected("30", "2106");
        Do("Start OnClickExpert");
        Do("buttonTxRx OnPointerClick");
        Do("buttonBindDSM2 OnPointerClick");
        Assert.True(Until(() => Device.bind_state == 1));
        Do("buttonBindDSMX OnPointerClick");
        Assert.True(Until(() => Device.bind_state == 2));
        Do("buttonGetFailsafeValues OnPointerClick");
        Assert.True(Until(() => Status == "RECEIVE FAILSAFE VALUES"));
        Assert.True(Until(() => !AppController.ReceivingFailsafeValues && App.AxonModel != null && RenveTorProcess.IsDeviceConnected));
        Assert.Equal(1, Device.failsafe_state);
        Assert.NotEqual(127, App.AxonModel.FailSafeThrottleValue);
    }
}
