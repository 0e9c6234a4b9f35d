/*
 * Holds a picture and a car name text for a race requirement; SetActive shows or hides the whole
 * object.
 */
using UnityEngine;

public class RaceRequirementDisplay : MonoBehaviour
{
    public SpriteRenderer pic;
    public TextMesh carNameDisplay;

    public void ShowTier(string tier)
    {
    }

    public void ShowCar(string carId)
    {
    }

    public void ShowBrand(string brandId)
    {
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }
}
