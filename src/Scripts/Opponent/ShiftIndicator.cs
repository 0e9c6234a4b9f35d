/*
 * Spawns a marker prefab at a position and tints its sprite according to how well a gear shift was
 * timed.
 */
using UnityEngine;

public class ShiftIndicator : MonoBehaviour
{
    public SpriteRenderer sprite;
    public static void Create(Car.ShiftType shiftType, Vector3 startPos)
    {
        ShiftIndicator indicator = CreationHelper.Spawn<ShiftIndicator>("Prefabs/ShiftIndicator", startPos);
        indicator.SetShift(shiftType);
    }

    void Start()
    {

    }

    public void SetShift(Car.ShiftType shiftType)
    {
        switch (shiftType)
        {
            // VeryEarly and Early keep the prefab's original sprite colour.
            case Car.ShiftType.VeryEarly:
                break;
            case Car.ShiftType.Early:
                break;
            case Car.ShiftType.Good:
                sprite.color = Color.magenta;
                break;
            case Car.ShiftType.Perfect:
                sprite.color = Color.green;
                break;
            case Car.ShiftType.Late:
                sprite.color = Color.red;
                break;
        }
    }

    void Update()
    {
    }

    void AutoDestroy()
    {
        // Destroys the whole GameObject, not just this component.
        Object.Destroy(gameObject);
    }
}
