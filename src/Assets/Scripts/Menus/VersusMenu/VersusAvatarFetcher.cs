/*
 * Shows a versus player's avatar on a renderer by requesting it from the avatar keeper and
 * releasing the previous one. currentId gates callbacks: only a texture for the latest requested
 * id is applied, so late replies for an older id are ignored.
 */
using UnityEngine;

public class VersusAvatarFetcher : MonoBehaviour, IVersusAvatarFetcher {
	[SerializeField]
	private Renderer avatarRenderer;

	public Texture2D avatarTexture;

	private string currentId = null;

	public void FetchAvatar(string id) {
		if(string.IsNullOrEmpty(id)) {
			ClearAvatar();
		}
		else {
			// Requesting the same id again does nothing, so no second request is made.
			if(currentId != id) {
                ClearAvatar();
				currentId = id;
				MonoSingleton<VersusManager>.Instance.avatarKeeper.GetAvatar(id, this);
            }
		}
	}

	public void VersusAvatarReceived(string avatarId, Texture2D avatarTexture) {
		if(currentId == avatarId) {
			if(avatarRenderer) {
				avatarRenderer.material.mainTexture = avatarTexture;
				// Unity's object-to-bool conversion hides the renderer when the texture is null.
				avatarRenderer.enabled = avatarTexture;
			}

			this.avatarTexture = avatarTexture;
		}
	}
	
	public void ClearAvatar() {
		if(avatarRenderer) {
			avatarRenderer.material.mainTexture = null;
			avatarRenderer.enabled = false;
		}

		avatarTexture = null;

		// The release runs before currentId is cleared, and it also runs when no id is held.
		MonoSingleton<VersusManager>.Instance.avatarKeeper.ReleaseAvatar(currentId, this);
		currentId = null;
	}

	void OnDestroy() {
		ClearAvatar();
	}
}
