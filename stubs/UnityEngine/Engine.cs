// Stand-in for the Unity player loop (UnityEngine), for running the game without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static bool QuitRequested;
        public static event Action Resetting;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();

        public static void Frame()
        {
            Time.frameCount++;
            foreach (var op in operations.ToArray())
            {
                if (op.frame >= Time.frameCount) continue;
                operations.Remove(op);
                try { op.Finish(); } catch (Exception e) { Debug.LogException(e); }
            }
            for (int pass = 0; pass < 10 && RunStarts(); pass++) { }
            foreach (var c in live.ToArray())
            {
                if (!c.enabledNow || c.destroyed) continue;
                if (!c.started) StartOne(c);
                if (c.enabledNow && !c.destroyed) Send(c, Messages.Get(c, "Update"));
            }
            RunCoroutines(false);
            foreach (var c in live.ToArray())
                if (c.enabledNow && !c.destroyed && c.started) Send(c, Messages.Get(c, "LateUpdate"));
            RunCoroutines(true);
            for (int i = 0; i < destroys.Count;)
            {
                if (destroys[i].Value > Time.now + 1e-9) { i++; continue; }
                var o = destroys[i].Key;
                destroys.RemoveAt(i);
                Object.DestroyImmediate(o);
                i = 0;
            }
            live.RemoveAll(c => c.destroyed);
            Time.Advance();
        }

        public static void Reset(string persistentDataPath)
        {
            for (int i = 0; i < 3 && roots.Count > 0; i++)
                foreach (var go in roots.ToArray()) Object.DestroyImmediate(go);
            roots.Clear();
            live.Clear();
            coroutines.Clear();
            operations.Clear();
            destroys.Clear();
            AssetFiles.Clear();
            Time.Reset();
            Application.targetFrameRate = -1;
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Reload();
            QuitRequested = false;
            Resetting?.Invoke();
        }

        public static void SendApplicationPause(bool paused) => Broadcast("OnApplicationPause", new object[] { paused });

        public static void SendApplicationQuit() => Broadcast("OnApplicationQuit", null);

        static void Broadcast(string message, object[] args)
        {
            foreach (var c in live.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy) Send(c, Messages.Get(c, message), args);
        }

        static bool RunStarts()
        {
            bool any = false;
            foreach (var c in live.ToArray())
                if (!c.started && c.enabledNow && !c.destroyed) { StartOne(c); any = true; }
            return any;
        }

        static void StartOne(Component c)
        {
            c.started = true;
            if (Send(c, Messages.Get(c, "Start")) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
        }

        internal static object Send(Component c, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        static bool Enabled(Component c) => !(c is Behaviour b) || b.enabled;

        // A component joins the world: Awake and OnEnable now if its object is active.
        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (Messages.Any(c)) live.Add(c);
            if (c.gameObject.activeInHierarchy) Awaken(c);
        }

        static void Awaken(Component c)
        {
            c.awoken = true;
            Send(c, Messages.Get(c, "Awake"));
            if (!c.destroyed && c.gameObject.activeInHierarchy) Enable(c);
        }

        internal static void Enable(Component c)
        {
            if (c.enabledNow || !Enabled(c)) return;
            c.enabledNow = true;
            Send(c, Messages.Get(c, "OnEnable"));
        }

        internal static void Disable(Component c)
        {
            if (!c.enabledNow) return;
            c.enabledNow = false;
            Send(c, Messages.Get(c, "OnDisable"));
        }

        // The object just became active in the hierarchy: Awake/OnEnable through its active subtree.
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed || !go.activeInHierarchy) return;
                if (!c.awoken) Awaken(c); else Enable(c);
            }
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf && go.activeInHierarchy) Activate(t.gameObject);
        }

        // The object just became inactive in the hierarchy: OnDisable and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb) StopCoroutines(mb, null);
            }
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed || go.dying) return;
            if (!go.isAsset && go.activeInHierarchy) Deactivate(go);
            Kill(go);
            var p = go.transform.parentT;
            if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
        }

        static void Kill(GameObject go)
        {
            if (go.dying) return;
            go.dying = true;
            foreach (var c in go.components.ToArray())
            {
                if (c.awoken) Send(c, Messages.Get(c, "OnDestroy"));
                if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                c.destroyed = true;
            }
            foreach (var t in go.transform.children.ToArray()) Kill(t.gameObject);
            go.destroyed = true;
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed || c.dying) return;
            if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
            c.dying = true;
            Disable(c);
            if (c.awoken) Send(c, Messages.Get(c, "OnDestroy"));
            if (c is MonoBehaviour mb) StopCoroutines(mb, null);
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        // Coroutines
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)owner && (which == null || which(co))) co.done = true;
        }

        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.frame = Time.frameCount;
                if (y is WaitForSeconds w) co.until = Time.now + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.frame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.now + 1e-9 >= co.until;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }
    }

    // The message methods Unity calls on a component type, found once by reflection (private and inherited too).
    internal static class Messages
    {
        /// <summary>
        /// Only these messages are sent, unlike Unity, which also calls others such as FixedUpdate
        /// and OnGUI; those never run here.
        /// </summary>
        static readonly string[] names = { "Awake", "OnEnable", "OnDisable", "Start", "Update", "LateUpdate", "OnDestroy", "OnApplicationPause", "OnApplicationQuit" };
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        public static MethodInfo Get(Component c, string name) => Of(c.GetType()).TryGetValue(name, out var m) ? m : null;

        public static bool Any(Component c) => Of(c.GetType()).Count > 0;

        static Dictionary<string, MethodInfo> Of(Type type)
        {
            if (cache.TryGetValue(type, out var found)) return found;
            found = new Dictionary<string, MethodInfo>();
            foreach (var name in names)
                for (var t = type; t != null && t != typeof(Component) && !found.ContainsKey(name); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == (name == "OnApplicationPause" ? 1 : 0))
                            found[name] = mi;
            return cache[type] = found;
        }
    }
}
