/*
 * Upgrade category buttons: each action method maps one button to its UpgradeType and asks the
 * UpgradePane to switch to it, while SetUpgradeActive marks the matching button.
 */
using UnityEngine;

public class UpgradeButton : ToggleMenuButton {
	public UpgradeType upgradeType;
}

public class UpgradeButtonGroup : MonoBehaviour {
	public UpgradePane control;
	public UpgradeButton[] buttons;

	public void SetUpgradeActive(UpgradeType upgradeType) {
		foreach(UpgradeButton button in buttons) {
			// The second argument is true for every button except the one for upgradeType.
			button.Set(true, button.upgradeType != upgradeType);
		}
	}

	void ButtonPressed(UpgradeType upgradeType) {
		control.SetUpgrade(upgradeType);
	}

	void TiresAction() {
		ButtonPressed(UpgradeType.Tires);
	}

	void NitroAction() {
		ButtonPressed(UpgradeType.Nitro);
	}

	void IntakeAction() {
		ButtonPressed(UpgradeType.Intake);
	}

	void EngineAction() {
		ButtonPressed(UpgradeType.Engine);
	}

	void GearboxAction() {
		ButtonPressed(UpgradeType.Gearbox);
	}

	void TurboAction() {
		ButtonPressed(UpgradeType.Turbo);
	}

	void BodyAction() {
		ButtonPressed(UpgradeType.Body);
	}
}
