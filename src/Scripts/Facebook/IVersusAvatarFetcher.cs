using UnityEngine;

public interface IVersusAvatarFetcher
{
	void VersusAvatarReceived(string id, Texture2D tex);
}
