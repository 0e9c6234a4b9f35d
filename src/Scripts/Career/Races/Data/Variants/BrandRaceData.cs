/*
 * Race restriction that accepts only cars whose catalogue entry, looked up by the car's id, has
 * the required manufacturer id.
 */
using System;

[Serializable]
public class BrandRaceData : RestrictionRaceData
{
    public string requiredManufacturerId;

    public override RaceVariant Variant
    {
        get { return RaceVariant.Brand; }
    }
    
    public override bool IsCarValid(CarParams carParams)
    {
        var carData = CarManager.Instance.GetCar(carParams.id);
        return carData.manufacturerId == requiredManufacturerId;
    }

}
