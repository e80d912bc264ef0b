// Stand-in for the Android plugin's DefaultPreviewButton: a tapped collider that dispatches "click" to its listeners.
using System.Collections.Generic;
using UnityEngine;

public class DefaultPreviewButton : MonoBehaviour
{
    private readonly Dictionary<string, List<EventHandlerFunction>> listeners = new Dictionary<string, List<EventHandlerFunction>>();

    public void addEventListener(string eventName, EventHandlerFunction handler)
    {
        List<EventHandlerFunction> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            list = new List<EventHandlerFunction>();
            listeners[eventName] = list;
        }
        list.Add(handler);
    }

    private void OnMouseUpAsButton()
    {
        OnClick();
    }

    protected virtual void OnClick()
    {
        dispatch("click");
    }

    private void dispatch(string eventName)
    {
        List<EventHandlerFunction> list;
        if (listeners.TryGetValue(eventName, out list))
        {
            foreach (EventHandlerFunction handler in list.ToArray())
            {
                handler();
            }
        }
    }
}
