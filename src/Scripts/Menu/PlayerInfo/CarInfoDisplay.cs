/*
 * Fills the car name, tier icon and rating texts from a catalogue car, an owned car, or the
 * garage's current car, and opens the garage when pressed outside a promotion view.
 */
using UnityEngine;

public class CarInfoDisplay : MonoBehaviour {
    public TextMesh carNameDisplay;
    public SpriteRenderer tierPic;
    public TextMesh rankDisplay;
    private CarData currentCar;

    public void SetCar(CarData carData) 
    {
        // Skips the redraw when the same CarData comes again; the owned-car setters always redraw
        // and show GetRating() instead of ratingBase.
        if (currentCar != carData)
        {
            carNameDisplay.text = carData.displayName;
            tierPic.sprite = MenuSprites.Instance.GetTierIcon (carData.tier);
            rankDisplay.text = carData.ratingBase.ToString();

            currentCar = carData;
        }
    }

    public void SetPlayerCar(PlayerCar playerCar)
    {
        CarData carData = CarManager.Instance.GetCar(playerCar.carId);

        carNameDisplay.text = carData.displayName;
        tierPic.sprite = MenuSprites.Instance.GetTierIcon (carData.tier);
        rankDisplay.text = playerCar.GetRating().ToString();

        currentCar = carData;
    }

    public void SetCurrentPlayerCar()
    {
        PlayerCar currentCar = CarManager.Instance.CurrentPlayerCar;

        if(currentCar != null)
        {
            CarData carData = CarManager.Instance.CurrentPlayerCarData;

            carNameDisplay.text = carData.displayName;
            tierPic.sprite = MenuSprites.Instance.GetTierIcon (carData.tier);
            rankDisplay.text = currentCar.GetRating().ToString();

            this.currentCar = carData;
        } else
        {
            // With no current car the texts are emptied, but the tier icon keeps its last sprite.
            carNameDisplay.text = string.Empty;
            rankDisplay.text = string.Empty;
            this.currentCar = null;
        }
    }

    private void PressedAction() {
        if (!GameSessionInfo.isViewingPromotion) {
           MenuControl.instance.ShowPane(PaneType.Garage);
        }
    }
}
