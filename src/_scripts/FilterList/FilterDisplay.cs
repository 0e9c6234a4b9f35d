/*
 * Sets the filter label's localized text according to the filter type. Types other than tier and
 * manufacturer leave the label unchanged.
 */
using UnityEngine;



public class FilterDisplay : MonoBehaviour
{
    public SpriteRenderer picRenderer;
    public StringLabel label;
    
    public void SetFilter(CarFilterType filterType, string id)
    {
        if (filterType == CarFilterType.Tier)
        {
            // For ids longer than one character, only the second character is shown, so an id of
            // "T3" displays "3".
            label.Refresh("dealer_tap_to_see_cars_tier", new string[]{ id.Length > 1 ? id.Substring(1, 1) : id });
        }
        else if (filterType == CarFilterType.Manufacturer)
        {
            label.Refresh("dealer_tap_to_see_cars_manu", new string[]{ "THIS MANU" });
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
