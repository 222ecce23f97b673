// Stand-in for the Unity engine (UI part): graphics, texts, buttons, sliders, scroll views (UnityEngine.UI, TMPro).
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = new Color(1, 1, 1, 1);
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
        public virtual Texture mainTexture => null;
        public Rect GetPixelAdjustedRect() => Area;
        internal Rect Area => rectTransform != null ? rectTransform.rect : default;
        public virtual void SetAllDirty() { }

        // Cross-fade alpha: kept apart from color, as Unity does; it moves to the target over the duration.
        float fadeFrom = 1, fadeTo = 1, fadeStart, fadeTime;
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = FadeAlpha; fadeTo = alpha; fadeStart = Time.time; fadeTime = duration;
        }
        internal float FadeAlpha => fadeTime <= 0 ? fadeTo
            : fadeFrom + (fadeTo - fadeFrom) * Math.Clamp((Time.time - fadeStart) / fadeTime, 0f, 1f);

        /// Plain text metrics: a glyph is fontSize/2 wide, a line fontSize*1.2 high; lines wrap at
        /// `width` (no wrap when width <= 0); rich-text tags are not counted. Returns (unwrapped width, height).
        internal static Vector2 TextSize(string text, float fontSize, float width)
        {
            var lines = Regex.Replace(text ?? "", "<[^<>]*>", "").Split('\n');
            float glyph = fontSize * 0.5f;
            int longest = 0, count = 0;
            foreach (var l in lines) longest = Math.Max(longest, l.Length);
            int perLine = width > 0 ? Math.Max(1, (int)(width / glyph + 0.001f)) : Math.Max(1, longest);
            foreach (var l in lines) count += Math.Max(1, (l.Length + perLine - 1) / perLine);
            return longest == 0 && lines.Length == 1 ? new Vector2(0, 0) : new Vector2(longest * glyph, count * fontSize * 1.2f);
        }
    }
    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public override Texture mainTexture => sprite != null ? sprite.texture : null;
    }
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public override Texture mainTexture => texture;
    }
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        internal Vector2 Preferred => TextSize(text, fontSize, Area.width);
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
    }
    [RequireComponent(typeof(RectTransform)), DisallowMultipleComponent]
    public class Selectable : UIBehaviour
    {
        Graphic target;
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; }
        /// Defaults to the Image on the same object (what the editor sets up for a prefab).
        public Graphic targetGraphic { get => target != null ? target : GetComponent<Image>(); set => target = value; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        /// Invoked by a tap (UnityEngine.StandIn.Finger.Click).
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
    /// A Scrollbar under a ScrollRect (as in Unity's Scroll View) shows and drives its vertical position:
    /// value 1 = top, size = visible part of the content (1 = no scrolling needed).
    public class Scrollbar : Selectable
    {
        float own, ownSize = 1;
        ScrollRect View => GetComponentInParent<ScrollRect>();
        public float value
        {
            get { var v = View; return v != null ? v.verticalNormalizedPosition : own; }
            set { var v = View; if (v != null) v.verticalNormalizedPosition = value; else own = Math.Clamp(value, 0f, 1f); }
        }
        public float size
        {
            get { var v = View; return v != null && v.content != null ? v.VisibleFraction : ownSize; }
            set => ownSize = Math.Clamp(value, 0f, 1f);
        }
        public virtual void SetValueWithoutNotify(float input) => value = input;
    }
    public class Slider : Selectable
    {
        float v;
        public virtual float value { get => v; set => v = Math.Clamp(value, 0f, 1f); }
    }
    /// Normalized position (0..1, y = 1 at the top) moves the content inside its parent (the viewport).
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        Vector2 pos = new Vector2(0, 1);
        public RectTransform content { get; set; }
        public float verticalNormalizedPosition { get => pos.y; set => normalizedPosition = new Vector2(pos.x, value); }
        public Vector2 normalizedPosition
        {
            get => pos;
            set
            {
                pos = new Vector2(Math.Clamp(value.x, 0f, 1f), Math.Clamp(value.y, 0f, 1f));
                if (content == null) return;
                Vector2 view = Viewport.size, size = content.rect.size, p = content.anchoredPosition;
                if (size.x > view.x) p.x = -pos.x * (size.x - view.x);
                if (size.y > view.y) p.y = (1 - pos.y) * (size.y - view.y);
                content.anchoredPosition = p;
            }
        }
        Rect Viewport => (content.parent as RectTransform ?? transform as RectTransform).rect;
        internal float VisibleFraction
        {
            get { float h = content.rect.height; return h <= 0 ? 1 : Math.Min(1f, Viewport.height / h); }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour { }
    public class Shadow : BaseMeshEffect { public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f); }
    public class Outline : Shadow { }
}

namespace TMPro
{
    using UnityEngine;

    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        const float FontSize = 36;
        string value = "";
        int setIn = int.MinValue;
        bool truncated;
        public virtual string text
        {
            get => value;
            set { truncated = isTextTruncated; this.value = value ?? ""; setIn = UnityEngine.StandIn.Engine.CurrentFrame; }
        }
        /// Like TMP, only known once a frame has passed since the text was set: until then the previous result.
        public bool isTextTruncated
        {
            get
            {
                if (UnityEngine.StandIn.Engine.CurrentFrame > setIn) truncated = TextSize(value, FontSize, Area.width).y > Area.height + 0.5f;
                return truncated;
            }
        }
        internal Vector2 Preferred => TextSize(value, FontSize, Area.width);
    }
    public class TextMeshProUGUI : TMP_Text { }
}
