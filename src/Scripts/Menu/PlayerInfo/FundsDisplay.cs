/*
 * Keeps the cash, premium and optional versus counters in step with PlayerData, snapping or
 * animating them. It plays a currency sound when any value changed since the previous call, but
 * never on the first call.
 */
using UnityEngine;

namespace Menu.PlayerInfo {
	public class FundsDisplay : NamespacedMonoBehaviour {
		public AnimatedDisplay cashDisplay;
		public AnimatedDisplay premiumDisplay;
		public AnimatedDisplay versusDisplay;

		private int lastCash;
		private int lastPremium;
		private int lastVersus;

		private bool firstUpdate = true;
		
		public void RefreshImmediate() {
			PlaySounds();
			cashDisplay.SetImmediate((int)PlayerData.Cash);
			premiumDisplay.SetImmediate((int)PlayerData.PremiumCurrency);
			if (versusDisplay) {
				versusDisplay.SetImmediate((int) PlayerData.VersusCurrency);
			}
		}

		public void Refresh() {
			PlaySounds();
			cashDisplay.SetAnimated((int)PlayerData.Cash);
			premiumDisplay.SetAnimated((int)PlayerData.PremiumCurrency);
			if (versusDisplay) {
				versusDisplay.SetAnimated((int) PlayerData.VersusCurrency);
			}
		}

		private void PlaySounds()
		{
			if(firstUpdate == false)
			{
				var cash = (int) PlayerData.Cash;
				var premium = (int) PlayerData.PremiumCurrency;
				var versus = (int) PlayerData.VersusCurrency;
				// Versus counts only when versusDisplay is assigned; last values are stored on
				// every call, so a repeat refresh with no change stays silent.
				if (cash != lastCash || premium != lastPremium || (versusDisplay && versus != lastVersus))
				{
					MenuAudio.instance.PlayCurrencyUp();
				}
			}
			lastCash = (int)PlayerData.Cash;
			lastPremium = (int)PlayerData.PremiumCurrency;
			lastVersus = (int)PlayerData.VersusCurrency;

			firstUpdate = false;
		}
	}
}
