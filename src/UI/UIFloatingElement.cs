/*
 * Places the object on local X at distanceFromSide inward from the left or right edge, with the
 * edge at Device.UIRange times cameraSize; for example, UIRange 1, size 384, distance 20 and the
 * right side give x 364, and it moves only when AdjustPosition is called.
 */
using UnityEngine;

public class UIFloatingElement : MonoBehaviour
{
    public float cameraSize = 384f;
    public float distanceFromSide;
    public bool fromRightSide;

    public void AdjustPosition()
    {
        float side = Device.UIRange * cameraSize;
        transform.SetLocalPositionX(fromRightSide ? side - distanceFromSide : -side + distanceFromSide);
    }
}
