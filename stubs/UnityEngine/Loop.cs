// Stand-in for the engine's player loop: messages, coroutines, Invoke, deferred Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Loop
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        static readonly List<Component> awake = new List<Component>();      // components whose Awake ran, in that order
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Exception> Errors = new List<Exception>();
        internal static bool InFrame;
        internal static int Suspended;   // while > 0 (scene building, copying), no lifecycle messages are sent

        sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at;
            public float rate;
        }

        internal static void AddRoot(GameObject go) { if (!Roots.Contains(go)) Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { Roots.Remove(go); }

        internal static IEnumerable<Object> LiveSceneObjects(Type type)
        {
            foreach (GameObject root in Roots.ToArray())
                foreach (Object o in Walk(root, type)) yield return o;
        }

        static IEnumerable<Object> Walk(GameObject go, Type type)
        {
            if (go.destroyed || !go.activeInHierarchy) yield break;
            if (type.IsInstanceOfType(go)) yield return go;
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (Object o in Walk(child.gameObject, type)) yield return o;
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        /// <summary>
        /// Only these names are looked up, so FixedUpdate, physics messages such as OnTriggerEnter
        /// and rendering messages such as OnBecameVisible are never called here, unlike Unity.
        /// </summary>
        static readonly string[] messageNames =
        {
            "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnGUI", "OnDisable", "OnDestroy",
            "OnApplicationPause", "OnApplicationFocus", "OnApplicationQuit"
        };

        internal static MethodInfo Message(Type type, string name)
        {
            Dictionary<string, MethodInfo> map;
            if (!messageCache.TryGetValue(type, out map))
            {
                map = new Dictionary<string, MethodInfo>();
                foreach (string n in messageNames)
                {
                    bool takesBool = n == "OnApplicationPause" || n == "OnApplicationFocus";
                    for (Type t = type; t != null && t != typeof(Component) && t != typeof(ScriptableObject); t = t.BaseType)
                    {
                        MethodInfo m = t.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                            null, takesBool ? new[] { typeof(bool) } : Type.EmptyTypes, null);
                        if (m != null) { map[n] = m; break; }
                    }
                }
                messageCache[type] = map;
            }
            MethodInfo found;
            return map.TryGetValue(name, out found) ? found : null;
        }

        static bool HasMessages(Type type)
        {
            Message(type, "Awake");
            return messageCache[type].Count > 0;
        }

        internal static object Send(Object target, string name, params object[] args)
        {
            MethodInfo m = Message(target.GetType(), name);
            if (m == null) return null;
            return Call(target, m, args, name);
        }

        internal static object Call(object target, MethodInfo m, object[] args, string what)
        {
            try
            {
                return m.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e, target, what);
            }
            catch (Exception e)
            {
                Report(e, target, what);
            }
            return null;
        }

        // A game callback threw: Unity logs it and goes on.
        internal static void Report(Exception e, object target, string what)
        {
            Errors.Add(e);
            string where = target == null ? what : target.GetType().Name + "." + what;
            Console.Error.WriteLine("[engine] exception in " + where + ": " + e);
        }

        internal static bool LogOn { get { return Environment.GetEnvironmentVariable("STANDIN_LOG") == "1"; } }

        /// <summary>
        /// Notices such as a coroutine refused on an inactive object, or an Invoke with no matching
        /// method, print here only when STANDIN_LOG is 1, whereas Unity always logs those two as
        /// errors.
        /// </summary>
        internal static void Log(string message) { if (LogOn) Console.Error.WriteLine("[engine] " + message); }

        internal static void Sync(Component c)
        {
            if (Suspended > 0 || c.destroyed || c.destroyPending || c.owner == null) return;
            bool active = c.owner.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                // Start, Update, LateUpdate and OnGUI follow the order of this list, which is the
                // order Awake ran, whereas Unity orders scripts by its script execution order
                // settings.
                if (HasMessages(c.GetType())) awake.Add(c);
                Send(c, "Awake");
                if (c.destroyed || c.owner == null) return;
                active = c.owner.activeInHierarchy;
            }
            Behaviour b = c as Behaviour;
            bool enabled = active && c.awoken && (b == null || b.enabled);
            if (enabled && !c.onEnabled)
            {
                c.onEnabled = true;
                Send(c, "OnEnable");
            }
            else if (!enabled && c.onEnabled)
            {
                c.onEnabled = false;
                Send(c, "OnDisable");
            }
            if (!active && c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
        }

        internal static void SyncTree(GameObject go)
        {
            if (Suspended > 0 || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Sync(c);
            foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay <= 0f) obj.destroyPending = true;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        internal static void DestroyNow(Object obj, bool messages)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                var all = new List<Component>();
                var objects = new List<GameObject>();
                Collect(go, all, objects);
                if (messages)
                {
                    foreach (Component c in all)
                        if (c.onEnabled && !c.destroyed) { c.onEnabled = false; Send(c, "OnDisable"); }
                    foreach (Component c in all)
                        if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
                }
                Transform t = go.transform;
                if (t.parentTransform != null) t.parentTransform.children.Remove(t);
                else RemoveRoot(go);
                foreach (Component c in all) Finish(c);
                foreach (GameObject g in objects) g.destroyed = true;
            }
            else if (comp != null)
            {
                if (comp is Transform) return;   // Unity refuses to destroy a Transform
                if (messages)
                {
                    if (comp.onEnabled) { comp.onEnabled = false; Send(comp, "OnDisable"); }
                    if (comp.awoken) Send(comp, "OnDestroy");
                }
                if (comp.owner != null) comp.owner.components.Remove(comp);
                Finish(comp);
            }
            else
            {
                if (messages && obj is ScriptableObject && ((ScriptableObject)obj).awoken)
                {
                    Send(obj, "OnDisable");
                    Send(obj, "OnDestroy");
                }
                obj.destroyed = true;
            }
        }

        static void Collect(GameObject go, List<Component> all, List<GameObject> objects)
        {
            objects.Add(go);
            all.AddRange(go.components);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, all, objects);
        }

        static void Finish(Component c)
        {
            c.destroyed = true;
            c.onEnabled = false;
            awake.Remove(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopAllCoroutines(mb);
                invokes.RemoveAll(i => i.target == mb);
            }
        }

        static void RunDestroys()
        {
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                var entry = destroyQueue[i];
                if (entry.Value > Time.time && !entry.Key.destroyed) continue;
                destroyQueue.RemoveAt(i--);
                DestroyNow(entry.Key, true);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static IEnumerator CallForRoutine(MonoBehaviour owner, string methodName)
        {
            for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    return (IEnumerator)Call(owner, m, new object[0], methodName);
            }
            Log("Coroutine '" + methodName + "' couldn't be started: no such method on " + owner.GetType().Name);
            return null;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.done) return;
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e, co.owner, co.methodName ?? "coroutine");
                    End(co);
                    return;
                }
                if (co.done) return;   // stopped from inside itself
                if (!more)
                {
                    End(co);
                    Coroutine parent = co.parent;
                    if (parent == null || parent.done) return;
                    parent.waitingFor = null;
                    co = parent;       // a parent resumes as soon as the coroutine it waits for ends
                    continue;
                }
                object y = co.routine.Current;
                co.waitingFor = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is IEnumerator)
                {
                    var child = new Coroutine { owner = co.owner, routine = (IEnumerator)y, parent = co, nested = true };
                    co.waitingFor = child;
                    coroutines.Add(child);
                    Step(child);
                }
                else if (y is Coroutine)
                {
                    var child = (Coroutine)y;
                    if (!child.done) child.parent = co;
                }
                return;
            }
        }

        static void End(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
        {
            if (co == null || co.owner != owner) return;
            Stop(co);
        }

        static void Stop(Coroutine co)
        {
            if (co.done) return;
            End(co);
            Coroutine child = co.waitingFor as Coroutine;
            if (child != null && child.nested && child.parent == co) Stop(child);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner && co.methodName == methodName && !co.nested) Stop(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner) End(co);
        }

        enum Phase { Fixed, Update }

        static void ResumeCoroutines(Phase phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                object y = co.waitingFor;
                bool ready;
                if (y is WaitForFixedUpdate) ready = phase == Phase.Fixed && co.yieldFrame < Time.frameCount;
                else if (phase != Phase.Update || co.yieldFrame >= Time.frameCount) ready = false;
                else if (y is WaitForSeconds) ready = Time.time >= co.resumeAt;
                else if (y is Coroutine) ready = ((Coroutine)y).done && ((Coroutine)y).parent != co;   // ended before the wait began
                else if (y != null && IsDoneProperty(y.GetType()) != null) ready = (bool)IsDoneProperty(y.GetType()).GetValue(y);
                else ready = true;
                if (ready) Step(co);
            }
        }

        static readonly Dictionary<Type, PropertyInfo> isDoneCache = new Dictionary<Type, PropertyInfo>();

        // Anything with a bool isDone (WWW) is waited for until it is done.
        static PropertyInfo IsDoneProperty(Type type)
        {
            PropertyInfo p;
            if (!isDoneCache.TryGetValue(type, out p))
            {
                p = type.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.PropertyType != typeof(bool)) p = null;
                isDoneCache[type] = p;
            }
            return p;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float rate)
        {
            if (target.destroyed) return;
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Exists(i => i.target == target && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.at > Time.time) continue;
                if (inv.rate > 0f) inv.at += inv.rate;
                else invokes.Remove(inv);
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                MethodInfo m = FindMethod(inv.target.GetType(), inv.method);
                if (m == null)
                {
                    Log("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                    continue;
                }
                Call(inv.target, m, new object[0], inv.method);
            }
        }

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methodCache[key] = m;
            return m;
        }

        internal static void Frame(float seconds)
        {
            InFrame = true;
            try
            {
                Time.Advance(seconds);
                // Fixed-step waits resume exactly once per frame here, before Start and Update,
                // whereas Unity runs the fixed step as many times as the elapsed time calls for,
                // sometimes none in a frame.
                ResumeCoroutines(Phase.Fixed);
                foreach (Component c in awake.ToArray())
                {
                    if (c.destroyed || !c.onEnabled || c.started) continue;
                    c.started = true;
                    object r = Send(c, "Start");
                    if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, "Start");
                }
                Each("Update");
                ResumeCoroutines(Phase.Update);
                RunInvokes();
                Each("LateUpdate");
                GUI.BeginPass();
                // OnGUI runs once a frame here, whereas Unity calls it several times a frame: for
                // layout, for repaint and for each input event.
                Each("OnGUI");
                GUI.EndPass();
                RunDestroys();
            }
            finally
            {
                InFrame = false;
            }
            SceneLoader.RunPending();
        }

        static void Each(string message)
        {
            foreach (Component c in awake.ToArray())
                if (!c.destroyed && c.onEnabled && c.started && Message(c.GetType(), message) != null) Send(c, message);
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (Component c in awake.ToArray())
                if (!c.destroyed) Send(c, message, args);
        }

        internal static void Clear()
        {
            foreach (GameObject root in Roots.ToArray()) DestroyNow(root, false);
            Roots.Clear();
            awake.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Errors.Clear();
            Suspended = 0;
            InFrame = false;
        }
    }
}
