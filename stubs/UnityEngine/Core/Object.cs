// Stand-in for UnityEngine (engine core): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52 }

    public class Object
    {
        static int nextId;
        internal bool destroyed;
        string objName = "";
        readonly int id = ++nextId;
        public HideFlags hideFlags;

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() => id;

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.QueueDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) => Engine.Clone(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Engine.Clone(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneObjects().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.comps).OfType<T>().ToArray();

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool prefab;
        bool active = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            comps.Add(new RectTransform { gameObject = this });
            Engine.roots.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            comps.Add(c);
            if (c is MonoBehaviour) Engine.Refresh(this);
            return c;
        }

        internal Component Get(Type type) => comps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        // no scene file: a missing concrete T is added, as the scene would hold it
        public T GetComponent<T>()
        {
            var c = Get(typeof(T));
            if (c == null && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract && !destroyed) c = AddComponent(typeof(T));
            return (T)(object)c;
        }
        public Component GetComponent(Type type) => Get(type);
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool inactive, List<T> list)
        {
            if (!inactive && !t.gameObject.activeSelf) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (var ch in t.children) Collect(ch, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.Get(typeof(T)) is Component c) return (T)(object)c;
            return default(T);
        }

        // no scene file: a missing object is created blank and active where it was looked for
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            var first = Engine.SceneObjects().FirstOrDefault(t => t.name == parts[0] && (parts.Length > 1 ? t.parent == null : t.gameObject.activeInHierarchy))
                ?? Engine.SceneObjects().FirstOrDefault(t => t.name == parts[0] && t.gameObject.activeInHierarchy)
                ?? new GameObject(parts[0]).transform;
            return parts.Length == 1 ? first.gameObject : first.Find(string.Join("/", parts.Skip(1))).gameObject;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            var t = Engine.SceneObjects().FirstOrDefault(x => x.gameObject.tag == tag && x.gameObject.activeInHierarchy);
            return t != null ? t.gameObject : new GameObject(tag) { tag = tag };
        }
    }

    public class Component : Object
    {
        GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform => go.transform;
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set { if (on == value) return; on = value; if (this is MonoBehaviour) Engine.Refresh(gameObject); }
        }
        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value), methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.stack.Contains(routine));
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.method == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
