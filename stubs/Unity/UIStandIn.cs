// Stand-in for the Unity engine (UI part): the finger and the screen print used by the host program and tests.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    /// Pointer down/up listeners wired in a prefab (Unity's EventTrigger), run by Finger.Press / Release.
    public class PointerEvents : MonoBehaviour
    {
        public UnityEvent down = new UnityEvent();
        public UnityEvent up = new UnityEvent();
    }

    /// What a finger does on the screen. Unity takes it during a frame, whose end lays out the canvas before the next one.
    public static class Finger
    {
        /// A tap on a Button: selects it in the EventSystem, then runs onClick. False, with no effect,
        /// when there is no Button or it is not active in the hierarchy, enabled and interactable.
        public static bool Click(GameObject button)
        {
            var b = button != null ? button.GetComponent<Button>() : null;
            if (b == null || !button.activeInHierarchy || !b.enabled || !b.interactable) return false;
            var es = EventSystem.current;
            if (es != null) es.currentSelectedGameObject = button;
            b.onClick.Invoke();
            Engine.LayOut();
            return true;
        }

        /// Pointer down / up on an object: its enabled IPointerDownHandler / IPointerUpHandler components
        /// and PointerEvents listeners. False when the object is not active in the hierarchy.
        public static bool Press(GameObject target) => Pointer(target, true);
        public static bool Release(GameObject target) => Pointer(target, false);

        static bool Pointer(GameObject target, bool down)
        {
            if (target == null || !target.activeInHierarchy) return false;
            var data = new PointerEventData();
            var own = target.GetComponentsInChildren<Component>().Where(c => c.gameObject == target).ToArray();
            foreach (var c in own)
            {
                if (c is Behaviour be && !be.enabled) continue;
                if (down && c is IPointerDownHandler d) d.OnPointerDown(data);
                if (!down && c is IPointerUpHandler u) u.OnPointerUp(data);
                if (c is PointerEvents p) (down ? p.down : p.up).Invoke();
            }
            Engine.LayOut();
            return true;
        }

        /// Moves a slider as a finger would (between Press and Release). False if the slider cannot be used.
        public static bool Drag(GameObject slider, float value)
        {
            var s = slider != null ? slider.GetComponent<Slider>() : null;
            if (s == null || !slider.activeInHierarchy || !s.enabled || !s.interactable) return false;
            s.value = value;
            Engine.LayOut();
            return true;
        }
    }

    /// The screen as text: one line per active GameObject under a root, indented by depth, with its visible UI.
    /// E.g. `  Play image=PlayIcon #FFFFFFFF button` or `  Title text "Hello" #323232FF`; "(off-screen)" after the name of an object of some size wholly outside the canvas.
    public static class ScreenText
    {
        public static string Print(GameObject root)
        {
            var sb = new StringBuilder();
            if (root != null && root.activeInHierarchy) Line(sb, root.transform, 0, Box(root.transform));
            return sb.ToString();
        }

        // World box (min x, min y, max x, max y) of a RectTransform; null for a plain Transform.
        static float[] Box(Transform t)
        {
            if (t is not RectTransform rt) return null;
            var c = new Vector3[4];
            rt.GetWorldCorners(c);
            return new[] { c[0].x, c[0].y, c[2].x, c[2].y };
        }

        static void Line(StringBuilder sb, Transform t, int depth, float[] screen)
        {
            var go = t.gameObject;
            sb.Append(' ', depth * 2).Append(go.name);
            var box = Box(t);
            if (box != null && screen != null && box[2] > box[0] && box[3] > box[1] && (box[2] <= screen[0] || box[0] >= screen[2] || box[3] <= screen[1] || box[1] >= screen[3]))
                sb.Append(" (off-screen)");
            var img = go.GetComponent<Image>();
            if (img != null) Graphic(sb.Append(" image=").Append(img.sprite != null ? img.sprite.name : "none"), img);
            var raw = go.GetComponent<RawImage>();
            if (raw != null) Graphic(sb.Append(" raw=").Append(raw.texture != null ? raw.texture.name : "none"), raw);
            var text = go.GetComponent<Text>();
            if (text != null) Graphic(sb.Append(" text ").Append(Quote(text.text)), text);
            var tmp = go.GetComponent<TMPro.TMP_Text>();
            if (tmp != null) Graphic(sb.Append(" text ").Append(Quote(tmp.text)), tmp);
            var button = go.GetComponent<Button>();
            if (button != null) Off(sb.Append(" button").Append(button.interactable ? "" : " disabled"), button);
            var slider = go.GetComponent<Slider>();
            if (slider != null) Off(sb.Append(" slider=").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture)).Append(slider.interactable ? "" : " disabled"), slider);
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) Line(sb, t.GetChild(i), depth + 1, screen);
        }

        static void Graphic(StringBuilder sb, Graphic g)
        {
            sb.Append(' ').Append(Hex(g.color));
            if (g.FadeAlpha != 1) sb.Append(" fade=").Append(g.FadeAlpha.ToString("0.00", CultureInfo.InvariantCulture));
            Off(sb, g);
        }
        static void Off(StringBuilder sb, Behaviour b) { if (!b.enabled) sb.Append(" (off)"); }
        static string Quote(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";
        static int Byte(float v) => (int)Math.Round(Math.Clamp(v, 0f, 1f) * 255);
        static string Hex(Color c) => $"#{Byte(c.r):X2}{Byte(c.g):X2}{Byte(c.b):X2}{Byte(c.a):X2}";
    }
}
