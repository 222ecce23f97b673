// Stand-in for the Unity engine (a host these machines lack): Transform hierarchy and RectTransform geometry.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent/child tree of transforms and derives world position, rotation and scale by
    /// composing each level's local values up the parent chain; RectTransform overrides the local
    /// position so that it is computed from anchors, pivot and the parent's rect.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> kids = new();
        internal Vector3 lpos, lscale = Vector3.one;
        internal Quaternion lrot = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value); }
        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent is not null && parent.destroyed) parent = null;
            if (ReferenceEquals(parent, parentT)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            parentT?.kids.Remove(this);
            parentT = parent;
            parent?.kids.Add(this);
            if (worldPositionStays)
            {
                rotation = wr;
                lscale = parent is null ? ws : Div(ws, parent.lossyScale);
                position = wp;
            }
            Engine.ActiveChanged(go, was);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var seg in n.Split('/'))
            {
                t = t.kids.Find(k => k.go.name == seg);
                if (t is null) return null;
            }
            return t;
        }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public void SetAsFirstSibling() => MoveSibling(true);
        public void SetAsLastSibling() => MoveSibling(false);
        void MoveSibling(bool first)
        {
            if (parentT is null) { Engine.objects.Remove(go); if (first) Engine.objects.Insert(0, go); else Engine.objects.Add(go); return; }
            parentT.kids.Remove(this);
            if (first) parentT.kids.Insert(0, this); else parentT.kids.Add(this);
        }
        public int GetSiblingIndex() => parentT is null ? Engine.Roots.IndexOf(go) : parentT.kids.IndexOf(this);

        internal virtual Vector3 GetLocalPos() => lpos;
        internal virtual void SetLocalPos(Vector3 v) => lpos = v;
        public Vector3 localPosition { get => GetLocalPos(); set => SetLocalPos(value); }
        public Vector3 localScale { get => lscale; set => lscale = value; }
        public Quaternion localRotation { get => lrot; set => lrot = value; }
        /// <summary>
        /// lossyScale is internal here and is a plain component-wise product of the local scales,
        /// unlike Unity, where it is a public property.
        /// </summary>
        internal Vector3 lossyScale => parentT is null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);
        public Quaternion rotation
        {
            get => parentT is null ? lrot : parentT.rotation * lrot;
            set => lrot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// TransformPoint and InverseTransformPoint are internal in this stub, whereas Unity
        /// exposes both as public methods.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        internal Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);
        static float D(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }

    /// <summary>
    /// rect size = parent rect size * (anchorMax - anchorMin) + sizeDelta; the pivot sits at anchoredPosition from
    /// the anchor reference point. A RectTransform whose parent is not one (a canvas root) is the screen.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        static readonly Vector2 half = new Vector2(0.5f, 0.5f);
        Vector2 aMin = half, aMax = half, piv = half, size = new Vector2(100, 100), pos;

        public Vector2 sizeDelta { get => size; set => size = value; }
        public Vector2 anchorMin { get => aMin; set => aMin = value; }
        public Vector2 anchorMax { get => aMax; set => aMax = value; }
        public Vector2 pivot { get => piv; set => piv = value; }
        public Vector2 anchoredPosition { get => pos; set => pos = value; }
        public Vector3 anchoredPosition3D { get => new Vector3(pos.x, pos.y, lpos.z); set { pos = value; lpos.z = value.z; } }
        public Vector2 offsetMin
        {
            get => pos - Vector2.Scale(size, piv);
            set { var o = value - offsetMin; size -= o; pos += Vector2.Scale(o, Vector2.one - piv); }
        }
        public Vector2 offsetMax
        {
            get => pos + Vector2.Scale(size, Vector2.one - piv);
            set { var o = value - offsetMax; size += o; pos += Vector2.Scale(o, piv); }
        }

        internal bool IsRoot => parentT is not RectTransform;
        /// <summary>The parent's rect in its local space; the screen for a root.</summary>
        internal Rect ParentRect => parentT is RectTransform p ? p.rect : new Rect(0, 0, Screen.width, Screen.height);
        public Rect rect
        {
            get
            {
                Vector2 s = IsRoot ? new Vector2(Screen.width, Screen.height) : Vector2.Scale(ParentRect.size, aMax - aMin) + size;
                return new Rect(-s.x * piv.x, -s.y * piv.y, s.x, s.y);
            }
        }
        Vector2 AnchorRef { get { var pr = ParentRect; return pr.position + Vector2.Scale(pr.size, aMin + Vector2.Scale(aMax - aMin, piv)); } }
        internal override Vector3 GetLocalPos() { var a = AnchorRef + pos; return new Vector3(a.x, a.y, lpos.z); }
        internal override void SetLocalPos(Vector3 v) { pos = (Vector2)v - AnchorRef; lpos.z = v.z; }

        public void SetSizeWithCurrentAnchors(Axis axis, float s)
        {
            var ps = ParentRect.size;
            if (axis == Axis.Horizontal) size.x = s - ps.x * (aMax.x - aMin.x);
            else size.y = s - ps.y * (aMax.y - aMin.y);
        }
        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] c)
        {
            var r = rect;
            c[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            c[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            c[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            c[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }
}
