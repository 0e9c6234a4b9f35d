/*
 * Caches avatar textures by id and hands them to registered fetchers, downloading a 100×100
 * Facebook profile image when nothing is cached. GetAvatar registers the fetcher, then either
 * replies at once or starts a download. The download callback stores the texture, notifies each
 * fetcher registered for that id, then trims the cache. ReleaseAvatar unregisters a fetcher, and
 * only entries with no fetchers can be trimmed.
 */
using Prime31;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains avatars fetched from Facebook so they can be reused. Checks if avatar for the given user is already in the
/// cache and if so, returns it. (if avatar is not queried many time, it might be cached not so long)
/// </summary>
public class VersusAvatarKeeper : MonoBehaviour
{
	[Serializable]
	private class VersusAvatar
	{
		public string id;
		public Texture2D texture;
		
		public List<IVersusAvatarFetcher> fetchers = new List<IVersusAvatarFetcher>();
	}

	private int maxStoredAvatars = 20;
	
	[SerializeField]
	private List<VersusAvatar> avatars = new List<VersusAvatar>();

	public void GetAvatar(string avatarId, IVersusAvatarFetcher fetcher)
	{
		VersusAvatar existing = avatars.Find(a => a.id == avatarId);

		if (existing == null)
		{
			existing = new VersusAvatar {id = avatarId};
			avatars.Add(existing);
		}
		
		// Registration is skipped for a fetcher already in the list, so it is notified once per
		// received texture.
		if (!existing.fetchers.Contains(fetcher))
			existing.fetchers.Add(fetcher);

		if (existing.texture)
		{
			fetcher.VersusAvatarReceived(existing.id, existing.texture);
		}
		else
		{
			Facebook.instance.fetchProfileImageForUserId(avatarId,
				tex => AvatarTextureReceived(avatarId, tex), 100, 100);
		}
	}

	private void AvatarTextureReceived(string id, Texture2D avatarTexture)
	{
		VersusAvatar avatar = avatars.Find(a_i => a_i.id == id);
		// If no entry has this id, nothing holds the texture, so it is destroyed instead of
		// leaking.
		if (avatar == null)
		{
			Destroy(avatarTexture);
			return;
		}

		if (!avatarTexture)
			return;

		avatarTexture.name = "avtex_" + id;
		
		avatar.texture = avatarTexture;
		
		foreach (var fetcher in avatar.fetchers)
		{
			fetcher.VersusAvatarReceived(id, avatarTexture);
		}
		
		// Only entries without fetchers are removed, in list order, so the cache can stay above
		// the limit. For example, 23 entries with one unused entry remove just that one.
		if (avatars.Count > maxStoredAvatars)
		{
			int diff = avatars.Count - maxStoredAvatars;
			List<VersusAvatar> unneeded = avatars.FindAll(m => m.fetchers.Count == 0);
			int toRemoveCount = Mathf.Min(diff, unneeded.Count);
			for (int i = 0; i < toRemoveCount; i++)
			{
				RemoveAvatar(unneeded[i]);
			}
		}
	}
	
	private void RemoveAvatar(VersusAvatar avatar)
	{
		if (avatar != null)
		{
			Destroy(avatar.texture);
			avatar.texture = null;
			avatars.Remove(avatar);
		}
	}

	public void ReleaseAvatar(string id, IVersusAvatarFetcher fetcher)
	{
		VersusAvatar existing = avatars.Find(a => a.id == id);
		if (existing != null)
			existing.fetchers.Remove(fetcher);
	}

	private string GetTag()
	{
		return "[VersusAvatarStore] ";
	}
}
