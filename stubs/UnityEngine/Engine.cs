// Stand-in for the engine (UnityEngine): the engine's own loop, which no game file sees.
// It keeps the objects of the loaded scenes, runs the scripts' lifecycle (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutines, messages, Destroy
// at the end of the frame and scene loads through the scene table that the start fills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static string pendingScene;
        static int loading;

        /// The scene table: builds the objects of a scene by its name; false for a scene it doesn't know.
        public static Func<string, bool> SceneBuilder;

        /// Every exception a script threw; the engine logs it and goes on, as the real one does.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static bool QuitRequested { get; internal set; }

        /// Forgets every object, routine and setting held in memory, as a new run of the program.
        public static void Reset()
        {
            // The last run's objects are gone: they compare equal to null from now on.
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            loading = 0;
            Exceptions.Clear();
            QuitRequested = false;
            PlayerPrefs.Flush();
            Time.Reset();
            Input.Reset();
            Rewired.ReInput.Reset();
            AdinCube.Reset();
            Purchasing.Store.Reset();
            PlayerPrefs.Reload();
            Resources.Reset();
            Screen.Reset();
            QualitySettings.Reset();
            SceneManager.activeSceneName = "";
        }

        // ---- the frame ----

        /// Runs one frame of the given length in seconds.
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            RunStarts();

            float fdt = Time.fixedDeltaTime;
            while (Time.fixedTime + fdt <= Time.time)
            {
                Time.fixedTime += fdt;
                Time.inFixedStep = true;
                foreach (MonoBehaviour mb in Running()) CallLifecycle(mb, "FixedUpdate");
                Time.inFixedStep = false;
            }

            foreach (MonoBehaviour mb in Running()) CallLifecycle(mb, "Update");
            // A coroutine that was started earlier in this same frame, in Start or Update, and
            // yielded null is stepped again here, because its wait counts as ready. Unity resumes
            // such a coroutine only after Update on the next frame.
            RunRoutines(false);
            foreach (MonoBehaviour mb in Running()) CallLifecycle(mb, "LateUpdate");
            RunRoutines(true);
            EndOfFrame();
        }

        /// The scripts that run this frame: awake, enabled and on an active object.
        static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.awoken && mb.started) list.Add(mb);
            }
            return list;
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var starting = new List<MonoBehaviour>();
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.destroyed || !go.activeInHierarchy) continue;
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.awoken && !mb.started) starting.Add(mb);
                }
                if (starting.Count == 0) return;
                foreach (MonoBehaviour mb in starting)
                {
                    if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    object r = CallLifecycle(mb, "Start");
                    if (r is IEnumerator e) StartCoroutine(mb, e);
                }
            }
        }

        static void EndOfFrame()
        {
            DestroyDue();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
            }
            PlayerPrefs.Flush();
        }

        static void DestroyDue()
        {
            float now = Time.time;
            foreach (var p in pendingDestroy.ToArray())
            {
                if (p.time > now) continue;
                pendingDestroy.Remove(p);
                DestroyNow(p.obj);
            }
        }

        // ---- scenes ----

        internal static void RequestScene(string name) { pendingScene = name; }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

        /// Loads a scene now, in place of the scenes loaded before: the first scene, as the program starts.
        public static void LoadSceneNow(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
            pendingDestroy.RemoveAll(p => p.obj == null);
            SceneManager.activeSceneName = name;
            Time.levelLoadTime = Time.time;
            BuildScene(name);
            // What the scene's scripts destroy as they wake (a second copy of a kept object) is gone
            // before any of them starts, as in the engine.
            DestroyDue();
        }

        /// Makes the scene's objects through the scene table; their scripts wake once all are made, as a scene's do.
        public static void BuildScene(string name)
        {
            int first = objects.Count;
            loading++;
            bool known;
            try
            {
                known = SceneBuilder != null && SceneBuilder(name);
            }
            finally
            {
                loading--;
            }
            if (!known) Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the scene table.");
            foreach (GameObject go in objects.Skip(first).ToArray()) Wake(go);
        }

        // ---- lifecycle ----

        internal static void Register(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                GameObject go = t.gameObject;
                go.isAsset = false;
                if (!objects.Contains(go)) objects.Add(go);
            }
            if (loading == 0 && root.activeInHierarchy)
                foreach (Transform t in root.GetComponentsInChildren<Transform>(false)) Wake(t.gameObject);
        }

        /// Awake and OnEnable for each script of an object that is active, once.
        static void Wake(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is not MonoBehaviour mb || mb.destroyed || !go.activeInHierarchy) continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    CallLifecycle(mb, "Awake");
                }
                if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && go.activeInHierarchy)
                {
                    mb.onEnableCalled = true;
                    CallLifecycle(mb, "OnEnable");
                }
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            CallLifecycle(mb, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (loading == 0 && c is MonoBehaviour && !c.gameObject.isAsset) Wake(c.gameObject);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset || loading > 0) return;
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                GameObject g = t.gameObject;
                if (nowActive) Wake(g);
                else
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb)
                        {
                            Sleep(mb);
                            routines.RemoveAll(r => r.owner == mb);
                        }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.gameObject.isAsset || loading > 0 || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb.gameObject);
            else Sleep(mb);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                Transform[] all = go.GetComponentsInChildren<Transform>(true);
                foreach (Transform t in all)
                    foreach (Component c in t.gameObject.components.ToArray())
                        if (c is MonoBehaviour mb) Sleep(mb);
                foreach (Transform t in all)
                    foreach (Component c in t.gameObject.components.ToArray())
                        DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (Transform t in all)
                {
                    t.gameObject.destroyed = true;
                    t.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Sleep(mb);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed || c is Transform) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) CallLifecycle(mb, "OnDestroy");
                routines.RemoveAll(r => r.owner == mb);
            }
            c.destroyed = true;
        }

        /// OnApplicationQuit on every script, as the engine does before it ends.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Running()) CallLifecycle(mb, "OnApplicationQuit");
            PlayerPrefs.Flush();
        }

        internal static void RequestQuit() { QuitRequested = true; }

        // ---- calls by name ----

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            found = list.ToArray();
            methodCache[(type, name)] = found;
            return found;
        }

        static object CallLifecycle(MonoBehaviour mb, string name)
        {
            MethodInfo m = Methods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m == null ? null : Invoke(mb, m, null);
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                Exceptions.Add(e.InnerException);
                return null;
            }
        }

        /// Calls a method by name with no argument or one; a typed string is read as the parameter's type.
        internal static object Call(MonoBehaviour mb, string name, object value, out bool found)
        {
            MethodInfo[] ms = Methods(mb.GetType(), name);
            found = ms.Length > 0;
            if (!found) return null;
            MethodInfo one = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(value, m.GetParameters()[0].ParameterType));
            if (one == null && value is string s)
                foreach (MethodInfo m in ms.Where(m => m.GetParameters().Length == 1))
                    if (TryConvert(s, m.GetParameters()[0].ParameterType, out object converted))
                        return Invoke(mb, m, new[] { converted });
            if (one != null)
            {
                Type p = one.GetParameters()[0].ParameterType;
                return Invoke(mb, one, new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) });
            }
            MethodInfo none = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (none != null) return Invoke(mb, none, null);
            Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the parameter doesn't fit.");
            return null;
        }

        static bool Fits(object value, Type p) { return value == null || p.IsInstanceOfType(value); }

        static bool TryConvert(string s, Type t, out object value)
        {
            value = null;
            try
            {
                if (t.IsEnum) value = Enum.Parse(t, s, true);
                else if (t == typeof(bool)) value = s == "1" || bool.Parse(s);
                else value = Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static bool Message(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is not MonoBehaviour mb || mb.destroyed) continue;
                // A message to a coroutine method starts it, as in the engine.
                if (Call(mb, name, value, out bool found) is IEnumerator e) StartCoroutine(mb, e);
                received |= found;
            }
            return received;
        }

        // ---- coroutines ----

        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float until;
            public Coroutine handle;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            var r = new Routine { owner = owner, handle = new Coroutine() };
            r.stack.Push(e);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        /// Runs the routine up to its next yield.
        static void Step(Routine r)
        {
            r.wait = null;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Exceptions.Add(e);
                    more = false;
                    r.stack.Clear();
                    break;
                }
                if (!routines.Contains(r)) return;
                if (!more)
                {
                    r.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && y is not CustomYieldInstruction)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.wait = y;
                if (y is WaitForSeconds ws) r.until = Time.time + ws.seconds;
                else if (y is WaitForSecondsRealtime wr) r.until = Time.unscaledTime + wr.seconds;
                return;
            }
            r.handle.done = true;
            routines.Remove(r);
        }

        static bool Ready(Routine r, bool endOfFrame)
        {
            object w = r.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= r.until;
                case WaitForSecondsRealtime _: return Time.unscaledTime >= r.until;
                case Coroutine c: return c.done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                    continue;
                }
                if (Ready(r, endOfFrame)) Step(r);
            }
        }
    }
}
