// Stand-in for the Unity engine's core: object registry, lifecycle by reflection, coroutines, deferred
// destruction, Instantiate, scene loading and the frame loop that Host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<KeyValuePair<string, bool>> loads = new List<KeyValuePair<string, bool>>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
        static int assetDepth;

        internal static void Add(GameObject go)
        {
            go.asset = assetDepth > 0;
            if (!go.asset)
            {
                objects.Add(go);
                components.Add(go.transform);
            }
        }

        internal static Component NewComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (!go.asset)
                components.Add(c);
            return c;
        }

        // Works on a copy, so a background thread's lookup does not trip over the main thread's changes.
        internal static IEnumerable<Object> Find(Type type)
        {
            if (type == typeof(GameObject))
                return objects.ToArray().Where(g => g.activeInHierarchy);
            return components.ToArray().Where(c => type.IsInstanceOfType(c) && c.go.activeInHierarchy);
        }

        // The most-derived declaration of a method with that name and parameter count, any visibility.
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            var key = Tuple.Create(type, name, parameters);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(i => i.Name == name && i.GetParameters().Length == parameters);
                methods[key] = m;
            }
            return m;
        }

        // Like Unity, an exception thrown by a script is logged and the engine carries on.
        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static object Call(Component c, string name)
        {
            var m = Method(c.GetType(), name, 0);
            return m == null ? null : Invoke(m, c, null);
        }

        internal static void Awaken(Component c)
        {
            if (c.awake || c.destroyed)
                return;
            c.awake = true;
            if (c is MonoBehaviour)
                Call(c, "Awake");
        }

        static void Activate(GameObject go)
        {
            if (go.asset)
                return;
            foreach (var c in go.components.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                    return;
                Awaken(c);
            }
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeInHierarchy)
                    Activate(t.gameObject);
        }

        // Runs a change of active flag or parent: newly active objects get their pending Awake,
        // coroutines of newly inactive ones stop.
        internal static void Change(GameObject go, Action change)
        {
            bool before = go.activeInHierarchy;
            change();
            bool after = go.activeInHierarchy;
            if (!before && after)
                Activate(go);
            else if (before && !after)
                StopCoroutines(c => !c.owner.go.activeInHierarchy);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, method = method };
            co.stack.Push(routine);
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var co in routines)
                if (which(co))
                    co.done = true;
        }

        static void Step(Coroutine co)
        {
            co.frame = Time.frameCount;
            try
            {
                while (co.stack.Count > 0 && !co.done)
                {
                    var top = co.stack.Peek();
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        continue;
                    }
                    if (top.Current is IEnumerator)
                    {
                        co.stack.Push((IEnumerator)top.Current);
                        continue;
                    }
                    co.wait = top.Current;
                    if (co.wait is WaitForSeconds)
                        co.until = Time.time + ((WaitForSeconds)co.wait).seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.done || co.owner.destroyed || co.frame == Time.frameCount)
                return false;
            if (co.wait is WaitForSeconds)
                return Time.time >= co.until;
            if (co.wait is Coroutine)
                return ((Coroutine)co.wait).done;
            // Any other yielded value resumes in the next frame's coroutine pass, which runs
            // between Update and LateUpdate. That includes WaitForEndOfFrame, which Unity resumes
            // later in the same frame.
            return true;
        }

        static void RunCoroutines()
        {
            foreach (var co in routines.ToArray())
                if (Ready(co))
                    Step(co);
            routines.RemoveAll(co => co.done || co.owner.destroyed);
        }

        static bool Runs(MonoBehaviour b) { return b.awake && !b.destroyed && b.enabled && b.go.activeInHierarchy; }

        internal static void Frame()
        {
            Time.Advance();
            var queued = loads.ToArray();
            loads.RemoveRange(0, queued.Length);
            foreach (var load in queued)
                Load(load.Key, load.Value);
            var live = components.OfType<MonoBehaviour>().ToArray();
            foreach (var b in live)
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    var routine = Call(b, "Start") as IEnumerator;
                    if (routine != null)
                        StartCoroutine(b, routine, "Start");
                }
            foreach (var b in live)
                if (Runs(b) && b.started)
                    Call(b, "Update");
            RunCoroutines();
            foreach (var b in live)
                if (Runs(b) && b.started)
                    Call(b, "LateUpdate");
            while (doomed.Count > 0)
            {
                var o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void Destroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !doomed.Contains(o))
                doomed.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform does nothing here and logs nothing; Unity refuses it and logs
            // an error.
            if (o.destroyed || o is Transform)
                return;
            var go = o as GameObject;
            if (go == null)
            {
                var c = o as Component;
                if (c != null)
                {
                    Kill(c);
                    c.go.components.Remove(c);
                }
                o.destroyed = true;
                return;
            }
            foreach (var t in go.transform.children.ToArray())
                DestroyNow(t.gameObject);
            foreach (var c in go.components.ToArray())
                Kill(c);
            if (go.transform.m_Parent != null)
                go.transform.m_Parent.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Kill(Component c)
        {
            if (c.awake && c is MonoBehaviour)
                Call(c, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }

        internal static void DestroyAll()
        {
            // The loaded scenes go first, then the objects kept across loads, as when Unity quits.
            foreach (var go in objects.Where(g => g.transform.m_Parent == null).OrderBy(g => g.keep).ToArray())
                DestroyNow(go);
            doomed.Clear();
            routines.Clear();
            loads.Clear();
        }

        internal static void Load(string name, bool additive)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (!additive)
            {
                var unloaded = objects.Where(g => g.transform.m_Parent == null && !g.keep).ToArray();
                if (Host.SceneUnloading != null)
                    Array.ForEach(unloaded, Host.SceneUnloading);
                Array.ForEach(unloaded, DestroyNow);
            }
            build();
        }

        // A resource is built once, as an asset: its objects are outside the scene (not found, no
        // lifecycle) until Instantiate copies them into it.
        internal static Object LoadResource(string name)
        {
            Object asset;
            Func<Object> make;
            if (!assets.TryGetValue(name, out asset) && resources.TryGetValue(name, out make))
            {
                assetDepth++;
                try
                {
                    asset = assets[name] = make();
                }
                finally
                {
                    assetDepth--;
                }
            }
            return asset;
        }

        internal static Object Instantiate(Object original)
        {
            var map = new Dictionary<object, object>();
            var source = original as GameObject ?? ((Component)original).go;
            var root = Clone(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            if (root.activeInHierarchy)
                Activate(root);
            return (Object)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.children.Add(go.transform);
            }
            foreach (var c in source.components.Skip(1))
                map[c] = NewComponent(go, c.GetType());
            foreach (var t in source.transform.children)
                Clone(t.gameObject, go.transform, map);
            return go;
        }

        // Copies what Unity serializes (public and [SerializeField] fields); references into the
        // copied tree point at the copies.
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (var t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized)
                        f.SetValue(target, Copy(f.GetValue(source), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            object mapped;
            // Delegates are handed to the copy unchanged. Unity does not serialize delegate
            // fields, so a Unity clone keeps whatever its own field initializer gave. A null stays
            // null here too, whereas Unity gives a null field of a [Serializable] class an empty
            // instance.
            if (value == null || value is string || value is Delegate)
                return value;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is Events.UnityEventBase)
                return ((Events.UnityEventBase)value).Clone(map);
            var type = value.GetType();
            if (value is Array)
            {
                var source = (Array)value;
                var array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    array.SetValue(Copy(source.GetValue(i), map), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                    list.Add(Copy(item, map));
                return list;
            }
            if (type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly)
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other reference not handled above, a Dictionary for one, ends up shared between
            // the original and the copy. Unity does not serialize a Dictionary, so its clone keeps
            // the value from its own field initializer.
            return value;
        }
    }
}
