/*
 * Component on a car prefab spawned through CreationHelper from the path Cars/ plus the model id.
 * Setup paints the body with the color for the descriptor's color id and enables flares only in
 * races; SetForMenu resets the body group's tilt and height.
 */
using UnityEngine;

public class CarModel : MonoBehaviour
{
    public Transform bodyGroup;
    public Renderer bodyRenderer;
    public CarFlare[] flares;

    public static CarModel Spawn(string modelId)
    {
        return CreationHelper.Spawn<CarModel>("Cars/" + modelId);
    }

    public void Setup(CarDescriptor descriptor, bool inRace)
    {
        // Renderer.material gives this car its own material instance, so recoloring it leaves
        // other cars unchanged.
        bodyRenderer.material.color = CarManager.Instance.GetColor(descriptor.colorId).bodyColor;
        foreach (CarFlare flare in flares)
            flare.enabled = inRace;
    }

    public void SetForMenu()
    {
        TiltBody(Vector3.zero);
        MoveBodyTo(0f);
    }

    public void ForceFlaresVisible()
    {
        foreach (CarFlare flare in flares)
            flare.ForceVisible();
    }

    public void TiltBody(Vector3 localEulerAngles)
    {
        bodyGroup.localEulerAngles = localEulerAngles;
    }

    public void MoveBodyTo(float y)
    {
        bodyGroup.SetLocalPositionY(y);
    }
}
