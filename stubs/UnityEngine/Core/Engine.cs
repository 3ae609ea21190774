// Stand-in for the Unity engine's player loop (not Unity API): the host drives the scene, frames, lifecycle and copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        public static bool quit;
        public static readonly List<string> reports = new List<string>();
        public static readonly List<string> errors = new List<string>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        public static List<GameObject> Roots => roots;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<string> told = new HashSet<string>();
        static bool building;
        static int suspend;

        public static void Reset()
        {
            roots.Clear();
            coroutines.Clear();
            doomed.Clear();
            resources.Clear();
            reports.Clear();
            errors.Clear();
            Physics2D.contacts.Clear();
            Time.Reset();
            Input.Clear();
            PlayerPrefs.loadedFrom = null;
            quit = false;
        }

        public static void LoadScene(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var g in roots.ToArray()) Refresh(g);
        }

        public static GameObject NewPrefab(string name)
        {
            var g = new GameObject(name);
            roots.Remove(g);
            g.prefab = true;
            return g;
        }

        public static void RegisterResource(string path, Object obj) => resources[path] = obj;

        public static void Report(string line)
        {
            reports.Add(line);
        }

        internal static void Error(string message)
        {
            errors.Add(message);
            // The errors list keeps every occurrence, but the console gets each distinct message
            // only once, whereas Unity logs every error it catches.
            if (told.Add(message)) Console.Error.WriteLine(message);
        }

        // a message to every behaviour of the scene's active objects, e.g. OnApplicationPause(true)
        public static void Broadcast(string message, object arg = null)
        {
            foreach (var mb in Live()) if (mb.gameObject.activeInHierarchy) Send(mb, message, arg);
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !quit; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance();
            RunStarts();
            // FixedUpdate and the 2D physics step run exactly once per frame, each over that
            // frame's deltaTime, whereas Unity runs them zero or more times per frame on its fixed
            // timestep.
            foreach (var mb in Live()) if (mb.isOn) Send(mb, "FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            RunStarts();
            foreach (var mb in Live()) if (mb.isOn) Send(mb, "Update");
            Resume(false);
            foreach (var mb in Live()) if (mb.isOn) Send(mb, "LateUpdate");
            Resume(true);
            var due = doomed.ToList();
            doomed.Clear();
            foreach (var d in due) DestroyNow(d);
            Input.Clear();
        }

        // every object of the scene, depth first
        internal static List<Transform> SceneObjects()
        {
            var list = new List<Transform>();
            foreach (var g in roots.ToArray()) Walk(g.transform, list);
            return list;
        }
        static void Walk(Transform t, List<Transform> list)
        {
            list.Add(t);
            foreach (var c in t.children) Walk(c, list);
        }
        static List<MonoBehaviour> Live() => SceneObjects().SelectMany(t => t.gameObject.comps).OfType<MonoBehaviour>().ToList();

        static void RunStarts()
        {
            foreach (var mb in Live())
                if (mb.isOn && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
        }

        // Awake when first active in the scene, then OnEnable/OnDisable following activity
        internal static void Refresh(GameObject go)
        {
            if (building || suspend > 0 || go.destroyed) return;
            foreach (var mb in go.comps.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.destroyed) continue;
                if (go.activeInHierarchy && !mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                bool on = mb.enabled && mb.awoken && go.activeInHierarchy && !mb.destroyed;
                if (on != mb.isOn)
                {
                    mb.isOn = on;
                    Send(mb, on ? "OnEnable" : "OnDisable");
                }
                if (!go.activeInHierarchy) StopCoroutines(mb);
            }
            foreach (var c in go.transform.children.ToArray()) Refresh(c.gameObject);
        }

        // message methods are found by name, private or public, as the engine does
        internal static object Call(Component target, string name, object arg)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e)
            {
                Error(type.Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }
        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            if (Call(mb, name, arg) is IEnumerator e) StartCoroutine(mb, e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null || !mb.gameObject.activeInHierarchy)
            {
                Error("Coroutine couldn't be started on " + mb.name + (routine == null ? ": routine is null" : ": the game object is inactive"));
                return null;
            }
            var c = new Coroutine { owner = mb };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == mb) c.done = true;
        }

        // after Update, or at the end of the frame
        static void Resume(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && Ready(c, endOfFrame)) Step(c);
            coroutines.RemoveAll(c => c.done);
        }
        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= c.frame) return false;
            if (c.wait is WaitForSeconds) return Time.time >= c.until;
            // Any other yielded value resumes on the next frame after Update. This includes a
            // Coroutine, WaitForFixedUpdate or an AsyncOperation, where Unity would wait for that
            // coroutine or operation to finish, or for the fixed update.
            return true;
        }
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner == null)
                {
                    c.done = true;
                    break;
                }
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    Error("coroutine " + c.owner.GetType().Name + ": " + ex);
                    c.done = true;
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                if (e.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = e.Current;
                c.frame = Time.frameCount;
                if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
                break;
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null) doomed.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var t = go.transform;
                Kill(go);
                // by reference: destroyed objects compare equal to each other
                if ((object)t.parent != null) t.parent.children.RemoveAll(x => ReferenceEquals(x, t));
                else roots.RemoveAll(x => ReferenceEquals(x, go));
            }
            else if (obj is Transform)
                Error("Destroying the transform component of " + obj.name + " is not allowed");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) End(mb);
                c.gameObject.comps.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
        static void Kill(GameObject go)
        {
            foreach (var ch in go.transform.children.ToArray()) Kill(ch.gameObject);
            foreach (var mb in go.comps.OfType<MonoBehaviour>().ToArray()) End(mb);
            foreach (var c in go.comps) c.destroyed = true;
            go.destroyed = true;
        }
        static void End(MonoBehaviour mb)
        {
            if (mb.isOn)
            {
                mb.isOn = false;
                Send(mb, "OnDisable");
            }
            if (mb.awoken) Send(mb, "OnDestroy");
            StopCoroutines(mb);
        }

        // Instantiate: a deep copy; references inside the copied hierarchy point to the copies
        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var src = original is Component oc ? oc.gameObject : (GameObject)original;
            GameObject copy;
            suspend++;
            try
            {
                copy = CopyTree(src, map);
                foreach (var kv in map)
                    if (kv.Key is Component sc && !(sc is Transform))
                    {
                        CopyFields(sc, kv.Value, map, typeof(Component));
                        if (sc is Behaviour b) ((Behaviour)kv.Value).enabled = b.enabled;
                    }
                copy.name = src.name + "(Clone)";
                var t = copy.transform;
                if (parent == null || worldStays)
                {
                    t.position = src.transform.position;
                    t.rotation = src.transform.rotation;
                    t.localScale = src.transform.lossyScale;
                }
                if (parent != null) t.SetParent(parent, worldStays);
            }
            finally { suspend--; }
            Refresh(copy);
            return original is GameObject ? copy : map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag };
            g.SetActive(src.activeSelf);
            g.transform.CopyFrom(src.transform);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.comps.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = g;
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (var ch in src.transform.children.ToArray()) CopyTree(ch.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static readonly object skip = new object();
        // stand-in types copy all their fields; the game's types copy what the engine serializes
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Type stop, int depth = 0)
        {
            for (var t = src.GetType(); t != null && t != stop && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool stand = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Of the game's own types only public fields are copied. A private
                    // [SerializeField] field therefore keeps the value the copy's constructor gave
                    // it, and a public [NonSerialized] field is copied anyway; Unity's Instantiate
                    // does the opposite in both cases.
                    if (f.IsInitOnly || !stand && !f.IsPublic) continue;
                    var v = Copy(f.GetValue(src), map, stand, depth);
                    if (v != skip) f.SetValue(dst, v);
                }
            }
        }
        static object Copy(object v, Dictionary<Object, Object> map, bool stand, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var type = v.GetType();
            if (v is string || type.IsValueType) return v;
            // listeners added by code are not part of the copy
            var elem = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            if (v is Delegate || elem != null && typeof(Delegate).IsAssignableFrom(elem)) return skip;
            if (v is Array a)
            {
                var n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, stand, depth) is var x && x == skip ? a.GetValue(i) : x, i);
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) n.Add(Copy(e, map, stand, depth) is var x && x == skip ? e : x);
                return n;
            }
            if (!stand) return type.IsDefined(typeof(SerializableAttribute)) && type.Namespace?.StartsWith("System") != true && depth < 8 ? Clone(v, map, depth) : skip;
            if (v is IDictionary d)
            {
                var n = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in d) n[e.Key] = Copy(e.Value, map, stand, depth);
                return n;
            }
            return type.Assembly == typeof(Object).Assembly && depth < 8 ? Clone(v, map, depth) : v;
        }
        static object Clone(object v, Dictionary<Object, Object> map, int depth)
        {
            var type = v.GetType();
            var n = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, n, map, typeof(object), depth + 1);
            return n;
        }

        // Resources: the registered object, else a blank placeholder kept under that path
        internal static Object Resource(string path, Type type)
        {
            if (resources.TryGetValue(path, out var o) && o != null)
            {
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.Get(type);
            }
            // A path with nothing usable registered still yields an object named after the file: a
            // fresh prefab, a component on one, or a new instance. Resources.Load in Unity returns
            // null instead, and here only an abstract component type gives null.
            string name = Path.GetFileName(path);
            Object b;
            if (type == typeof(Object) || type == typeof(GameObject)) b = NewPrefab(name);
            else if (typeof(Component).IsAssignableFrom(type)) b = type.IsAbstract ? null : NewPrefab(name).AddComponent(type);
            else
            {
                b = (Object)Activator.CreateInstance(type, true);
                b.name = name;
            }
            if (!resources.ContainsKey(path)) resources[path] = b;
            return b;
        }
        internal static Object[] ResourceList(string path, Type type)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            var names = File.Exists(file)
                ? File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0)
                : resources.Keys.Where(k => k.StartsWith(path + "/") && k.IndexOf('/', path.Length + 1) < 0).Select(Path.GetFileName).ToList();
            // Each name in the listing file yields an object even when nothing is registered under
            // it, because Resource makes a placeholder; Resources.LoadAll in Unity returns only
            // assets that exist.
            return names.Select(n => Resource(path + "/" + n, type)).Where(x => x != null && type.IsInstanceOfType(x)).ToArray();
        }
    }
}
