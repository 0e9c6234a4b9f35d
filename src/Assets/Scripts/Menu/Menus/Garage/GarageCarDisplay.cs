/*
 * Spawns a garage car entry from a prefab and fills its sprite, info panel and stats from a
 * PlayerCar; the garage can then hand a Roller to its button.
 */
using UnityEngine;

/// <summary>
/// Display the cars in the left side wheel (only for garage paging)
/// </summary>
public class GarageCarDisplay : MonoBehaviour {

	private const string PrefabPath = "Prefabs/GarageCarDisplay";
	
	public GaragePane control;
	public SpriteRenderer pic;
	public CarInfoDisplay carInfoDisplay;
	public StatDisplayGroup statsDisplay;
	public MenuButton button;

	/// <summary>
	/// Create is the normal entry point, since the display shows no car data until Init has run.
	/// </summary>
	public static GarageCarDisplay Create(PlayerCar playerCar){
		GarageCarDisplay rt = CreationHelper.Spawn<GarageCarDisplay>(PrefabPath, Vector3.zero);
		rt.Init(playerCar);
		return rt;
	}

	public void Init(PlayerCar playerCar){
		pic.sprite = MenuSprites.Instance.GetCarSprite(playerCar.carId);
		carInfoDisplay.SetPlayerCar(playerCar);
		statsDisplay.Set(playerCar.GetCurrentStats());
	}

	public void SetRoller(Roller roller){
		button.roller = roller;
	}
	
	public void ButtonAction(){
	}
}
