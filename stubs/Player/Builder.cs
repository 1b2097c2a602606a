// Stands in for the Unity player's part: what the editor's scene files held. Each element a component
// binds is built generically from the type of its field, as a child named after the field, and its
// event is wired to the handler of the panel's controller, as the editor would have wired it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RenveTor;
using uGUIPanelManager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static class Builder
    {
        // Handlers whose names are not "OnClick" + field or "On" + field + "Changed"/"ValueChanged"/"EndEdit".
        static readonly Dictionary<string, string> Handlers = new Dictionary<string, string>
        {
            { "buttonBankYellow", "OnClickButtonBank1" }, { "buttonBankBlue", "OnClickButtonBank2" }, { "buttonBankRed", "OnClickButtonBank3" },
            { "buttonSetup", "OnClickSetupWizard" }, { "buttonExpert", "OnClickExpert" }, { "buttonScan", "OnClickScan" },
            { "buttonReconnect", "OnClickReconnect" }, { "getNewFirmwareButton", "OnFWUpdateClick" },
            { "channelGasMax", "OnGovernorGasMaxValueChanged" }, { "ratioAileronElevatorHead", "OnRatioAileronElevatorValueChanged" },
            { "channelToggles", "OnCheckboxValueChanged" }, { "channelGainSliders", "OnChannelGyroGainValueChanged" },
        };

        // Arrays of elements hold one per channel of the Cortex.
        const int ArrayLength = 16;

        // A scene: its root, named after the panel, holds the components; built inactive and then
        // activated, so that every Awake runs once all bound elements exist, as on a scene load.
        public static void Scene(string name, Type[] components, string buttons, Action<GameObject> setup)
        {
            var root = new GameObject(name);
            root.SetActive(false);
            root.AddComponent<GraphicRaycaster>();
            foreach (var type in components)
                root.AddComponent(type);
            foreach (var component in root.GetComponents<MonoBehaviour>())
                Fill(component);
            // Buttons for handlers no binding reaches, "object:method" each.
            foreach (var pair in (buttons ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(':');
                var target = root.GetComponents<MonoBehaviour>().First(c => c.GetType().GetMethod(parts[1], Type.EmptyTypes) != null);
                var method = target.GetType().GetMethod(parts[1], Type.EmptyTypes);
                Listen(MakeButton(root, parts[0]), () => Call(target, method, null));
            }
            if (setup != null)
                setup(root);
            root.SetActive(true);
        }

        public static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            foreach (var type in components)
                go.AddComponent(type);
            return go;
        }

        // Builds every empty element field of the component (arrays last: allNavButtons takes the
        // menu's buttons) and wires it.
        public static void Fill(Component component)
        {
            var root = component.transform.root.gameObject;
            var fields = component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => f.DeclaringType.Assembly == typeof(SceneController).Assembly).OrderBy(f => f.FieldType.IsArray).ToArray();
            foreach (var field in fields)
            {
                var value = field.GetValue(component);
                if (value == null)
                {
                    value = field.FieldType.IsArray ? MakeArray(component, field, fields) : Make(field.FieldType, component.gameObject, field.Name);
                    if (value == null)
                        continue;
                    field.SetValue(component, value);
                }
                if (component is MenuBindings || component is CortexMenuBindings)
                    WireMenu(root, field.Name, value as Button, component is CortexMenuBindings);
                else if (value is Array)
                    for (int i = 0; i < ((Array)value).Length; i++)
                        Wire(root, field.Name, ((Array)value).GetValue(i) as Component, i);
                else
                    Wire(root, field.Name, value as Component, -1);
            }
            // Toggles come in option pairs (on/off, normal/reversed, ...): each pair shares a group.
            var toggles = fields.Where(f => f.FieldType == typeof(Toggle)).Select(f => (Toggle)f.GetValue(component)).ToArray();
            for (int i = 0; i + 1 < toggles.Length; i += 2)
                toggles[i].group = toggles[i + 1].group = Child(component.gameObject, toggles[i].name + "Group", typeof(ToggleGroup)).GetComponent<ToggleGroup>();
        }

        static object Make(Type type, GameObject parent, string name)
        {
            if (type == typeof(GameObject))
                return Child(parent, name, typeof(Image));
            if (type == typeof(Sprite))
                return new Sprite { name = name };
            if (type == typeof(RectTransform) || type == typeof(Transform))
                return Child(parent, name).transform;
            if (type == typeof(Button))
                return MakeButton(parent, name);
            if (type == typeof(RadialSlider))
                return MakeRadialSlider(parent, name);
            if (!typeof(Component).IsAssignableFrom(type))
                return null;
            if (type == typeof(Toggle))
                return MakeToggle(parent, name);
            var component = Child(parent, name, type).GetComponent(type);
            if (component is Selectable)
                Child(component.gameObject, "Label", typeof(Text));
            var dropdown = component as Dropdown;
            if (dropdown != null)
            {
                dropdown.captionText = dropdown.GetComponentInChildren<Text>(true);
                dropdown.AddOptions(Enumerable.Range(0, ArrayLength).Select(i => i.ToString()).ToList());
            }
            var slider = component as Slider;
            if (slider != null)
            {
                slider.maxValue = 100;
                slider.wholeNumbers = true;
            }
            if (type.Assembly == typeof(SceneController).Assembly)
                Fill(component);
            return component;
        }

        // Each element in a holder of its own (CanvasGroup), which the code shows, hides or fades.
        static object MakeArray(Component component, FieldInfo field, FieldInfo[] fields)
        {
            var type = field.FieldType.GetElementType();
            if (type == typeof(Button))
                return fields.Where(f => f.FieldType == typeof(Button)).Select(f => (Button)f.GetValue(component)).ToArray();
            if (!typeof(Component).IsAssignableFrom(type))
                return null;
            var array = Array.CreateInstance(type, ArrayLength);
            for (int i = 0; i < ArrayLength; i++)
                array.SetValue(Make(type, Child(component.gameObject, field.Name + i + "Panel", typeof(CanvasGroup)), field.Name + i), i);
            return array;
        }

        // A button: its image, a second image (the icon the menus colour) and its label.
        public static Button MakeButton(GameObject parent, string name)
        {
            var go = Child(parent, name, typeof(Image), typeof(Button));
            Child(go, "Icon", typeof(Image));
            Child(go, "Text", typeof(Text));
            return go.GetComponent<Button>();
        }

        static Toggle MakeToggle(GameObject parent, string name)
        {
            var go = Child(parent, name, typeof(Image), typeof(Toggle), typeof(ToggleLabelColorChanger));
            Child(go, "Label", typeof(Text));
            var changer = go.GetComponent<ToggleLabelColorChanger>();
            go.GetComponent<Toggle>().onValueChanged.AddListener(on => changer.UpdateLabelColor());
            return go.GetComponent<Toggle>();
        }

        // The prefab as RadialSlider indexes it: images [0] itself, [1] offset panel, [2..7] circle,
        // circle fill, half circle, half circle fill, its middle fill, middle image; texts [0] value,
        // [1, 2] circle min/max, [3, 4] half circle min/max; buttons [0] minus, [1] plus.
        static RadialSlider MakeRadialSlider(GameObject parent, string name)
        {
            var go = Child(parent, name, typeof(Image));
            var panel = Child(go, "OffsetPanel", typeof(Image));
            foreach (var part in new[] { "Circle", "CircleFill", "HalfCircle", "HalfCircleFill", "HalfCircleFillMiddle", "ImageMiddle" })
                Child(panel, part, typeof(Image));
            foreach (var part in new[] { "TextValue", "CircleTextMin", "CircleTextMax", "HalfCircleTextMin", "HalfCircleTextMax" })
                Child(panel, part, typeof(Text));
            var minus = Child(go, "ButtonMinus", typeof(Image), typeof(Button)).GetComponent<Button>();
            var plus = Child(go, "ButtonPlus", typeof(Image), typeof(Button)).GetComponent<Button>();
            var slider = go.AddComponent<RadialSlider>();
            slider.MinValue = -100;
            slider.MaxValue = 100;
            minus.onClick.AddListener(slider.OnClickButtonMinus);
            plus.onClick.AddListener(slider.OnClickButtonPlus);
            return slider;
        }

        // A menu button "buttonX" opens screen X (CortexX for the Cortex menu; its mobile variant
        // from a mobile menu), hiding the other screen shown.
        static void WireMenu(GameObject root, string field, Button button, bool cortex)
        {
            if (button == null || !field.StartsWith("button"))
                return;
            string screen = (cortex ? "Cortex" : "") + field.Substring("button".Length);
            bool mobile = root.name.EndsWith("M");
            if (mobile && Host.HasScene(screen + "M"))
                screen += "M";
            Listen(button, () =>
            {
                if (mobile)
                    SingletonComponent<AppController>.instance.ShowPanelMobile(screen);
                else
                    uGUIManager.ShowPanel(screen);
            });
        }

        static void Wire(GameObject root, string field, Component control, int index)
        {
            if (!(control is Selectable || control is RadialSlider))
                return;
            string mapped;
            var names = Handlers.TryGetValue(field, out mapped) ? new[] { mapped }
                : new[] { "OnClick" + field, "On" + field + "Changed", "On" + field + "ValueChanged", "On" + field + "EndEdit" };
            foreach (var name in names)
                foreach (var target in root.GetComponents<MonoBehaviour>())
                {
                    var method = target.GetType().GetMethods().FirstOrDefault(m => !m.IsStatic
                        && string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == (index < 0 ? 0 : 1));
                    if (method != null)
                    {
                        Listen(control, () => Call(target, method, index < 0 ? null : new object[] { index }), method.Name.StartsWith("OnClick"));
                        return;
                    }
                }
        }

        // A toggle's OnClick handler runs when it is turned on; value handlers on every change.
        public static void Listen(Component control, UnityAction call, bool onlyOn = false)
        {
            if (control is Button)
                ((Button)control).onClick.AddListener(call);
            else if (control is Toggle)
                ((Toggle)control).onValueChanged.AddListener(on => { if (on || !onlyOn) call(); });
            else if (control is Dropdown)
                ((Dropdown)control).onValueChanged.AddListener(value => call());
            else if (control is InputField)
                ((InputField)control).onEndEdit.AddListener(value => call());
            else if (control is Slider)
                ((Slider)control).onValueChanged.AddListener(value => call());
            else if (control is RadialSlider)
                ((RadialSlider)control).onValueChanged.AddListener(value => call());
        }

        // Like Unity, an exception thrown by a handler is logged and the event carries on.
        public static void Call(Component target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
