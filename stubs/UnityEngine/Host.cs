// Stand-in for the Unity player's host side (not a Unity API): registers scenes and resources and
// runs the frame loop on the calling (main) thread.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        public static Vector3 MousePosition;
        // Called with each root that a single scene load is about to destroy, while it is still whole.
        public static Action<GameObject> SceneUnloading;

        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
        public static void RegisterResource(string name, Func<Object> make) { Engine.resources[name] = make; }
        public static void LoadSceneNow(string name, bool additive) { Engine.Load(name, additive); }
        public static bool HasScene(string name) { return Engine.scenes.ContainsKey(name); }

        public static void Frame() { Engine.Frame(); }
        public static void RunFor(float seconds) { Loop(() => false, seconds); }
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds) { return Loop(condition, timeoutSeconds); }

        // Frames at Application.targetFrameRate in real time until done() or the time is up.
        static bool Loop(Func<bool> done, double seconds)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                double start = clock.Elapsed.TotalSeconds;
                Frame();
                if (done())
                    return true;
                if (clock.Elapsed.TotalSeconds >= seconds)
                    return false;
                int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
                double wait = start + 1.0 / fps - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        public static void Quit()
        {
            foreach (var b in Engine.components.OfType<MonoBehaviour>().ToArray())
                if (b.awake && !b.destroyed)
                    Engine.Call(b, "OnApplicationQuit");
            Engine.DestroyAll();
        }

        public static void Reset()
        {
            Engine.DestroyAll();
            Engine.scenes.Clear();
            Engine.resources.Clear();
            Engine.assets.Clear();
            Time.Reset();
            Screen.Reset();
            PlayerPrefs.Drop();
            Application.targetFrameRate = 60;
            MousePosition = Vector3.zero;
            SceneUnloading = null;
        }
    }
}
