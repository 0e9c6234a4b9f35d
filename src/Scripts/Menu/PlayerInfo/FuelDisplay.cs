/*
 * Draws the fuel gauge from current and maximum fuel, or with an infinity picture when fuel is
 * unlimited. It also plays a DOTween drop-and-grow animation whose midpoint refreshes player data
 * with a sound and particles.
 */
using UnityEngine;
using DG.Tweening;

namespace Menu.PlayerInfo {
	public class FuelDisplay : NamespacedMonoBehaviour {
		public ColoredBar bar;
		public TextMesh countDisplay;
		public GameObject noFuelMark;
		public GameObject infinityPic;

		public Transform bg;
		public Transform main;
		
		public Color noninfColor;
		public Color infColor;

		public ParticleSystem particles;

		public void SetUnlimited() {
			bar.Set(1);

			countDisplay.gameObject.SetActive(false);
			infinityPic.SetActive(true);
			noFuelMark.SetActive(false);
			
			bar.mainBar.GetComponent<Renderer>().material.color = infColor;
		}

		public void SetFuel(int currentFuel, int maxFuel) {
			// Below 3 the three-argument Set is used; 2 of 10 passes 0, 0, 0.2, while 5 of 10
			// passes 0.5.
			if (currentFuel < 3) {
				bar.Set(0, 0, (float)currentFuel / (float)maxFuel);
			} else {
				bar.Set((float)currentFuel / maxFuel);
			}

			countDisplay.text = currentFuel.ToString();

			countDisplay.gameObject.SetActive(true);
			infinityPic.SetActive(false);
			// The no-fuel mark shows at 3 or below.
			noFuelMark.SetActive(currentFuel <= 3);
		}

		public void AnimateForFuelLoss() {
			bg.DOLocalMoveY(-50, 0.2f);
			// The background drops at once; after 0.2 s the main part drops and refreshes on
			// completion, and it grows to 1.1 from 0.3 s.
			main.DOLocalMoveY(-25, 0.2f).SetDelay(0.2f).OnComplete(AnimationRefreshVal);
			main.DOScale(Vector3.one * 1.1f, 0.2f).SetDelay(0.3f);
		}

		private void AnimationRefreshVal() {
			PlayerData.Refresh ();
			MenuAudio.instance.PlayGratification();

			if (particles) {
				particles.Play();
			}
		}
		
		private void PressedAction() {
			if (!GameSessionInfo.isViewingPromotion && !PlayerData.UnlimitedFuel) {
			    MenuControl.instance.ShowMechanic(MechanicPane.Mode.Fuel);
			}
		}
	}
}
