// Stand-in for the Unity player loop: UnityEngine.Host runs frames (input, trigger contacts, Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy, coroutines, Invoke, Destroy) for the Player and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>True while RunFrame runs; Destroy then waits for the end of the frame.</summary>
        public static bool InFrame { get; private set; }
        /// <summary>Exceptions thrown by game messages, coroutines and invokes (logged and swallowed, as Unity does).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>
        /// The project's script execution order: behaviours of a lower value update first, those of the same value in the
        /// order they were added. Every Start that is due runs before the frame's first Update.
        /// </summary>
        public static Func<MonoBehaviour, int> ExecutionOrder = mb => 0;
        /// <summary>Run at the start of each frame before Update, and at its very end.</summary>
        public static event Action FrameStarting, FrameEnded;

        static Host()
        {
            FrameStarting += Input.BeginFrame;
            FrameStarting += Physics.Step;
            FrameEnded += Input.EndFrame;
        }


        public static void RunFrame()
        {
            Time.BeginFrame();
            InFrame = true;
            try
            {
                // This loop sends no FixedUpdate message. Unity calls FixedUpdate on its fixed
                // timestep before Update.
                FrameStarting?.Invoke();
                // Here Start calls run in the order behaviours were added, and ExecutionOrder is
                // not applied to them. Unity's script execution order orders Start as well as
                // Update.
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.started && Runnable(mb))
                    {
                        mb.started = true;
                        Call(mb, "Start");
                    }
                foreach (MonoBehaviour mb in behaviours.OrderBy(ExecutionOrder).ToArray())
                    if (mb.started && Runnable(mb)) Call(mb, "Update");
                RunInvokes();
                StepCoroutines(false);
                foreach (MonoBehaviour mb in behaviours.OrderBy(ExecutionOrder).ToArray())
                    if (mb.started && Runnable(mb)) Call(mb, "LateUpdate");
                StepCoroutines(true);
                foreach (var td in timedDestroys.ToArray())
                    if (Time.timeD >= td.Value - 1e-9) { timedDestroys.Remove(td); pendingDestroys.Add(td.Key); }
            }
            finally
            {
                InFrame = false;
                while (pendingDestroys.Count > 0)
                {
                    Object o = pendingDestroys[0];
                    pendingDestroys.RemoveAt(0);
                    DestroyNow(o);
                }
                FrameEnded?.Invoke();
            }
        }

        /// <summary>Destroys every object, clears coroutines, invokes and loaded resources, and resets Time.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.Where(o => o.tr.par == null).ToArray()) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            running.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            timedDestroys.Clear();
            Resources.ClearCache();
            Time.Reset();
            Application.QuitRequested = false;
            Input.Reset();
            Physics.Reset();
            SceneManagement.SceneManager.Reset();
            Screen.Reset();
            QualitySettings.Reset();
            EventSystems.EventSystem.Clear();
            Exceptions.Clear();
            InFrame = false;
        }

        private static bool Runnable(MonoBehaviour mb) => !mb.isDestroyed && mb.enabledState && mb.go.activeInHierarchy;

        // ---- objects ----
        internal static void Register(GameObject g) => objects.Add(g);
        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.isDestroyed).ToArray();
        internal static int RootIndex(Transform t) => objects.Where(g => g.tr.par == null).ToList().IndexOf(t.go);

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.isDestroyed || (!includeInactive && !g.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components.ToArray())
                    if (!c.isDestroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindByName(string name)
        {
            if (name.IndexOf('/') < 0) return objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in objects)
            {
                if (!g.activeInHierarchy) continue;
                Transform t = g.tr;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.go.name == parts[i]) { t = t.par; i--; }
                if (i < 0 && (!rooted || t == null)) return g;
            }
            return null;
        }

        internal static List<GameObject> SubTree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform c in list[i].tr.children) list.Add(c.go);
            return list;
        }

        // ---- messages ----
        internal static void ChangeActivation(GameObject root, Action change)
        {
            List<GameObject> nodes = SubTree(root);
            bool[] was = nodes.Select(n => n.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < nodes.Count; i++)
                if (was[i] && !nodes[i].activeInHierarchy) DeactivateNode(nodes[i]);
            for (int i = 0; i < nodes.Count; i++)
                if (!was[i] && nodes[i].activeInHierarchy) ActivateNode(nodes[i]);
        }

        internal static void ActivateTree(GameObject root)
        {
            foreach (GameObject n in SubTree(root))
                if (n.activeInHierarchy) ActivateNode(n);
        }

        private static void ActivateNode(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.isDestroyed || !g.activeInHierarchy) continue;
                if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                if (mb.enabledState && !mb.isDestroyed && g.activeInHierarchy) Enable(mb);
            }
            foreach (AudioSource source in g.components.OfType<AudioSource>())
                if (source.playOnAwake && source.enabled && g.activeInHierarchy) source.Play();
        }

        private static void DeactivateNode(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
            {
                Disable(mb);
                StopAllCoroutines(mb);
            }
        }

        internal static void AddBehaviour(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (!mb.go.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabledState && !mb.isDestroyed && mb.go.activeInHierarchy) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.live) return;
            mb.live = true;
            Call(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Call(mb, "OnDisable");
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[(type, name)] = m;
            return m;
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            object result;
            try { result = m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); return; }
            // Here any message that returns an IEnumerator, Awake, Update or Invoke targets
            // included, is started as a coroutine. In Unity only some messages, such as Start, can
            // be coroutines.
            if (result is IEnumerator routine && !mb.isDestroyed) mb.StartCoroutine(routine);
        }

        /// <summary>Sends a message with one argument (OnTriggerEnter(Collider) and the like) to a behaviour that declares it.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = null;
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { arg.GetType() }, null);
            if (m == null) return;
            object result;
            try { result = m.Invoke(mb, new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); return; }
            if (result is IEnumerator routine && !mb.isDestroyed && mb.go.activeInHierarchy) mb.StartCoroutine(routine);
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- destroy ----
        internal static void Destroy(Object o, float delay)
        {
            // Outside RunFrame, a zero delay destroys the object at once here. In Unity, Destroy
            // always waits until after the current update loop.
            if (delay > 0f) timedDestroys.Add(new KeyValuePair<Object, double>(o, Time.timeD + delay));
            else if (InFrame) { if (!pendingDestroys.Contains(o)) pendingDestroys.Add(o); }
            else DestroyNow(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.isDestroyed) return;
            switch (o)
            {
                case GameObject g:
                    foreach (GameObject n in g.Walk(false).ToArray()) DeactivateNode(n);
                    foreach (GameObject n in SubTree(g))
                    {
                        foreach (Component c in n.components.ToArray())
                        {
                            if (c is MonoBehaviour mb) EndBehaviour(mb);
                            c.isDestroyed = true;
                        }
                        n.isDestroyed = true;
                        objects.Remove(n);
                    }
                    g.tr.par?.children.Remove(g.tr);
                    g.tr.par = null;
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
                    break;
                case Component c:
                    if (c is MonoBehaviour b) { Disable(b); EndBehaviour(b); }
                    c.isDestroyed = true;
                    c.go.components.Remove(c);
                    break;
                default:
                    o.isDestroyed = true;
                    break;
            }
        }

        private static void EndBehaviour(MonoBehaviour mb)
        {
            StopAllCoroutines(mb);
            CancelInvoke(mb);
            if (mb.awoken) Call(mb, "OnDestroy");
            behaviours.Remove(mb);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.isDestroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null || co.done) return;
            Finish(co);
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.Where(c => c.owner == (object)owner && c.routine == routine).ToArray()) StopCoroutine(co);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) StopCoroutine(co);
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            foreach (Coroutine w in co.waiters.ToArray())
                if (!w.done && ReferenceEquals(w.waitingFor, co)) { w.waitingFor = null; Advance(w); }
            co.waiters.Clear();
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Finish(co); Report(e); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                co.readyFrame = Time.frameCount + 1;
                co.kind = Wait.Frame;
                switch (y)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case Coroutine child:
                        if (child.done) continue;
                        co.kind = Wait.Child;
                        co.waitingFor = child;
                        child.waiters.Add(co);
                        return;
                    case WaitForSeconds w:
                        co.kind = Wait.Seconds;
                        co.resumeAt = Time.timeD + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.kind = Wait.EndOfFrame;
                        co.readyFrame = InFrame ? Time.frameCount : Time.frameCount + 1;
                        return;
                    case AsyncOperation op:
                        co.kind = Wait.Async;
                        co.operation = op;
                        return;
                    default:
                        return;
                }
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                if (co.owner.isDestroyed || !co.owner.go.activeInHierarchy) { StopCoroutine(co); continue; }
                if (Time.frameCount < co.readyFrame) continue;
                bool ready;
                switch (co.kind)
                {
                    case Wait.EndOfFrame: ready = endOfFrame; break;
                    case Wait.Child: ready = false; break;
                    case Wait.Seconds: ready = !endOfFrame && Time.timeD >= co.resumeAt - 1e-6; break;
                    case Wait.Async: ready = !endOfFrame && co.operation.isDone; break;
                    default: ready = !endOfFrame; break;
                }
                if (ready) Advance(co);
            }
        }

        // ---- invoke ----
        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.timeD + delay });
        }
        internal static void CancelInvoke(MonoBehaviour owner) => invokes.RemoveAll(e => ReferenceEquals(e.owner, owner));

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e)) continue;
                if (e.owner.isDestroyed) { invokes.Remove(e); continue; }
                if (Time.timeD < e.due - 1e-6) continue;
                invokes.Remove(e);
                MethodInfo m = FindMethod(e.owner.GetType(), e.method);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
                Call(e.owner, e.method);
            }
        }
    }

    internal enum Wait { Frame, Seconds, EndOfFrame, Child, Async }
}
