using System;
using System.Collections.Generic;
using UnityEngine;

// The cars of the game's data and the player's own cars: which are owned, which one is current.
// Each player car keeps its own save (PlayerCar); this keeps the list of owned ids and the current one.
public class CarManager : MonoSingleton<CarManager>
{
    private const string PrefsKey = "CM";
    private const char SaveSeparator = ';';
    private const char IdSeparator = ',';

    private readonly List<PlayerCar> playerCars = new List<PlayerCar>();
    private string currentPlayerCarId = string.Empty;

    public string firstBoughtCar = string.Empty;

    protected override void Init()
    {
        base.Init();
        SetParent(PersistentAnchor.Get());
        foreach (CarData car in GameData.instance.cars)
            car.Init();
        Load();
    }

    public void Load()
    {
        playerCars.Clear();
        string saved = SaveManager.Instance.GetString(PrefsKey);
        if (string.IsNullOrEmpty(saved))
            return;

        string[] parts = saved.Split(SaveSeparator);
        currentPlayerCarId = parts[0];
        firstBoughtCar = parts[1];
        foreach (string id in parts[2].Split(new[] { IdSeparator }, StringSplitOptions.RemoveEmptyEntries))
            playerCars.Add(PlayerCar.Load(id));
    }

    private void Save()
    {
        var ids = playerCars.ConvertAll(c => c.carId);
        SaveManager.Instance.SetString(PrefsKey, currentPlayerCarId + SaveSeparator + firstBoughtCar + SaveSeparator + string.Join(IdSeparator.ToString(), ids));
    }

    public CarData GetCar(string id)
    {
        return Array.Find(GameData.instance.cars, c => c.id == id);
    }

    public CarColorPreset GetColor(int colorId)
    {
        CarColorPreset[] colors = GameData.instance.colors;
        return colors[Mathf.Clamp(colorId, 0, colors.Length - 1)];
    }

    public Color GetDecalColor(int decalColorId)
    {
        Color[] colors = GameData.instance.decalColors;
        return colors[Mathf.Clamp(decalColorId, 0, colors.Length - 1)];
    }

    public CarPartGroupData GetPartGroup(string carId, string partGroupId)
    {
        return Array.Find(GetCar(carId).partGroups, p => p.id == partGroupId);
    }

    public string CurrentPlayerCarId
    {
        get { return currentPlayerCarId; }
        set
        {
            currentPlayerCarId = value;
            Save();
        }
    }

    public PlayerCar CurrentPlayerCar
    {
        get { return GetPlayerCar(currentPlayerCarId); }
    }

    public CarData CurrentPlayerCarData
    {
        get { return GetCar(currentPlayerCarId); }
    }

    public int CurrentPlayerCarTier
    {
        get { return CurrentPlayerCar != null ? CurrentPlayerCarData.tier : 1; }
    }

    public PlayerCar GetPlayerCar(string id)
    {
        return playerCars.Find(c => c.carId == id);
    }

    public PlayerCar[] GetPlayerCars()
    {
        return playerCars.ToArray();
    }

    public int GetPlayerCarCount()
    {
        return playerCars.Count;
    }

    public bool IsCarOwned(string id)
    {
        return GetPlayerCar(id) != null;
    }

    public bool PlayerHasAnyCars()
    {
        return playerCars.Count > 0;
    }

    // Development races: gives the player the first car of the data and makes it the current one.
    public void DebugSetPlayerCar()
    {
        string id = GameData.instance.cars[0].id;
        if (!IsCarOwned(id)) {
            PlayerCar car = PlayerCar.Load(id);
            car.Save(true);
            playerCars.Add(car);
        }
        CurrentPlayerCarId = id;
    }

    public void ReportCarDeliveriesToAnalytics()
    {
        foreach (PlayerCar car in playerCars) {
            if (car.reportToAnalytics) {
                Analytics.ReportEvent("car_delivered", new Dictionary<string, object> { { "car_id", car.carId } });
                car.reportToAnalytics = false;
            }
        }
    }
}
