// Stands in for the Unity engine: Transform (the hierarchy and the position / rotation / scale of an
// object, all stored values) and RectTransform (the UI rectangle: pivot and size, anchored at the
// middle of its parent).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null) t = t.m_parent;
                return t;
            }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        // the children, in sibling order
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            for (Transform t = p; t != null; t = t.m_parent)
                if (t == this) return;   // can't become a child of its own descendant
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            bool will = go.activeSelf && (p == null || p.gameObject.activeInHierarchy);
            if (was && !will) EngineHost.Deactivate(go);
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Detach();
            AttachTo(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!was && will) EngineHost.Activate(go);
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        internal void Detach()
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = null;
        }

        internal void AttachTo(Transform p)
        {
            m_parent = p;
            if (p != null) p.m_children.Add(this);
        }

        /// <summary>
        /// A transform with no parent keeps its place in this stub, unlike Unity, which also
        /// reorders root objects within the scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            List<Transform> list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        // a child by name, or a path "a/b/c" below this transform (inactive ones too)
        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.m_children)
                    if (!c.m_destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public Transform FindChild(string n) { return Find(n); }

        // ---- local values ----

        internal virtual Vector3 LocalPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 localPosition
        {
            get { return LocalPosition; }
            set { LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        // ---- world values (through the parents) ----

        public Vector3 position
        {
            get { return m_parent == null ? LocalPosition : m_parent.TransformPoint(LocalPosition); }
            set { LocalPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        /// <summary>
        /// Internal in this stub, unlike Unity, where Transform.rotation is a public property.
        /// </summary>
        internal Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = (m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value).Normalized(); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Internal here, whereas Unity exposes lossyScale as a public read-only property.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        /// <summary>
        /// Internal in this stub, unlike Unity, where TransformPoint and InverseTransformPoint are
        /// public methods.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = LocalPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(m_localRotation) * (v - LocalPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }

        // turns about its own axes by these angles (degrees)
        public void Rotate(float x, float y, float z) { m_localRotation = (m_localRotation * Quaternion.Euler(new Vector3(x, y, z))).Normalized(); }

        // turns the z axis towards the point, the y axis up as far as it can
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        internal virtual void CopyLocalFrom(Transform src)
        {
            m_localPosition = src.m_localPosition;
            m_localRotation = src.m_localRotation;
            m_localScale = src.m_localScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_sizeDelta = new Vector2(100f, 100f);
        // the stored place: the pivot relative to the anchor reference point, and z
        Vector3 m_anchoredPosition = Vector3.zero;

        internal RectTransform() { }

        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

        public Vector2 anchoredPosition
        {
            get { return m_anchoredPosition; }
            set { m_anchoredPosition = new Vector3(value.x, value.y, m_anchoredPosition.z); }
        }

        // the anchor reference point in the parent's local space: the middle of the parent's rectangle
        Vector2 AnchorReference()
        {
            // Unity places the anchor from anchorMin and anchorMax, which this stub does not keep,
            // so every rectangle acts as if anchored at (0.5, 0.5) of its parent.
            RectTransform p = parent as RectTransform;
            if (p == null) return Vector2.zero;
            return new Vector2((0.5f - p.m_pivot.x) * p.m_sizeDelta.x, (0.5f - p.m_pivot.y) * p.m_sizeDelta.y);
        }

        internal override Vector3 LocalPosition
        {
            get
            {
                Vector2 r = AnchorReference();
                return new Vector3(m_anchoredPosition.x + r.x, m_anchoredPosition.y + r.y, m_anchoredPosition.z);
            }
            set
            {
                Vector2 r = AnchorReference();
                m_anchoredPosition = new Vector3(value.x - r.x, value.y - r.y, value.z);
            }
        }

        // the rectangle in its own space: sizeDelta around the pivot
        internal Rect rect
        {
            get { return new Rect(-m_pivot.x * m_sizeDelta.x, -m_pivot.y * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y); }
        }

        // bottom left, top left, top right, bottom right
        public void GetWorldCorners(Vector3[] corners)
        {
            // A null array, or one with fewer than four elements, throws here; Unity logs an error
            // and returns without filling it.
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        internal override void CopyLocalFrom(Transform src)
        {
            base.CopyLocalFrom(src);
            RectTransform r = src as RectTransform;
            if (r == null) return;
            m_pivot = r.m_pivot;
            m_sizeDelta = r.m_sizeDelta;
            m_anchoredPosition = r.m_anchoredPosition;
        }
    }
}
