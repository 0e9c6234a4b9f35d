/*
 * Declares an empty Component subclass that adds no members of its own.
 */
using UnityEngine;

namespace Fabric
{
	/// <summary>
	/// An empty menu path keeps this class out of Unity's Add Component menu.
	/// </summary>
	[AddComponentMenu("")]
	public class BlendComponent : Component
	{}
}
