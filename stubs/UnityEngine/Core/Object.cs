// Stand-in for UnityEngine (engine core): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        string objName = "";
        readonly int id = ++nextId;

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() => id;

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => (T)Engine.Clone(original, parent, worldPositionStays);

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

        public GameObject(string name)
        {
            this.name = name;
            // The first component of every new object here is a RectTransform, which the transform
            // property casts; Unity gives a new GameObject a plain Transform.
            comps.Add(new RectTransform { gameObject = this });
            Engine.roots.Add(this);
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
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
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
            // The walk up the parents also searches inactive objects here, while Unity's
            // GetComponentInParent skips inactive ones by default.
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
            // When no active object has the tag, this stub creates one named and tagged with it;
            // Unity returns null.
            return t != null ? t.gameObject : new GameObject(tag) { tag = tag };
        }
    }

    public class Component : Object
    {
        GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform => go.transform;
        public override string name { get { return go.name; } set { go.name = value; } }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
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
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }
}
