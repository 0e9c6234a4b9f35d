/*
 * Rechecks game-services sign-in every second for five more checks; once signed out it disables
 * auto-auth, and it destroys itself when done.
 */
using UnityEngine;

public class GameServicesAuthChecker : MonoBehaviour
{
	private int timesToCheck = 5;

	#region Public methods

	public void CheckAuthStatus() {

		if(!GameServices.IsPlayerAuthenticated()) {
			GameServices.CanAutoAuth = false;
			Kill();
		}
		else if(timesToCheck > 0) {
			timesToCheck--;
			this.Invoke(CheckAuthStatus, 1f);
		}
		else {
			Kill();
		}
	}

	public void Kill() {
		Destroy(gameObject);
	}

	#endregion
}
