// Stand-in for the game engine's run-time (UnityEngine): scene table, frame loop, life cycle, coroutines, Invoke and destroys, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal record Pending(Object target, string method, float at);

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Pending> destroys = new List<Pending>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool building;
        internal static string pendingLevel, levelName;
        static double fixedTime;
        static int frame;
        internal static int loadFrames;
        internal static Action nextFrame; // a service's answers, delivered in the next frame after its Start calls
        static string dataPath = Path.Combine(AppContext.BaseDirectory, "data");

        public static event Action Resetting;
        public static bool QuitRequested { get; internal set; }
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static string DataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                PlayerPrefs.cache = null;
            }
        }

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Console.Error.WriteLine("[error] no scene named " + name);
                return;
            }
            foreach (GameObject g in objects.Where(g => g.transform.parentT == null && !g.keep).ToArray())
                DestroyNow(g);
            levelName = name;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (Component c in components.ToArray())
                if (!c.destroyed && !c.awoken && c.go.activeInHierarchy)
                    Enable(c);
        }

        /// <summary>
        /// Each step is one frame of exactly 1/60 s times timeScale, where Unity measures real
        /// frame time; no LateUpdate is ever sent.
        /// </summary>
        public static void Step()
        {
            frame++;
            Time.unscaledDeltaTime = 1 / 60f;
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Component[] all = components.ToArray();
            foreach (Component c in all)
                if (Ready(c) && !c.started)
                {
                    c.started = true;
                    Call(c, "Start", false, null);
                }
            Action answers = nextFrame;
            nextFrame = null;
            answers?.Invoke();
            foreach (Component c in all)
                if (Ready(c) && c.started)
                    Call(c, "Update", false, null);
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.frame != frame && Due(co))
                    Advance(co);
            coroutines.RemoveAll(co => co.done);
            foreach (Pending p in invokes.Where(p => p.at <= Time.time).ToArray())
                if (invokes.Remove(p) && p.target)
                    Call((Component)p.target, p.method, false, null);
            // Fixed steps and physics run after Update and coroutines here, where Unity runs them
            // before Update in the same frame.
            fixedTime += Time.deltaTime;
            float dt = Time.deltaTime;
            for (; fixedTime >= 0.02 - 1e-6; fixedTime -= 0.02)
            {
                Time.deltaTime = 0.02f;
                foreach (Component c in components.ToArray())
                    if (Ready(c) && c.started)
                        Call(c, "FixedUpdate", false, null);
                Physics.Simulate(0.02f);
            }
            Time.deltaTime = dt;
            foreach (Pending p in destroys.Where(p => p.at <= Time.time).ToArray())
            {
                destroys.Remove(p);
                DestroyNow(p.target);
            }
            if (pendingLevel != null && --loadFrames <= 0)
            {
                string name = pendingLevel;
                pendingLevel = null;
                LoadScene(name);
            }
            Input.Clear();
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parentT == null).ToArray())
                DestroyNow(g);
            objects.Clear();
            components.Clear();
            scenes.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingLevel = levelName = null;
            nextFrame = null;
            QuitRequested = false;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            fixedTime = 0;
            frame = 0;
            Input.Clear();
            PlayerPrefs.cache = null;
            // Random gets seed 1 on every reset, so runs repeat; Unity seeds it differently each
            // run.
            Random.rng = new System.Random(1);
            Resetting?.Invoke();
        }

        static bool Ready(Component c)
        {
            return c is MonoBehaviour b && b.isEnabled && b.awoken && !b.destroyed && b.go.activeInHierarchy;
        }

        internal static MethodInfo Find(Type type, string name, int count)
        {
            if (methods.TryGetValue((type, name, count), out MethodInfo m))
                return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
            return methods[(type, name, count)] = m;
        }

        internal static void Call(Component c, string name, bool hasArg, object arg)
        {
            if (!(c is MonoBehaviour))
                return;
            MethodInfo m = hasArg ? Find(c.GetType(), name, 1) : null;
            Type p = m?.GetParameters()[0].ParameterType;
            if (m != null && (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg)))
                Invoke(c, m, new[] { arg });
            else if ((m = Find(c.GetType(), name, 0)) != null)
                Invoke(c, m, null);
        }

        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                // A message method written as an IEnumerator only returns its iterator here, and
                // the iterator is dropped, so its body never runs; Unity starts such a Start as a
                // coroutine.
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("[exception] " + c.GetType().Name + "." + m.Name + ": " + e.InnerException);
            }
        }

        internal static void Enable(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", false, null);
            }
            if (!c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.isEnabled))
                Call(c, "OnEnable", false, null);
        }

        internal static void StopCoroutines(Component c)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == c)
                    co.done = true;
        }

        static void Disable(Component c)
        {
            StopCoroutines(c);
            if (c.awoken && (!(c is Behaviour b) || b.isEnabled))
                Call(c, "OnDisable", false, null);
        }

        static void Walk(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.children)
                Walk(c, list);
        }

        internal static void ChangeActive(GameObject root, Action change)
        {
            var tree = new List<GameObject>();
            Walk(root.transform, tree);
            bool[] was = tree.Select(g => g.activeInHierarchy).ToArray();
            change();
            if (building)
                return;
            for (int i = 0; i < tree.Count; i++)
                if (was[i] != tree[i].activeInHierarchy && !tree[i].destroyed)
                    foreach (Component c in tree[i].components.ToArray())
                        if (!c.destroyed)
                        {
                            if (was[i])
                                Disable(c);
                            else
                                Enable(c);
                        }
        }

        internal static void ActivateNew(GameObject root)
        {
            var tree = new List<GameObject>();
            Walk(root.transform, tree);
            if (!building)
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (!c.destroyed && !c.awoken && g.activeInHierarchy)
                            Enable(c);
        }

        internal static void QueueDestroy(Object o, float t)
        {
            destroys.Add(new Pending(o, null, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform is silently ignored; Unity refuses it with an error.
            if (!o || o is Transform)
                return;
            if (o is Component c)
            {
                Kill(c);
                c.go.components.Remove(c);
            }
            else if (o is GameObject g)
            {
                g.transform.parentT?.children.Remove(g.transform);
                Kill(g);
            }
            o.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                Kill(c);
            foreach (Transform t in g.transform.children.ToArray())
                Kill(t.gameObject);
            g.destroyed = true;
            objects.Remove(g);
        }

        static void Kill(Component c)
        {
            if (c.go.activeInHierarchy)
                Disable(c);
            if (c.awoken)
                Call(c, "OnDestroy", false, null);
            c.destroyed = true;
            components.Remove(c);
            invokes.RemoveAll(p => p.target == c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            // An inactive owner gets a finished coroutine with no message; Unity logs an error
            // instead.
            if (routine == null || !owner.go.activeInHierarchy)
            {
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            Advance(co);
            if (!co.done && owner.go.activeInHierarchy)
                coroutines.Add(co);
            return co;
        }

        static bool Due(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForSeconds _:
                    return Time.time >= co.until;
                case WWW w:
                    return w.isDone;
                case Coroutine other:
                    return other.done;
                default:
                    return true;
            }
        }

        static void Advance(Coroutine co)
        {
            co.frame = frame;
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[exception] coroutine of " + co.owner.GetType().Name + ": " + e);
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0)
                        continue;
                    co.done = true;
                    return;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = top.Current;
                if (co.waitFor is WaitForSeconds w)
                    co.until = Time.time + w.seconds;
                return;
            }
        }
    }
}
