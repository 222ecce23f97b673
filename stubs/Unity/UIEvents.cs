// Stand-in for the Unity engine (UI part): UnityEngine.Events, EventSystems, Video, Networking, SceneManagement.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// Listeners run in the order they were added; persistent (prefab-wired) ones first, as in Unity.
    public class UnityEvent
    {
        readonly List<UnityAction> persistent = new List<UnityAction>(), calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        /// Removes the listeners added from code only: prefab-wired ones stay, as in Unity.
        public void RemoveAllListeners() => calls.Clear();
        /// For the prefab loader: a listener wired in the prefab.
        internal void AddPersistentListener(UnityAction call) => persistent.Add(call);
        /// Runs on a copy, so a listener may add or remove listeners.
        public void Invoke() { foreach (var c in persistent.Concat(calls).ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        /// Set by a click (Finger.Click) before onClick runs.
        public GameObject currentSelectedGameObject { get; internal set; }
        protected void Awake() => current = this;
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

namespace UnityEngine.Video
{
    /// No decoding here: a player counts as prepared at once.
    public sealed class VideoPlayer : Behaviour { public bool isPrepared => true; }
}

// Imported by src, nothing used from them.
namespace UnityEngine.Networking { internal class _Placeholder { } }
namespace UnityEngine.SceneManagement { internal class _Placeholder { } }
