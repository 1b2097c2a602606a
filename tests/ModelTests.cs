using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using RenveTor;
using UnityEngine;
using Xunit;

/// <summary>The models and adapters, their XML files, Loca and the presets (issue 3).</summary>
public class ModelTests : ProgramTest
{
    // what the device says about itself: read and saved, never written to it
    static readonly string[] Identity = { "DeviceSerialNumber", "FirmwareVersion", "MinimalMajorSoftwareVersion", "FlashVersion" };

    static PropertyInfo[] Saved(object model) => model.GetType().GetProperties().Where(p => p.CanWrite && !Attribute.IsDefined(p, typeof(XmlIgnoreAttribute))).ToArray();

    static PropertyInfo[] Settings(object model) => Saved(model).Where(p => !Identity.Contains(p.Name)).ToArray();

    static string[] Values(object model, PropertyInfo[] properties) => properties.Select(p => p.Name + "=" + Text(p.GetValue(model, null))).ToArray();

    static string Text(object value) => value is IEnumerable && !(value is string) ? string.Join(",", ((IEnumerable)value).Cast<object>()) : Convert.ToString(value, CultureInfo.InvariantCulture);

    static bool IsDirty(object model) => (bool)model.GetType().GetProperty("IsDirty").GetValue(model, null);

    // gives every setting a value of its own, away from the defaults; each marks the model dirty
    static void Change(object model, int seed)
    {
        PropertyInfo isDirty = model.GetType().GetProperty("IsDirty");
        foreach (PropertyInfo p in Settings(model))
        {
            int n = seed++;
            Type t = p.PropertyType;
            object value = t == typeof(int) ? n : t == typeof(bool) ? n % 2 == 0 : t == typeof(string) ? "BT-" + n : t == typeof(Vector3) ? new Vector3(n, -n, n + 1)
                : t == typeof(int[]) ? Enumerable.Range(n, 16).ToArray() : t == typeof(bool[]) ? Enumerable.Range(n, 16).Select(i => i % 3 == 0).ToArray()
                : Enum.ToObject(t, n % Enum.GetValues(t).Length);
            isDirty.SetValue(model, false, null);
            p.SetValue(model, value, null);
            Assert.True(IsDirty(model), p.Name + " marks the model dirty");
        }
    }

    // model -> struct -> model, then model -> XML file -> merged into the live model
    void RoundTrip(object model, Func<object> readFromStruct, Action<string> save, Func<string, object> load, Action<object> merge)
    {
        Change(model, 11);
        Host.Frame();
        Assert.False(IsDirty(model));
        Assert.Equal(Values(model, Settings(model)), Values(readFromStruct(), Settings(model)));
        // written once: a clean model leaves the struct alone
        RenveTorProcess.BD32_ARRAY.settings.deadband = -7;
        Host.Frame();
        Assert.Equal(-7, RenveTorProcess.BD32_ARRAY.settings.deadband);

        string path = Path.Combine(DataFolder, "settings.xml");
        save(path);
        string[] saved = Values(model, Saved(model));
        Change(model, 500);
        object loaded = load(path);
        Assert.Equal(saved, Values(loaded, Saved(model)));
        merge(loaded);
        Assert.True(IsDirty(model));
        // the language and the wizard's step are the program's own, not taken from a file
        PropertyInfo[] merged = Settings(model).Where(p => p.Name != "SelectedLanguage" && p.Name != "SetupWizardStep").ToArray();
        Assert.Equal(Values(loaded, merged), Values(model, merged));
    }

    [Fact]
    public unsafe void AnAxonModelGoesToTheDeviceAndThroughXml()
    {
        // a device of its own, so no other test meets these settings
        Start("30", "2111");
        Assert.True(Until(() => App.AxonModel != null));
        Do("show Navi");
        NavController nav = Find<NavController>();
        RoundTrip(App.AxonModel, () =>
        {
            fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
                return App.AxonAdapter.GetModelFromBDProcess(bd32);
        }, nav.Save, nav.Load, loaded => App.AxonModel.mergeModel((AxonModel)loaded));
    }

    [Fact]
    public unsafe void ACortexModelGoesToTheDeviceAndThroughXml()
    {
        Start("40", "2111");
        Assert.True(Until(() => App.CortexModel != null));
        Do("show CortexNavi");
        CortexNavController nav = Find<CortexNavController>();
        RoundTrip(App.CortexModel, () =>
        {
            fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
                return App.CortexAdapter.GetModelFromBDProcess(bd32);
        }, nav.Save, nav.Load, loaded => App.CortexModel.mergeModel((CortexModel)loaded));
    }

    [Fact]
    public void LocaSwitchesLanguageAndShowsAMissingKeyAsItself()
    {
        Start(noDevice: true);
        Loca.instance.SetLanguage("de-DE");
        Assert.Equal("Experte", Loca.Translate("BD__start.expert"));
        Loca.instance.SetLanguage("en-US");
        Assert.Equal("Expert", Loca.instance.TranslateItem("BD__start.expert"));
        Assert.Equal("BD__start.noSuchKey", Loca.Translate("BD__start.noSuchKey"));
    }

    [Fact]
    public void APresetIsTheTableRowOfItsSizeAndStyle()
    {
        Start("30", "2112");
        Assert.True(Until(() => App.AxonModel != null));
        AxonModel model = App.AxonModel;
        PresetValues.instance.Set(AxonModel.AxonModelSize.SMALL, AxonModel.AxonFlightStyle.Sport);
        string[] smallSport = Values(model, Settings(model));
        PresetValues.instance.Set(AxonModel.AxonModelSize.MEDIUM, AxonModel.AxonFlightStyle.Scale);
        Assert.NotEqual(smallSport, Values(model, Settings(model)));
        PresetValues.instance.Set(AxonModel.AxonModelSize.SMALL, AxonModel.AxonFlightStyle.Sport);
        Assert.Equal(smallSport, Values(model, Settings(model)));
    }
}
