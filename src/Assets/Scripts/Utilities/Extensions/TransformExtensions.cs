/*
 * Extension methods that overwrite one or two components of a transform's world or local position,
 * its Euler angles or its x scale, and keep the other components. The same file copies or resets a
 * transform's pose, destroys its children and builds slash-separated hierarchy paths. Transform
 * properties return Vector3 copies, so each setter reads the value, changes the copy and assigns
 * it back. Assigning transform.position.x directly would not compile.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class TransformExtensions
{
	public static void SetPositionXY(this Transform transform, float newX, float newY)
	{
		// Keeps z; a transform at (1,2,5) moved with SetPositionXY(3,4) ends at (3,4,5).
		transform.position = new Vector3(newX, newY, transform.position.z);
	}

	public static void SetPositionXY(this Transform transform, Vector3 newPos)
	{
		// The z of newPos is ignored.
		transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
	}

	public static void SetLocalPositionXY(this Transform transform, Vector3 newPos)
	{
		transform.localPosition = new Vector3(newPos.x, newPos.y, transform.localPosition.z);
	}

	public static void SetLocalPositionXY(this Transform transform, Transform otherTransform)
	{
		// Copies the other transform's local coordinates, which are relative to its own parent.
		// That parent may differ from this one, so the two can end up apart in world space.
		transform.localPosition = new Vector3(otherTransform.localPosition.x, otherTransform.localPosition.y, transform.localPosition.z);
	}

	public static void SetLocalPositionXZ(this Transform transform, Vector3 newPos)
	{
		transform.localPosition = new Vector3(newPos.x, transform.localPosition.y, newPos.z);
	}

	public static void SetPositionXZ(this Transform transform, float newX, float newZ)
	{
		transform.position = new Vector3(newX, transform.position.y, newZ);
	}

	public static void SetPositionXZ(this Transform transform, Vector3 newPos)
	{
		transform.position = new Vector3(newPos.x, transform.position.y, newPos.z);
	}

	public static void SetPositionXZ(this Transform transform, Transform otherTransform)
	{
		transform.position = new Vector3(otherTransform.position.x, transform.position.y, otherTransform.position.z);
	}

	public static void SetLocalPositionX(this Transform transform, float newX)
	{
		// Changes the copy and writes it back; a change that is not assigned back is lost.
		Vector3 localPosition = transform.localPosition;
		localPosition.x = newX;
		transform.localPosition = localPosition;
	}

	public static void SetLocalPositionY(this Transform transform, float newY)
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.y = newY;
		transform.localPosition = localPosition;
	}

	public static void SetLocalPositionZ(this Transform transform, float newZ)
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.z = newZ;
		transform.localPosition = localPosition;
	}

	public static void SetPositionX(this Transform transform, float newX)
	{
		Vector3 position = transform.position;
		position.x = newX;
		transform.position = position;
	}

	public static void SetPositionY(this Transform transform, float newY)
	{
		Vector3 position = transform.position;
		position.y = newY;
		transform.position = position;
	}

	public static void SetPositionZ(this Transform transform, float newZ)
	{
		Vector3 position = transform.position;
		position.z = newZ;
		transform.position = position;
	}

	public static void SetEulerY(this Transform transform, float newY)
	{
		// The angles are read back from the stored rotation, so untouched axes may come back as an
		// equivalent set, such as -90 read as 270.
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.y = newY;
		transform.eulerAngles = eulerAngles;
	}

	public static void SetLocalEulerX(this Transform transform, float newX)
	{
		Vector3 localEulerAngles = transform.localEulerAngles;
		localEulerAngles.x = newX;
		transform.localEulerAngles = localEulerAngles;
	}

	public static void SetLocalEulerY(this Transform transform, float newY)
	{
		Vector3 localEulerAngles = transform.localEulerAngles;
		localEulerAngles.y = newY;
		transform.localEulerAngles = localEulerAngles;
	}

	public static void SetLocalEulerZ(this Transform transform, float newZ)
	{
		Vector3 localEulerAngles = transform.localEulerAngles;
		localEulerAngles.z = newZ;
		transform.localEulerAngles = localEulerAngles;
	}

	/// <summary>
	/// Only local scale can be set; the world scale Unity gives is read-only.
	/// </summary>
	public static void SetScaleX(this Transform transform, float newX)
	{
		Vector3 localScale = transform.localScale;
		localScale.x = newX;
		transform.localScale = localScale;
	}

	/// <summary>
	/// Copies the position and rotation of another transform to ours.
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="otherTransform">Other transform.</param>
	public static void CopyPosRotFrom(this Transform transform, Transform otherTransform)
	{
		// Scale is not copied, and parenting stays as it was.
		transform.position = otherTransform.position;
		transform.rotation = otherTransform.rotation;
	}

	/// <summary>
	/// Resets position, rotation and localScale
	/// </summary>
	/// <param name="transform">Transform.</param>
	public static void Reset(this Transform transform)
	{
		// Position and rotation are zeroed in world space, but scale can only be reset locally.
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Resets localPosition, localRotation and localScale
	/// </summary>
	/// <param name="transform">Transform.</param>
	public static void ResetLocal(this Transform transform)
	{
		// Moves the transform onto its parent's origin, with the parent's orientation.
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Destroys all of our children
	/// </summary>
	/// <param name="transform">Transform.</param>
	public static void DestroyAllChildren(this Transform transform)
	{
		// Destroy takes effect at the end of the frame, so later code in the same frame still
		// finds the children.
		for (int i = transform.childCount - 1; i >= 0; --i)
			GameObject.Destroy(transform.GetChild(i).gameObject);
	}
	
	public static string GetPath(this Transform current)
	{
		// A root named A gives "/A", and its child B gives "/A/B". One recursive call is made per
		// level of depth.
		if (current.parent == null)
			return "/" + current.name;
		return current.parent.GetPath() + "/" + current.name;
	}

	public static string GetPathWithScene(this Transform current)
	{
		// A root A in scene Main gives "Main/A"; in an invalid scene it gives "/A". Unlike
		// GetPath, there is no leading slash before the scene name.
		if( !current.parent )
		{
			Scene currentScene = current.gameObject.scene;
			var sceneName = currentScene.IsValid() ? currentScene.name : string.Empty;
			return sceneName + "/" + current.name;
		}
		
		return current.parent.GetPathWithScene() + "/" + current.name;
	}
}
