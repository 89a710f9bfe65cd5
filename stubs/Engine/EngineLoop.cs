// Stand-in for the game engine's player loop: loads a level through the scene builder the host gives it and
// runs frames of 1/30 s: Start, Update, coroutines, LateUpdate, OnGUI, then removals and a pending level
// load. Scripts run on one thread; task continuations they make run at the start of the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine {
    public static class EngineLoop {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly MainThread mainThread = new MainThread();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string typed;
        internal static bool guiEvent;

        /// <summary>Builds level n's objects; the host's part.</summary>
        public static Action<int> SceneBuilder;
        public static Action<string> Output = Console.WriteLine;
        /// <summary>What the GUI drew last frame: kind (box, button, field, texture), rect and text.</summary>
        public static readonly List<(string kind, Rect rect, string text)> Drawn = new List<(string, Rect, string)>();

        internal static IEnumerable<GameObject> Live => objects.Where(g => g && !g.isPrefab);
        public static IEnumerable<GameObject> SceneObjects => Live.ToList();
        public static IEnumerable<KeyValuePair<string, object>> SavedPrefs => PlayerPrefs.All;

        /// <summary>Clears everything: objects, time, network, and reads the saved preferences from prefsFile (null: none kept).</summary>
        public static void Reset(int seed, string prefsFile) {
            foreach (var g in objects.ToList()) DestroyNow(g);
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); Drawn.Clear();
            Time.now = 0; Time.frameCount = 0; Time.timeScale = 1; Time.deltaTime = 0;
            Input.current = new Touch[0];
            Random.source = new System.Random(seed);
            PlayerPrefs.Open(prefsFile);
            MasterServer.hosts.Clear(); Network.server = null; Network.inbox.Clear();
            Application.pendingLevel = null; typed = null;
        }

        public static void LoadLevel(int index) => mainThread.Run(() => Load(index));

        public static void Type(string text) => typed = text;

        /// <summary>Prefabs are kept out of the scene; Instantiate copies them in.</summary>
        public static void MakePrefab(GameObject g) {
            g.isPrefab = true;
            foreach (var child in g.transform.children) MakePrefab(child.gameObject);
        }

        /// <summary>
        /// Each frame advances game time by exactly timeScale/30 seconds, however long it takes in
        /// real time; in Unity, deltaTime follows the measured frame time.
        /// </summary>
        public static void Frame(params Touch[] touches) => mainThread.Run(() => {
            Input.current = touches;
            Time.deltaTime = Time.timeScale / 30f;
            Time.now += Time.timeScale / 30.0;
            Time.frameCount++;
            Network.Deliver();
            mainThread.Drain();
            List<MonoBehaviour> unstarted;
            while ((unstarted = Behaviours().Where(b => !b.started && b.enabled).ToList()).Count > 0)
                foreach (var b in unstarted) if (b && !b.started) { b.started = true; Call(b, "Start"); }
            CallAll("Update");
            foreach (var c in coroutines.ToList()) {
                if (!c.owner) coroutines.Remove(c);
                else if (c.lastFrame != Time.frameCount && Time.now >= c.resumeAt - 1e-6 && !Step(c)) coroutines.Remove(c);
            }
            CallAll("LateUpdate");
            // As in the engine, a touch's end or typed text is handled by its own GUI pass, then the
            // GUI is drawn again with what it changed; only the drawing is remembered.
            if (typed != null || touches.Any(t => t.phase == TouchPhase.Ended)) {
                guiEvent = true;
                CallAll("OnGUI");
                guiEvent = false;
            }
            // Unity also sends a layout event before each GUI event and repaint; here each pass is
            // a single OnGUI call.
            Drawn.Clear();
            CallAll("OnGUI");
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (Application.pendingLevel is int level) {
                Application.pendingLevel = null;
                Load(level);
            }
            PlayerPrefs.SaveIfDirty();
        });

        static void Load(int level) {
            foreach (var g in objects.Where(g => !g.keptOnLoad).ToList()) DestroyNow(g);
            int before = objects.Count;
            Application.loadedLevel = level;
            SceneBuilder(level);
            Print("-- level " + level + " loaded");
            foreach (var g in objects.Skip(before).ToList()) Awake(g);
        }

        internal static void Awake(GameObject g) {
            if (g.isPrefab) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) if (g) Call(b, "Awake");
        }

        static List<MonoBehaviour> Behaviours() => Live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void CallAll(string name) {
            foreach (var b in Behaviours()) if (b && b.enabled && b.started) Call(b, name);
        }

        internal static void Broadcast(string name, params object[] args) {
            foreach (var b in Behaviours()) if (b) Call(b, name, args);
        }

        /// <summary>Runs a script's method found by name, public or not; what it throws is printed.</summary>
        static void Call(MonoBehaviour b, string name, params object[] args) {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method)) {
                for (var t = b.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                methods[key] = method;
            }
            if (method != null) Invoke(b, method, method.GetParameters().Length == 0 ? null : args);
        }

        internal static void Invoke(MonoBehaviour b, MethodInfo method, object[] args) {
            try {
                method.Invoke(b, args);
            } catch (TargetInvocationException e) {
                Report(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var c = new Coroutine { owner = owner, routine = routine };
            if (Step(c)) coroutines.Add(c);
            return c;
        }

        static bool Step(Coroutine c) {
            try {
                if (!c.routine.MoveNext()) return false;
            } catch (Exception e) {
                Report(e);
                return false;
            }
            // Only WaitForSeconds delays a coroutine here. Any other value it yields, including a
            // nested Coroutine that Unity would wait on, resumes it on the next frame.
            c.resumeAt = c.routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
            c.lastFrame = Time.frameCount;
            return true;
        }

        internal static GameObject Clone(GameObject source, Transform parent) {
            var copy = new GameObject(source.name) { tag = source.tag };
            foreach (var c in source.components) {
                var part = c.CopyTo(copy);
                if (!(part is Transform)) copy.components.Add(part);
            }
            copy.transform.Attach(parent);
            foreach (var child in source.transform.children.ToList()) Clone(child.gameObject, copy.transform);
            return copy;
        }

        internal static void AwakeTree(GameObject g) {
            Awake(g);
            foreach (var child in g.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static void DestroyNow(Object o) {
            if (!o) return;
            if (o is Component c && !(o is Transform)) {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var g = o as GameObject ?? ((Component)o).gameObject;
            foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            g.transform.Attach(null);
            foreach (var part in g.components) part.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
        }

        internal static void Print(string line) => Output(line);

        static void Report(Exception e) {
            if (e is AggregateException a && a.InnerExceptions.Count == 1) e = a.InnerException;
            var where = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => !l.StartsWith("at System."));
            Print(e.GetType().Name + ": " + e.Message + (where != null ? " " + where : string.Empty));
        }

        /// <summary>The scripts' thread: tasks queued to it run when the frame drains them.</summary>
        sealed class MainThread : TaskScheduler {
            readonly Queue<Task> queue = new Queue<Task>();
            protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
            protected override bool TryExecuteTaskInline(Task task, bool wasQueued) => !wasQueued && TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }

            internal void Run(Action action) {
                var task = new Task(action);
                task.RunSynchronously(this);
                if (task.Exception != null) Report(task.Exception);
            }

            internal void Drain() {
                while (true) {
                    Task task;
                    lock (queue) {
                        if (queue.Count == 0) return;
                        task = queue.Dequeue();
                    }
                    TryExecuteTask(task);
                    if (task.Exception != null) Report(task.Exception);
                }
            }
        }
    }
}
