// Stand-in for Unity's engine (UnityEngine player loop): not a Unity class; the host and tests set the world up and run frames of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), unstarted = new List<MonoBehaviour>();
        static readonly Dictionary<Type, bool[]> hooks = new Dictionary<Type, bool[]>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static readonly Dictionary<string, Type> scenes = new Dictionary<string, Type>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        internal static Vector3 mouse;
        internal static double time, realtime;
        internal static int frame;
        internal static bool atEndOfFrame;
        internal static string resourcesPath = ".", prefsPath;
        internal static System.Random random = new System.Random(0);
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        public static bool HasQuit;
        public static event Action FrameTick;
        public static event Action<string> Log;

        // Resets the world: destroys all objects, time 0, loads prefs from file, seeds Random.
        public static void Setup(string resourcesPath, string prefsPath, int seed)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            unstarted.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pressed.Clear();
            held.Clear();
            previous.Clear();
            mouse = Vector3.zero;
            time = realtime = 0;
            frame = 0;
            Time.timeScale = 1f;
            HasQuit = false;
            Engine.resourcesPath = resourcesPath;
            Engine.prefsPath = prefsPath;
            random = new System.Random(seed);
            Resources.cache.Clear();
            PlayerPrefs.Load();
            Application.Reset();
            Social.Reset();
        }

        // Application.LoadLevel(name) makes a GameObject named after the type, holding that component.
        public static void RegisterScene(string sceneName, Type rootComponent) { scenes[sceneName] = rootComponent; }

        public static void Run(float seconds)
        {
            // Unlike Unity, where frames follow real time, a run here is a fixed count of equal
            // frames: seconds times 60, rounded. So Run(0.5f) gives 30 Steps, or fewer if HasQuit
            // turns true along the way.
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames && !HasQuit; i++) Step();
        }

        public static void Step()
        {
            // A key given to PressKey counts as held only during the next Step, and GetKeyDown is
            // true only there. In Unity, GetKey stays true until the key is released. To hold a
            // key across frames here, call PressKey before each Step.
            previous = held;
            held = pressed;
            pressed = new HashSet<KeyCode>();
            atEndOfFrame = false;
            for (int i = 0; i < unstarted.Count; i++)
            {
                MonoBehaviour b = unstarted[i];
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            unstarted.RemoveAll(b => b.started || b.destroyed);
            int count = behaviours.Count;
            for (int i = 0; i < count; i++) if (Hook(behaviours[i], 0)) Call(behaviours[i], "Update");
            for (int i = 0; i < coroutines.Count; i++)
            {
                Coroutine c = coroutines[i];
                if (c.owner.destroyed) c.Stop();
                else if (c.Ready(false)) c.Advance();
            }
            try
            {
                FrameTick?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            count = behaviours.Count;
            for (int i = 0; i < count; i++) if (Hook(behaviours[i], 1)) Call(behaviours[i], "LateUpdate");
            atEndOfFrame = true;
            for (int i = 0; i < coroutines.Count; i++) if (coroutines[i].Ready(true)) coroutines[i].Advance();
            for (int pass = 0; pass < 10; pass++)
            {
                List<Object> due = pendingDestroys.Where(p => p.Value <= time + 1e-6).Select(p => p.Key).ToList();
                if (due.Count == 0) break;
                pendingDestroys.RemoveAll(p => p.Value <= time + 1e-6);
                foreach (Object o in due) DestroyNow(o);
            }
            Application.EndOfFrame();
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            frame++;
            time += Time.deltaTime;
            realtime += Time.unscaledDeltaTime;
        }

        public static void PressKey(KeyCode key) { pressed.Add(key); }
        public static void SetMouse(float x, float y) { mouse = new Vector3(x, y, 0f); }

        // Active object by path "A/B/C"; "name[i]" is the i-th active of that name; the first name is searched anywhere.
        public static GameObject Find(string path) { return Match(ActiveObjects, path.Split('/'), 0); }

        static GameObject Match(IEnumerable<GameObject> candidates, string[] parts, int i)
        {
            string part = parts[i];
            int index = -1, open = part.LastIndexOf('[');
            if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index)) part = part.Substring(0, open);
            else index = -1;
            List<GameObject> named = candidates.Where(g => g.name == part).ToList();
            if (index >= 0) named = index < named.Count ? new List<GameObject> { named[index] } : new List<GameObject>();
            foreach (GameObject g in named)
            {
                if (i == parts.Length - 1) return g;
                GameObject found = Match(g.transform.children.Select(c => c.gameObject).Where(c => c.activeInHierarchy).ToList(), parts, i + 1);
                if (found != null) return found;
            }
            return null;
        }

        // The active objects, each root's tree in order.
        public static IEnumerable<GameObject> ActiveObjects
        {
            get { return Roots().SelectMany(r => Tree(r, false)).ToList(); }
        }

        internal static List<GameObject> Roots() { return objects.Where(g => !g.destroyed && !g.isAsset && g.transform.parent == null).ToList(); }

        internal static IEnumerable<GameObject> Tree(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Tree(child.gameObject, includeInactive)) yield return g;
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        // Whether b has Update (0) or LateUpdate (1) and runs now.
        static bool Hook(MonoBehaviour b, int which)
        {
            if (b.hooks == null && !hooks.TryGetValue(b.GetType(), out b.hooks))
                hooks[b.GetType()] = b.hooks = new[] { Methods(b.GetType(), "Update").Length > 0, Methods(b.GetType(), "LateUpdate").Length > 0 };
            return b.hooks[which] && b.started && Runs(b);
        }

        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) b.Refresh();
            foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                List<GameObject> tree = Tree(go, true).ToList();
                foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) Ending(c);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.RemoveAll(g => g.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
            }
            else if (o is Component c && !(c is Transform))
            {
                Ending(c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                behaviours.RemoveAll(b => b.destroyed);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void Ending(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            if (b.live)
            {
                b.live = false;
                Call(b, "OnDisable");
            }
            if (b.awoken) Call(b, "OnDestroy");
            b.StopAllCoroutines();
        }

        // The game's methods of that name, most derived first, private ones included.
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
            return methodCache[(type, name)] = list.ToArray();
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            foreach (MethodInfo m in Methods(b.GetType(), name))
            {
                if (m.GetParameters().Length != 0) continue;
                Invoke(b, m, null);
                return;
            }
        }

        // Calls like a Unity message: an IEnumerator result runs as a coroutine, an exception is logged.
        internal static void Invoke(Component target, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour b) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static bool TryArg(object value, Type type, out object arg)
        {
            arg = value;
            if (value == null) return !type.IsValueType;
            if (type.IsInstanceOfType(value)) return true;
            try
            {
                if (type.IsEnum) arg = value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, Convert.ToInt64(value));
                else if (type.IsPrimitive && value is IConvertible) arg = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                else return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static void Print(string line)
        {
            Console.WriteLine(line);
            Log?.Invoke(line);
        }
    }
}
