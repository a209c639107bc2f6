// Stand-in for UnityEngine.EventSystems.EventTrigger: entries of callbacks per event type.
// EventTrigger.Send is the host's pointer: it delivers one event to an object as the EventSystem
// would (first object up the parents that handles it).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public enum EventTriggerType { PointerDown, PointerUp }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> entries = new List<Entry>();

        public List<Entry> triggers { get { return entries; } }

        /// <summary>Invokes the callbacks of every entry for that event type.</summary>
        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in entries.ToArray())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
        }

        /// <summary>
        /// For the host: sends one event to the first object from go up through its parents that
        /// has an active, enabled EventTrigger, and runs each such trigger there. An exception is
        /// reported to EngineHost and the other triggers still run.
        /// </summary>
        public static void Send(GameObject go, EventTriggerType type)
        {
            if (go == null || !go.activeInHierarchy) return;
            var data = new BaseEventData();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                EventTrigger[] handlers = Array.FindAll(t.gameObject.GetComponents<EventTrigger>(), e => e.isActiveAndEnabled);
                if (handlers.Length == 0) continue;
                foreach (EventTrigger e in handlers)
                {
                    if (!e.isActiveAndEnabled) continue;
                    try { e.Execute(type, data); }
                    catch (Exception ex) { EngineHost.ReportException(ex); }
                }
                return;
            }
        }
    }
}
