/*
 * A cyclic horizontal list that can limit each swipe to one element away from the element where
 * the press began. It fades the underlay and scales items by their distance from the scroll
 * coordinate.
 */
using UnityEngine;



// A scroll list cyclic
public class FilterList : CyclicHorizontalList
{
    public SpriteRenderer underlay;

    public bool singleSwipeElementLimitEnabled = false;
    private int startedSwipeOnElementIndex = 0;

    protected override void AutoChangeCurrentElement(int newElement)
    {
        if (singleSwipeElementLimitEnabled)
        {
            // Changes more than one cyclic step away from the element where the press began are
            // ignored, so the current index cannot run ahead.
            if (Helper.CyclicDistance(newElement, startedSwipeOnElementIndex, Count - 1) > 1)
            {
                return;
            }
        }

        base.AutoChangeCurrentElement(newElement);
    }
    
    protected override void ApplyMove()
    {
        if (singleSwipeElementLimitEnabled)
        {
            float startElement = GetElementCoord(startedSwipeOnElementIndex);
            
            // Past one element length from the start element, the coordinate is pulled 20% per
            // move back toward that limit, which gives a soft stop.
            if (currentCoord - elementLength > startElement)
            {
                currentCoord = Mathf.Lerp(currentCoord, startElement + elementLength, 0.2f);
            }
            else
            if (currentCoord + elementLength < startElement)
            {
                currentCoord = Mathf.Lerp(currentCoord, startElement - elementLength, 0.2f);
            }
        }



        // Alpha is 1 on the current element and reaches 0 at half an element length away. For
        // example, elementLength 2 and distance 0.5 give 1 - 0.5 / 1 = 0.5.
        underlay.SetSpriteAlpha(
            Mathf.Clamp01(1f - Mathf.Abs(
                currentCoord - GetElementCoord(currentElementIndex)
            ) / (elementLength / 2f))
        );

        for (int i = 0; i < Count; i++)
        {
            float pos = GetElementCoord(i);

            float covered = Mathf.Clamp(pos, pos - elementLength, pos + elementLength);
            // Scale is 1.2 - 0.4 * distance in element lengths, clamped at one length: 1.2 at the
            // coordinate and 0.8 at one element away or further.
            items[i].localScale = (1f - Mathf.Clamp01(Mathf.Abs(
                (currentCoord - covered) / elementLength
            )) * 0.4f + 0.2f) * Vector3.one;
        }

        // The base move runs after the coordinate adjustments, so snapping and index tracking use
        // the limited coordinate.
        base.ApplyMove();
    }

    public override void Pressed(Vector2 touchPoint)
    {
        base.Pressed(touchPoint);

        // Records the element under the finger at press time as the reference for the one-element
        // limit.
        startedSwipeOnElementIndex = currentElementIndex;
    }
}
