/*
 * Returns the angle from v1 to v2 in degrees, between -180 and 180. It is positive when
 * Cross(v1,v2) points along the normal.
 */
using UnityEngine;


public static class Vector3Helper
{
	public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 normal)
	{
		return Mathf.Atan2(Vector3.Dot(normal, Vector3.Cross(v1, v2)), Vector3.Dot(v1,  v2)) * Mathf.Rad2Deg;
	}
}
