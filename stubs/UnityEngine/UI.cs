// Stand-in for the Unity engine (UnityEngine.dll): UI components that keep their values, events, and the
// event system that hands a touch on a UI object to the first handler up its hierarchy.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Component Copy() {
            var b = (Button)base.Copy();
            b.onClick = new ButtonClickedEvent();
            return b;
        }
    }

    /// <summary>
    /// Flipping isOn fires no onValueChanged event here, unlike Unity's Toggle.
    /// </summary>
    public class Toggle : Component
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position, pressPosition;
        /// <summary>
        /// The eventSystem argument is dropped, unlike Unity, which keeps it on the event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        internal static bool overObject;
        static Vector2 pressPosition;

        void OnEnable() { current = this; }

        /// <summary>
        /// Ignores pointerId and does no hit test: it returns the flag that Touch sets, unlike
        /// Unity, which checks that pointer against the UI under it.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return overObject; }

        /// <summary>A touch that begins (down) or ends on a UI object, at its position; the host calls it
        /// before the frame runs (not a Unity API).</summary>
        public void Touch(GameObject target, bool down) {
            Vector2 at = target.transform.position;
            if (down) pressPosition = at;
            Input.SetTouch(at, down ? TouchPhase.Began : TouchPhase.Ended);
            overObject = true;
            var data = new PointerEventData(this) { position = at, pressPosition = pressPosition };
            for (var t = target.transform; t != null; t = t.parent) {
                var handlers = t.GetComponents<Component>().Where(c => c is IPointerDownHandler || c is IPointerUpHandler || c is UI.Button || c is UI.Toggle).ToList();
                if (handlers.Count == 0) continue;
                foreach (var h in handlers) {
                    if (down && h is IPointerDownHandler) ((IPointerDownHandler)h).OnPointerDown(data);
                    if (!down && h is IPointerUpHandler) ((IPointerUpHandler)h).OnPointerUp(data);
                    if (!down && h is UI.Button) ((UI.Button)h).onClick.Invoke();
                    if (!down && h is UI.Toggle) ((UI.Toggle)h).isOn = !((UI.Toggle)h).isOn;
                }
                return;
            }
        }
    }
}
