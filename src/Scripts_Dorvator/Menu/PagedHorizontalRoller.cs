/*
 * Turns a horizontal drag into discrete page steps on a roller. Pressed records where the touch
 * started and which page was current. Dragged moves the coordinate and turns the page whenever it
 * strays past changePageThreshold from the current page's position. Released turns one page for a
 * longer drag that has not already turned one. Each frame, Update clamps the coordinate while
 * held, otherwise eases it toward the current page, then applies the move.
 */
using System;
using UnityEngine;

public class PagedHorizontalRoller : HorizontalRoller
{
    private Vector2 initialTouchPoint;

    private int pressedPageIndex;

    public int currentPageIndex;

    public float pageWidth;

    public int pageCount;

    public float changePageThreshold;

    private Action<int> onPageChange;

    public void SetOnPageChange(Action<int> onPageChange)
    {
        this.onPageChange = onPageChange;
    }

    public void SetCurrentElement(int element)
    {
        this.currentPageIndex = element;
    }

    public override void Pressed(Vector2 touchPoint)
    {
        base.Pressed(touchPoint);
        this.initialTouchPoint = touchPoint;
        this.pressedPageIndex = this.currentPageIndex;
    }

    public override void Dragged(Vector2 touchPoint)
    {
        if (this.reverse)
        {
            this.speed -= (touchPoint.x - this.lastTouchPoint.x) * this.normalizeFactor;
        }
        else
        {
            this.speed += (touchPoint.x - this.lastTouchPoint.x) * this.normalizeFactor;
        }
        // The pixel delta is scaled by 2 * camScale / Screen.width into the roller's coordinate,
        // so a drag across the full screen width moves it by 2 * camScale.
        this.currentCoord += (touchPoint.x - this.lastTouchPoint.x) * 2f * (float)this.camScale / (float)Screen.width;
        // Page positions fall as the index rises, so pushing the coordinate above the current
        // page's position steps back to the previous page.
        if (this.currentCoord > this.GetCurrentElementPosition() + this.changePageThreshold)
        {
            this.PageChanged(-1);
        }
        if (this.currentCoord < this.GetCurrentElementPosition() - this.changePageThreshold)
        {
            this.PageChanged(1);
        }
        this.lastTouchPoint = touchPoint;
    }

    public override void Released()
    {
        base.Released();
        float x = (this.lastTouchPoint - this.initialTouchPoint).x;
        // A drag that already turned the page turns no further one
        if (Mathf.Abs(x) > this.changePageThreshold && this.currentPageIndex == this.pressedPageIndex)
        {
            this.PageChanged((x > 0f) ? -1 : 1);
        }
    }

    private void Update()
    {
        if (this.isHeld)
        {
            if (this.currentCoord > (float)this.end)
            {
                this.currentCoord = (float)this.end;
                this.speed = 0f;
            }
            else if (this.currentCoord < (float)this.start)
            {
                this.currentCoord = (float)this.start;
                this.speed = 0f;
            }
        }
        else
        {
            // Each frame covers 0.2 * speedFactor of the remaining gap, so with speedFactor 1 a
            // gap of 10 shrinks to 8.
            this.currentCoord = Mathf.Lerp(this.currentCoord, this.GetCurrentElementPosition(), 0.2f * this.speedFactor);
        }
        this.ApplyMove();
    }

    private void PageChanged(int change)
    {
        // Out-of-range steps pin the index to 0 or pageCount - 1 and fire no callback, so with
        // pageCount 3 a step from index 2 stays at 2.
        if (this.currentPageIndex + change < 0)
        {
            this.currentPageIndex = 0;
        }
        else if (this.currentPageIndex + change >= this.pageCount)
        {
            this.currentPageIndex = this.pageCount - 1;
        }
        else
        {
            this.currentPageIndex += change;
            if (this.onPageChange != null)
            {
                // The callback receives a 1-based page number, so index 0 is reported as page 1.
                this.onPageChange(this.currentPageIndex + 1);
            }
        }
    }

    public void ForceCurrentElementIndex(int elementIndex)
    {
        this.currentPageIndex = elementIndex;
    }

    private float GetCurrentElementPosition()
    {
        // Page 0 sits at end, and with end 0 and pageWidth 5, page 2 sits at -10.
        return (float)this.end - this.pageWidth * (float)this.currentPageIndex;
    }
}
