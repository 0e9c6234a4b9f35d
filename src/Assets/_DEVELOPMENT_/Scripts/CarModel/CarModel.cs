using UnityEngine;

// A car's 3D model, spawned from its prefab by the car data's model id: the painted body, which the model's
// animation tilts and raises, and the flares of its lights.
public class CarModel : MonoBehaviour
{
    public Transform bodyGroup;
    public Renderer bodyRenderer;
    public CarFlare[] flares;

    public static CarModel Spawn(string modelId)
    {
        return CreationHelper.Spawn<CarModel>("Cars/" + modelId);
    }

    // Paints the body as the descriptor says. In a race the flares show only while the race camera sees them.
    public void Setup(CarDescriptor descriptor, bool inRace)
    {
        bodyRenderer.material.color = CarManager.Instance.GetColor(descriptor.colorId).bodyColor;
        foreach (CarFlare flare in flares)
            flare.enabled = inRace;
    }

    // Shown in the menu, the car stands level.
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
