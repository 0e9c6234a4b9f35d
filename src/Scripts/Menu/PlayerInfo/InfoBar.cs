/*
 * Top bar showing car, funds, level and fuel. Init redraws every part at once and registers the
 * static instance, and after that each PlayerData.ChangedEvent animates the funds, level and fuel
 * until the bar is destroyed. Panes change the car shown through SetCar, SetPlayerCar or ResetCar.
 */
using UnityEngine;

namespace Menu.PlayerInfo {
	public class InfoBar : NamespacedMonoBehaviour {
		public static InfoBar instance;
		
		public CarInfoDisplay carDisplay;
		public FundsDisplay fundsDisplay;
		public LevelDisplay levelDisplay;
		public FuelDisplay fuelDisplay;
        public GameObject backButton;

		[SerializeField] private InfoBarSpacer spacer;
		[SerializeField] private GameObject xmasChain;

        private void Awake() {
			Init ();

            // Subscribed after the first redraw; OnDestroy removes it so a destroyed bar receives
            // no more events.
            PlayerData.ChangedEvent += Refresh;
        }

        /// <summary>
        /// Unlike RefreshImmediate, this leaves the car display alone and animates funds and level.
        /// </summary>
        private void Refresh() {
			fundsDisplay.Refresh();
			levelDisplay.SetLevel((int)PlayerData.Level, PlayerData.LevelProgress);
            if (PlayerData.UnlimitedFuel) {
                fuelDisplay.SetUnlimited();
            } else {
                fuelDisplay.SetFuel((int)PlayerData.Fuel, PlayerData.MaxFuel);
            }
        }

        private void RefreshImmediate() {
			carDisplay.SetCurrentPlayerCar();
			fundsDisplay.RefreshImmediate();
			levelDisplay.SetLevelImmediate((int)PlayerData.Level, PlayerData.LevelProgress);
			if (PlayerData.UnlimitedFuel) {
				fuelDisplay.SetUnlimited();
			} else {
				fuelDisplay.SetFuel((int)PlayerData.Fuel, PlayerData.MaxFuel);
			}
		}

		public void Init() {
			if(spacer)
			{
				spacer.Refresh();
			}
			
			RefreshImmediate();

			// Init can run from Awake and from outside; each run redraws and reassigns the
			// instance.
			instance = this;
		}

		public void Toggle(bool enable) {
			Toggle (enable, animated: true);
        }

		public void Toggle(bool enable, bool animated) {
			if (enable) {
				gameObject.SetActive(true);
            } else {
				gameObject.SetActive(false);
            }
        }

		public void ToggleBackButton(bool enable)
		{
			backButton.SetActive(enable);
		}
		public void SetBackButtonActionName(string name)
		{
			// backButton must carry a MenuButton; this replaces its actionName.
			backButton.GetComponent<MenuButton>().actionName = name;
		}


        public void SetCar(CarData car) {
			carDisplay.SetCar(car);
		}

		public void SetPlayerCar(PlayerCar car) {
			carDisplay.SetPlayerCar(car);
		}

        public void ResetCar()
        {
			carDisplay.SetCurrentPlayerCar();
        }

		private void BackAction() {
			MenuControl.instance.GoBack();
		}

        private void ShopAction() {
            MenuControl.instance.ShowShop();
        }

		public void SetXmas(bool xmasEnabled)
		{
			xmasChain.SetActive(xmasEnabled);
		}
        
		private void OnDestroy() {
			PlayerData.ChangedEvent -= Refresh;
        }
    }
}
