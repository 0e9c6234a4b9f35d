/*
 * Keeps a horizontal scroll wrapping without end: each frame damps speed, advances the coordinate
 * and adds the movement to a drift total, and once that drift passes three quarters of one slot,
 * an end item is shifted by the full list length to the opposite end. BalanceList sets the end
 * indices that these moves then keep in step.
 */
using UnityEngine;

public class CyclicHorizontalList : HorizontalScrollList
{
    private int rightElementIndex;
    private int leftElementIndex;
    private float moveSinceBalance;
    private float lastCoord;

    private void Update()
    {
        if (!isHeld)
        {
            // Free scrolling keeps 90% of speed per frame; while held, only 70%.
            speed *= .9f;
        }
        else
        {
            speed *= .7f;
        }
        currentCoord += speed;

        moveSinceBalance -= lastCoord - currentCoord;
        lastCoord = currentCoord;
        CheckForImbalance();

        ApplyMove();
    }

    public void BalanceList()
    {
        float realLength = GetLength();
        // With Count 6, items 4 and 5 move back one list length, leaving index 3 rightmost and 4
        // leftmost.
        for (int i = Count / 2 + 1; i < Count; i++)
        {
            MoveItemBy(items[i], -realLength);
        }

        rightElementIndex = Count / 2;
        leftElementIndex = Count / 2 + 1;
    }

    private void CheckForImbalance()
    {
        // Loops so that a large jump can wrap several items in one frame.
        while (Mathf.Abs(moveSinceBalance) > (elementLength + offset) * .75f)
        {
            if (moveSinceBalance >= 0)
            {
                MoveRightmostItemToLeftEnd();
                moveSinceBalance -= (elementLength + offset);
            }
            else
            {
                MoveLeftmostItemToRightEnd();
                moveSinceBalance += (elementLength + offset);
            }
        }
    }

    private void MoveRightmostItemToLeftEnd()
    {
        MoveItemBy(items[rightElementIndex], -GetLength());
        // Indices wrap, so the moved item's neighbour becomes the new end.
        rightElementIndex--;
        if (rightElementIndex < 0)
        {
            rightElementIndex = Count - 1;
        }
        leftElementIndex--;
        if (leftElementIndex < 0)
        {
            leftElementIndex = Count - 1;
        }
    }

    private void MoveLeftmostItemToRightEnd()
    {
        MoveItemBy(items[leftElementIndex], GetLength());
        rightElementIndex++;
        if (rightElementIndex >= Count)
        {
            rightElementIndex = 0;
        }
        leftElementIndex++;
        if (leftElementIndex >= Count)
        {
            leftElementIndex = 0;
        }
    }

    private void MoveItemBy(Transform item, float amount)
    {
        item.SetLocalPositionX(item.localPosition.x + amount);
    }
}
