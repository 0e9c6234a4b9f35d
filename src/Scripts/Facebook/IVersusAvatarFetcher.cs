using UnityEngine;

/// <summary>
/// Something that shows a versus opponent's avatar: the avatar keeper hands it the picture once it has it.
/// </summary>
public interface IVersusAvatarFetcher
{
	void VersusAvatarReceived(string id, Texture2D tex);
}
