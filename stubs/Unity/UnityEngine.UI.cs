// Stand-in for the Unity engine (a host these machines lack): only the API that src/ calls.
#pragma warning disable
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public class UnityEvent
    {
        public void AddListener(UnityAction call) { }
        public void RemoveAllListeners() { }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get => null; set { } }
        public GameObject currentSelectedGameObject => null;
    }
    public class BaseInputModule : UIBehaviour { }
    public class PointerInputModule : BaseInputModule { }
    public class StandaloneInputModule : PointerInputModule { }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;
    using UnityEngine.Events;
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get => default; set { } }
        public virtual Material material { get => null; set { } }
        public RectTransform rectTransform => null;
        public virtual Texture mainTexture => null;
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
        public virtual void SetAllDirty() { }
        public Rect GetPixelAdjustedRect() => default;
    }
    public abstract class MaskableGraphic : Graphic { }
    public class Image : MaskableGraphic { public Sprite sprite { get => null; set { } } }
    public class RawImage : MaskableGraphic { public Texture texture { get => null; set { } } }
    public class Text : MaskableGraphic
    {
        public virtual string text { get => null; set { } }
        public Font font { get => null; set { } }
        public int fontSize { get => 0; set { } }
        public TextAnchor alignment { get => default; set { } }
    }
    public struct ColorBlock
    {
        public Color normalColor { get => default; set { } }
        public Color highlightedColor { get => default; set { } }
        public Color pressedColor { get => default; set { } }
        public Color selectedColor { get => default; set { } }
    }
    public class Selectable : UIBehaviour
    {
        public bool interactable { get => true; set { } }
        public Image image { get => null; set { } }
        public ColorBlock colors { get => default; set { } }
        public Graphic targetGraphic { get => null; set { } }
    }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get => null; set { } }
    }
    public class Scrollbar : Selectable
    {
        public float value { get => 0; set { } }
        public float size { get => 0; set { } }
        public virtual void SetValueWithoutNotify(float input) { }
    }
    public class Slider : Selectable { public virtual float value { get => 0; set { } } }
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get => null; set { } }
        public float verticalNormalizedPosition { get => 0; set { } }
        public Vector2 normalizedPosition { get => default; set { } }
    }
    public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { } }
    public abstract class LayoutGroup : UIBehaviour { }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public bool childForceExpandWidth { get => true; set { } }
        public bool childForceExpandHeight { get => true; set { } }
        public bool childControlWidth { get => true; set { } }
        public bool childControlHeight { get => true; set { } }
    }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get => default; set { } }
        public int constraintCount { get => 0; set { } }
    }
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode verticalFit { get => default; set { } }
    }
    public class LayoutElement : UIBehaviour { public virtual bool ignoreLayout { get => false; set { } } }
    public abstract class BaseMeshEffect : UIBehaviour { }
    public class Shadow : BaseMeshEffect { public Color effectColor { get => default; set { } } }
    public class Outline : Shadow { }
}

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour { public bool isPrepared => false; }
}

namespace UnityEngine.Networking { internal class _Placeholder { } }
namespace UnityEngine.SceneManagement { internal class _Placeholder { } }

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public virtual string text { get => null; set { } }
        public bool isTextTruncated => false;
    }
    public class TextMeshProUGUI : TMP_Text { }
}

