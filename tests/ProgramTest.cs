using System;
using System.IO;
using System.Linq;
using Forms = System.Windows.Forms;
using Player;
using RenveTor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the Player does, with one simulated device (the BD32 stand-in, set
/// through its environment variables), in a fresh data folder; ends it as quitting the player does.
/// </summary>
public abstract class ProgramTest : IDisposable
{
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "renvetor-test-" + Guid.NewGuid().ToString("N"));

    protected void Start(string deviceType = "30", string firmware = null, string minimalSoftware = null, bool stuck = false, bool noDevice = false, bool mobile = false)
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataFolder);
        Environment.SetEnvironmentVariable("BD32_DEVICE_TYPE", deviceType);
        Environment.SetEnvironmentVariable("BD32_FIRMWARE", firmware);
        Environment.SetEnvironmentVariable("BD32_MIN_SOFTWARE", minimalSoftware);
        Environment.SetEnvironmentVariable("BD32_STUCK", stuck ? "1" : null);
        Environment.SetEnvironmentVariable("BD32_NO_DEVICE", noDevice ? "1" : null);
        Environment.SetEnvironmentVariable("BD32_INPUT_SIGNAL", null);
        Environment.SetEnvironmentVariable("BD32_OUTPUT_SIGNAL", null);
        Environment.SetEnvironmentVariable("BD32_MEMORY", null);
        // A new process: the program's static state as it starts.
        AppController.DeviceConnectionCheckActive = true;
        AppController.UpdatingFirmware = AppController.ForcedUpdatingFirmware = AppController.ResettingDevice = false;
        AppController.ReceivingFailsafeValues = AppController.IsDelayedMethodRunning = AppController.IsConnecting = false;
        AppController.forceMobileDisconnect = false;
        SetupAssiController.ResumeFromStep = 0;
        RenveTorProcess.Reset();
        Host.Reset();
        PlayerHost.Boot(mobile);
    }

    /// <summary>Starts with a device and waits until it is connected and its model read.</summary>
    protected void StartConnected(string deviceType = "30", string firmware = null)
    {
        Start(deviceType, firmware);
        Assert.True(Until(() => RenveTorProcess.IsDeviceConnected && (deviceType == "30" ? App.AxonModel != null : App.CortexModel != null)), "device connects");
    }

    protected static AppController App => SingletonComponent<AppController>.instance;

    protected static bool Until(Func<bool> condition, float seconds = 20) => Host.RunUntil(condition, seconds);

    /// <summary>One line of the user's typed input.</summary>
    protected static string Do(string line)
    {
        string result = PlayerHost.Execute(line);
        Host.Frame();
        return result;
    }

    /// <summary>
    /// Types a line whose handler opens a file dialog, and answers the dialog as a user would: the
    /// path in its file name box, then OK. The line runs on a thread of its own, as in a new
    /// process: an earlier test's quit (OpenFileDialog.OnApplicationQuit calls Application.Exit)
    /// has ended WinForms' message loop on the test thread.
    /// </summary>
    protected static void AnswerFileDialog(string path, string line)
    {
        new System.Threading.Thread(() =>
        {
            Forms.Form form = null;
            for (int i = 0; i < 400 && form == null; i++)
            {
                System.Threading.Thread.Sleep(50);
                form = Forms.Application.OpenForms.Cast<Forms.Form>().FirstOrDefault(f => f.Visible);
            }
            form?.BeginInvoke((Action)(() =>
            {
                form.Controls.OfType<Forms.ComboBox>().First(c => c.GetType() == typeof(Forms.ComboBox) && c.DropDownStyle == Forms.ComboBoxStyle.DropDown).Text = path;
                form.AcceptButton.PerformClick();
            }));
        }) { IsBackground = true }.Start();
        var dialogThread = new System.Threading.Thread(() => PlayerHost.Execute(line));
        dialogThread.Start();
        dialogThread.Join();
        Host.Frame();
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public void Dispose()
    {
        Host.Quit();
        for (int i = 0; i < 300 && RenveTorProcess.IsRunning; i++)
            System.Threading.Thread.Sleep(10);
        Host.Reset();
        try { Directory.Delete(DataFolder, true); } catch (IOException) { }
    }
}
