/*
 * Describes a decal by id, display name, icon and texture name, loading the texture from the
 * Resources "Decals" folder on request.
 */
using UnityEngine;
using System.Xml.Serialization;

	#region decals
	[System.Serializable]
	public class DecalData {

		public string	textureName;
		public string 	iconName;
		public const string NoneId = "1";	// empty decal id
		public string	id = NoneId;
		public string	name = "None";

		public bool HasTextureDefined()
		{
			return !(textureName == null || textureName == string.Empty);
		}

		public Texture2D GetTexture()
		{	
			// Returns null when no texture name is set or the loaded asset is not a Texture2D.
			Texture2D tex = null;
			if (HasTextureDefined())
			{
				Object texObj = Resources.Load("Decals/" + textureName);
				tex = texObj as Texture2D;
			}
			return tex;
		}

		public override string ToString ()
		{
			return string.Format ("[DecalData: id={0}, name={1}, textureName={2}, iconName={3}]", id, name, textureName, iconName);
		}
	}
	#endregion
