// Stand-in for the Unity engine: UnityEngine.EventSystems (the event system, event data and EventTrigger entries). No pointer
// input is raycast: the host names the object a finger is on (EventSystem.Tap / Drag, stand-in-only API).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, BeginDrag = 13, EndDrag = 14 }

    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public int pixelDragThreshold = 10;
        // Nothing is drawn or selected; a pointer is over a UI object only while a finger is held on one (Press).
        public GameObject currentSelectedGameObject => null;
        public bool IsPointerOverGameObject(int pointerId) => held != null;

        // The UI object a finger is held on, which hears PointerUp when the finger is lifted.
        static EventTrigger held;

        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }

        // A finger taps the object: the click goes to the first object up from it with an enabled click handler (a
        // Button, a Toggle, an EventTrigger); with none, a collider on it gets OnMouseDown, OnMouseUp and
        // OnMouseUpAsButton. Null when something took the tap, else what stopped it.
        public static string Tap(GameObject target)
        {
            if (!Shown(target)) return target.name + " is not shown";
            for (var t = target.transform; t != null; t = t.parent)
            {
                var handlers = Array.FindAll(t.GetComponents<Behaviour>(), h => h.isActiveAndEnabled && (h is Selectable || h is EventTrigger));
                if (handlers.Length == 0) continue;
                foreach (var handler in handlers)
                {
                    if (handler is Selectable selectable && !selectable.interactable) return t.name + " is not interactable";
                    if (handler is Button button) button.onClick.Invoke();
                    else if (handler is Toggle toggle) toggle.isOn = !toggle.isOn;
                    else if (handler is EventTrigger trigger)
                        foreach (var type in new[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.PointerClick })
                            trigger.Raise(type);
                }
                return null;
            }
            var collider = target.GetComponent<Collider2D>();
            if (collider == null || !collider.enabled) return "Nothing to tap on " + target.name;
            foreach (var message in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
                target.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
            return null;
        }

        // A finger is held on the object: the first object up from it with an enabled EventTrigger that has a
        // PointerDown entry hears it. Null when something was pressed, else what stopped it.
        public static string Press(GameObject target)
        {
            EventTrigger trigger = TriggerFor(target, EventTriggerType.PointerDown);
            if (trigger == null) return "Nothing to press on " + target.name;
            held = trigger;
            trigger.Raise(EventTriggerType.PointerDown);
            return null;
        }

        // The finger is lifted: the object it was held on hears PointerUp.
        public static void Release()
        {
            Input.Release();
            EventTrigger trigger = held;
            held = null;
            if (trigger != null) trigger.Raise(EventTriggerType.PointerUp);
        }

        // A finger drags the object to the screen point: begin-drag, drag and end-drag go to the first object up from
        // it with an enabled EventTrigger that has drag entries, while the finger is down at the point; it is lifted
        // before the drag ends. Null when something was dragged, else what stopped it.
        public static string Drag(GameObject target, Vector2 point)
        {
            EventTrigger trigger = TriggerFor(target, EventTriggerType.BeginDrag);
            if (trigger == null) return "Nothing to drag on " + target.name;
            Input.Press(point);
            trigger.Raise(EventTriggerType.BeginDrag);
            trigger.Raise(EventTriggerType.Drag);
            Input.Release();
            trigger.Raise(EventTriggerType.EndDrag);
            return null;
        }

        // The first enabled EventTrigger up from the shown object that has an entry of that type.
        static EventTrigger TriggerFor(GameObject target, EventTriggerType type)
        {
            if (!Shown(target)) return null;
            for (var t = target.transform; t != null; t = t.parent)
            {
                var trigger = t.GetComponent<EventTrigger>();
                if (trigger != null && trigger.isActiveAndEnabled && trigger.triggers.Exists(e => e.eventID == type)) return trigger;
            }
            return null;
        }

        // No Canvas or GraphicRaycaster up from the object is switched off: only then is it drawn and raycast.
        static bool Shown(GameObject target)
        {
            for (var t = target.transform; t != null; t = t.parent)
                foreach (var part in t.GetComponents<Behaviour>())
                    if ((part is Canvas || part is GraphicRaycaster) && !part.enabled) return false;
            return true;
        }
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        internal void Raise(EventTriggerType type)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == type) entry.callback.Invoke(new BaseEventData());
        }
    }
}
