// Stands in for UnityEngine.EventSystems: the EventTrigger component and its entries, callable through Raise.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Drag = 5,
        Drop = 6,
        BeginDrag = 13,
        EndDrag = 14
    }

    public class BaseEventData
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        // Not Unity API: what the event system does when this kind of pointer event hits the object.
        public void Raise(EventTriggerType type)
        {
            BaseEventData data = new BaseEventData();
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == type)
                {
                    entry.callback.Invoke(data);
                }
            }
        }
    }
}
