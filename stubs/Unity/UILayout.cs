// Stand-in for the Unity engine (UI part): layout groups, content size fitters, LayoutRebuilder (UnityEngine.UI).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    /// Plain layout: children placed from the top-left in sibling order, no padding or spacing.
    /// Runs on ForceRebuildLayoutImmediate and, as Unity's canvas does, at the end of every frame.
    public static class LayoutRebuilder
    {
        /// Lays out the active subtree bottom-up (twice, so widths set by a parent reach the children's text heights).
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null || !layoutRoot.gameObject.activeInHierarchy) return;
            Build(layoutRoot); Build(layoutRoot);
        }

        static void Build(RectTransform rt)
        {
            for (int i = 0; i < rt.childCount; i++)
                if (rt.GetChild(i) is RectTransform c && c.gameObject.activeSelf) Build(c);
            var fitter = rt.GetComponent<ContentSizeFitter>();
            if (fitter != null && fitter.enabled) fitter.Fit();
            var group = rt.GetComponent<LayoutGroup>();
            if (group != null && group.enabled) group.Arrange();
        }

        /// Preferred size: an enabled layout group's content, a text's plain size, else the current size.
        internal static Vector2 Preferred(RectTransform rt)
        {
            var g = rt.GetComponent<LayoutGroup>();
            if (g != null && g.enabled) return g.Preferred();
            var t = rt.GetComponent<Text>();
            if (t != null && t.enabled) return t.Preferred;
            var tmp = rt.GetComponent<TMPro.TMP_Text>();
            if (tmp != null && tmp.enabled) return tmp.Preferred;
            return rt.rect.size;
        }

        /// End-of-frame layout: done from the topmost object that drives layout, so each subtree is built once.
        internal static void EndOfFrame(UIBehaviour driver)
        {
            if (driver is ContentSizeFitter && Drives(driver.transform, false)) return;
            for (var p = driver.transform.parent; p != null; p = p.parent) if (Drives(p, true)) return;
            ForceRebuildLayoutImmediate(driver.transform as RectTransform);
        }
        static bool Drives(Transform t, bool fitterToo)
        {
            var g = t.GetComponent<LayoutGroup>(); var f = fitterToo ? t.GetComponent<ContentSizeFitter>() : null;
            return (g != null && g.enabled) || (f != null && f.enabled);
        }

        /// Places a child at (left, top) from the parent's top-left; a stretched axis fills the parent instead.
        internal static void Place(RectTransform c, float left, float top, float w, float h, bool stretchX, bool stretchY)
        {
            c.anchorMin = new Vector2(0, stretchY ? 0 : 1);
            c.anchorMax = new Vector2(stretchX ? 1 : 0, 1);
            var pivot = c.pivot;
            c.sizeDelta = new Vector2(stretchX ? 0 : w, stretchY ? 0 : h);
            c.anchoredPosition = new Vector2(stretchX ? 0 : left + w * pivot.x, stretchY ? 0 : -(top + h * (1 - pivot.y)));
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        RectTransform Rt => transform as RectTransform;
        /// Active children in sibling order, except those whose LayoutElement ignores layout.
        internal List<RectTransform> Children()
        {
            var list = new List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                if (!(transform.GetChild(i) is RectTransform c) || !c.gameObject.activeSelf) continue;
                var e = c.GetComponent<LayoutElement>();
                if (e == null || !e.enabled || !e.ignoreLayout) list.Add(c);
            }
            return list;
        }
        internal Rect Area => Rt.rect;
        internal abstract Vector2 Preferred();
        internal abstract void Arrange();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
        internal abstract bool Vertical { get; }

        // Child size per axis [x, y]: its preferred size on a controlled axis, else its current size.
        float[] Size(RectTransform c)
        {
            Vector2 cur = c.rect.size, pref = childControlWidth || childControlHeight ? LayoutRebuilder.Preferred(c) : cur;
            return new[] { childControlWidth ? pref.x : cur.x, childControlHeight ? pref.y : cur.y };
        }
        internal override Vector2 Preferred()
        {
            int m = Vertical ? 1 : 0;
            float main = 0, cross = 0;
            foreach (var s in Children().Select(Size)) { main += s[m]; cross = Math.Max(cross, s[1 - m]); }
            return Vertical ? new Vector2(cross, main) : new Vector2(main, cross);
        }
        internal override void Arrange()
        {
            var kids = Children();
            var sizes = kids.Select(Size).ToList();
            int m = Vertical ? 1 : 0;
            bool[] control = { childControlWidth, childControlHeight }, expand = { childForceExpandWidth, childForceExpandHeight };
            float[] area = { Area.width, Area.height };
            float total = sizes.Sum(s => s[m]);
            // A controlled and force-expanded main axis shares the free space among the children.
            float extra = control[m] && expand[m] && total < area[m] ? (area[m] - total) / kids.Count : 0;
            float at = 0;
            for (int i = 0; i < kids.Count; i++)
            {
                var s = sizes[i]; s[m] += extra;
                bool stretch = control[1 - m] && expand[1 - m];
                if (Vertical) LayoutRebuilder.Place(kids[i], 0, at, s[0], s[1], stretch, false);
                else LayoutRebuilder.Place(kids[i], at, 0, s[0], s[1], false, stretch);
                at += s[m];
            }
        }
    }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override bool Vertical => true; }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override bool Vertical => false; }

    /// Cells of cellSize, row by row; constraintCount > 0 fixes the number of columns, else as many as fit.
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public int constraintCount { get; set; }
        int Columns(int n) => constraintCount > 0 ? constraintCount
            : Math.Max(1, Math.Min(n, cellSize.x > 0 ? (int)(Area.width / cellSize.x + 0.001f) : n));
        internal override Vector2 Preferred()
        {
            int n = Children().Count, cols = Columns(n);
            return new Vector2(cols * cellSize.x, (n + cols - 1) / cols * cellSize.y);
        }
        internal override void Arrange()
        {
            var kids = Children(); int cols = Columns(kids.Count);
            for (int i = 0; i < kids.Count; i++)
                LayoutRebuilder.Place(kids[i], i % cols * cellSize.x, i / cols * cellSize.y, cellSize.x, cellSize.y, false, false);
        }
    }

    /// Sizes its object to its preferred size (layout group content or text) on the fitted axes.
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
        internal void Fit()
        {
            var rt = transform as RectTransform;
            if (horizontalFit != FitMode.Unconstrained)
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, LayoutRebuilder.Preferred(rt).x);
            if (verticalFit != FitMode.Unconstrained) // after the width, which text height depends on
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, LayoutRebuilder.Preferred(rt).y);
        }
    }
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour { public virtual bool ignoreLayout { get; set; } }
}
