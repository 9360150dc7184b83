// Stand-in for the Unity engine (UnityEngine): the frame loop, time, input, invokes and coroutines; written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<string> Output = new List<string>();
        public static bool QuitRequested;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> monos = new List<MonoBehaviour>();
        internal static List<Animator> animators = new List<Animator>();
        internal static List<Inv> invokes = new List<Inv>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static double now, realTime, fixedAcc;
        internal static int frame;
        static long seq;
        const double Eps = 1e-6;

        internal sealed class Inv
        {
            public MonoBehaviour mb;
            public string name;
            public double due, rate;
            public long seq;
        }

        public static void Log(string line)
        {
            Console.WriteLine(line);
            Output.Add(line);
        }

        internal static void Error(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.Error.WriteLine(e);
            Log("[exception] " + e.GetType().Name + ": " + e.Message);
        }

        public static void Play(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            realTime += 1.0 / 60;
            // Every frame stands for exactly one sixtieth of a second, so deltaTime is always
            // timeScale/60 rather than following the real time between frames as Unity's does.
            float dt = Time.deltaTime = Time.timeScale / 60f;
            now += dt;
            Input.BeginFrame();
            for (fixedAcc += dt; fixedAcc >= Time.fixedDeltaTime - Eps; fixedAcc -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var m in monos.ToArray())
                    if (m.on && m.HookMethod(5) != null)
                    {
                        StartOnce(m);
                        if (m.on) Call(m, m.HookMethod(5), null);
                    }
                Physics2D.Simulate(Time.fixedDeltaTime);
                foreach (var c in coroutines.ToArray())
                    if (c.fixedWait && !c.done) Step(c);
            }
            Time.deltaTime = dt;
            // Frame never calls LateUpdate, which Unity calls each frame after Update and
            // coroutines that yield null.
            foreach (var m in monos.ToArray()) StartOnce(m);
            foreach (var m in monos.ToArray())
                if (m.on && m.started && m.HookMethod(4) != null) Call(m, m.HookMethod(4), null);
            RunInvokes();
            foreach (var c in coroutines.ToArray())
                if (!c.done && Ready(c)) Step(c);
            foreach (var a in animators.ToArray())
                if (a.on && !a.stopped) a.Update(dt * a.speed);
        }

        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                g.comps.ForEach(c => c.destroyed = true);
            }
            coroutines.ForEach(c => c.done = true);
            objects.Clear();
            monos.Clear();
            animators.Clear();
            invokes.Clear();
            coroutines.Clear();
            Input.Clear();
            now = realTime = fixedAcc = frame = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Time.deltaTime = 0;
            PlayerPrefs.data = null;
            Output.Clear();
            QuitRequested = false;
            Random.rng = new System.Random(0);
        }

        static void StartOnce(MonoBehaviour m)
        {
            if (!m.on || m.started) return;
            m.started = true;
            var s = m.HookMethod(3);
            if (s != null && Call(m, s, null) is IEnumerator e) StartCo(m, e, null);
        }

        internal static void Add(Component c)
        {
            if (c is MonoBehaviour m) monos.Add(m);
            else if (c is Animator a) animators.Add(a);
        }

        internal static void Remove(Component c)
        {
            if (c is MonoBehaviour m)
            {
                monos.Remove(m);
                CancelInvokes(m, null);
                StopCoroutines(m, null);
            }
            else if (c is Animator a) animators.Remove(a);
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (Exception e)
            {
                Error(e);
                return null;
            }
        }

        static readonly string[] hookNames = { "Awake", "OnEnable", "OnDisable", "Start", "Update", "FixedUpdate" };
        static readonly Dictionary<Type, MethodInfo[]> hookCache = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo[] Hooks(Type t)
        {
            if (!hookCache.TryGetValue(t, out var r)) hookCache[t] = r = Array.ConvertAll(hookNames, n => Method(t, n, 0));
            return r;
        }

        // The most derived instance method of that name and parameter count, any visibility.
        internal static MethodInfo Method(Type type, string name, int argc)
        {
            if (methodCache.TryGetValue((type, name, argc), out var r)) return r;
            for (Type t = type; r == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc) { r = m; break; }
            return methodCache[(type, name, argc)] = r;
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, double rate)
        {
            invokes.Add(new Inv { mb = mb, name = name, due = now + Math.Max(0, time), rate = rate, seq = seq++ });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.mb, mb) && (name == null || i.name == name));
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.due <= now + Eps);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (var i in due)
            {
                if (!invokes.Contains(i)) continue;
                if (i.rate < 0 || i.mb.destroyed) invokes.Remove(i);
                else i.due += Math.Max(i.rate, Eps);
                if (i.mb.destroyed) continue;
                var m = Method(i.mb.GetType(), i.name, 0);
                if (m == null) Log("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
                else Call(i.mb, m, null);
            }
        }

        internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator it, string name)
        {
            if (it == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { mb = mb, it = it, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            foreach (var c in coroutines.ToArray())
                if (ReferenceEquals(c.mb, mb) && (name == null || c.name == name)) End(c);
        }

        static void End(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            object y;
            try
            {
                if (!c.it.MoveNext()) { End(c); return; }
                y = c.it.Current;
            }
            catch (Exception e)
            {
                Error(e);
                End(c);
                return;
            }
            if (c.done) return;
            c.fixedWait = y is WaitForFixedUpdate;
            c.frame = frame + 1;
            c.until = y is WaitForSeconds w ? now + w.seconds : 0;
            c.wait = y is IEnumerator e2 ? StartCo(c.mb, e2, null) : y;
        }

        static bool Ready(Coroutine c)
        {
            if (c.fixedWait || frame < c.frame) return false;
            if (c.wait is WWW w) return w.isDone;
            if (c.wait is Coroutine d) return d.done;
            return now + Eps >= c.until;
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static float unscaledTime => (float)Engine.realTime;
        public static int frameCount => Engine.frame;
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), prev = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 acceleration;

        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld) held.Add(key);
            else held.Remove(key);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(held);
            down.ExceptWith(prev);
            prev = new HashSet<KeyCode>(held);
        }

        internal static void Clear()
        {
            held.Clear();
            prev.Clear();
            down.Clear();
            acceleration = Vector3.zero;
        }
    }

    /// <summary>
    /// Only a subset of keys, numbered in order from zero; Unity's KeyCode has many more members
    /// and gives most of them their character codes, so casts between KeyCode and int differ.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt
    }
}
