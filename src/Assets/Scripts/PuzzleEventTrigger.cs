/*
 * Forwards EventSystem pointer-down, drag and pointer-up events on this object to delegate fields
 * that other code assigns. An unassigned delegate turns the event into a no-op.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PuzzleEventTrigger : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public delegate void EventTriggerDel(PointerEventData eventData);

    public EventTriggerDel onPointerDown;
    public EventTriggerDel onDrag;
    public EventTriggerDel onPointerUp;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null)
        {
            onPointerDown(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null)
        {
            onDrag(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null)
        {
            onPointerUp(eventData);
        }
    }
}
