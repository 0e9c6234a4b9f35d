/*
 * Places child transforms in a horizontal row of slots and tracks which element is nearest the
 * scroll coordinate inherited from HorizontalRoller. AddElement picks a slot round-robin by
 * element count and then moves that slot right by one element length plus offset, so each slot
 * builds up its own column of elements. FitBoundsToLength, RefreshEnd and MoveBoundsBack set the
 * roller's start and end from the laid-out length. Each ApplyMove either steps the current index
 * toward a closer neighbour or eases the coordinate onto the current element. InternalInit must
 * run before Clear, which restores the slots from the positions saved there.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


public class HorizontalScrollList : HorizontalRoller
{
    public Transform[] slots;
    Vector3[] initialSlotPositions;

    public float elementLength;
    /// <summary>
    /// Integer ceiling of Count / slots.Length: 7 items in 3 slots give 6 / 3 + 1 = 3 columns. With
    /// no items, -1 / 3 truncates to 0, so this returns 1.
    /// </summary>
    private int ColumnCount { get{ return (Count-1) / slots.Length + 1; } }
    public float offset;

    protected int currentElementIndex;
    public Action<ButtonListItem.Type,string> onElementChange;

    public bool snapToElement = true;
    public float snapSpeedThreshold = 100f;

    protected override void InternalInit()
    {
        base.InternalInit();

        // Saves the starting slot positions so that Clear can undo the shifts made by AddElement.
        initialSlotPositions = new Vector3[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            initialSlotPositions[i] = slots[i].localPosition;
        }
    }

    public virtual void AddElement(Transform elementTF)
    {
        elementTF.parent = tf;
        // The slot index is taken before the item is added. With 2 slots, elements 0, 2, 4 go to
        // slot 0 and elements 1, 3 go to slot 1.
        Transform slot = slots[Count % slots.Length];
        Vector3 slotPos = slot.localPosition;
        elementTF.localPosition = slotPos;
        slot.localPosition = ChangedPos(slotPos);
        items.Add(elementTF);
    }

    [SerializeField]
    protected List<Transform> items = new List<Transform>();
    public int Count{ get{ return items.Count; } }

    protected virtual Vector3 ChangedPos(Vector3 pos)
    {
        pos.x += elementLength + offset;
        return pos;
    }
    
    public void FitBoundsToLength()
    {
        float length = GetLength();

        // If the content is narrower than the visible width (UIRange * 2 * camScale), start equals
        // end and there is no scroll range. Otherwise the range spans the part of the length that
        // does not fit.
        if (length < Device.UIRange * 2f * camScale)
        {
            end   = -length / 2f + elementLength / 2f + offset;
            start = end;
        }
        else
        {
            end = -Device.UIRange * camScale + elementLength / 2f + offset;
            start = end - (length - 2f * Device.UIRange * camScale);
        }

        MoveToEnd();
    }

    public void RefreshEnd()
    {
        // Example: 3 columns, elementLength 2 and offset 0.5 give 2 * 2.5 + 0.5 = 5.5.
        end = Mathf.Max(ColumnCount - 1, 0) * (elementLength + offset) + offset;
    }
    public void MoveBoundsBack()
    {
        // Shifts the range so that it ends at 0 and starts at the negated old end.
        start = -end;
        end = 0f;
    }

    void RefreshCurrentElement()
    {
        if (Count > 1)
        {
            // click2 holds the distance to the previous element, currentLambChop the distance to
            // the current one, and click the distance to the next one. The neighbours wrap, so the
            // previous element of index 0 is the last element.
            float click = float.MaxValue;
            float currentLambChop = float.MaxValue;
            float click2 = float.MaxValue;

            if (currentElementIndex > 0)
            {
                click2 = Mathf.Abs(
                    GetElementCoord(currentElementIndex - 1)
                    - currentCoord);
            }
            else
            {
                click2 = Mathf.Abs(
                    GetElementCoord(Count - 1)
                    - currentCoord);
            }

            currentLambChop = Mathf.Abs(
                    GetElementCoord(currentElementIndex)
                    - currentCoord);

            if (currentElementIndex < Count - 1)
            {
                click = Mathf.Abs(
                    GetElementCoord(currentElementIndex + 1)
                    - currentCoord);
            }
            else
            {
                click = Mathf.Abs(
                        GetElementCoord(0)
                        - currentCoord);
            }

            // Moves at most one step per call, and the previous element wins when both neighbours
            // are closer. Fast scrolling therefore catches up over several frames.
            if (click2 < currentLambChop)
            {
                AutoChangeCurrentElement(currentElementIndex - 1);
            }
            else if (click < currentLambChop)
            {
                AutoChangeCurrentElement(currentElementIndex + 1);
            }
        }
    }

    public void ForceCurrentElement(int index, bool focus = false)
    {
        ChangeCurrentElement(index);
        if (focus) FocusElement(index);
    }

    public void ForceCurrentElement(Transform tf)
    {
        // IndexOf returns -1 when the transform is absent, and the clamp turns that into 0.
        ChangeCurrentElement(Mathf.Clamp(
            items.IndexOf(tf), 0, items.Count - 1));
    }

    public void ForceCurrentElement(Predicate<Transform> match, bool focus = false)
    {
        int i = items.FindIndex(match);
        // With no match it falls back to the first element.
        if (i < 0) i = 0;

        ChangeCurrentElement(i);

        if (focus)
        {
            FocusElement(i);
            // Setting speed to zero stops leftover momentum from carrying the list past the
            // focused element.
            speed = 0f;
        }
    }

    /// <summary>
    /// Wraps only one step past either end, for example -1 becomes Count - 1. The new current item
    /// must carry a ButtonListItem whenever onElementChange is set.
    /// </summary>
    protected virtual void AutoChangeCurrentElement(int newElement)
    {
        if (newElement < 0)
        {
            newElement += Count;
        }
        else if (newElement >= Count)
        {
            newElement -= Count;
        }

        ChangeCurrentElement(newElement);
        if (onElementChange != null)
        {
            ButtonListItem t = items[currentElementIndex].GetComponent<ButtonListItem>();
            onElementChange(t.type, t.itemId);
        }
    }

    void ChangeCurrentElement(int newElement)
    {
        currentElementIndex = newElement;
    }

    void SnapToCurrentElement()
    {
        // Covers 5% of the remaining gap on each call, so the coordinate approaches the element
        // gradually and never jumps.
        currentCoord = Mathf.Lerp(currentCoord, GetElementCoord(currentElementIndex), 0.05f);
    }

    protected override void ApplyMove()
    {
        base.ApplyMove();

        // While the list is held or moving at snapSpeedThreshold or faster, the nearest element is
        // tracked. Below that speed, the coordinate is pulled onto the current element.
        if (snapToElement)
        {
            if (isHeld)
            {
                RefreshCurrentElement();
            }
            else if (Mathf.Abs(speed) < snapSpeedThreshold)
            {
                SnapToCurrentElement();
            }
            else
            {
                RefreshCurrentElement();
            }
        }
    }

    bool hasSwappedElementsThisTouch = false;

    public float GetLength()
    {
        return (ColumnCount) * (elementLength + offset) + offset;
    }

    public float GetElementCoord(int element)
    {
        // The coordinate is the negated local x, so scrolling to it brings that element to the
        // roller's origin. An empty list yields 0.
        return Count > 0 ? -items[element].localPosition.x : 0f;
    }

    public void FocusElement(int index)
    {
        currentCoord = GetElementCoord(index);
        // Runs ApplyMove at once so that the snapping logic sees the new coordinate.
        ApplyMove();        
    }

    public void Clear()
    {
        currentElementIndex = 0;

        for (int i = 0; i < slots.Length; i++)
        {
            // Resets the slots so that the next AddElement lays elements out from the original
            // positions again.
            slots[i].localPosition = initialSlotPositions[i];
        }

        foreach (var item in items)
        {
            GameObject.Destroy(item.gameObject);
        }
        items.Clear();
        MoveToStart();
    }   
}


/// <summary>
/// A basic scroll list
/// every element is a scroll list item, 
/// in this class, it will have several buttons.
/// </summary>
public class ScrollListItem : MonoBehaviour
{
    public RollerButton[] scrollListButtons;

    /// <summary>
    /// Assigns the given roller to every button in this item.
    /// </summary>
    public void InitButtons(Roller roller)
    {
        for (int i = 0; i < scrollListButtons.Length; i++)
        {
            scrollListButtons[i].roller = roller;
        }
    }
}
