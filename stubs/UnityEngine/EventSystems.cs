// Stand-in for the Unity engine: the event system and EventTrigger.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems;

public class EventSystem : MonoBehaviour
{
    public GameObject currentSelectedGameObject;
}

public enum EventTriggerType { PointerDown, PointerUp }

public class EventTrigger : MonoBehaviour
{
    [Serializable]
    public class Entry
    {
        public EventTriggerType eventID;
        public UnityEvent callback = new UnityEvent();
    }

    public List<Entry> triggers = new List<Entry>();
    bool busy;
    public void OnPointerDown(object eventData = null) => Fire(EventTriggerType.PointerDown);
    public void OnPointerUp(object eventData = null) => Fire(EventTriggerType.PointerUp);

    // A persistent call that sends OnPointerDown to this same object must not come back here.
    void Fire(EventTriggerType type)
    {
        if (busy) return;
        busy = true;
        try
        {
            foreach (var e in triggers.ToArray()) if (e.eventID == type) e.callback.Invoke();
        }
        finally
        {
            busy = false;
        }
    }
}
