/*
 * Attaches a click callback to any object: Get returns the listener already on it or adds one, and
 * each pointer click passes the clicked object to onClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 点击监听: Get 取物体上的监听(没有就添加), 被点击时调用 onClick
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go);
    /// <summary>
    /// Assigning with = replaces earlier handlers; while it is null, clicks do nothing.
    /// </summary>
    public VoidDelegate onClick;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
