// Stand-in for UnityEngine.EventSystems.EventTrigger: entries of callbacks per event type.
// EventTrigger.Send is the host's pointer: it delivers one event to an object as the EventSystem
// would (first object up the parents that handles it).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4,
        Drag = 5, Drop = 6, Scroll = 7, UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11,
        InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16,
    }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler,
        IPointerUpHandler, IPointerClickHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; }
            set { m_Delegates = value; }
        }

        /// <summary>Invokes the callbacks of every entry for that event type.</summary>
        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }

        /// <summary>Instance form of Send, starting at this trigger's object.</summary>
        public void Fire(EventTriggerType type) { Send(gameObject, type); }

        // Calls one handler of that event type; false when the component does not handle it.
        static bool Deliver(Component c, EventTriggerType type, PointerEventData data)
        {
            switch (type)
            {
                case EventTriggerType.PointerEnter: if (c is IPointerEnterHandler en) { en.OnPointerEnter(data); return true; } return false;
                case EventTriggerType.PointerExit: if (c is IPointerExitHandler ex) { ex.OnPointerExit(data); return true; } return false;
                case EventTriggerType.PointerDown: if (c is IPointerDownHandler d) { d.OnPointerDown(data); return true; } return false;
                case EventTriggerType.PointerUp: if (c is IPointerUpHandler u) { u.OnPointerUp(data); return true; } return false;
                case EventTriggerType.PointerClick: if (c is IPointerClickHandler cl) { cl.OnPointerClick(data); return true; } return false;
                default: if (c is EventTrigger t) { t.Execute(type, data); return true; } return false;
            }
        }

        static bool Handles(Component c, EventTriggerType type)
        {
            if (!(c is Behaviour b) || !b.isActiveAndEnabled) return false;
            switch (type)
            {
                case EventTriggerType.PointerEnter: return c is IPointerEnterHandler;
                case EventTriggerType.PointerExit: return c is IPointerExitHandler;
                case EventTriggerType.PointerDown: return c is IPointerDownHandler;
                case EventTriggerType.PointerUp: return c is IPointerUpHandler;
                case EventTriggerType.PointerClick: return c is IPointerClickHandler;
                default: return c is EventTrigger;
            }
        }

        /// <summary>
        /// For the host: sends one event to the first object from go up through its parents that
        /// has an active, enabled handler for it (EventTriggers and IPointer*Handler components),
        /// and calls each such handler there. An exception is reported to EngineHost and the other
        /// handlers still run. Returns false when no object handled it.
        /// </summary>
        public static bool Send(GameObject go, EventTriggerType type)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var data = new PointerEventData(EventSystem.current) { pointerPress = go, clickCount = 1 };
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Component[] handlers = Array.FindAll(t.gameObject.GetComponents<Component>(), c => Handles(c, type));
                if (handlers.Length == 0) continue;
                foreach (Component c in handlers)
                {
                    if (!Handles(c, type)) continue;
                    try { Deliver(c, type, data); }
                    catch (Exception e) { EngineHost.ReportException(e); }
                }
                return true;
            }
            return false;
        }
    }
}
