/*
 * Holds a serialized array of materials assigned in the Unity inspector.
 */
using UnityEngine;


public class GlobalMaterials : MonoBehaviour {
	public Material[] baseMaterials;
}
