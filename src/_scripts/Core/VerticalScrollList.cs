/*
 * Vertical counterpart of the slot layout: elements stack downward, one slot after another
 * round-robin, and each used slot moves down by elementLength + offset. elementCount tracks
 * additions separately from the list. Init saves the slot positions that Clear restores.
 */
using UnityEngine;

using System.Collections.Generic;


public class VerticalScrollList : VerticalRoller
{
	public Transform[] slots;
    Vector3[] initialSlotPositions;

    public float elementLength;
    public float offset;

    protected int elementCount;

    public override void Init()
    {
        base.Init();

        initialSlotPositions = new Vector3[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            initialSlotPositions[i] = slots[i].localPosition;
        }
    }

    /// <summary>
    /// The given length replaces elementLength for all later layout and bounds, not just for this
    /// element.
    /// </summary>
    public virtual void AddElement(Transform elementTF, float elementLength)
    {
        this.elementLength = elementLength;
        AddElement(elementTF);
    }
    public virtual void AddElement(Transform elementTF)
    {
        elementTF.parent = tf;
        Transform slot = slots[elementCount % slots.Length];
        Vector3 slotPos = slot.localPosition;
        elementTF.localPosition = slotPos;
        slot.localPosition = ChangedPos(slotPos);
        items.Add(elementTF);
        elementCount++;
    }

    protected List<Transform> items = new List<Transform>();

    protected virtual Vector3 ChangedPos(Vector3 pos)
    {
        pos.y -= elementLength + offset;
        return pos;
    }

    public void FitBoundsToLength()
    {
        float length = GetLength();
        // Unlike the horizontal list, these bounds do not apply camScale.
        if (length < Device.UIRange * 2f)
        {
            end = -length / 2f + elementLength / 2f + offset;
            start = end;
        }
        else
        {
            end = -Device.UIRange + elementLength / 2f + offset;
            start = end - (length - 2f * Device.UIRange);
        }

        MoveToEnd();
    }

    public void RefreshEnd()
    {
        // Uses rows minus one: 5 elements in 2 slots give 4 / 2 = 2, so end = 2 * (elementLength +
        // offset) + offset.
        end = ((elementCount - 1) / slots.Length) * (elementLength + offset) + offset;
    }

    public float GetLength()
    {
        // Ceiling division for the row count: 5 elements in 2 slots give 3 rows, and 0 elements
        // give 0 rows.
        return ((elementCount + slots.Length - 1) / slots.Length)*(elementLength+offset)+offset;
    }

    public void Clear()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].localPosition = initialSlotPositions[i];
        }

        foreach (var item in items)
        {
            GameObject.Destroy(item.gameObject);
        }
        items.Clear();
        elementCount = 0;
        MoveToStart();
    }
}
