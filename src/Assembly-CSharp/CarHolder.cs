/*
 * Ties a scene object to a simulated car. Setup spawns the car's model as a child, and LateUpdate
 * moves the object along local Z to the simulated position.
 */
using UnityEngine;

public class CarHolder : MonoBehaviour
{
    [System.NonSerialized]
    public Car simCar;

    public int GearNum { get { return simCar.GearNum; } }
    public bool NitroOn { get { return simCar.NitroOn; } }
    public bool IsShifting { get { return simCar.IsShifting; } }

    public void Setup(Car simCar, CarParams carParams)
    {
        this.simCar = simCar;
        CarModel model = CarModel.Spawn(CarManager.Instance.GetCar(carParams.id).modelId);
        model.transform.parent = transform;
        model.transform.ResetLocal();
        model.Setup(carParams.GetDescriptor(), true);
    }

    private void LateUpdate()
    {
        if (simCar != null)
            transform.SetLocalPositionZ(simCar.position.ToFloat());
    }
}
