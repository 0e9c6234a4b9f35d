/*
 * Shows a car model on a rotating turntable in the menus. The Show methods spawn a model only when
 * the car id changes, otherwise they reuse it, and repaint it from the CarDescriptor in shownCar;
 * the setters change one field and repaint. Update spins the turntable at idleTurnSpeed degrees
 * per second unless it is held or the Customize view is active, and drags turn it by
 * dragTurnFactor per unit of x offset. Visibility is counted per requester name through SetActive.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarShowcase : MonoBehaviour
{
    private enum View
    {
        Garage,
        Dealer,
        Customize
    }

    public Transform turntable;
    public float idleTurnSpeed = 15f;
    public float dragTurnFactor = 0.3f;
    public float customizeAngle = 90f;

    private View view;
    private CarModel model;
    private CarDescriptor shownCar;
    private float angle;
    private bool isHeld;
    /// <summary>
    /// Names that currently want the showcase visible; each name appears at most once.
    /// </summary>
    private readonly List<string> requesters = new List<string>();

    public void SetActive(string requester, bool active)
    {
        // Removing first keeps a repeated activation from adding a duplicate; with "shop" and
        // "garage" both active, turning "shop" off leaves one entry and the showcase stays
        // visible.
        requesters.Remove(requester);
        if (active)
            requesters.Add(requester);
        gameObject.SetActive(requesters.Count > 0);
    }

    public void SetForGarage()
    {
        view = View.Garage;
    }

    public void SetForDealer()
    {
        view = View.Dealer;
    }

    public void SetForCustomize()
    {
        // Customize drops any hold and snaps to customizeAngle, where Update no longer spins it.
        view = View.Customize;
        isHeld = false;
        SetAngle(customizeAngle);
    }

    public void ShowCurrentPlayerCar()
    {
        PlayerCar car = CarManager.Instance.CurrentPlayerCar;
        if (car != null)
            ShowPlayerCar(car);
        else
            ClearModel();
    }

    public void ShowPlayerCar(PlayerCar car)
    {
        CarParams carParams = car.GetParams();
        // Falls back to the car's default decal when its params carry no decal id. ShowCar
        // replaces shownCar, so the decal color and part group are set afterwards and painted
        // again.
        ShowCar(car.carId, car.currentColorId, string.IsNullOrEmpty(carParams.decalId) ? car.GetDefaultDecal().decalId : carParams.decalId);
        shownCar.decalColorId = car.currentDecalColorId;
        shownCar.partGroupId = car.GetCurrentPartGroupId();
        Paint();
    }

    public void ShowCar(string carId, int colorId, string decalId)
    {
        // A new model is spawned only for a different car id; color and decal changes reuse the
        // existing model.
        if (shownCar == null || shownCar.id != carId) {
            ClearModel();
            model = CarModel.Spawn(CarManager.Instance.GetCar(carId).modelId);
            model.transform.SetParent(turntable, false);
            model.SetForMenu();
        }
        shownCar = new CarDescriptor { id = carId, colorId = colorId, decalId = decalId };
        Paint();
    }

    public void SetCurrentCarColor(int colorId)
    {
        // Ignored when nothing is shown, since Paint needs a model and a descriptor.
        if (shownCar == null) return;
        shownCar.colorId = colorId;
        Paint();
    }

    public void SetCurrentCarDecal(string decalId)
    {
        if (shownCar == null) return;
        shownCar.decalId = decalId;
        Paint();
    }

    public void SetCurrentCarDecalToDefault()
    {
        if (shownCar == null) return;
        SetCurrentCarDecal(CarManager.Instance.GetCar(shownCar.id).GetDefaultCarDecal().decalId);
    }

    public void SetCurrentCarDecalColor(Color color)
    {
    }

    public void ClearModel()
    {
        if (model)
            Destroy(model.gameObject);
        // Clearing shownCar as well makes the next ShowCar spawn a fresh model even for the same
        // id.
        model = null;
        shownCar = null;
    }

    private void Paint()
    {
        model.Setup(shownCar, false);
    }

    public void Pressed()
    {
        isHeld = true;
    }

    public void Dragged(Vector2 offset)
    {
        // Positive x offsets turn to smaller angles; an offset of 10 with factor 0.3 subtracts 3
        // degrees.
        SetAngle(angle - offset.x * dragTurnFactor);
    }

    public void Released()
    {
        isHeld = false;
    }

    private void Update()
    {
        if (!isHeld && view != View.Customize)
            SetAngle(angle + idleTurnSpeed * Time.deltaTime);
    }

    private void SetAngle(float newAngle)
    {
        // Mathf.Repeat keeps the angle in [0, 360): -3 becomes 357 and 365 becomes 5.
        angle = Mathf.Repeat(newAngle, 360f);
        turntable.localEulerAngles = new Vector3(0f, angle, 0f);
    }
}
