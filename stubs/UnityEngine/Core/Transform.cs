// Stand-in for UnityEngine (engine core): Transform and RectTransform, a plain hierarchy with local and world values.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return up; } set { SetParent(value, true); } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == up) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (up != null) up.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            up = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.prefab) Engine.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = p == null ? ws : Div(ws, p.lossyScale);
            }
            Engine.Refresh(gameObject);
        }

        public Vector3 position
        {
            get { return up == null ? localPosition : up.TransformPoint(localPosition); }
            set { localPosition = up == null ? value : up.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return up == null ? localRotation : up.rotation * localRotation; }
            set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
        }
        public Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return up == null ? v : up.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = up == null ? p : up.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(localRotation) * (v - localPosition), localScale);
        }
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public int childCount => children.Count;

        // no scene file: a missing child is created blank and active
        public Transform GetChild(int index)
        {
            while (children.Count <= index) Blank("New Game Object");
            // Unity's GetChild throws for an index out of range; here the loop above pads the
            // children with blank objects until the index exists.
            return children[index];
        }
        public Transform Find(string n)
        {
            var t = this;
            // A path part with no matching child is created as a blank child, so this never gives
            // null, unlike Unity's Find, which returns null for a missing path.
            foreach (var part in n.Split('/'))
                t = t.children.FirstOrDefault(c => c.name == part) ?? t.Blank(part);
            return t;
        }
        Transform Blank(string n)
        {
            var t = new GameObject(n).transform;
            t.SetParent(this, false);
            return t;
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal virtual void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }
    }

    // every GameObject here carries a RectTransform, so that UI casts hold; for other objects the rect is unused
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        // sizeDelta plus the anchors' share of the parent's size, around a centred pivot
        public Rect rect
        {
            get
            {
                var pr = parent is RectTransform p ? p.rect : new Rect();
                float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * pr.width, h = sizeDelta.y + (anchorMax.y - anchorMin.y) * pr.height;
                return new Rect(-w / 2, -h / 2, w, h);
            }
        }

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            var r = (RectTransform)t;
            anchorMin = r.anchorMin;
            anchorMax = r.anchorMax;
            sizeDelta = r.sizeDelta;
        }
    }
}
