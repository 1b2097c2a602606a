/*
 * Checks single UI widgets in the running program: the information popup, help toggling, the
 * radial slider's stepping, pointer tracking and fill, toggle label colours, step and text
 * sliders, the start screen's spinner and light, the connection status colour, orientation labels,
 * the device list's height, and the stored software version. Most tests open a screen through the
 * ScreenTest helpers and drive it with typed commands and simulated pointer positions. One test
 * builds sliders on bare GameObjects, and two change BD32_NO_DEVICE while running to plug or
 * unplug the simulated device.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WidgetTests : ScreenTest
{
    [Fact]
    public void InformationPopupShowsTheTranslatedMessageAndOkHidesIt()
    {
        Start(noDevice: true);
        Assert.True(Until(() => Find<StartBindings>() != null));
        // Switching to German first makes the popup translate the message ID set on the next line.
        Do("buttonDE OnPointerClick");
        App.InfoPopupTranslationId = "BD__infopopup.dataTooOld";
        Do("show InformationPopup");
        Assert.Equal("DIE DATEN DIESER DATEI SIND ZU ALT UND KÖNNEN NICHT GELADEN WERDEN.", Do("infoText ?"));
        Do("buttonOk OnPointerClick");
        Assert.False(Shown("InformationPopup"));
    }

    [Fact]
    public void HelpButtonOpensTheTranslatedHelpOnceAndThenToggles()
    {
        OpenExpert();
        Do("buttonHelp OnPointerClick");
        var help = GameObject.Find("Help(Clone)");
        Assert.Same(GameObject.Find("Dashboard").transform, help.transform.parent);
        Assert.Equal("Here you set the servo types, model size, flight style, rotation direction and the mounting orientation of the device.", help.GetComponentInChildren<Text>().text);
        Do("buttonHelp OnPointerClick");
        Assert.False(help.activeSelf);
        Do("buttonHelp OnPointerClick");
        Assert.True(help.activeSelf);
        // Repeated clicks must reuse the one help object created by the first click, not add a new
        // one each time.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<HelpTextComponent>());
    }

    [Fact]
    public void RadialSliderStepsWithinItsRangeFollowsThePointerAndFills()
    {
        OpenExpert();
        Do("buttonSwash OnPointerClick");
        var dial = Find<SwashBindings>().swashRotation;
        var circleFill = dial.transform.Find("OffsetPanel/CircleFill").GetComponent<Image>();
        var halfFillMiddle = dial.transform.Find("OffsetPanel/HalfCircleFillMiddle").GetComponent<Image>();
        // the dial stands at the screen's origin
        Action<float, float> point = (x, y) => Do("pointer " + x * 40 + " " + y * 40);

        // the buttons step up to the maximum and down to the minimum
        Do("swashRotation = 99");
        Do("swashRotation OnClickButtonPlus");
        Do("swashRotation OnClickButtonPlus");
        // Two plus steps from 99 stop at 100, and two minus steps from -99 stop at -100, so the
        // buttons clamp to the range.
        Assert.Equal(100, dial.Value);
        Do("swashRotation = -99");
        Do("swashRotation OnClickButtonMinus");
        Do("swashRotation OnClickButtonMinus");
        Assert.Equal(-100, dial.Value);
        Do("swashRotation = 0");
        // On the full circle the range -100 to 100 maps onto the fill, so 0 fills half of it.
        Assert.Equal(0.5f, circleFill.fillAmount, 3);

        // a full circle from the bottom left to the bottom right, its gap at the bottom
        Do("swashRotation OnPointerEnter");
        Do("swashRotation OnPointerDown");
        point(1, 1);
        // Straight down falls in the gap at the bottom and gives the minimum, -100. The
        // upper-right point gives 31 with step 1, and the same point gives 30 once the step is 5.
        Assert.Equal(31, dial.Value);
        point(0, -1);
        Assert.Equal(-100, dial.Value);
        dial.StepSize = 5;
        point(1, 1);
        Assert.Equal(30, dial.Value);
        Do("swashRotation OnPointerUp");
        point(-1, 1);
        // After the pointer is released, moving it must not change the value, and the last dragged
        // value, 30, has been passed to the model.
        Assert.Equal(30, Model.SwashRotation);

        // a half circle from the middle: each side fills its own way
        dial.SliderType = RadialSlider.RadialSliderType.MIDDLE;
        dial.CircleType = RadialSlider.RadialSliderCircleType.HALF_CIRCLE;
        Assert.True(halfFillMiddle.enabled);
        Assert.False(circleFill.enabled);
        Do("swashRotation OnPointerDown");
        point(-1, 1);
        Assert.Equal(-50, dial.Value);
        Assert.False(halfFillMiddle.fillClockwise);
        // In MIDDLE mode the half-circle fill grows from the centre: left of centre gives -50 and
        // fills counter-clockwise, right gives 50 and fills clockwise, so each side draws its own
        // half.
        Assert.Equal(0.125f, halfFillMiddle.fillAmount, 3);
        point(1, 1);
        Assert.Equal(50, dial.Value);
        Assert.True(halfFillMiddle.fillClockwise);
    }

    [Fact]
    public void ToggleLabelsAreLightWhenOnAndDarkWhenOff()
    {
        OpenExpert();
        Do("buttonSwash OnPointerClick");
        var norm = Find<SwashBindings>().servo1Norm.GetComponentInChildren<Text>();
        var reversed = Find<SwashBindings>().servo1Reversed.GetComponentInChildren<Text>();
        // The selected option's label is light and the other one dark; clicking the reversed
        // option swaps the two colours.
        Assert.Equal("232,232,232", Rgb(norm));
        Assert.Equal("26,27,27", Rgb(reversed));
        Do("servo1Reversed OnPointerClick");
        Assert.Equal("232,232,232", Rgb(reversed));
        Assert.Equal("26,27,27", Rgb(norm));
    }

    [Fact] // sliders that no screen of the Player holds
    public void ValueStepSliderSnapsAndTextSliderShowsItsValue()
    {
        // The Text is given no parent, only this name, yet the slider still writes its value into
        // it.
        var stepText = new GameObject("ButtonSliderText").AddComponent<Text>();
        var slider = new GameObject("stepSlider").AddComponent<ValueStepSlider>();
        slider.maxValue = 100;
        slider.wholeNumbers = true;
        slider.ValueStep = 5;
        slider.value = 37;
        slider.UpdateSliderText();
        // With a step of 5, a value of 37 is shown as 35 and setting 38 gives 40, so a value snaps
        // to the nearest multiple of the step.
        Assert.Equal("35", stepText.text);
        slider.value = 38;
        Assert.Equal(40, slider.value);

        var text = new GameObject("TextSliderText").AddComponent<Text>();
        var textSlider = new GameObject("textSlider").AddComponent<TextSlider>();
        var plain = textSlider.GetComponent<Slider>();
        plain.maxValue = 10;
        plain.value = 7;
        textSlider.UpdateSliderText();
        Assert.Equal("7", text.text);
    }

    [Fact]
    public void StartScreenHidesTheLogoLabelSpinsAndFlickers()
    {
        Start(noDevice: true);
        Assert.True(Until(() => Find<StartBindings>() != null));
        var label = Find<StartBindings>().transform.Find("AxonLogoLabel").GetComponent<Text>();
        Func<bool> labelShown = () => label.gameObject.activeInHierarchy && label.enabled;
        var spinner = GameObject.Find("Spinner").transform;
        var light = Find<Light>();
        Assert.True(Until(() => !labelShown()));

        float time = Time.time, angle = spinner.eulerAngles.z;
        var intensities = new HashSet<float>();
        // Polls for up to one second until six different light intensities have been seen; Add
        // returns false for a repeated value, so repeats are not counted.
        Assert.True(Until(() => intensities.Add(light.intensity) && intensities.Count > 5, 1));
        // The spinner's z angle must fall by 50 degrees per second of game time, within 0.05
        // degrees; adding 360 before the modulo keeps the difference positive across wraparound.
        Assert.InRange((angle - spinner.eulerAngles.z + 360) % 360 - 50 * (Time.time - time), -0.05f, 0.05f);
        Assert.All(intensities, i => Assert.InRange(i, 0.5f, 1f));

        // a device plugged in: the label shows with its logo
        Environment.SetEnvironmentVariable("BD32_NO_DEVICE", null);
        // Once the simulated device appears, the logo and its label must both show again.
        Assert.True(Until(() => Find<StartBindings>().AxonLogo.activeSelf && labelShown()));
    }

    [Fact]
    public void ConnectionColourOrientationLabelListSizeAndOneEventSystem()
    {
        OpenExpert();
        var status = Find<DeviceConnectionStatus>().img.GetComponent<Image>();
        var statusMarker = GameObject.Find("DeviceStatus");
        Assert.Equal("20,186,18", Rgb(status));

        Assert.Equal("NOSE FORWARD\nLABEL UP", Do("labelSelectedOption ?"));
        GameObject.Find("heliOrientationOptions").GetComponent<ImageOptions>().selectedIndex = 1;
        Host.Frame();
        Assert.Equal("NOSE BACKWARD\nLABEL UP", Do("labelSelectedOption ?"));

        Do("show DeviceSelectM");
        var list = GameObject.Find("DeviceList").GetComponent<RectTransform>();
        var content = list.GetComponent<ScrollRect>().content;
        content.sizeDelta = new Vector2(300, 500);
        Host.Frame();
        // A list content 500 high is capped at 350, while content 120 high sets the list to
        // exactly 120.
        Assert.Equal(350, list.sizeDelta.y);
        content.sizeDelta = new Vector2(300, 120);
        Host.Frame();
        Assert.Equal(120, list.sizeDelta.y);

        // unplugged: grey, and the start screen is loaded again with the one event system
        var eventSystem = Find<StandaloneInputModule>();
        // Setting the variable while the program runs unplugs the simulated device. The status
        // must turn grey, the start screen must reload without the main scene, and the event
        // system must be the same single instance as before.
        Environment.SetEnvironmentVariable("BD32_NO_DEVICE", "1");
        Assert.True(Until(() => Rgb(status) == "81,81,81"));
        Assert.False(statusMarker.activeSelf);
        Assert.True(Until(() => Shown("Start") && GameObject.Find("Main") == null));
        Assert.Same(eventSystem, Assert.Single(UnityEngine.Object.FindObjectsOfType<StandaloneInputModule>()));
    }

    [Fact]
    public void VersionIsStoredOnFirstStartAndMeetsADeviceAskingFor101()
    {
        Start(minimalSoftware: "101");
        Assert.True(Until(() => Find<StartBindings>().buttonExpert.gameObject.activeSelf));
        // A minimal software requirement of "101" is met, since the Expert button appears, and the
        // version stored on first start reads "1.01".
        Assert.Equal("1.01", PlayerPrefs.GetString(PlayerPrefsConstants.CURRENT_VERSION));
    }
}
