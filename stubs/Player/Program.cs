// Stands in for the Unity player's part: starts the program (the persistent objects, the panels, the
// first scene), runs the frame loop and takes the user's typed input from standard input.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using RenveTor;
using uGUIPanelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class PlayerHost
    {
        public static void Boot(bool mobile)
        {
            var groups = Scenes.Register();
            var app = new GameObject("AppController");
            var appController = app.AddComponent<AppController>();
            app.AddComponent<global::Version>();
            app.AddComponent<Loca>();
            app.AddComponent<PresetValues>();
            var manager = new GameObject("PanelManager").AddComponent<uGUIManager>();
            UnityEngine.Object.DontDestroyOnLoad(manager.gameObject);
            foreach (var pair in groups)
            {
                manager.AddPanel(pair.Key, pair.Value);
                var panel = uGUIManager.FindPanel(pair.Key);
                panel.onBeforeShow.AddListener(() => Send(panel, "CallBeforeShow"));
                panel.onAfterShow.AddListener(() => Send(panel, "CallAfterShow", "Init"));
                panel.onBeforeHide.AddListener(() => Send(panel, "CallBeforeHide", "Terminate"));
                panel.onAfterHide.AddListener(() => Send(panel, "CallAfterHide"));
            }
            // Main and CortexMain come with their menu.
            uGUIManager.FindPanel("Main").onAfterShow.AddListener(() => uGUIManager.ShowPanel("Navi", true));
            uGUIManager.FindPanel("CortexMain").onAfterShow.AddListener(() => uGUIManager.ShowPanel("CortexNavi", true));
            if (mobile)
            {
                appController.IsMobile = true;
                appController.IsBluetoothLeCapable = true;
            }
            SceneManager.LoadScene(mobile ? "StartM" : "Start");
        }

        // Calls the methods on the panel's root components that have them. An Init waits for the next
        // frame where its component has a Start, which Unity runs first and which sets what Init uses.
        static void Send(uGUIManagedPanel panel, params string[] methods)
        {
            var root = panel.root;
            if (root == null)
                return;
            foreach (var name in methods)
                foreach (var component in root.GetComponents<MonoBehaviour>())
                {
                    var method = component.GetType().GetMethod(name, Type.EmptyTypes);
                    if (method == null)
                        continue;
                    if (name == "Init" && component.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                        uGUIManager.instance.StartCoroutine(NextFrame(component, method));
                    else
                        Builder.Call(component, method, null);
                }
        }

        static IEnumerator NextFrame(MonoBehaviour component, MethodInfo method)
        {
            yield return null;
            if (component != null && component.gameObject.activeInHierarchy)
                Builder.Call(component, method, null);
        }

        // One typed line: "show <panel>", "pointer <x> <y>" (moves the mouse pointer to that screen
        // point), "<object> <method> [argument]", "<object> = <value>", "<object> ?" or "quit".
        // Returns what it prints.
        public static string Execute(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return "";
            if (words[0] == "quit")
            {
                Host.Quit();
                return "";
            }
            if (words[0] == "show" && words.Length == 2)
            {
                uGUIManager.ShowPanel(words[1]);
                return "";
            }
            if (words[0] == "pointer" && words.Length == 3)
            {
                // Here a typed line sets the pointer position, where a Unity player takes it from
                // the mouse.
                Host.MousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                return "";
            }
            var go = Find(words[0]);
            if (go == null)
                return "no object " + words[0];
            if (words.Length == 1)
                return "usage: <object> ? | <object> = <value> | <object> <method> [argument]";
            if (words[1] == "?")
                return Query(go, "");
            if (words[1] == "=" && words.Length == 3)
                return Set(go, words[2]);
            if (words.Length == 3)
                go.SendMessage(words[1], Parse(words[2]));
            else
                go.SendMessage(words[1]);
            return "";
        }

        // An object by name: first in the shown panels (what the user sees), then any active one,
        // then one in a hidden panel.
        static GameObject Find(string name)
        {
            var loaded = uGUIManager.instance.managedPanels.Where(p => p.root != null).ToArray();
            Func<bool, GameObject> inPanels = shown => loaded.Where(p => (p.panelState == uGUIPanel.UGUI_PANELSTATE.SHOWN) == shown)
                .SelectMany(p => p.root.GetComponentsInChildren<Transform>(true)).Where(t => t.name == name).Select(t => t.gameObject).FirstOrDefault();
            return inPanels(true) ?? GameObject.Find(name) ?? inPanels(false);
        }

        static object Parse(string text)
        {
            int i;
            float f;
            bool b;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                return i;
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                return f;
            if (bool.TryParse(text, out b))
                return b;
            return text;
        }

        // Sets the control's value, which raises its event, and returns the value it then has.
        static string Set(GameObject go, string value)
        {
            var radialSlider = go.GetComponent<RadialSlider>();
            var dropdown = go.GetComponent<Dropdown>();
            var toggle = go.GetComponent<Toggle>();
            var input = go.GetComponent<InputField>();
            var slider = go.GetComponent<Slider>();
            // Unity's Dropdown, Toggle and Slider raise onValueChanged only when the new value
            // differs from the current one, so setting the value a control already has calls no
            // handler.
            if (radialSlider != null)
                radialSlider.Value = int.Parse(value);
            else if (dropdown != null)
                dropdown.value = int.Parse(value);
            else if (toggle != null)
                toggle.isOn = bool.Parse(value);
            else if (input != null)
            {
                input.text = value;
                // Setting an InputField's text raises only onValueChanged in Unity; onEndEdit,
                // which a user's finished edit raises, is invoked here by hand so the bound
                // end-edit handler runs.
                input.onEndEdit.Invoke(value);
            }
            else if (slider != null)
                slider.value = float.Parse(value, CultureInfo.InvariantCulture);
            else
                return go.name + " has no value to set";
            return Value(go);
        }

        // A control's value or a text; null for other objects.
        static string Value(GameObject go)
        {
            var radialSlider = go.GetComponent<RadialSlider>();
            var dropdown = go.GetComponent<Dropdown>();
            var toggle = go.GetComponent<Toggle>();
            var input = go.GetComponent<InputField>();
            var slider = go.GetComponent<Slider>();
            var button = go.GetComponent<Button>();
            var text = go.GetComponent<Text>();
            if (radialSlider != null)
                return radialSlider.Value.ToString();
            if (dropdown != null)
                return dropdown.value.ToString();
            if (toggle != null)
                return toggle.isOn.ToString();
            if (input != null)
                return input.text;
            if (slider != null)
                return slider.value.ToString(CultureInfo.InvariantCulture);
            if (button != null)
            {
                var label = button.GetComponentInChildren<Text>(true);
                return label != null ? label.text : "";
            }
            return text != null ? text.text : null;
        }

        // The object's value, or its state (a panel's shown/hidden, an image's colour) followed by
        // what its children hold, one line each.
        static string Query(GameObject go, string indent)
        {
            var result = new StringBuilder();
            string value = Value(go);
            if (value != null)
                return value + (go.activeInHierarchy ? "" : " (inactive)");
            var panel = uGUIManager.FindPanel(go.name);
            result.Append(panel != null && panel.root == go ? panel.panelState.ToString() : go.activeInHierarchy ? "active" : "inactive");
            var image = go.GetComponent<Image>();
            if (image != null && indent == "")
            {
                Color32 color = image.color;
                result.AppendFormat(" color {0},{1},{2}", color.r, color.g, color.b);
            }
            foreach (Transform child in go.transform)
                result.Append("\n" + indent + "  " + child.name + (Value(child.gameObject) != null ? " = " : ": ") + Query(child.gameObject, indent + "  "));
            return result.ToString();
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            PlayerHost.Boot(args.Contains("mobile"));
            var lines = new ConcurrentQueue<string>();
            // Standard input stands in for the player's mouse and keyboard; lines are read on a
            // background thread and handed to the frame loop through the queue.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Enqueue(line);
                // When standard input ends, a quit is queued, so the frame loop stops as it would
                // on a typed quit.
                lines.Enqueue("quit");
            }) { IsBackground = true }.Start();
            // One typed line a frame, on the main thread.
            Host.RunUntil(() =>
            {
                string line;
                if (!lines.TryDequeue(out line))
                    return false;
                string output = PlayerHost.Execute(line);
                if (output != "" || line.TrimEnd().EndsWith("?"))
                    Console.WriteLine(output);
                return line.Trim() == "quit";
            }, float.MaxValue);
        }
    }
}
