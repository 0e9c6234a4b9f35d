/*
 * Creates GameObjects in one of two ways: as a new empty object carrying a single component, or as
 * a copy of a prefab. The prefab is either passed in or loaded with Resources.Load from a path.
 * "Local" overloads can parent the copy under an anchor and place it relative to that anchor,
 * while "Spawn" overloads place it in world space, either at a point or at a spawn point's
 * position and rotation. The path overloads that check the load return null when nothing is found
 * at that path. The generic overloads return GetComponent<T> on the new object.
 */
using UnityEngine;
using System;


/// <summary>
/// Simple helper to let us know if the spawn went OK
/// </summary>
public static class CreationHelper
{
	public static T SpawnScriptInstance<T>( Transform anchor ) where T : Component 
	{
		// Type.ToString gives the full type name, namespace included, so the object is named after
		// it.
		GameObject newGO = new GameObject( typeof(T).ToString() );
		newGO.transform.parent = anchor;

		return newGO.AddComponent<T>();
	}
	
	// Local
	public static GameObject SpawnLocal(UnityEngine.Object prefab, Transform anchor, Vector3 pos = default(Vector3))
	{
		// The prefab must be a GameObject, or the cast gives null.
		GameObject newGO = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if( anchor != null )
		{
			// Parenting comes first so that the position set next is relative to the anchor; with
			// no anchor, localPosition is the world position.
			newGO.transform.parent = anchor;
		}
		
		newGO.transform.localPosition = pos;
		
		return newGO;
	}

	public static GameObject SpawnLocal( string prefabPath, Transform anchor, Vector3 pos = default(Vector3))
	{	
		UnityEngine.Object prefab = Resources.Load( prefabPath );
	
		// Unity's bool conversion is false both for null and for a destroyed object.
		if( !prefab )
		{
			return null;
		}
		
		return SpawnLocal(prefab, anchor, pos);
	}

	public static T SpawnLocal<T> (UnityEngine.Object prefab, Transform anchor, Vector3 pos = default(Vector3)) where T : Component
	{
		return SpawnLocal(prefab, anchor, pos).GetComponent<T>();
	}

	public static T SpawnLocal<T> (string prefabPath, Transform anchor, Vector3 pos = default(Vector3)) where T : Component
	{
		return SpawnLocal (prefabPath, anchor, pos).GetComponent<T> ();
	}

	// Global
	public static T Spawn<T> (string prefabPath, Vector3 pos = default(Vector3)) where T : Component
	{
		UnityEngine.Object prefab = Resources.Load( prefabPath );
	
		if( !prefab )
		{
			return null;
		}
		
		return Spawn<T>(prefab, pos);
	}
	
	public static T Spawn<T>(UnityEngine.Object prefab, Vector3 pos = default(Vector3) ) where T : Component
	{
		GameObject newGO = UnityEngine.Object.Instantiate(prefab) as GameObject;

		// Only the position is set, so the copy keeps the prefab's own rotation.
		newGO.transform.position = pos;

		return newGO.GetComponent<T>();
	}

	public static T Spawn<T>( string prefabPath, Transform spawnPoint ) where T : Component
	{
		UnityEngine.Object prefab = Resources.Load( prefabPath );
		
		if( !prefab )
		{
			return null;
		}

		GameObject newGO = UnityEngine.Object.Instantiate(prefab) as GameObject;

		// The copy takes the spawn point's world position and rotation, but not its scale or
		// parent.
		newGO.transform.position = spawnPoint.position;
		newGO.transform.rotation = spawnPoint.rotation;

		return newGO.GetComponent<T>();
	}

	public static T Spawn<T>(UnityEngine.Object prefab, Transform spawnPoint ) where T : Component
	{
		GameObject newGO = UnityEngine.Object.Instantiate(prefab) as GameObject;

		newGO.transform.position = spawnPoint.position;
		newGO.transform.rotation = spawnPoint.rotation;

		return newGO.GetComponent<T>();
	}
}
