/*
 * A scroll view whose current drag can be cut off: after StopDrag is called, the next drag event
 * ends the gesture instead of scrolling.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StoppableScroll : ScrollRect
{

    bool dragStop;

	public void StopDrag()
    {
        dragStop = true;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // Cleared at the start of each gesture, so a stop only affects the drag it was called
        // during.
        dragStop = false;
        base.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (dragStop)
        {
            eventData.dragging = false;
            OnEndDrag(eventData);
            return;
        }
        base.OnDrag(eventData);
    }
}
