/*
 * Drives the firmware update popup end to end against a local HTTP server that serves image files
 * from a folder in the test's data folder and is reached by pointing the process-wide default web
 * proxy at it. Each test starts a simulated device of a given type and firmware, opens the update
 * popup, and checks either the automatic path (choose the newest matching image, download it,
 * flash it, reconnect) or the manual path (a file dialog answered with a chosen image). Dispose
 * stops the server and restores the proxy before the base teardown runs.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using RenveTor;
using UnityEngine;
using Xunit;

/// <summary>
/// Listing System.IDisposable again makes the interface map to this class's own Dispose, so a test
/// runner disposing through the interface reaches the server and proxy cleanup as well as the base
/// teardown.
/// </summary>
public class FirmwareTests : ProgramTest, System.IDisposable
{
    /// <summary>
    /// Captured when the test object is built, before any test replaces it, so Dispose can hand the
    /// process-wide default proxy back to the next test.
    /// </summary>
    readonly IWebProxy userProxy = WebRequest.DefaultWebProxy;
    /// <summary>
    /// Stays null in a test that never calls Serve; Dispose allows for that with a null-conditional
    /// call.
    /// </summary>
    FirmwareServer.Server server;

    // The download server's stand-in on a folder of images, reached as the user's proxy setting does.
    void Serve(params string[] images)
    {
        string folder = Directory.CreateDirectory(Path.Combine(DataFolder, "server")).FullName;
        foreach (var name in images)
            File.WriteAllText(Path.Combine(folder, name), Image(name));
        // The server is started only after every image file has been written, so the first request
        // already sees the whole folder.
        server = new FirmwareServer.Server(folder);
        server.Start();
        // Setting the default proxy sends the program's web requests for images to this loopback
        // port.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port);
    }

    // An image file carries its version after its "@" marker.
    static string Image(string name) => "IMAGE " + name + " @" + name.Substring(name.LastIndexOf('V') + 1, 4) + "\n";

    void StartDevice(string type, string firmware)
    {
        StartConnected(type, firmware);
        Do("Start OnClickExpert");
    }

    /// <summary>
    /// Waits for the popup to be visible and for its text to match, because the version check
    /// finishes some frames after the click.
    /// </summary>
    static bool PopupSays(string text) => Until(() => App.IsPanelShown("FirmwareUpdatePopup") && Do("newFirmwarePanelText ?") == text);

    [Fact]
    public void UpdateDownloadsAndFlashesTheNewestImageForTheDevice()
    {
        // Image writes each file's version from the four characters after the last 'V', so
        // "renveTor_V2300.img" carries "2300". For a type "30" device on 2101, 2300 beats 2200 and
        // 2050, and the Cortex 2400 image must be ignored even though its number is higher.
        Serve("renveTor_V2050.img", "renveTor_V2300.img", "renveTor_V2200.img", "renveTor_CORTEXpro_V2400.img");
        StartDevice("30", "2101");
        Do("buttonFirmwareUpdate OnPointerClick");
        Assert.True(PopupSays("NEW FIRMWARE AVAILABLE"));
        Assert.True(Find<FirmwareUpdateBindings>().getNewFirmwareButton.gameObject.activeSelf);

        // a download that fails updates nothing
        string image = Path.Combine(DataFolder, "server", "renveTor_V2300.img");
        // Renaming the chosen image makes its download fail. The following check expects that,
        // within 2.5 seconds, no firmware update starts and the device stays connected.
        File.Move(image, image + ".gone");
        Do("getNewFirmwareButton OnPointerClick");
        Assert.False(Until(() => AppController.UpdatingFirmware || !RenveTorProcess.IsDeviceConnected, 2.5f));
        File.Move(image + ".gone", image);

        Do("getNewFirmwareButton OnPointerClick");
        // The downloaded image must land in the data folder's Firmware directory byte for byte as
        // served.
        Assert.Equal(Image("renveTor_V2300.img"), File.ReadAllText(Path.Combine(DataFolder, "Firmware", "renveTor_V2300.img")));
        Assert.True(Until(() => RenveTorProcess.IsDeviceConnected && RenveTorProcess.BD32_ARRAY.csdata.firmware_version == 2300), "flashed");
        // the flashed device restarts: the program reads it again
        Assert.True(Until(() => App.AxonModel != null && App.AxonModel.FirmwareVersion == "2300"), "model read after the flash");
    }

    [Fact]
    public void NoNewerImageForTheDeviceTypeAndAManualImageOfTheOtherType()
    {
        // Binding to port 0 gets a free loopback port; stopping the listener straight away leaves
        // a port that refuses connections, so the update check cannot reach any server.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
        closed.Stop();
        StartDevice("40", "2150");
        Do("buttonFirmwareUpdate OnPointerClick");
        Assert.True(PopupSays("NO NEW FIRMWARE AVAILABLE"), "server unreachable");
        Assert.False(Find<FirmwareUpdateBindings>().getNewFirmwareButton.gameObject.activeSelf);
        Do("buttonCancel OnPointerClick");
        Assert.False(App.IsPanelShown("FirmwareUpdatePopup"));

        // Newer Axon images and an older Cortex one only.
        Serve("renveTor_V2300.img", "renveTor_CORTEXpro_V2100.img");
        // The served Axon image (2300) is newer but does not match this type "40" device, and the
        // Cortex image (2100) is older than the device's 2150, so the popup must again report
        // nothing new.
        Do("buttonFirmwareUpdate OnPointerClick");
        Host.RunFor(0.2f);
        Assert.True(PopupSays("NO NEW FIRMWARE AVAILABLE"));

        // A manual pick of an image for the other device type must be refused with an info
        // message, and the device must keep its firmware and stay connected.
        AnswerFileDialog(Path.Combine(DataFolder, "server", "renveTor_V2300.img"), "buttonManualUpdate OnPointerClick");
        Assert.False(App.IsPanelShown("FirmwareUpdatePopup"));
        Assert.True(Until(() => Do("infoText ?") == "THIS FIRMWARE DOES NOT FIT THE CONNECTED DEVICE."));
        Host.RunFor(1.5f);
        Assert.True(RenveTorProcess.IsDeviceConnected);
        Assert.Equal(2150, RenveTorProcess.BD32_ARRAY.csdata.firmware_version);

        string cortexImage = Path.Combine(DataFolder, "renveTor_CORTEXpro_V2500.img");
        // Image is given the full path, but the last 'V' is still the one in the file name, so the
        // file carries "2500".
        File.WriteAllText(cortexImage, Image(cortexImage));
        Do("buttonFirmwareUpdate OnPointerClick");
        AnswerFileDialog(cortexImage, "buttonManualUpdate OnPointerClick");
        Assert.True(Until(() => RenveTorProcess.IsDeviceConnected && RenveTorProcess.BD32_ARRAY.csdata.firmware_version == 2500), "flashed");
    }

    public new void Dispose()
    {
        server?.Stop();
        WebRequest.DefaultWebProxy = userProxy;
        base.Dispose();
    }
}
